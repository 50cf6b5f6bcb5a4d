/*
 * Runs a scripted, self-playing demo of the straw-cutting game on top of GameMain. A timeline in
 * Update, keyed by seconds in m_demoCnt, shows and moves a hint finger and writes swipe directions
 * into m_swipeHistory as if a player had swiped. A second switch on m_makiMode reads those
 * directions and cuts straws on the truck, plays effects, and applies penalties through
 * resetGameMode and taraiFallFunction. The timeline also starts the finisher sequence (modes 9 to
 * 12) and finally returns to the menu, while any real touch returns to the menu at once. Start
 * must run first, since it builds the truck, slash, finger and particle objects that Update uses.
 */
using UnityEngine;

public class MakiDemo : GameMain {
    /// <summary>
    /// Mode 2 and mode 11 wait this many seconds before acting, and modes 5 and 8 wait six times as
    /// long, 0.6 seconds.
    /// </summary>
    private const float SLASH_WAIT = 0.1f;
    private const float FINISHER_WAIT = 0.1f;
    /// <summary>
    /// Size of m_demoSwitch. The timeline checks indexes 0 to 23, and a new bool array starts all
    /// false, so every step begins unfired.
    /// </summary>
    private const int DEMO_NUM = 24;

    public GameObject m_particleObject;
    public GameObject m_slashParticle;
    public UIAtlas m_makiAtlas;

    private TruckObject m_truckObject;
    private SlashObject m_slashObject;
    private GameObject m_ptclParent;

    private Camera m_backNGUICamera;

    /// <summary>
    /// Queue of up to three pending cut directions, with slot 0 first and -1 marking an empty slot.
    /// The timeline writes slot 0, and mode 1 reads it and then shifts the other slots forward.
    /// </summary>
    private int[] m_swipeHistory = new int[] { -1, -1, -1 };

    private FingerObject m_fingerObject;

    /// <summary>
    /// State of the cutting state machine in Update: 0 spawns, 1 waits for a direction, 2 to 4
    /// resolve a hit or a miss, 5 and 6 send the truck off, 7 and 8 restart, and 9 to 12 run the
    /// finisher.
    /// </summary>
    private int m_makiMode;
    private int m_swipeDir;
    /// <summary>
    /// Timer in seconds shared by the waiting modes. Each mode sets it back to zero when its wait
    /// ends, so the next mode's wait starts from zero.
    /// </summary>
    private float m_makiCnt;
    /// <summary>
    /// Refreshed every frame from whether the truck still has a TruckParent. Modes that find it
    /// false fall through to resetGameMode.
    /// </summary>
    private bool m_truckFlg;
    /// <summary>
    /// Copied from the truck each frame while the truck exists and used to offset cut positions.
    /// resetGameMode restarts without a penalty when this is 3 or more.
    /// </summary>
    private int m_arrowCnt;

    /// <summary>
    /// Seconds accumulated while m_startFlg is set and no fade is running. Every timeline step
    /// compares it against a fixed threshold.
    /// </summary>
    private float m_demoCnt;
    private bool m_demoPush;

    /// <summary>
    /// One flag per timeline step, set when the step fires so it cannot fire again.
    /// </summary>
    private bool[] m_demoSwitch;

