/*
 * Runs a scripted, self-playing demo of the ninja-cutting game on top of GameMain. A timeline in
 * Update, driven by seconds in m_demoCnt, spawns ninjas at fixed positions through
 * createNinjaPanel, moves and taps a hint finger, and raises m_demoPush or m_demoFinisher in place
 * of player input. The normal branch then cuts the first ninja collider under NinjaParent through
 * destroyNinjaPanel. The finisher branch steps m_fMode through camera work and effects and then
 * cuts every living ninja. m_ninjaPosList records occupied positions, removeNo and addBanishCnt
 * are public hooks, and any touch returns to the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class NinjaDemo : GameMain {
    /// <summary>
    /// Number of counted addBanishCnt calls that triggers one penalty, after which the count starts
    /// over.
    /// </summary>
    private const int BANISH_MAX = 5;
    /// <summary>
    /// Timeline steps 0 to 39, one flag each. Start clears every flag.
    /// </summary>
    private const int DEMO_NUM = 40;

    /// <summary>
    /// Seconds between finisher steps in m_fMode. It is also handed to SlashObject as its delay.
    /// </summary>
    private const float FINISHER_WAIT = 0.1f;
    public Material[] m_ninjaMaterials;
    public Material[] m_doorMaterials;
    public Camera m_subCamera;
    public GameObject m_slashParticle;

    private Camera m_nguiCamera;

    private GameObject m_ninjaParent;
    private DoorObject m_doorObject;

    private SlashObject m_slashObject;

    private List<int> m_ninjaPosList;

    private float m_appTime = 0;

    private int m_destroyCnt;

    private Vector3 m_touchPosition;
    /// <summary>
    /// Aim points for slash effects, indexed by a ninja's position type from 0 to 4.
    /// </summary>
    private readonly Vector3[] PARTICLE_POS = { new Vector3(24.4f, -11f, 211f),
											 new Vector3(-37.7f, -13f, 211f),
											 new Vector3(55.7f, 45.5f, 211f),
                                             new Vector3(33.1f, 44.5f, 211f),
		                                     new Vector3(-26.9f, 36.3f, 211f)};

    /// <summary>
    /// Counter for addBanishCnt, set back to zero whenever it reaches BANISH_MAX.
    /// </summary>
    private int m_banishCnt;

    /// <summary>
    /// Timer and state for the finisher branch. m_fMode runs 0 to 3 in order and then returns to 0.
    /// </summary>
    private float m_fCnt;
    private int m_fMode;

    private GameObject m_ptclParent;

    private FingerObject m_fingerObject;

    /// <summary>
    /// Points the finger moves to before each demo tap. Indexes 0 to 2 serve the first round of
    /// taps, and 3 and 4 serve the second round; index 3 is also used for the tap at 9.5 s.
    /// </summary>
    private readonly Vector3[] DEMO_NINJA_POS = { new Vector3(320, 140, 0),
                                               new Vector3(210, 120, 0),
                                             new Vector3(-80, 100, 0),
                                             new Vector3(190, -120, 0),
                                             new Vector3(-120, -100, 0)};

    /// <summary>
    /// Ninja type and position for createNinjaPanel. The timeline sets both right before each call.
    /// </summary>
    private int m_demoNinjaNo;
    private int m_demoPosNo;

    private float m_demoCnt;
    private Vector2 m_demoTouchPos;
    /// <summary>
    /// One-shot requests from the timeline: one for a normal cut and one for the finisher start.
    /// The cut branch clears each flag when it handles it.
    /// </summary>
    private bool m_demoPush;
    private bool m_demoFinisher;

    private bool[] m_demoSwitch;

    /// <summary>
    /// Sets the demo flag before calling base.Start, then builds the scene. It creates
    /// ParticleParent as the origin for slash effects, NinjaObject holding the slash, black overlay
    /// and TaraiParent, and NinjaParent and DoorParent, both at x = 120.
    /// </summary>
    public override void Start() {
        m_demoFlg = true;
        base.Start();

        // 最大カウント設定
        m_gameCountMax = 30;

        //アニメーション
        m_girlAnimator.playBodyAnimation("Attack_Idle");
        m_girlAnimator.playHeadAnimation("Idle");
        m_girlAnimator.changeBodyAnimationSpeed(2f, "Attack_01");
        m_girlAnimator.changeBodyAnimationSpeed(2f, "Attack_02");
        // カメラ取得
        m_nguiCamera = gameObject.transform.parent.gameObject.GetComponent<Camera>();

        // パーティクル用のゲームオブジェクト
        m_ptclParent = new GameObject("ParticleParent");
        // ParticleParent has no parent, so this is its world position. appParticle aims from here.
        m_ptclParent.transform.localPosition = new Vector3(-4, 4, 1);

        GameObject ninja = new GameObject("NinjaObject");
        ninja.transform.parent = this.gameObject.transform;
        ninja.transform.localPosition = Vector3.zero;
        ninja.transform.localRotation = Quaternion.Euler(Vector3.zero);
        ninja.transform.localScale = Vector3.one;

        m_slashObject = ninja.AddComponent<SlashObject>();
        m_slashObject.m_sceneAtlas = m_gameAtlas;
        // Every ninja cut uses the same 30-degree slash angle.
        m_slashObject.SlashAngle = 30;
        m_slashObject.SlashDelay = FINISHER_WAIT;
        m_blackObject = ninja.AddComponent<BlackObject>();
        m_blackObject.m_sceneAtlas = m_gameAtlas;

        m_taraiParent = new GameObject("TaraiParent");
        m_taraiParent.transform.parent = ninja.transform;
        m_taraiParent.transform.localPosition = Vector3.zero;
        m_taraiParent.transform.localScale = Vector3.one;

        m_ninjaParent = new GameObject("NinjaParent");
        m_ninjaParent.transform.localPosition = new Vector3(120, 0, 0);

        GameObject doorParent = new GameObject("DoorParent");

        m_doorObject = doorParent.AddComponent<DoorObject>();
        m_doorObject.appDoorObject(m_doorMaterials);

        // Placed at the same x as NinjaParent, so the doors share the ninjas' offset.
        m_doorObject.transform.localPosition = new Vector3(120, 0, 0);

        DemoObject demoObject = m_commonPanel.AddComponent<DemoObject>();
        demoObject.m_sceneAtlas = m_gameAtlas;
        demoObject.appDemoObject();

        m_fingerObject = m_commonPanel.AddComponent<FingerObject>();
        m_fingerObject.m_sceneAtlas = m_gameAtlas;

        // Holds the position types currently taken. createNinjaPanel refuses to spawn once five
        // are recorded.
        m_ninjaPosList = new List<int>();

        // BGM名設定
        m_bgmName = "Title_BGM";

        // デモフラグ
		m_demoSwitch = new bool[DEMO_NUM];
		for(int i = 0; i < DEMO_NUM; i++) {
			m_demoSwitch[i] = false;
		}

        // 的を削除
        Destroy(m_targetObject.gameObject);
    }

    /// <summary>
    /// Skipped during a fade. Each frame it runs the base update, returns to the menu on any touch,
    /// advances the timeline, and then handles either a pending normal cut or the next finisher
    /// step.
    /// </summary>
    public override void Update() {
        if (!MyNavigater.Instance.FadeFlg) {
            base.Update();

            if (TouchInput.checkTouch()) {
                backMenu();
            }

            if (m_startFlg) {
                // デモカウンター計算
                m_demoCnt += Time.deltaTime;
				
				// A step fires once m_demoCnt passes its time and never again. Steps whose times
				// fall inside one long frame all fire in that frame.
				for (int i = 0; i < DEMO_NUM; i++) {
					if (!m_demoSwitch[i]) {
						switch(i) {
                            case 0:
                                // 忍者出現
                                if (m_demoCnt >= 1f) {
                                    // 指表示
                                    m_fingerObject.appFinger(Vector3.zero);
                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 1:
                            case 2:
                            case 3:
                                // 忍者出現
                                if (m_demoCnt >= 3f + (i - 1) * 0.3f) {
                                    m_demoPosNo = i + 1;
                                    m_demoNinjaNo = i - 1;

                                    createNinjaPanel();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 13:
                            case 14:
                                // 忍者出現
                                if (m_demoCnt >= 5.5f + (i - 13) * 0.3f) {
                                    m_demoPosNo = i - 13;
                                    m_demoNinjaNo = i - 10;

                                    createNinjaPanel();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 4:
                            case 7:
                            case 10:
                                // 指移動
                                if (m_demoCnt >= 4f + (i - 4) / 3 * 0.5f) {
                                    m_fingerObject.moveFinger(DEMO_NINJA_POS[(i - 4) / 3]);

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 5:
                            case 8:
                            case 11:
                                // 指タップ
                                if (m_demoCnt >= 4.2f + (i - 5) / 3 * 0.5f) {
                                    m_fingerObject.tapFinger();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 6:
                            case 9:
                            case 12:
                                // 忍者タッチ
                                if (m_demoCnt >= 4.4f + (i - 6) / 3 * 0.5f) {
                                    m_demoPush = true;

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 15:
                            case 18:
                                // 指移動
                                if (m_demoCnt >= 6.5f + (i - 15) / 3 * 0.5f) {
                                    m_fingerObject.moveFinger(DEMO_NINJA_POS[(i - 15) / 3 + 3]);

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 16:
                            case 19:
                                // 指タップ
                                if (m_demoCnt >= 6.7f + (i - 16) / 3 * 0.5f) {
                                    m_fingerObject.tapFinger();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 17:
                            case 20:
                                // 忍者タッチ
                                if (m_demoCnt >= 6.9f + (i - 17) / 3 * 0.5f) {
                                    m_demoPush = true;

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 21:
                                // 忍者出現
                                if (m_demoCnt >= 9f) {
                                    m_demoPosNo = 0;
                                    m_demoNinjaNo = 5;

                                    createNinjaPanel();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 22:
                                // 指移動
                                if (m_demoCnt >= 9.5f) {
                                    m_fingerObject.moveFinger(DEMO_NINJA_POS[3]);

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 23:
                                // 指タップ
                                if (m_demoCnt >= 9.7f) {
                                    m_fingerObject.tapFinger();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 24:
                                // 忍者タッチ
                                if (m_demoCnt >= 9.9f) {
                                    m_demoPush = true;

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 25:
                            case 26:
                            case 27:
                            case 28:
                            case 29:
                                // 忍者出現
                                if (m_demoCnt >= 11f + (i - 25) * 0.3f) {
                                    m_demoPosNo = i - 25;
                                    m_demoNinjaNo = i - 25;

                                    createNinjaPanel();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 30:
                            case 31:
                            case 32:
                            case 33:
                            case 34:
                                // 忍者出現
                                if (m_demoCnt >= 17f + (i - 30) * 0.3f) {
                                    m_demoPosNo = i - 30;
                                    m_demoNinjaNo = i - 30;

                                    createNinjaPanel();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 35:
                                // The finisher button activates at 17 s, the finger moves to it at
                                // 18 s, and it taps at 18.8 s.
                                if (m_demoCnt >= 17f) {
                                    // フィニッシャーボタン有効化
                                    m_lifeBar.finisherActive();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 36:
                                if (m_demoCnt >= 18f) {
                                    // 指タップ
                                    m_fingerObject.moveFinger(new Vector3(-148, -290, 0));

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 37:
                                if (m_demoCnt >= 18.8f) {
                                    // 指タップ
                                    m_fingerObject.tapFinger();

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 38:
                                // 0.05 s after the tap, the cut branch starts the finisher.
                                if (m_demoCnt >= 18.85f) {
                                    m_demoFinisher = true;

                                    m_demoSwitch[i] = true;
                                }
                                break;
                            case 39:
                                // メニューへ戻る
                                if (m_demoCnt >= 21.5f) {
                                    backMenu();

                                    m_demoSwitch[i] = true;
                                }
                                break;
						}
					}
				}

                // 普通の斬り処理
                if (!m_finisherFlg) {
                    if (m_demoPush) {
                        // Works on the first BoxCollider found under NinjaParent. A collider whose
                        // parent carries DoorObject is not cut.
                        GameObject ninja = m_ninjaParent.GetComponentInChildren<BoxCollider>().gameObject;
                        m_touchPosition = m_subCamera.WorldToScreenPoint(ninja.transform.parent.transform.position);

                        if (ninja != null && ninja.transform.parent.gameObject.GetComponent<DoorObject>() == null) {
                            // 忍者パネルを破壊
                            destroyNinjaPanel(ninja, false, true);

                            // キャラクターアニメーション切り替え
                            attackAnimation(true);

                            // SE再生
                            SoundPlayer.instance.playSE("Shot");
                        }
                        // Cleared even when nothing was cut, so a request never carries over to a
                        // later frame.
                        m_demoPush = false;
                    } else if (m_demoFinisher) {
                        //女アニメーション
                        m_girlAnimator.playBodyAnimation("Attack_01");
                        m_girlAnimator.playHeadAnimation("Attack");
                        m_girlAnimator.changeHandTrailEnable(true);

                        //フィニッシャーボタン非表示
                        m_lifeBar.finisherBanish();
                        m_lifeBar.FinisherMode = 2;

                        // Setting the flag sends the following frames to the m_fMode branch, which
                        // starts at 0.
                        m_finisherFlg = true;

                        //コンボリセット
                        resetGainCount();

                        //忍者のアニメーションストップフラグを立てる
                        NinjaObject[] ninjaObjList = m_ninjaParent.GetComponentsInChildren<NinjaObject>();
                        foreach (NinjaObject script in ninjaObjList) {
                            script.StopFlg = true;
                        }
                        // ドアのストップフラグを立てる
                        m_doorObject.StopFlg = true;

                        m_demoFinisher = false;
                    }
                }
                // 必殺の斬り処理
                else {
                    switch (m_fMode) {
                        case 0:
                            m_fCnt += Time.deltaTime;
                            // After 0.1 s the finisher camera starts, the girl's body animation
                            // pauses and the black overlay shows.
                            if (m_fCnt >= FINISHER_WAIT) {
                                m_fCnt = 0f;
                                m_fMode = 1;
                                m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
                                m_girlAnimator.stopBodyAnimation();

                                m_blackObject.setActive(true);
                            }
                            break;
                        case 1:
                            // 攻撃
                            m_girlAnimator.restartBodyAnimation();
                            m_blackObject.setActive(false);

                            // ボイス再生
                            SoundPlayer.instance.playVoice("Cut03");

                            // 効果音再生
                            SoundPlayer.instance.playSE("Air_Cut");

                            m_fMode = 2;

                            break;
                        case 2:
                            m_fCnt += Time.deltaTime;
                            // Another 0.1 s later the wave particle plays.
                            if (m_fCnt >= FINISHER_WAIT) {
                                // 波動再生
                                m_slashParticle.particleSystem.Play();

                                m_fCnt = 0f;
                                m_fMode = 3;
                            }
                            break;
                        case 3:
                            // Only the first ninja iterated gets seFlg true, so at most one slash
                            // sound plays. The flag clears after the first ninja even if that
                            // ninja is skipped.
                            bool seFlg = true;
                            foreach (NinjaObject ninjaScript in m_ninjaParent.GetComponentsInChildren<NinjaObject>()) {
                                // 忍者を動かす
                                ninjaScript.StopFlg = false;

                                // Type 5 ninjas and dead ninjas are spared. The Ninja_M child is
                                // passed because destroyNinjaPanel works on its parent.
                                if (ninjaScript.NinjaType != 5 && !ninjaScript.DeadFlg) {
                                    // 忍者パネルを破壊
                                    destroyNinjaPanel(ninjaScript.transform.FindChild("Ninja_M").gameObject, true, seFlg);
                                }
                                seFlg = false;
                            }

                            // SE
                            SoundPlayer.instance.playSE("Critical_Cut");

                            // ドアのストップフラグを下げる
                            m_doorObject.StopFlg = false;

                            // Normal cutting resumes from the next frame, with m_fMode back at 0
                            // and the finisher level reset.
                            m_fMode = 0;

                            // フィニッシャーリセット
                            m_finisherFlg = false;
                            m_lifeBar.resetFinisherLevel();
                            break;
                    }
                }
            }

            // 待機アニメーション切り替え
            checkIdleAnimation();
        }
    }

    /// <summary>
    /// Spawns one ninja under NinjaParent from m_demoPosNo and m_demoNinjaNo and records its
    /// position. It returns without spawning when five positions are already recorded.
    /// </summary>
    private void createNinjaPanel() {
        if (m_ninjaPosList.Count >= 5) {
            return;
        }

        int posType = m_demoPosNo;
        int ninjaType = m_demoNinjaNo;

        // The position is recorded here, and removeNo is the shown way to free it again.
        m_ninjaPosList.Add(posType);

        GameObject ninjaObj = new GameObject("Ninja");
        ninjaObj.transform.parent = m_ninjaParent.transform;
        NinjaObject ninjaScript = ninjaObj.AddComponent<NinjaObject>();

        // The interval shrinks by 0.03 per combo. m_comboCnt 10 gives 2.2, and the door then opens
        // with 1.95.
        float interval = 2.5f - (0.03f * m_comboCnt);

        if (posType == 0 || posType == 1) {
            // Positions 0 and 1 are door positions. If that door is not already open, the ninja's
            // AppFlg is set false before the door opens.
            if (!m_doorObject.checkOpenFlg(posType)) {
                ninjaScript.AppFlg = false;
            }

            // ドアを開く
            m_doorObject.openDoor(posType, interval - 0.25f);
        }

        ninjaScript.appNinjaQuad(m_ninjaMaterials, this, posType, ninjaType, interval);
    }

    /// <summary>
    /// Cuts the ninja whose child obj was hit. It places the slash at the ninja's spot in this
    /// object's local space, starts the ninja's destruction, closes its door, and then either
    /// applies the type-5 penalty or adds a combo count.
    /// </summary>
    private void destroyNinjaPanel(GameObject obj, bool finisher, bool seFlg) {
        GameObject ninja = obj.transform.parent.gameObject;

        // サブカメラの位置修正
        m_subCamera.transform.localPosition -= new Vector3(120, 0, 0);
        Vector3 ninjaPos = m_subCamera.WorldToScreenPoint(ninja.transform.localPosition);
        // The sub camera's screen point becomes a point from the NGUI camera and is then made
        // local to this object. z is zeroed so the slash lies on the panel plane.
        Vector3 target = m_nguiCamera.ScreenToWorldPoint(ninjaPos);
        Vector3 relativePos = base.gameObject.transform.InverseTransformPoint(target);
        relativePos.z = 0;


        // パーティクルの位置修正
        m_slashObject.SlashPosition = relativePos;
        // カメラの位置修正
        m_subCamera.transform.localPosition += new Vector3(120, 0, 0);

        NinjaObject script = ninja.GetComponent<NinjaObject>();
        script.startDestroy();

        int posType = script.PosType;
        int ninjaType = script.NinjaType;

        // 左右切り替え
        m_slashObject.appSlash(seFlg);


        // Normal cuts get an aimed particle. The finisher uses its own wave particle instead.
        if (!finisher) {
            // パーティクル再生
            appParticle(posType);
        }

        if (posType == 0 || posType == 1) {
            // ドアを閉じる
            m_doorObject.closeDoor(posType, 0.5f);
        }

        // Cutting type 5 drops a basket at y = 60 + 140 * m_heightPoint, costs a life and clears
        // the combo count instead of adding to it.
        if (ninjaType == 5) {
            // たらいが落ちる
            fallTarai(new Vector3(-380, 60f + m_heightPoint * 140, 0), new Vector3(1.5f, 1.5f, 1f));
            m_deadFlg = m_lifeBar.minusLife(1);

            banishComboCount();
        } else {
            //コンボカウント生成
            appComboCount(script.EffPos);
        }

        // Counts every cut, penalty cuts included.
        m_destroyCnt++;
    }

    /// <summary>
    /// Frees a position type so createNinjaPanel can use it again. List.Remove drops only the first
    /// matching entry and changes nothing if the value is absent.
    /// </summary>
    public void removeNo(int no) {
        m_ninjaPosList.Remove(no);
    }

    /// <summary>
    /// Counts calls only while the game has neither ended nor died. Every fifth counted call drops
    /// a basket, costs a life, plays Down if minusLife reports death, clears the combo count and
    /// restarts the count.
    /// </summary>
    public void addBanishCnt() {
        if (!m_endFlg && !m_deadFlg) {
            m_banishCnt++;
            if (m_banishCnt >= BANISH_MAX) {
                // たらいが落ちる
                fallTarai(new Vector3(-380, 40f + m_heightPoint * 140, 0), Vector3.one);
                m_deadFlg = m_lifeBar.minusLife(1);

                if (m_deadFlg) {
                    SoundPlayer.instance.playSE("Down");
                }

                banishComboCount();

                m_banishCnt = 0;
            }
        }
    }

    /// <summary>
    /// Same effect as the normal cut uses, aimed from ParticleParent at (-4, 4, 1) to
    /// PARTICLE_POS[posType], so posType must be 0 to 4. Slerp with t = 1 sets the target rotation
    /// exactly.
    /// </summary>
    private void appParticle(int posType) {
        GameObject ptcl = Instantiate(Resources.Load("Effect/SlashParticle")) as GameObject;
        ptcl.transform.parent = m_ptclParent.transform;
        ptcl.transform.localPosition = Vector3.zero;

        // 波動の方向を求める
        Vector3 sendbackPosition = m_ptclParent.transform.localPosition;   // 送り元
        Vector3 targetPosition = PARTICLE_POS[posType];  // 行き先
        Vector3 toTarget = targetPosition - sendbackPosition;               // 方向
        Quaternion looking = Quaternion.LookRotation(toTarget);             // Quaternionに変換
        ptcl.transform.rotation = Quaternion.Slerp(ptcl.transform.rotation, looking, 1.0f);

        // Destroyed after its particle system's duration, so each cut's effect object is removed
        // again.
        Destroy(ptcl, ptcl.GetComponentInChildren<ParticleSystem>().duration);
    }
}
