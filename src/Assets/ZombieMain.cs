/*
 * Runs the zombie-chopping stage: Start hangs the table, zombies, blood, slash, smoke and black
 * overlay as components on one ChopObject child and picks gauge speeds from difficulty data or
 * from the level-up defaults. Update drives one swing at a time through m_chopMode 0 to 10: timing
 * on the ChopGauge, a normal swing or a camera-work swing for full power, a hit or a miss,
 * animation reset, fresh zombies and gauge, then back to 0. Scoring, target counts, life loss and
 * the milk and level counters are all fed from m_chopPower. The stage ends only between swings,
 * when m_endFlg or m_deadFlg is set.
 */
using UnityEngine;

public class ZombieMain : GameMain {

    /// <summary>
    /// Subtracted from life on each miss in case 6 and also passed to gainLife every frame.
    /// </summary>
    private const int MINUS_LIFE = 1;   //毎ターン減る寿命

    private const float SLASH01_MAX = 0.3f;     //回転用スラッシュの待ち時間
    private const float SLASH02_MAX = 0.2f;     //立て用スラッシュ前のウェイト
    private const float SLASH03_MAX = 0.15f;    //カメラワーク前のウェイト
    private const float WAIT_MAX = 0.5f;        //次のモード移行までのウェイト
    private const float WAIT02_MAX = 0.3f;      //破片飛んでいくまでのウェイト

    private const float FAILED_WAIT = 0.3f;     //ハズれたときに到達するウェイト

    /// <summary>
    /// Shared threshold for the cumulative milk count and, in level mode, for each level-up.
    /// </summary>
    private const int LVUP_COUNT = 20;          //レベルアップに必要なカット数

    //難易度調整
    private const int GAUGE_BASIC = 10;
    /// <summary>
    /// In level mode gauge speed and scale speed are 10 plus 5 per level, for example 20 at level
    /// 2.
    /// </summary>
    private const int SCALE_BASIC = 10;

    private const int GAUGE_DIFF = 5;
    private const int SCALE_DIFF = 5;

    public GameObject m_milkParticle;
    public GameObject m_slashParticle;
    public UIAtlas m_zombieAtlas;

    //追加オブジェクト
    private TableObject m_tableObject;             //テーブル
    private ZombieObject m_zombieObject;           //ゾンビ
    private BloodObject m_bloodObject;             //血しぶき
    private SlashObject m_slashObject;             //スラッシュ
    private SmokeObject m_smokeObject;             //煙
    private ChopGauge m_chopGauge;                 //ゲージ

    private GameObject m_valueParent;              //獲得値親

    /// <summary>
    /// Swing state for Update's switch, 0 to 10; only case 0 accepts touches.
    /// </summary>
    private int m_chopMode;         //切るときのモード
    /// <summary>
    /// Number of zombies cut by the current swing, 0 to 5; 5 is a critical and also what a finisher
    /// uses.
    /// </summary>
    private int m_chopPower;        //切った数
    private float m_slashCnt;       //スラッシュ用カウンタ
    /// <summary>
    /// Total zombies cut this stage; reaching LVUP_COUNT turns the milk on.
    /// </summary>
    private int m_milkCount;        //ミルクカウント
    private int m_gaugeLv;          //ゲージ速度
    private int m_scaleLv;          //ゲージスケール速度