    /// <summary>
    /// Sets the demo flag before calling base.Start, so it is already true while the base setup
    /// runs. It then attaches the truck, slash, black, finger and demo components and creates the
    /// TaraiParent and ParticleParent objects that later calls place effects under.
    /// </summary>
    public override void Start() {
        m_demoFlg = true;
        base.Start();


        // 最大カウント設定
        m_gameCountMax = 40;

        //アニメーション
        m_girlAnimator.playBodyAnimation("Attack_Idle");
        m_girlAnimator.playHeadAnimation("Idle");
        // Attack_01, which the finisher at step 22 plays, and Attack_02 both get speed 2.
        m_girlAnimator.changeBodyAnimationSpeed(2f, "Attack_01");
        m_girlAnimator.changeBodyAnimationSpeed(2f, "Attack_02");


        // まき作成
        GameObject makiObject = new GameObject("MakiObject");
        makiObject.transform.parent = this.gameObject.transform;
        makiObject.transform.localPosition = Vector3.zero;
        makiObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        makiObject.transform.localScale = Vector3.one;

        // The truck and slash components go on the back panel, while TaraiParent and the black
        // overlay hang under MakiObject.
        m_truckObject = m_backPanel.AddComponent<TruckObject>();
        m_truckObject.m_sceneAtlas = m_makiAtlas;

        m_taraiParent = new GameObject("TaraiParent");
        m_taraiParent.transform.parent = makiObject.transform;
        m_taraiParent.transform.localPosition = Vector3.zero;
        m_taraiParent.transform.localScale = Vector3.one;

        m_slashObject = m_backPanel.AddComponent<SlashObject>();
        m_slashObject.m_sceneAtlas = m_gameAtlas;

        m_ptclParent = new GameObject("ParticleParent");
        // ParticleParent has no parent, so this local position is also its world position.
        // appParticle aims each slash effect from this point.
        m_ptclParent.transform.localPosition = new Vector3(-1f, 5f, 0f);

        m_blackObject = makiObject.AddComponent<BlackObject>();
        m_blackObject.m_sceneAtlas = m_gameAtlas;

        m_fingerObject = m_commonPanel.AddComponent<FingerObject>();
        m_fingerObject.m_sceneAtlas = m_gameAtlas;

        DemoObject demoObject = m_commonPanel.AddComponent<DemoObject>();
        demoObject.m_sceneAtlas = m_gameAtlas;
        demoObject.appDemoObject();

        m_backNGUICamera = m_backPanel.transform.parent.gameObject.GetComponent<Camera>();

        // BGM名設定
        m_bgmName = "Balloon_BGM";

        // デモフラグ
        m_demoSwitch = new bool[DEMO_NUM];
        for (int i = 0; i < 20; i++) {
            m_demoSwitch[i] = false;
        }

        // Mode 0 makes the first started frame spawn a truck set.
        m_makiMode = 0;

        // 的を削除
        Destroy(m_targetObject.gameObject);
    }

