/*
 * Plays a scripted demonstration of the run mode with no player input. Start builds the scene:
 * rhythm bar and manager, scrolling lace, pylon, board and far-background pieces, a competitor, a
 * dash gauge and a finger pointer. Update then follows a timeline driven by m_demoCnt. It queues
 * rhythm patterns into m_demoPattern and moves or taps the finger. It also sets m_demoPush and
 * m_demoFinisher where a real game would read touches. Queued entries go to the rhythm manager one
 * every 0.6 s, and each demo tap is judged through successProcess or failedProcess. Those two
 * change m_speedScale, which updateSpeedScale turns into m_speed; m_speed in turn drives
 * scrolling, distance, footsteps and animation speed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds on GameMain: it calls base.Start and base.Update and uses inherited members such as
/// m_girlAnimator, m_lifeBar and the flags m_startFlg, m_finisherFlg, m_endFlg and m_deadFlg.
/// </summary>
public class RunDemo : GameMain
{
    // デモの個数
    private const int DEMO_NUM = 30;

    // ライフを減らす数値
    private const int MINUS_LIFE = 1;

    // フィニッシャーで必要なリズムの数
    private const int FINISHER_CNT = 10;

    // 次の背景オブジェクトを出す場所
    private const float NEXT_LINE_DIST = 1000.0f;

    // 次のピロンオブジェクトを出す場所
    private const float NEXT_PIRON_DIST = 200.0f;

    // 次の遠背景オブジェクトを出す場所
    private const float NEXT_BACK_DIST = 15.0f;

    // マックススピードスケールの値
    private const float MAX_SPEED = 5.5f;

    // ミニマムスピードスケールの値
    private const float MIN_SPEED = 0.5f;

    // スピードアップの補正値
    private const float UP_SCALE = 15.0f;

    // スピードダウンの補正値
    private const float DOWN_SCALE = 0.15f;

    // 足音SE再生の時間
    private const float FOOT_SE_TIME = 0.33f;

    // リズムシフトマックス
    private const int TYPE_MAX = 4;

    // 当たり判定の上角
    private const float CORNER_X = 740.0f;

    // 相手との差が4倍になる距離
    private const float WALL_DIFF_CNT = 5.0f;

    // 攻撃アニメーション間隔時間
    private const float ATTACK_INTERVAL = 1.0f;

    // フィニッシャーウェイト時間
    private const float FINISHER_WAIT = 0.1f;
    private const float FINISHER02_WAIT = 0.15f;

    // 出現の重み
    private const int APP_PROB = 150;

    // ラン画像アトラス
    public UIAtlas m_runAtlas;

    // 距離
    private float m_distance;

    // 攻撃の間隔のカウント
    private float m_attackCnt;

    // リズムを出すまでの時間
    private float m_appCnt;

    // リズム出現の前後参照
    private int m_appMode;

    // 背景の出る位置
    private int m_nextLineCnt;
    /// <summary>
    /// Spawn counters: the next pylon appears once (m_nextPironCnt + 1) * NEXT_PIRON_DIST is
    /// reached by m_distance, and the far-background counter works the same way.
    /// </summary>
    private int m_nextPironCnt;
    private int m_nextBackCnt;

    /// <summary>
    /// Tiled strips that Update shifts left by the frame delta and wraps back by a fifth of their x
    /// scale.
    /// </summary>
    public GameObject[] m_frontScrollObjects;

    /// <summary>
    /// Far strips that move at a quarter of the front speed and wrap at an eighth of their x scale.
    /// </summary>
    public GameObject[] m_backScrollObjects;

    /// <summary>
    /// Plays while m_speedScale is above 0.25 and stops at or below it.
    /// </summary>
    public ParticleSystem m_dashParticle;

    public ParticleSystem m_lineParticle;

    /// <summary>
    /// Started in finisher step 1; stopped when m_finisherTime runs out, and again every frame once
    /// the run has ended or the character is dead.
    /// </summary>
    public ParticleSystem m_finisherParticle;

    public ParticleSystem[] m_aseParticles;

    // タイマー
    private float m_seTimer;

    // 遠距離背景パーティクル
    private GameObject m_backObjectParent;

    // レースのオブジェクト
    private LaceLineObject m_laceLineObject;

    // ピロンのオブジェクト
    private PironObject m_pironObject;

    // 板オブジェクト
    private BoardObject m_boardObject;

    // スピードゲージ
    private DashSlider m_dashSlider;
    
    // 相手
    private CompetitorObject m_competitor;

    // ランバック背景のオブジェクト
    private RunBackObject m_runBackObject;

    // 距離ゲージ
    private DistanceGauge m_distanceGauge;

    // リズムバー
    private RhythmBar m_rhythmBar;

    // リズムマネージャー
    private RhythmManager m_rhythmManager;

    // 報酬パーティクル
    private GameObject m_valueParent;

    /// <summary>
    /// Taken in Start from the parent of m_backPanel.
    /// </summary>
    private Camera m_nguiCamera;

    /// <summary>
    /// Created in Start with no parent, so its local position (-4, 4, 1) is also its world
    /// position; appParticle puts its smoke effects under it.
    /// </summary>
    private GameObject m_ptclParent;

    // 指
    private FingerObject m_fingerObject;

    /// <summary>
    /// Time spent in finisher mode 0, compared against FINISHER_WAIT.
    /// </summary>
    private float m_fCnt;

    // フィニッシャーモード
    private int m_fMode;

    // フィニッシャー時間
    private float m_finisherTime;

    // 相手の種類
    private int m_compType;

    // ゴール距離
    private float m_goalDistance;

    // Winnerかどうか
    private bool m_winner;

    // ゴールフラグ
    private bool m_goalFlg;

    // ゴールカウント
    private float m_goalCnt;

    // 演出時間（ウェイト用）
    private int m_appLv;

    // 特定の場合のみ2回出す(トリガー)
    private bool m_appSecond;

    // 出現までの時間
    private float m_appTime;

    // デモカウント
    private float m_demoCnt;

    // プレスフラグ
    private bool m_demoPush;

    // デモ用フィニッシャーフラグ
    private bool m_demoFinisher;

    private bool m_demoSuccesss;

    /// <summary>
    /// One flag per timeline step; a step sets its flag when it fires, so it runs only once.
    /// </summary>
    private bool[] m_demoSwitch;

    /// <summary>
    /// Number of entries in m_demoPattern still to be sent to the rhythm manager; each queuing step
    /// assigns it to the size of the batch it adds.
    /// </summary>
    private int m_demoNum;

    // スピード
    private float m_speed = 1.0f;

    // スピードスケール
    private float m_speedScale = 0.6f;

    // デモのリズムパターン
    private List<int> m_demoPattern = new List<int>();

    /// <summary>
    /// 
    /// </summary>
    private void Start()
    {
        // Set before base.Start() runs, so the demo flag is already in place during base
        // initialization.
        m_demoFlg = true;
        base.Start();

        // アニメーションの設定
        m_girlAnimator.playBodyAnimation("Walk");
        m_girlAnimator.playHeadAnimation("Idle");
        m_girlAnimator.changeBodyAnimationSpeed((1.5f / 2.0f));
        // The walk pose stays frozen here; Update restarts the animator on the first running frame
        // where StopFlg is set.
        m_girlAnimator.stopAnimation();

        // NGUIカメラGET
        m_nguiCamera = m_backPanel.transform.parent.gameObject.GetComponent<Camera>();

        // パーティクル親の作成
        m_ptclParent = new GameObject("ParticleParent");
        m_ptclParent.transform.localPosition = new Vector3(-4.0f, 4.0f, 1.0f);

        // ランビューの作成
        GameObject runObj = new GameObject("RunObject");
        // Identity local transform, so the run view follows this object exactly.
        runObj.transform.parent = gameObject.transform;
        runObj.transform.localPosition = Vector3.zero;
        runObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        runObj.transform.localScale = Vector3.one;

        // 親パーツを作る
        m_blackObject = runObj.AddComponent<BlackObject>();
        // The black overlay is shown in finisher mode 0 and hidden again in mode 1.
        m_blackObject.m_sceneAtlas = m_gameAtlas;

        // リズムバー
        m_rhythmBar = m_commonPanel.AddComponent<RhythmBar>();
        m_rhythmBar.m_sceneAtlas = m_runAtlas;

        // リズムマネージャー
        m_rhythmManager = m_commonPanel.AddComponent<RhythmManager>();
        m_rhythmManager.m_sceneAtlas = m_runAtlas;
        m_rhythmManager.SpeedLevel = 200.0f;

        // 足親作成
        m_taraiParent = new GameObject("TaraiParent");
        m_taraiParent.transform.parent = gameObject.transform;
        m_taraiParent.transform.localPosition = Vector3.zero;
        m_taraiParent.transform.localScale = Vector3.one;

        // 背景の親パーティクルを取得
        m_backObjectParent = m_backPanel.transform.FindChild("BackObject").gameObject;
        
        // 遠距離背景パーティクル
        GameObject runBackObj = m_backObjectParent.transform.FindChild("BackScroll").gameObject;

        // UIRoot配下にすべての前景を表示する親オブジェクトがある
        GameObject runFrontObj = m_backObjectParent.transform.FindChild("FrontScroll").gameObject;

        // レースのオブジェクト
        m_laceLineObject = runFrontObj.AddComponent<LaceLineObject>();
        m_laceLineObject.m_sceneAtlas = m_runAtlas;
        m_laceLineObject.setParent(runFrontObj);
        // Seeds one lace line on screen at start; later ones spawn at CORNER_X as distance grows.
        m_laceLineObject.appLaceLine(-180.0f);

        // ピロンのオブジェクト
        m_pironObject = runFrontObj.AddComponent<PironObject>();
        m_pironObject.m_sceneAtlas = m_runAtlas;
        m_pironObject.setParent(runFrontObj);
        m_pironObject.appPiron(-180.0f);

        // 板オブジェクト
        m_boardObject = runFrontObj.AddComponent<BoardObject>();
        m_boardObject.m_sceneAtlas = m_runAtlas;
        m_boardObject.setParent(runFrontObj);

        // ランバック背景のオブジェクト
        m_runBackObject = runBackObj.AddComponent<RunBackObject>();
        m_runBackObject.m_sceneAtlas = m_runAtlas;
        m_runBackObject.setParent(runBackObj);
        // Pre-fills the far background with types 0 to 3 at fixed x positions so the screen is not
        // empty before the first distance-based spawn.
        m_runBackObject.appBackObject(-120.0f, 0);
        m_runBackObject.appBackObject(-60.0f, 1);
        m_runBackObject.appBackObject(40.0f, 2);
        m_runBackObject.appBackObject(180.0f, 3);


        // 背景が生まれてくる位置
        m_laceLineObject.CornerX = CORNER_X;
        m_pironObject.CornerX = CORNER_X;
        m_boardObject.CornerX = CORNER_X;
        m_runBackObject.CornerX = 820.0f;

        // 報酬種別パーティクルの親
        m_valueParent = new GameObject("ValueParent");
        m_valueParent.transform.parent = m_commonPanel.transform;
        m_valueParent.transform.localPosition = Vector3.zero;
        m_valueParent.transform.localScale = Vector3.one;

        // The "as GameObject" cast yields null if the prefab fails to load, and the next line
        // would then throw.
        GameObject dashSliderObject = Instantiate(Resources.Load("DashSlider")) as GameObject;
        dashSliderObject.transform.parent = m_commonPanel.transform;
        dashSliderObject.transform.localPosition = new Vector3(-220.0f, -220.0f, 0.0f);
        dashSliderObject.transform.localScale = Vector3.one;

        // スピードゲージ
        m_dashSlider = dashSliderObject.GetComponent<DashSlider>();

        // 相手
        m_compType = 0;

        // 目標距離
        m_goalDistance = 10000.0f;

        // 距離ゲージ
        m_distanceGauge = m_commonPanel.AddComponent<DistanceGauge>();
        m_distanceGauge.m_sceneAtlas = m_runAtlas;

        // With m_compType set to 0 above, the default branch is taken and a CarObject is created.
        switch (m_compType)
        {
            case 3:      // ロケットガール
                m_competitor = runFrontObj.AddComponent<RocketObject>();
                m_competitor.m_sceneAtlas = m_runAtlas;
                m_competitor.appCompetitor(0);
                break;

            default:    // その他の車
                m_competitor = runFrontObj.AddComponent<CarObject>();
                m_competitor.m_sceneAtlas = m_runAtlas;
                m_competitor.appCompetitor(m_compType);
                break;
        }


        // デモオブジェクト
        DemoObject demoObject = m_commonPanel.AddComponent<DemoObject>();
        demoObject.m_sceneAtlas = m_gameAtlas;
        demoObject.appDemoObject();

        // 指の操作
        m_fingerObject = m_commonPanel.AddComponent<FingerObject>();
        m_fingerObject.m_sceneAtlas = m_gameAtlas;

        // BGM
        m_bgmName = (m_compType != 3) ? "Run_BGM" : "Run02_BGM";


        // カメラの処理
        ChopCamera targetCamera = m_finisherCamera.GetComponent<ChopCamera>();
        // Slots 0 and 1 of the finisher camera get their poses here; the camera work itself starts
        // in finisher mode 0.
        targetCamera.setCameraPosition(0, new Vector3(-5.0f, 9.0f, 5.0f));
        targetCamera.setCameraAngle(0, new Vector3(0.0f, 130.0f, 0.0f));
        targetCamera.setCameraPosition(1, new Vector3(0.0f, 9.0f, 7.0f));
        targetCamera.setCameraAngle(1, new Vector3(0.0f, 180.0f, 0.0f));
        targetCamera.setHeightPoint(m_heightPoint, 2.0f);


        // デモのテスト
        m_demoSwitch = new bool[DEMO_NUM];
        // Every timeline step starts as not yet fired.
        for (int i = 0; i < DEMO_NUM; i++)
        {
            m_demoSwitch[i] = false;
        }

        // 削る
        Destroy(m_targetObject.gameObject);

        // 初期化
        m_distanceGauge.appGauge();

        m_rhythmBar.appRhythmBar();

        // ラン開始時にもう一回走るモーションにしておく
        m_girlAnimator.changeBodyAnimationSpeed(1.0f);
        // Switched to Run at normal speed while the animator is still stopped, so Run is what
        // resumes when Update restarts it.
        m_girlAnimator.changeBodyAnimation("Run", 0.2f);
    }

    /// <summary>
    /// Footsteps: inside FixedUpdate, Time.deltaTime returns the fixed step. With a 0.02 s step and
    /// m_speed 1, the timer needs 17 steps (about 0.34 s); at m_speed 3 it needs 6 steps.
    /// </summary>
    private void FixedUpdate()
    {
        if (m_startFlg && !m_goalFlg)
        {
            // タイマー増加
            m_seTimer += Time.deltaTime * m_speed;

            // タイマーが一定時間になったら
            if (m_seTimer >= FOOT_SE_TIME)
            {
                Singleton<SoundPlayer>.instance.playSE("Foot");
                m_seTimer = 0.0f;
            }
        }
    }

    /// <summary>
    /// Per-frame flow: a fade check, the base update, the running block (timeline, judging,
    /// scrolling, speed, finisher), then end or death effects, the BGM distance rate and gainLife.
    /// </summary>
    private void Update()
    {



        // ビュー切り替え中は操作しない
        if (MyNavigater.Instance.FadeFlg) return;

        // 演出
        base.Update();

        if (m_startFlg && !m_goalFlg)
        {
            // アニメーションが止まってたら再生
            if (m_girlAnimator.StopFlg)
            {
                // Runs on the first running frame, because the animator was stopped in Start, and
                // switches to the looping run sound for the competitor type.
                m_girlAnimator.restartAnimation();

                // 走るときの音に切り替え
                if (m_compType != 3)
                {
                    Singleton<SoundPlayer>.instance.loopSE("Car_Run");
                }
                else
                {
                    Singleton<SoundPlayer>.instance.loopSE("Rocket_Run");
                }
            }

            // タッチしたらメニューに戻る
            if (TouchInput.checkTouch())
            {
                // backMenu is called, but the rest of this frame still runs.
                backMenu();
            }

            // Counts only while running, so the timeline starts from the moment m_startFlg turns
            // true.
            m_demoCnt += Time.deltaTime;
            // All slots are scanned every frame; an index with no case label simply does nothing.
            for (int i = 0; i < DEMO_NUM; i++)
            {
                if (!m_demoSwitch[i])
                {
                    switch (i)
                    {
                        // リズムの流し込み
                        case 0:
                            if (m_demoCnt >= 0.0f)
                            {
                                m_demoNum = 4;
                                m_demoPattern.Add(0);
                                m_demoPattern.Add(0);
                                m_demoPattern.Add(0);
                                m_demoPattern.Add(1);
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // 指を出す
                        case 1:
                            if (m_demoCnt >= 1.0f)
                            {
                                m_fingerObject.appFinger(new Vector3(460.0f, -180.0f, 0.0f));
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // タップする
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            // Fires at 2.6 + 0.61 * (i - 2) seconds, so i = 2 to 5 tap at 2.6,
                            // 3.21, 3.82 and 4.43 s.
                            if (m_demoCnt >= 2.6f + (0.61f * (i - 2)))
                            {
                                m_fingerObject.tapFinger();
                                m_demoPush = true;
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // フィニッシャー出現
                        case 6:
                            if (m_demoCnt >= 5.0f)
                            {
                                // Queues ten entries (0, 1, 0, 1 and six 0s), sent at 0.6 s
                                // intervals after 5.0 s.
                                m_demoNum = 10;
                                m_demoPattern.Add(0);
                                m_demoPattern.Add(1);
                                m_demoPattern.Add(0);
                                m_demoPattern.Add(1);
                                for (int j = 0; j < 6; j++)
                                {
                                    m_demoPattern.Add(0);
                                }
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // タップする
                        case 7:
                        case 9:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                            // Same spacing from 7.6 s. For example, i = 7 taps at 7.6 s, i = 9 at
                            // 8.82 s and i = 16 at 13.09 s; indices 8 and 10 have no label, so
                            // their slots pass without a tap.
                            if (m_demoCnt >= 7.6f + (0.61f * (i - 7)))
                            {
                                m_fingerObject.tapFinger();
                                m_demoPush = true;
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // 数値アップのデモ
                        case 17:
                            if (m_demoCnt >= 12.0f)
                            {
                                m_demoNum = 1;
                                m_demoPattern.Add(0);
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // 数値アップのデモ
                        case 18:
                            if (m_demoCnt >= 15.0f)
                            {
                                m_demoNum = 3;
                                m_demoPattern.Add(0);
                                m_demoPattern.Add(1);
                                m_demoPattern.Add(0);
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // 数値アップのデモ＆フィニッシャーを出す
                        case 21:
                            if (m_demoCnt >= 15.5f)
                            {
                                // Activates the finisher on the life bar; the demo uses it only
                                // when FinisherMode later reads 1.
                                m_lifeBar.finisherActive();
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // ボタンのほうに移動
                        case 22:
                            if (m_demoCnt >= 16.5f)
                            {
                                m_fingerObject.moveFinger(new Vector3(-148.0f, -290.0f, 0.0f));
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // 押し
                        case 23:
                            if (m_demoCnt >= 17.5f)
                            {
                                // Only the finger animation: no m_demoPush is set, so no rhythm is
                                // judged for this tap.
                                m_fingerObject.tapFinger();
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // フィニッシャー演出の処理
                        case 24:
                            if (m_demoCnt >= 17.55f)
                            {
                                // Picked up in the normal-state block below; it stays true and is
                                // retried each frame until FinisherMode is 1.
                                m_demoFinisher = true;
                                m_demoSwitch[i] = true;
                            }
                            break;

                        // 戻る
                        case 25:
                            if (m_demoCnt >= 22.0f)
                            {
                                backMenu();
                                m_demoSwitch[i] = true;
                            }
                            break;
                    }
                }
            }

            // リズムの流し込み
            if (m_demoNum > 0)
            {
                // Release queue. For the batch queued at 0 s (0, 0, 0, 1), entries go out at about
                // 0.6, 1.2, 1.8 and 2.4 s; each sent entry is removed from the front of the list.
                float appWait = 0.6f;
                m_appTime += Time.deltaTime;
                if (m_appTime >= appWait)
                {
                    m_rhythmManager.appRhythmObject(m_demoPattern[0]);
                    m_appTime = 0.0f;
                    m_demoNum--;
                    m_demoPattern.RemoveAt(0);
                }
            }

            // リズムの失敗確認
            if (m_rhythmManager.updateRhythmData())
            {
                failedProcess();
            }

            // 通常状態
            if (!m_finisherFlg)
            {
                // プレスを受け付ける用
                bool finisherGo = false;

                // フィニッシャー作動
                if (m_lifeBar.FinisherMode == 1 && m_demoFinisher)
                {
                    m_girlAnimator.playBodyAnimation("Run");
                    m_girlAnimator.playHeadAnimation("Idle");
                    m_finisherFlg = true;
                    m_lifeBar.finisherBanish();
                    m_lifeBar.FinisherMode = 2;
                    resetGainCount();
                    m_demoFinisher = false;
                    finisherGo = true;
                }

                // タップでの判定
                if (!finisherGo && m_demoPush)
                {
                    // オブジェクトの取り出し
                    GameObject rhythmObj = m_rhythmManager.checkRhythm();
                    
                    // オブジェクトが存在していたら
                    if (rhythmObj != null)
                    {
                        // SuccessType 0 counts as perfect and raises the combo; the same type
                        // picks the value popup.
                        int successType = m_rhythmManager.SuccessType;
                        appValue(successType);
                        successProcess(rhythmObj.transform.localPosition, (successType == 0), false);
                        upSpeedScale();
                    }
                    // オブジェクトがnullなら
                    else
                    {
                        // A tap with nothing to hit is a miss, shown with value popup 2.
                        failedProcess();
                        appValue(2);
                    }

                    m_demoPush = false;
                }

                // デルタ値
                float delta = (Time.deltaTime * NEXT_LINE_DIST) * m_speed;

                // 最前線のライン動かす
                foreach (GameObject frontObj in m_frontScrollObjects)
                {
                    // Wrap example: with x scale 500, maxDist is 100, so x = -95 minus 16.7 gives
                    // -111.7, which wraps to -11.7.
                    float maxDist = frontObj.transform.localScale.x / 5.0f;
                    Vector3 tmpLocalPos = frontObj.transform.localPosition;
                    tmpLocalPos.x -= delta;
                    if (tmpLocalPos.x <= (-maxDist))
                    {
                        tmpLocalPos.x += maxDist;
                    }
                    frontObj.transform.localPosition = tmpLocalPos;
                }

                // 遠距離の背景を動かす
                foreach (GameObject backObj in m_backScrollObjects)
                {
                    float maxDist = backObj.transform.localScale.x / 8.0f;
                    Vector3 tmpLocalPos = backObj.transform.localPosition;
                    tmpLocalPos.x -= (delta / 4.0f);
                    if (tmpLocalPos.x <= (-maxDist))
                    {
                        tmpLocalPos.x += maxDist;
                    }
                    backObj.transform.localPosition = tmpLocalPos;
                }

                // デルタ値がゼロならオブジェクトを動かさない
                if (Time.deltaTime != 0.0f)
                {
                    m_laceLineObject.updateLaceLine(delta);
                    m_pironObject.updatePiron(delta);
                    m_boardObject.updateBoard(delta);
                    m_runBackObject.updateBackObject(delta / 2.0f);
                    // The competitor receives the speed itself, not the frame delta.
                    m_competitor.updateCompetitor(m_speed);
                }
                
                // 距離の更新
                if (m_speed != 0f && Time.timeScale != 0f)
                {
                    // updateDistance adds m_speed once per call, so distance grows per frame
                    // rather than per second.
                    updateDistance(true);
                }

                bool lineApp = false;
                // At most one lace line and board per frame; if distance jumps past several
                // thresholds, the counter catches up over the following frames.
                if((m_nextLineCnt + 1) * NEXT_LINE_DIST <= m_distance)
                {
                    m_nextLineCnt = m_nextLineCnt + 1;
                    m_laceLineObject.appLaceLine(CORNER_X);
                    // The board is given the line's distance mark, e.g. 3000 for the third line.
                    m_boardObject.appBoard(CORNER_X, (m_nextLineCnt * 1000));
                    lineApp = true;
                }

                // Every 200 units. When a line spawned this frame the pylon is skipped, but the
                // counter still advances; at 1000 both thresholds meet, so only the line and board
                // may appear.
                if ((m_nextPironCnt + 1) * NEXT_PIRON_DIST <= m_distance)
                {
                    m_nextPironCnt = m_nextPironCnt + 1;
                    if (!lineApp)
                    {
                        m_pironObject.appPiron(CORNER_X);
                    }
                }

                if ((m_nextBackCnt + 1) * NEXT_BACK_DIST <= m_distance)
                {
                    // Random.Range with int bounds returns 0 to 4. Types 2 and 3 advance the
                    // counter by two, so the next far object waits 30 units instead of 15.
                    int backType = Random.Range(0, 5);
                    switch (backType)
                    {
                        case 2:
                        case 3:
                            m_nextBackCnt = m_nextBackCnt + 2;
                            break;
                        default:
                            m_nextBackCnt = m_nextBackCnt + 1;
                            break;
                    }
                    m_runBackObject.appBackObject(CORNER_X, backType);
                }

                // スピードゲージ関係
                if (m_dashParticle.isPlaying)
                {
                    if (m_speedScale <= 0.25f)
                    {
                        m_dashParticle.Stop();
                    }
                }
                else
                {
                    if (m_speedScale > 0.25f)
                    {
                        m_dashParticle.Play();
                    }
                }

                // 走ってるモーションを止めないため
                checkIdleAnimation();

                // スピードゲージを動かす
                float oldSpeedScale = m_speedScale;

                if (Time.timeScale != 0f)
                {
                    updateSpeedScale(oldSpeedScale);
                }

                // アタッククール中
                if (m_attackCnt > 0.0f)
                {
                    m_attackCnt -= Time.deltaTime;
                }

                // カメラの動きに補正
                float cameraRate = (Mathf.Abs(m_competitor.ParentX) - 420.0f) / 180.0f;
                if (cameraRate < 0.0f)
                {
                    cameraRate = 0.0f;
                }
                if (cameraRate > 1.0f)
                {
                    cameraRate = 1.0f;
                }

                // カメラの動きを変更
                Vector3 tmpPos = m_mainCamera.transform.localPosition;
                tmpPos.x = 22.0f + cameraRate * 7.0f;
                m_mainCamera.transform.localPosition = tmpPos;
                
                // 遠くの背景も変更
                float scaleRate = 1.0f - (cameraRate * 0.25f);
                m_backObjectParent.transform.localScale = new Vector3(scaleRate, scaleRate, 1.0f);

                // フィニッシャー中は通常スピードに
                if (m_finisherTime > 0.0f)
                {
                    m_speedScale = 1.0f;
                    m_finisherTime -= Time.deltaTime;

                    // フィニッシャー終了
                    if (m_finisherTime <= 0.0f)
                    {
                        m_finisherTime = 0.0f;
                        m_finisherParticle.Stop();
                    }
                }
            }
            else
            {
                // Two-step finisher. Mode 0 waits FINISHER_WAIT, then starts the camera work,
                // freezes the run pose and shows the black overlay. Mode 1 runs the next frame.
                // Scrolling and distance do not advance in this branch.
                switch (m_fMode)
                {
                    // 演出前
                    case 0:
                        m_fCnt += Time.deltaTime;
                        if (m_fCnt >= FINISHER_WAIT)
                        {
                            m_fCnt = 0.0f;
                            m_fMode = 1;

                            // 攻撃に向けて
                            m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
                            // Makes sure Run is the pose that gets frozen.
                            if (!m_girlAnimator.checkBodyAnimationIsPlaying("Run"))
                            {
                                m_girlAnimator.playBodyAnimation("Run");
                                m_girlAnimator.playHeadAnimation("Idle");
                            }
                            m_girlAnimator.stopAnimation();

                            // 黒幕を表示
                            m_blackObject.setActive(true);
                        }
                        break;

                    // フィニッシャー実行
                    case 1:
                        m_girlAnimator.restartAnimation();
                        m_blackObject.setActive(false);

                        // SE
                        Singleton<SoundPlayer>.instance.playVoice("Cut03");

                        // パーティクルを出現させる
                        m_finisherParticle.Play();

                        // エフェクト時間
                        m_finisherTime = 10.0f * m_lifeBar.FinisherLevel;

                        // フィニッシャー開始
                        GameObject rhythmObj = m_rhythmManager.finisherRhythm();
                        // Drains every rhythm the manager hands out, counting each as a perfect
                        // finisher hit.
                        while (rhythmObj != null)
                        {
                            successProcess(rhythmObj.transform.localPosition, true, true);
                            rhythmObj = m_rhythmManager.finisherRhythm();
                        }

                        // One frame in mode 1 is enough; control returns to the normal branch next
                        // frame with m_finisherTime running.
                        m_fMode = 0;
                        m_finisherFlg = false;

                        // フィニッシャーを消す
                        m_lifeBar.resetFinisherLevel();

                        resetGainCount();

                        break;
                }
            }
        }

        // エンド時演出
        if (m_endFlg || m_goalFlg)
        {
            m_dashParticle.Stop();
            m_finisherParticle.Stop();
            foreach (ParticleSystem particle in m_aseParticles)
            {
                particle.Stop();
            }

            // キャラクターを走らせる
            Vector3 girlPos = m_girlObject.transform.localPosition;
            girlPos.z += (Time.deltaTime * 100.0f) * m_speed;
            m_girlObject.transform.localPosition = girlPos;

            // 舞台を固定化
            m_competitor.updateCompetitor(0.0f);
            // The result is ignored here, so a rhythm lost after the end does not cost life.
            m_rhythmManager.updateRhythmData();

            // Refreshes the gauge without adding distance.
            updateDistance(false);

            // ゴールしたらシーンを読み直す
            if (m_goalFlg)
            {
                m_goalCnt += Time.deltaTime;
                // Two seconds after the goal the scene is reloaded.
                if (m_goalCnt >= 2.0f)
                {
                    m_goalCnt = 0.0f;
                    m_commonMenu.reloadScene();
                }
            }
        }

        // デッド時演出
        if (m_deadFlg)
        {
            m_dashParticle.Stop();
            m_finisherParticle.Stop();
            foreach (ParticleSystem particle in m_aseParticles)
            {
                particle.Stop();
            }

            // 舞台を固定化
            m_competitor.updateCompetitor(0.0f);
            m_rhythmManager.updateRhythmData();

            updateDistance(false);
        }

        // BGMの音を変える
        float rate = 1.0f - Mathf.Abs(m_competitor.ParentX / 4800.0f);
        if (rate < 0.0f)
        {
            rate = 0.0f;
        }
        Singleton<SoundPlayer>.instance.changeDistanceLoopSE(rate);

        // ライフ回復の処理
        gainLife(FINISHER_CNT, MINUS_LIFE, new Vector3(25.0f, 6.7f, 9.5f));
    }

    /// <summary>
    /// ダメージ食らったときのアニメーション
    /// </summary>
    private void damageAnimation()
    {
        // The Run_Damage_01 state also pauses the speed decay in updateSpeedScale.
        m_girlAnimator.changeBodyAnimation("Run_Damage_01", 0.1f);
        m_girlAnimator.changeHeadAnimation("Taki_02", 0.1f);
        m_girlAnimator.changeHandTrailEnable(false);
    }

    /// <summary>
    /// 攻撃時のモーション
    /// </summary>
    private void attackAnimation()
    {
        // Base layer goes back to Run first, then the attack plays on layer 1, the layer
        // checkIdleAnimation watches for Run_Attack_01.
        if (!m_girlAnimator.checkBodyAnimationIsPlaying("Run"))
        {
            m_girlAnimator.changeBodyAnimation("Run", 0.2f);
        }
        m_girlAnimator.playBodyAnimation("Run_Attack_01", 1);
        m_girlAnimator.changeHandTrailEnable(true);
        m_girlAnimator.changeHeadAnimation("Attack", 0.2f);

        // SE
        Singleton<SoundPlayer>.instance.playSE("Shot");
        // Random.Range(1, 3) returns 1 or 2, giving voice Cut01 or Cut02.
        Singleton<SoundPlayer>.instance.playVoice("Cut0" + Random.Range(1, 3));
    }

    /// <summary>
    /// 必殺技で攻撃するモーション
    /// </summary>
    private void specialAttackAnimation()
    {
        // Played on the base layer; checkIdleAnimation leaves it at 70 % of its time.
        m_girlAnimator.changeBodyAnimation("Run_Attack_02", 0.2f);
        m_girlAnimator.changeHandTrailEnable(true);
        m_girlAnimator.changeHeadAnimation("Attack", 0.2f);
    }

    /// <summary>
    /// 押しモーションが終わってIdleにもどっているかどうか
    /// </summary>
    private void checkIdleAnimation()
    {
        // 通常走りモード時
        if (m_girlAnimator.checkBodyAnimationIsPlaying("Run", 1) ||
            m_girlAnimator.checkBodyAnimationIsPlaying("Walk", 1))
        {
            // スピードが1.0未満の時は歩く
            if (m_girlAnimator.checkBodyAnimationIsPlaying("Run", 0))
            {
                // m_speed = 0.5 + 5 * scale, so the walk starts once m_speedScale drops below 0.1.
                if (m_speed < 1.0f)
                {
                    m_girlAnimator.changeBodyAnimation("Walk", 0.2f);
                }
            }
            // スピードが1.0以上の時は走る
            else
            {
                if (m_speed >= 1.0f)
                {
                    m_girlAnimator.changeBodyAnimation("Run", 0.2f);
                }
            }
        }
        // 通常攻撃モード時
        else if (m_girlAnimator.checkBodyAnimationIsPlaying("Run_Attack_01", 1))
        {
            // Once the layer-1 attack passes 60 % of its time, it hands back to Run in sync with
            // the base layer.
            if (m_girlAnimator.BodyTime[1] >= 0.6f)
            {
                m_girlAnimator.changeBodyAnimationToLayerSync("Run", 0.4f, 1);
                m_girlAnimator.changeHandTrailEnable(false);
                m_girlAnimator.changeHeadAnimation("Idle", 0.4f);
            }
        }
        // 必殺技攻撃モード時
        else if (m_girlAnimator.checkBodyAnimationIsPlaying("Run_Attack_02", 0))
        {
            if (m_girlAnimator.BodyTime[0] >= 0.7f)
            {
                m_girlAnimator.changeBodyAnimation("Run", 0.4f);
                m_girlAnimator.changeHandTrailEnable(false);
                m_girlAnimator.changeHeadAnimation("Idle", 0.4f);
            }
        }
        // 走りに戻す
        else
        {
            // Any other body state, such as the damage motion, returns to Run once it has played
            // through.
            if (m_girlAnimator.BodyTime[0] >= 1.0f)
            {
                m_girlAnimator.changeBodyAnimation("Run", 0.1f);
                m_girlAnimator.changeHeadAnimation("Idle", 0.1f);
                m_girlAnimator.changeHandTrailEnable(false);
            }
        }
    }

    /// <summary>
    /// パーティクル作成
    /// </summary>
    private void appParticle()
    {
        // Smoke effect for each success.
        GameObject particle = Instantiate(Resources.Load("Effect/Eff_Smoke03")) as GameObject;
        particle.transform.parent = m_ptclParent.transform;
        particle.transform.localPosition = new Vector3(1810.0f, 1794.0f, -3.0f);
        // Random z rotation of 0 to 358 degrees, since integer Random.Range excludes its maximum.
        particle.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, Random.Range(0, 359));
        // Removed after three times the duration of the first child ParticleSystem; a prefab
        // without one would throw here.
        Destroy(particle, particle.GetComponentInChildren<ParticleSystem>().duration * 3.0f);
    }

    /// <summary>
    /// 成功時の処理
    /// </summary>
    private void successProcess(Vector3 pos, bool perfect, bool finisher)
    {
        // 成功したらコンボアップ処理
        if (perfect)
        {
            // Only perfect hits raise the combo.
            appComboCount(pos);
        }

        // フィニッシャー中はカウントを0にしておく
        if (finisher || m_finisherTime > 0.0f)
        {
            // Hits during the finisher burst or its timed effect reset the gain count.
            resetGainCount();
        }

        Singleton<SoundPlayer>.instance.playSE("RunUp");

        appParticle();
    }

    /// <summary>
    /// 失敗時の処理
    /// </summary>
    private void failedProcess()
    {
        // A miss costs MINUS_LIFE and clears the combo.
        m_lifeBar.minusLife(MINUS_LIFE);

        banishComboCount();

        Singleton<SoundPlayer>.instance.playSE("Tarai_Hit");
        // Voice Ita01 or Ita02.
        Singleton<SoundPlayer>.instance.playVoice("Ita0" + Random.Range(1, 3));

        damageAnimation();

        fallTarai(new Vector3(-160.0f, 0.0f, 0.0f), new Vector3(0.75f, 0.75f, 0.75f));

        // Drops the scale to 0.1, which maps to m_speed 1.0 when next recomputed; the decay then
        // takes it below 1 and the walk begins.
        m_speedScale = 0.1f;
    }

    /// <summary>
    /// スピードアップ
    /// </summary>
    private void upSpeedScale()
    {
        // Rises at 15 per second minus 0.03 per m_appLv, capped at 1. With m_appLv at 0, one
        // success at 60 fps adds 0.25.
        m_speedScale += (Time.deltaTime * (UP_SCALE - (m_appLv * 0.03f)));
        if (m_speedScale > 1.0f)
        {
            m_speedScale = 1.0f;
        }
    }

    /// <summary>
    /// スピードダウン
    /// </summary>
    private void downSpeedScale()
    {
        // Falls at 0.15 per second plus 0.0002 per m_appLv and floors at 0, so a full gauge
        // empties in about 6.7 s.
        m_speedScale -= (Time.deltaTime * (DOWN_SCALE + (m_appLv * 0.0002f)));
        if (m_speedScale < 0.0f)
        {
            m_speedScale = 0.0f;
        }
    }

    /// <summary>
    /// スピードスケールの処理
    /// </summary>
    private void updateSpeedScale(float oldSpeedScale)
    {
        // ダメージアニメーション中はダウンしない
        if (!m_girlAnimator.checkBodyAnimationIsPlaying("Run_Damage_01"))
        {
            // The speed holds while the damage motion plays.
            downSpeedScale();
        }

        // スピードスケールが変わったら更新
        if (m_speedScale != oldSpeedScale)
        {
            // Examples: scale 0 gives 0.5, 0.6 gives 3.5 and 1.0 gives 5.5; the finisher flag
            // doubles the scaled part.
            m_speed = MIN_SPEED + 5.0f * (m_speedScale * ((m_finisherFlg) ? 2.0f : 1.0f));
    
            m_girlAnimator.changeBodyAnimationSpeed(m_speed);
            m_dashSlider.updateGauge(m_speedScale);
        }
    }

    /// <summary>
    /// 報酬の数値を表示
    /// </summary>
    /// <param name="valueNum"></param>
    private void appValue(int valueNum)
    {
        // The popup is placed at (420, -60) under m_valueParent; valueNum is the success type, or
        // 2 for a miss.
        GameObject valueObj = new GameObject("Value");
        valueObj.transform.parent = m_valueParent.transform;
        valueObj.transform.localPosition = new Vector3(420.0f, -60.0f, 0.0f);
        valueObj.transform.localScale = Vector3.one;

        RunValueObject resultValue = valueObj.AddComponent<RunValueObject>();
        resultValue.m_sceneAtlas = m_runAtlas;
        resultValue.appValue(valueNum);
    }

    /// <summary>
    /// ゲージの更新
    /// </summary>
    /// <param name="target">自分の数字をゲージに反映するか</param>
    private void updateDistance(bool target)
    {
        if (target)
        {
            // Adds m_speed once per call; only calls with target true advance the distance.
            m_distance += m_speed;
        }
        int distanceValue = Mathf.RoundToInt(m_distance);
        int carValue = Mathf.RoundToInt(m_competitor.Distance);

        if (target)
        {
            // 相手の距離とのチェック
            m_winner = m_competitor.Distance < m_distance;
            if (!m_levelFlg)
            {
                addTargetCountSimple(distanceValue);
            }
        }

        // Fractions of the 10000 goal: for example, 2500 units gives 0.25.
        m_distanceGauge.updateGauge(distanceValue / m_goalDistance, carValue / m_goalDistance);
    }
}