    public override void Start(){
        base.Start();

        m_gameCountMax = 30;       //1ゲームの目安

        m_girlAnimator.playBodyAnimation("Attack_Idle");
        m_girlAnimator.playHeadAnimation("Idle");
        m_girlAnimator.changeBodyAnimationSpeed(1.0f);
        m_girlAnimator.changeBodyAnimationSpeed(1.3f,"Attack_01");

        //切るオブジェクト配置部分-----------------------
        GameObject choper = new GameObject("ChopObject");
        // Every stage object below is a component on this one child, so they share its transform.
        choper.transform.parent = this.gameObject.transform;
        choper.transform.localPosition = Vector3.zero;
        choper.transform.localRotation = Quaternion.Euler(Vector3.zero);
        choper.transform.localScale = Vector3.one;

        //テーブル配置
        m_tableObject = choper.AddComponent<TableObject>();
        m_tableObject.m_sceneAtlas = m_zombieAtlas;

        //ゾンビ配置
        m_zombieObject = choper.AddComponent<ZombieObject>();
        m_zombieObject.m_sceneAtlas = m_zombieAtlas;

        //血しぶき配置
        m_bloodObject = choper.AddComponent<BloodObject>();
        m_bloodObject.m_sceneAtlas = m_zombieAtlas;

        //スラッシュ配置
        m_slashObject = choper.AddComponent<SlashObject>();
        m_slashObject.m_sceneAtlas = m_gameAtlas;

        //タライ親配置
        m_taraiParent = new GameObject("TaraiParent");
        m_taraiParent.transform.parent = choper.transform;
        m_taraiParent.transform.localPosition = Vector3.zero;
        m_taraiParent.transform.localScale = Vector3.one;

        //煙配置
        m_smokeObject = choper.AddComponent<SmokeObject>();
        m_smokeObject.m_sceneAtlas = m_gameAtlas;

        //スキップ用オブジェクト配置部分
        m_blackObject = choper.AddComponent<BlackObject>();
        m_blackObject.m_sceneAtlas = m_gameAtlas;

        //獲得値親配置
        m_valueParent = new GameObject("ValueParent");
        m_valueParent.transform.parent = m_commonPanel.transform;
        m_valueParent.transform.localPosition = Vector3.zero;
        m_valueParent.transform.localScale = Vector3.one;

        m_bgmName = "Zombie_BGM";
        m_sceneName = "Zombie";

        m_cameraCnt = 1.0f;         //開始までのウェイト

        int stageNo = 10;
        m_targetObject.StageNo = stageNo;
        m_targetObject.TargetMax = 100;     //目標カウント最大値
        int difficulty = GameDifficulty.NowDifficulty;

        //独自処理
        if(!m_levelFlg){
            // NowDifficulty is used as an index into param, so it must lie within the table;
            // param1 and param2 become gauge speed and gauge scale speed.
            Entity_Difficulty diff = Resources.Load("Data/Difficulty") as Entity_Difficulty;
            m_targetObject.TargetMax = diff.param[difficulty].targetValue;
            m_gaugeLv = diff.param[difficulty].param1;
            m_scaleLv = diff.param[difficulty].param2;
        }else{  //レベル上げ中はターゲット消す
            // In level mode the target counter is removed and the gauge starts at the base speeds,
            // later raised in case 10.
            Destroy(m_targetObject.gameObject);
            m_gaugeLv = GAUGE_BASIC;
            m_scaleLv = SCALE_BASIC;

            m_resultObject.StageNo = stageNo;
        }

        //ミルク解除
        m_clothManager.changeMilkActive(true);
        m_clothManager.changeMilkMaterial(true);
        m_clothManager.changeMilkActive(false);

    }