    /// <summary>
    /// Does nothing while a screen fade runs. Otherwise it runs the base frame, refreshes the truck
    /// state, advances the timeline and then steps the state machine, so a direction the timeline
    /// writes in a frame is read by mode 1 in that same frame.
    /// </summary>
    public override void Update() {
        if (!MyNavigater.Instance.FadeFlg) {
            base.Update();

            // Any touch ends the demo and goes back to the menu.
            if (TouchInput.checkTouch()) {
                backMenu();
            }

            m_truckFlg = (m_truckObject.TruckParent != null);
            if (m_truckFlg) {
                m_arrowCnt = m_truckObject.getArrowCnt();

                // まき移動
                m_truckObject.moveTruck(148);
            }

            if (m_startFlg) {
                // デモカウンター計算
                m_demoCnt += Time.deltaTime;

                // A step fires once its time is reached and it has not fired yet. If one long
                // frame passes several thresholds, all of those steps fire in that frame.
                for (int i = 0; i < DEMO_NUM; i++) {
                    if (!m_demoSwitch[i]) {
                        switch (i) {
                            case 0:
                            case 9:
                                // Steps 0 and 9 fire at 0.5 + i * 0.4 seconds, which gives 0.5 s
                                // and 4.1 s.
                                if (m_demoCnt >= 0.5f + i * 0.4f) {
                                    // 指表示
                                    m_fingerObject.appFinger(Vector3.zero);

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 1:
                            case 4:
                            case 7:
                                // Steps 1, 4 and 7 show a finger swipe along the truck's current
                                // cutting angle at 1.8, 2.4 and 3.0 s.
                                if (m_demoCnt >= 1.8f + (i - 1) * 0.2f) {
                                    // 指スワイプ
                                    m_fingerObject.swipeFinger(m_truckObject.checkCuttingAngle());

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 10:
                            case 13:
                            case 16:
                                // The second round, at 5.9, 7.1 and 8.3 s, swipes the opposite
                                // way. Adding 4 and wrapping at 8 turns the direction by four
                                // 45-degree steps: angle 5 becomes 9, which wraps to 1.
                                if (m_demoCnt >= 5.9f + (i - 10) * 0.4f) {
                                    // 指スワイプ
                                    int angle = m_truckObject.checkCuttingAngle() + 4;
                                    if (angle >= 8) {
                                        angle = angle - 8;
                                    }
                                    m_fingerObject.swipeFinger(angle);

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 2:
                            case 5:
                            case 8:
                                // Steps 2, 5 and 8 write the same direction into slot 0 at 2.0,
                                // 2.6 and 3.2 s, 0.2 s after each finger swipe. Mode 1 then
                                // handles it like a real swipe.
                                if (m_demoCnt >= 2f + (i - 2) * 0.2f) {
                                    // デモまき斬る方向保存
                                    m_swipeHistory[0] = m_truckObject.checkCuttingAngle();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 11:
                            case 14:
                            case 17:
                                // Slot 0 gets the same reversed direction as the matching finger
                                // swipe, at 6.1, 7.3 and 8.5 s.
                                if (m_demoCnt >= 6.1f + (i - 11) * 0.4f) {
                                    // デモまき斬る方向保存
                                    int angle = m_truckObject.checkCuttingAngle() + 4;
                                    if (angle >= 8) {
                                        angle = angle - 8;
                                    }
                                    m_swipeHistory[0] = angle;

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 3:
                            case 6:
                                // Steps 3 and 6 fire at 2.2 and 2.8 s.
                                if (m_demoCnt >= 2.2f + (i - 3) * 0.2f) {
                                    // 指非表示
                                    m_fingerObject.appFinger(Vector3.zero);

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 12:
                            case 15:
                                // Steps 12 and 15 fire at 6.3 and 7.5 s.
                                if (m_demoCnt >= 6.3f + (i - 12) * 0.4f) {
                                    // 指非表示
                                    m_fingerObject.appFinger(Vector3.zero);

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 18:
                                // At 12 s the finisher button becomes active, so the finger can
                                // press it a second later.
                                if (m_demoCnt >= 12f) {
                                    // 指非表示
                                    m_fingerObject.appFinger(Vector3.zero);

                                    // フィニッシャーボタン有効化
                                    m_lifeBar.finisherActive();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 20:
                                // The finger moves to the finisher button position at 13 s and
                                // taps it at 13.8 s.
                                if (m_demoCnt >= 13f) {
                                    // 指タップ
                                    m_fingerObject.moveFinger(new Vector3(-148f, -290f, 0f));

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 21:
                                if (m_demoCnt >= 13.8f) {
                                    // 指タップ
                                    m_fingerObject.tapFinger();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 22:
                                // 0.05 s after the tap, the demo starts the finisher itself: it
                                // sets mode 9, plays the attack animations, sets the finisher flag
                                // and stops the truck.
                                if (m_demoCnt >= 13.85f) {
                                    m_demoSwitch[i] = true;

                                    m_makiMode = 9;

                                    // 女アニメーション
                                    m_girlAnimator.playBodyAnimation("Attack_01");
                                    m_girlAnimator.playHeadAnimation("Attack");
                                    m_girlAnimator.changeHandTrailEnable(true);

                                    // フィニッシャーボタン非表示
                                    m_lifeBar.finisherBanish();
                                    m_lifeBar.FinisherMode = 2;

                                    m_finisherFlg = true;

                                    m_truckObject.stopTruck();
                                }
                                break;
                            case 23:
                                // The final step, at 16.5 s after the finisher sequence, returns
                                // to the menu.
                                if (m_demoCnt >= 16.5f) {
                                    // メニューへ戻る
                                    backMenu();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Runs after the timeline every frame. Each case sets at most the next mode, so
                // one frame advances at most one state.
                switch (m_makiMode) {
                    case 0:
                        // まき生成
                        m_truckObject.appTruckSet();

                        for (int i = 0; i < 3; i++) {
                            m_swipeHistory[i] = -1;
                        }

                        m_makiMode = 1;
                        break;
                    case 1:
                        if (m_truckFlg) {
                            // まきを斬る方向を受け取る
                            m_swipeDir = m_swipeHistory[0];

                            // フリックされたか
                            if (m_swipeDir != -1 && m_swipeDir != 2 && m_swipeDir != 6) {
                                // マキ切るアニメーション
                                attackAnimation(true);

                                m_makiMode = 2;

                                // バッファー処理
                                m_swipeHistory[0] = m_swipeHistory[1];
                                m_swipeHistory[1] = m_swipeHistory[2];
                                m_swipeHistory[2] = -1;

                                // パーティクル生成
                                appParticle();

                                // SE再生
                                SoundPlayer.instance.playSE("Shot");
                            }
                        } else {
                            resetGameMode();
                        }
                        break;
                    case 2:
                        m_makiCnt += Time.deltaTime;
                        // The hit test runs 0.1 s after the attack animation, particle and sound
                        // began.
                        if (m_makiCnt >= SLASH_WAIT) {
                            m_makiCnt = 0f;

                            if (m_truckFlg) {
                                //まきを衝突判定
                                bool isCutting = m_truckObject.cuttingStraw(m_swipeDir, false);

                                if (isCutting) {
                                    // Combo text position in world units. For TruckX 100 and
                                    // m_arrowCnt 1 it is 100 * 0.0035 - 0.5 + 0.5 = 0.35.
                                    Vector3 pos = new Vector3(m_truckObject.TruckX * 0.0035f - 0.5f + m_arrowCnt * 0.5f, 0, 0);

                                    //コンボカウント生成
                                    appComboCount(pos);
                                    //斬れ線生成
                                    m_slashObject.SlashPosition = new Vector3(m_truckObject.TruckX - 190 + m_arrowCnt * 160, 24, 0);
                                    // Each direction step is 45 degrees, so direction 3 draws at
                                    // 135.
                                    m_slashObject.SlashAngle = m_swipeDir * 45;
                                    m_slashObject.appSlash(false);

                                    m_makiMode = 3;
                                } else {
                                    m_makiMode = 4;

                                    // たらいが落ちる
                                    taraiFallFunction();

                                    // まき停止
                                    m_truckObject.stopTruck();
                                }
                            } else {
                                resetGameMode();
                            }
                        }
                        break;
                    case 3:
                        if (m_truckFlg) {
                            //まきを斬きれたかどうか
                            ParticleSystem ptcle = m_particleObject.GetComponent<ParticleSystem>();
                            // Hit particle x for TruckX 100 and m_arrowCnt 1 is 2.5 - 12 + 4 =
                            // -5.5. Simulate(0) followed by Play(true) restarts the effect from
                            // its start, children included.
                            m_particleObject.transform.localPosition = new Vector3(m_truckObject.TruckX * 0.025f - 12 + m_arrowCnt * 4, 10f, 5f);
                            ptcle.Simulate(0.0f);
                            ptcle.Play(true);

                            SoundPlayer.instance.playSE("Ninja_Cut_02");

                            //まきを全部切ったら
                            if (m_truckObject.checkStraw()) {
                                m_makiMode = 5;
                            } else {
                                m_makiMode = 1;
                            }
                        } else {
                            resetGameMode();
                        }
                        break;
                    case 4:
                        if (m_truckFlg) {
                            m_makiCnt += Time.deltaTime;

                            // After a miss the truck stays stopped for one second, then restarts
                            // with the queue cleared.
                            if (m_makiCnt >= 1f) {
                                m_makiCnt = 0f;

                                // まき再稼働
                                m_truckObject.restartTruck();

                                m_makiMode = 1;

                                for (int i = 0; i < 3; i++) {
                                    m_swipeHistory[i] = -1;
                                }
                            }
                        } else {
                            resetGameMode();
                        }

                        break;
                    case 5:
                        m_makiCnt += Time.deltaTime;
                        // Waits 0.6 s and then accelerates the truck. Mode 6 only waits for the
                        // truck to disappear.
                        if (m_makiCnt >= SLASH_WAIT * 6) {
                            m_makiCnt = 0f;

                            if (m_truckFlg) {
                                // まき加速
                                m_truckObject.accelTruck();

                                m_makiMode = 6;
                            } else {
                                resetGameMode();
                            }
                        }
                        break;
                    case 6:
                        // 終了チェック
                        if (!m_truckFlg) {
                            resetGameMode();
                        }
                        break;
                    case 7:
                        // リセット
                        m_makiMode = 0;
                        break;
                    case 8:
                        m_makiCnt += Time.deltaTime;
                        if (m_makiCnt >= SLASH_WAIT * 6) {
                            m_makiCnt = 0f;

                            m_makiMode = 0;
                        }
                        break;
                    case 9:
                        // フィニッシャーへ
                        if (m_truckFlg) {
                            m_makiCnt += Time.deltaTime;
                            if (m_makiCnt >= SLASH_WAIT) {
                                m_makiCnt = 0f;

                                m_makiMode = 10;
                                m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
                                m_girlAnimator.stopBodyAnimation();

                                m_blackObject.setActive(true);
                            }
                        } else {
                            resetGameMode();
                        }
                        break;
                    case 10:
                        // 攻撃
                        m_girlAnimator.restartBodyAnimation();
                        m_blackObject.setActive(false);

                        // ボイス再生
                        SoundPlayer.instance.playVoice("Cut03");

                        // 効果音再生
                        SoundPlayer.instance.playSE("Air_Cut");

                        m_makiMode = 11;

                        break;
                    case 11:
                        m_makiCnt += Time.deltaTime;
                        if (m_makiCnt >= SLASH_WAIT) {
                            // 波動再生
                            m_slashParticle.particleSystem.Play();

                            m_makiCnt = 0f;

                            m_makiMode = 12;
                        }
                        break;
                    case 12:
                        // Cuts every remaining position from m_arrowCnt up to 3 using the truck's
                        // own cutting angle. m_arrowCnt was read at the start of the frame and
                        // stays fixed here, so with 1 the loop runs twice and places combo counts
                        // at TruckX - 30 and TruckX + 130.
                        for (int i = 0; i < (3 - m_arrowCnt); i++) {
                            int dir = m_truckObject.checkCuttingAngle();

                            // まきを切る
                            m_truckObject.cuttingStraw(dir, true);

                            Vector3 pos = new Vector3(m_truckObject.TruckX - 190 + (m_arrowCnt + i) * 160, 24, 0);

                            //コンボカウント生成
                            appComboCount(pos);
                        }

                        // 切りエフェクト
                        ParticleSystem ptcl = m_particleObject.GetComponent<ParticleSystem>();
                        // These larger settings stay on the shared particle system, so later mode
                        // 3 hits use them too. The x offset is fixed at the value for m_arrowCnt
                        // 2, which is 2 * 4 = 8.
                        ptcl.startSpeed = 24f;
                        ptcl.maxParticles = 80;
                        m_particleObject.transform.localPosition = new Vector3(m_truckObject.TruckX * 0.025f - 12 + 2 * 4, 10f, 5f);
                        ptcl.Simulate(0.0f);
                        ptcl.Play(true);

                        // SE
                        SoundPlayer.instance.playSE("Critical_Cut");

                        // Goes back to mode 5, which accelerates the restarted truck after 0.6 s.
                        m_makiMode = 5;

                        // まき再稼働
                        m_truckObject.restartTruck();

                        // フィニッシャーリセット
                        m_lifeBar.resetFinisherLevel();

                        break;
                }
            }

            // 待機アニメーション切り替え
            checkIdleAnimation();
        }
    }

    /// <summary>
    /// Reached when the truck is gone before a cycle finishes. With m_arrowCnt at 3 or more, the
    /// run restarts at once through mode 7. Otherwise a basket falls, a life is lost, and mode 8
    /// waits before restarting.
    /// </summary>
    private void resetGameMode() {
        if (m_arrowCnt >= 3) {
            m_makiMode = 7;
        } else {
            // たらいが落ちる
            taraiFallFunction();

            m_makiMode = 8;
        }
    }

    private void appParticle() {
        // Creates a new effect instance for each swipe, parents it under ParticleParent at its
        // origin, and destroys it after its particle system's duration.
        GameObject particle = Instantiate(Resources.Load("Effect/SlashParticle")) as GameObject;
        particle.transform.parent = m_ptclParent.transform;
        particle.transform.localPosition = Vector3.zero;

        // 波動の方向を求める
        Vector3 sendbackPosition = m_ptclParent.transform.localPosition;   // 送り元
        // The aim point follows the truck. TruckX 100 and m_arrowCnt 1 give x = 2.5 - 8 + 4 =
        // -1.5, seen from the origin at (-1, 5, 0).
        Vector3 targetPosition = new Vector3(m_truckObject.TruckX * 0.025f - 8 + m_arrowCnt * 4, 10f, 5f);  // 行き先
        Vector3 toTarget = targetPosition - sendbackPosition;               // 方向
        Quaternion looking = Quaternion.LookRotation(toTarget);             // Quaternionに変換
        // Slerp with t = 1 returns the target rotation, so the effect faces the aim point exactly.
        particle.transform.rotation = Quaternion.Slerp(particle.transform.rotation, looking, 1.0f);

        Destroy(particle, particle.GetComponentInChildren<ParticleSystem>().duration);
    }

    private void taraiFallFunction() {
        // The basket's drop height follows m_heightPoint, so 0.5 gives y = -60 + 80 = 20.
        fallTarai(new Vector3(-280, -60f + 160f * m_heightPoint, 0), new Vector3(1.5f, 1.5f, 1f));

        // minusLife's result becomes m_deadFlg, and every penalty also clears the combo count.
        m_deadFlg = m_lifeBar.minusLife(1);

        banishComboCount();
    }
}