    public override void Update(){

        // While the navigator fade runs, neither the base update nor this stage advances.
        if(!MyNavigater.Instance.FadeFlg){

            base.Update();

            // One-shot setup after the start signal: shows the scene objects and places the first
            // gauge, then clears the flag.
            if(m_startCallFlg){

                //切るオブジェクトの表示
                m_tableObject.appTable();               //テーブル
                m_zombieObject.appZombie();             //ゾンビ
                m_zombieObject.alphaZombie();           //ゾンビ(出現時透明)
                m_smokeObject.appSmoke(new Vector3(0.0f,-240.0f,0.0f));  //上のスモーク
                m_smokeObject.appSmoke(new Vector3(-120.0f,-120.0f,0.0f));   //下

                //ゲージ配置
                appChopGauge();

                m_startCallFlg = false;
            }

            if(m_startFlg){

                switch(m_chopMode){

                    case 0:     //タイミング取り

                        // Called every frame while waiting for a touch.
                        m_chopGauge.startScale();

                        //タッチ処理
                        if(TouchInput.checkTouch()){
                            Ray ray = m_commonCamera.ScreenPointToRay(TouchInput.checkTouchPosition());
                            RaycastHit hit = new RaycastHit();

                            // A ray that hits a collider within 12 units is handled only as a
                            // finisher tap; any other hit ignores the touch, and a miss counts as
                            // a normal swing.
                            if(Physics.Raycast(ray, out hit, 12.0f)){

                                //フィニッシャー受け付け時
                                if(m_lifeBar.FinisherMode == 1){
                                    GameObject hitObj = hit.collider.gameObject;
                                    // A finisher always swings at full power 5 and takes the
                                    // camera-work route through cases 1, 3 and 4.
                                    if(hitObj.GetComponent<BoxCollider>() == m_lifeBar.FinisherCollider){
                                        m_chopMode = 1;
                                        m_chopGauge.stopThumb();

                                        m_chopPower = 5;
                                        m_girlAnimator.playBodyAnimation("Attack_01");
                                        m_girlAnimator.playHeadAnimation("Attack");
                                        m_girlAnimator.changeHandTrailEnable(true);

                                        m_lifeBar.finisherBanish();
                                        m_lifeBar.FinisherMode = 2;
                                        m_finisherFlg = true;
                                        resetGainCount();
                                    }
                                }
                            }else{
                                m_chopMode = 1;
                                m_chopGauge.stopThumb();
                                // Power comes from where the gauge thumb was stopped.
                                m_chopPower = m_chopGauge.ChopPower;
                                m_girlAnimator.playBodyAnimation("Attack_01");
                                m_girlAnimator.playHeadAnimation("Attack");
                                m_girlAnimator.changeHandTrailEnable(true);

                                switch(m_chopPower){
                                    default:
                                        m_chopMode = 2;
                                        // Random.Range with int bounds excludes the upper bound,
                                        // so this plays Cut01 or Cut02; the full-power route plays
                                        // Cut03 in case 3 instead.
                                        Singleton<SoundPlayer>.instance.playVoice("Cut0"+Random.Range(1,3));
                                        Singleton<SoundPlayer>.instance.playSE("Air_Cut");
                                        break;
                                    case 5:
                                        m_chopMode = 1;
                                        break;
                                }

                            }
                        }

                        break;

                    case 1:     //腕を下ろす

                        m_slashCnt += Time.deltaTime;
                        // After 0.15 seconds the camera work starts and the girl's animation is
                        // frozen behind the black overlay.
                        if(m_slashCnt >= SLASH03_MAX){
                            m_slashCnt = 0.0f;
                            m_chopMode = 3;

                            // Case 3 follows on the next Update that reaches this switch.
                            m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();

                            m_girlAnimator.stopAnimation();
                            m_blackObject.setActive(true);
                        }
                        break;

                    case 2:     //腕を止める
                        m_slashCnt += Time.deltaTime;
                        if(m_slashCnt >= SLASH01_MAX){
                            m_slashCnt = 0.0f;

                            // Power 0 goes to the miss branch; any other power shows a flat slash
                            // and goes straight to the hit.
                            switch(m_chopPower){
                                case 0:
                                    m_chopMode = 6;
                                    break;
                                default:
                                    m_slashObject.SlashScale = new Vector3(316.0f,18.0f,1.0f);
                                    m_slashObject.SlashPosition = new Vector3(0.0f,3.0f,0.0f);
                                    m_slashObject.appSlash(false);
                                    m_chopMode = 5;
                                    break;
                            }
                        }
                        break;

                    case 3:     //ポーズ解除
                        m_girlAnimator.restartAnimation();
                        m_blackObject.setActive(false);
                        Singleton<SoundPlayer>.instance.playVoice("Cut03");
                        Singleton<SoundPlayer>.instance.playSE("Air_Cut");

                        m_chopMode = 4;
                        break;

                    case 4:     //スラッシュ

                        m_slashCnt += Time.deltaTime;
                        if(m_slashCnt >= SLASH02_MAX){
                            m_slashCnt = 0.0f;

                            if(m_chopPower != 0){
                                m_chopMode = 5;
                            }else{
                                m_chopMode = 6;
                            }

                            // The slash particle plays only on the camera-work route.
                            m_slashParticle.particleSystem.Play();
                        }
                        break;

                    case 5: //命中

                        ParticleSystem ps = m_milkParticle.particleSystem;
                        // Milk particles scale with power, for example 240 for power 3.
                        ps.maxParticles = m_chopPower*80;
                        ps.Play();
                        m_zombieObject.cuttingZombie(m_chopPower);     //ゾンビ切る
                        m_bloodObject.appBlood(m_chopPower);           //血しぶき

                        //ポイント加算
                        int point = 0;
                        int finisherLevel = m_lifeBar.FinisherLevel;
                        switch(m_chopPower){
                            case 5:
                                Singleton<SoundPlayer>.instance.playSE("Critical_Cut");
                                appValue();
                                if(!m_finisherFlg){
                                    // Critical points are 50 plus 3 per combo, multiplied by
                                    // finisherLevel for a finisher: combo 4 at level 2 gives
                                    // (50+12)*2 = 124.
                                    point = (m_chopPower*10+m_comboCnt*3);
                                }else{
                                    point = (m_chopPower*10+m_comboCnt*3)*finisherLevel;
                                }
                                addScorePoint(point);
                                break;

                            default:
                                Singleton<SoundPlayer>.instance.playSE("Zombie_Cut01");
                                // Normal points are 5 per zombie plus 2 per combo, so power 3 with
                                // combo 4 gives 15+8 = 23.
                                point = (m_chopPower*5+m_comboCnt*2);
                                addScorePoint(point);
                                break;
                        }

                        appComboCount(new Vector3(0.0f, 0.0f, 0.0f));

                        if(!m_finisherFlg){
                            for(int i=0 ; i<m_chopPower ; i++){
                                // One counter per zombie cut, 48 units apart and 0.1 seconds
                                // apart: power 3 gives x = -60, -12, 36.
                                addTargetCount(new Vector3(-60.0f+48*i, 0.0f, 0.0f),0.1f*i,0);
                            }
                        }else{
                            for(int i=0 ; i<m_chopPower*finisherLevel ; i++){
                                // A finisher adds power times finisherLevel counters at half the
                                // spacing and delay, so level 2 gives ten of them from x = -60 to
                                // 156.
                                addTargetCount(new Vector3(-60.0f+24*i, 0.0f, 0.0f),0.05f*i,0);
                            }
                        }

                        m_chopMode = 7;

                        break;

                    case 6: //当たらなかった時

                        m_slashCnt += Time.deltaTime;
                        if(m_slashCnt >= FAILED_WAIT){
                            m_slashCnt = 0.0f;

                            // The drop height grows with m_heightPoint, 80 units per point above a
                            // base of 80.
                            fallTarai(new Vector3(-20.0f,80.0f+80.0f*m_heightPoint,0.0f),new Vector3(0.8f,0.8f,1.0f));

                            // minusLife reports whether the hit was fatal, and that result ends
                            // the stage once the swing finishes.
                            m_deadFlg = m_lifeBar.minusLife(MINUS_LIFE);
                            if(m_lifeBar.LifePoint == 3){
                                m_lifeBar.FinisherMode = 0;
                            }

                            banishComboCount();
                            m_chopMode = 7;
                        }

                        break;

                    case 7:     //アニメーション切り替え

                        m_slashCnt += Time.deltaTime;
                        if(m_slashCnt >= WAIT_MAX){
                            if(m_deadFlg){
                                // A fatal miss blends into the damage pose; otherwise the girl
                                // returns to the attack idle pose.
                                m_girlAnimator.changeBodyAnimation("Damage_02",0.3f);
                            }else{
                                m_girlAnimator.changeBodyAnimation("Attack_Idle",0.6f);
                                m_girlAnimator.playHeadAnimation("Idle");
                            }
                            m_girlAnimator.changeHandTrailEnable(false);

                            m_slashCnt = 0.0f;
                            m_chopMode++;

                            //ミルクチェック
                            m_milkCount = m_milkCount + m_chopPower;
                            if(m_milkCount >= LVUP_COUNT){
                                m_clothManager.changeMilkActive(true);
                            }
                        }
                        break;

                    case 8:     //ゲージ元に戻す

                        m_chopGauge.fadeoutChopGauge();
                        // After a miss the uncut zombies stay in place; after any hit the whole
                        // set is rebuilt and dropped back in.
                        if(m_chopPower != 0){
                            m_zombieObject.destroyZombie();     //ゾンビ消去
                            m_zombieObject.appZombie();
                            m_zombieObject.fallZombie();        //ゾンビ出現
                        }

                        m_chopMode++;
                        break;

                    case 9:     //落下

                        m_slashCnt += Time.deltaTime;
                        // A 0.3 second pause before the next swing, with a fall sound if the girl
                        // is down.
                        if(m_slashCnt >= WAIT02_MAX){
                            m_slashCnt = 0.0f;
                            m_chopMode++;
                            if(m_deadFlg){
                                Singleton<SoundPlayer>.instance.playSE("Down02");
                            }
                        }
                        break;

                    case 10:    //次の準備

                        //LV上げ用処理
                        if(m_levelFlg){
                            m_lvCount = m_lvCount + m_chopPower;
                            if(m_lvCount >= LVUP_COUNT){
                                // Excess cuts carry over: 18 plus a power-5 swing gives 23, which
                                // levels up and leaves 3.
                                m_lvCount = m_lvCount-LVUP_COUNT;
                                addLevelUp();
                                m_gaugeLv = GAUGE_BASIC+m_level*GAUGE_DIFF;
                                m_scaleLv = SCALE_BASIC+m_level*SCALE_DIFF;
                            }
                        }

                        //ゲージ再配置
                        appChopGauge();

                        m_chopMode = 0;

                        //フィニッシャーを使っていたら初期化
                        if(m_finisherFlg){
                            // The finisher bonus lasts for a single swing.
                            m_finisherFlg = false;
                            m_lifeBar.resetFinisherLevel();     //フィニッシャーのレベルリセット
                            resetGainCount();
                        }
                        break;
                }

                //終了コール
                if(m_endFlg || m_deadFlg){
                    // A swing already in progress always finishes first; mode 10 is caught in the
                    // same frame case 9 sets it, so case 10's level-up and new gauge are skipped
                    // when the stage is ending.
                    if(m_chopMode == 0 || m_chopMode == 10){
                        m_startFlg = false;
                        endCall();
                    }
                }

                // Runs on every frame of play, including the frame in which endCall is made.
                gainLife(5,MINUS_LIFE,new Vector3(-0.64f,5.9f,-23.18f));

            }
        }
    }

    //---------------------------------------------------------------
    //　ゲージ配置
    //---------------------------------------------------------------
    private void appChopGauge(){
        // Each call creates a new gauge from the ChopGauge_01 resource at y 400 on the common
        // panel and points m_chopGauge to it.
        GameObject chopGauge = Instantiate(Resources.Load("ChopGauge_01")) as GameObject;
        chopGauge.transform.parent = m_commonPanel.transform;
        chopGauge.transform.localPosition = new Vector3(0.0f,400.0f,0.0f);
        chopGauge.transform.localScale = Vector3.one;
        m_chopGauge = chopGauge.GetComponent<ChopGauge>();

        m_chopGauge.setTargetPoint(false);           //目標値の配置変更

        m_chopGauge.setSpeed(m_gaugeLv);
        m_chopGauge.setScaleSpeed(m_scaleLv);
    }

    private void resetChopGaugeScale(){
        m_chopGauge.resetScale();
        m_chopGauge.resetPosition();
    }

    //---------------------------------------------------------------
    //　獲得量作成
    //---------------------------------------------------------------
    private void appValue(){

        // Each critical hit creates a separate value display under m_valueParent, starting at
        // (-400, -60).
        GameObject value = new GameObject("Value");
        value.transform.parent = m_valueParent.transform;
        value.transform.localPosition = new Vector3(-400.0f,-60.0f,0.0f);
        value.transform.localScale = Vector3.one;
        ChopValueObject chopValue = value.AddComponent<ChopValueObject>();
        chopValue.m_sceneAtlas = m_gameAtlas;
        chopValue.appValue();

    }
}
