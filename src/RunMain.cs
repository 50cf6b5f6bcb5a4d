/*
 * Runs a rhythm-tap race on top of GameMain, where the player's pace rises with well-timed taps
 * and falls over time and on misses. Start builds the scrolling track objects, UI pieces and a car
 * or rocket competitor. It then takes the goal distance, competitor type, spawn level and rhythm
 * speed from the difficulty table, or derives them from m_level in level mode. Each frame Update
 * plays a short intro, spawns rhythm objects, judges taps, scrolls the track by m_speed, advances
 * distance, and checks for death or goal. It also runs a separate two-step finisher sequence. A
 * level-mode win saves progress into RunTraining and reloads the scene; the next Start and Update
 * read it back.
 */
using UnityEngine;

public class RunMain : GameMain {
	
	/// <summary>
	/// Life taken by each miss in failedProcess; also passed to gainLife every frame.
	/// </summary>
	private const int MINUS_LIFE = 1;
	
	//	移動距離定数
	private const int FINISHER_CNT = 20;
	
	/// <summary>
	/// Used in two ways: as the scroll rate in pixels per second at m_speed 1, and as the
	/// m_distance interval between goal lines and boards.
	/// </summary>
	private const float NEXT_LINE_DIST = 1000.0f;
	/// <summary>
	/// A piron is spawned every 200 units of m_distance, except on a frame where a goal line was
	/// also spawned.
	/// </summary>
	private const float NEXT_PIRON_DIST = 200.0f;
	/// <summary>
	/// Background pieces are spawned every 15 units, or every 30 when types 2 or 3 are drawn.
	/// </summary>
	private const float NEXT_BACK_DIST = 15.0f;
	
	/// <summary>
	/// m_speed is 0.5 + 5.0 * m_speedScale; with the starting scale of 0.6 this gives 3.5.
	/// </summary>
	private const float MAX_SPEED = 5.5f;
	private const float MIN_SPEED = 0.5f;
	
	/// <summary>
	/// Per-second gain for each successful hit, reduced by m_appLv * 0.0225. With appLv 100 this is
	/// 12.75, so one hit at 60 fps adds about 0.21.
	/// </summary>
	private const float UP_SCALE = 15.0f;
	/// <summary>
	/// Per-second decay, raised by m_appLv * 0.0001. With appLv 100 it is 0.16, so a full scale
	/// drains in about 6.25 s.
	/// </summary>
	private const float DOWN_SCALE = 0.15f;
	
	/// <summary>
	/// Footstep interval in seconds at m_speed 1. The timer grows m_speed times faster, so at speed
	/// 3.5 a step plays about every 0.094 s.
	/// </summary>
	private const float FOOT_SE_TIME = 0.33f;
	
	//	ゲームの各パラメータ
	private const int TYPE_MAX = 4;
	
	/// <summary>
	/// X where new track objects appear; background pieces use 80 further out. It is also the
	/// offset in the camera-distance formula.
	/// </summary>
	private const float CORNER_X = 740.0f;
	private const float WALL_DIFF_CNT = 5.0f;
	/// <summary>
	/// Used as the wait in intro stage 2 before the girl starts running.
	/// </summary>
	private const float ATTACK_INTERVAL = 1.0f;
	/// <summary>
	/// Delay before the finisher camera work starts.
	/// </summary>
	private const float FINISHER_WAIT = 0.1f;
	private const float FINISHER02_WAIT = 0.15f;
	
	/// <summary>
	/// Random.Range(0, 301) yields 0 to 300, so a roll of 120 or more succeeds 181 times in 301,
	/// about 60%.
	/// </summary>
	private const int APP_PROB = 120;
	
	private const int APP_BANISH_MAX = 4;
	private const int APP_MISS_MAX = 3;
	
	/// <summary>
	/// Assigned as m_sceneAtlas to every component this class creates.
	/// </summary>
	public UIAtlas m_runAtlas;
	
	//	移動ギミック用
	private float m_speed = 1.0f;
	/// <summary>
	/// Player distance; updateDistance adds m_speed to it once per frame. It is compared with
	/// m_goalDistance and the spawn thresholds.
	/// </summary>
	private float m_distance;
	/// <summary>
	/// Pace in the range 0 to 1. Hits raise it, it decays each frame, a miss caps it at 0.1, and an
	/// active finisher pins it at 1.
	/// </summary>
	private float m_speedScale = 0.6f;
	
	/// <summary>
	/// Timer for intro stages 2 and 3, reset when each stage ends.
	/// </summary>
	private float m_appCnt;
	/// <summary>
	/// Intro stage 0 to 3, advanced only while m_startCallFlg is set.
	/// </summary>
	private int m_appMode;
	
	/// <summary>
	/// Number of line, piron and background intervals already passed; each grows by at most one
	/// (two for some background types) per frame.
	/// </summary>
	private int m_nextLineCnt;
	private int m_nextPironCnt;
	private int m_nextBackCnt;
	
	/// <summary>
	/// Each of these is shifted left every frame and jumps back once past its wrap point, so it
	/// loops.
	/// </summary>
	public GameObject[] m_frontScrollObjects;
	public GameObject[] m_backScrollObjects;
	
	/// <summary>
	/// Plays while m_speedScale is above 0.25 and stops at or below it.
	/// </summary>
	public ParticleSystem m_dashParticle;
	public ParticleSystem m_lineParticle;
	
	public ParticleSystem m_finisherParticle;
	
	/// <summary>
	/// Stopped when the run ends, reaches the goal or dies.
	/// </summary>
	public ParticleSystem[] m_aseParticles;
	
	/// <summary>
	/// Footstep timer used by FixedUpdate.
	/// </summary>
	private float m_seTimer;
	
	//	関連する親オブジェクト
	private GameObject m_backObjectParent;               // ゴールライン用背景のオブジェクトの親
	
	//	関連オブジェクト用のクラス
	private LaceLineObject m_laceLineObject;             // ゴールライン
	private PironObject m_pironObject;                   // ピロン線
	private BoardObject m_boardObject;                   // 看板
	private DashSlider m_dashSlider;                     // ダッシュスライダー
	private CompetitorObject m_competitor;				 // 走行物
	private RunBackObject m_runBackObject;				 // 背景オブジェクト
	
	//	UI系オブジェクト用のクラス
	private DistanceGauge m_distanceGauge;
	/// <summary>
	/// Both are added to m_commonPanel in Start. The manager spawns rhythm objects, judges taps and
	/// reports misses.
	/// </summary>
	private RhythmBar m_rhythmBar;
	private RhythmManager m_rhythmManager;
	
	//	UI系オブジェクトの親
	private GameObject m_valueParent;
	/// <summary>
	/// Parent for smoke effects from appParticle, placed at (-4, 4, 1) and not attached to this
	/// object.
	/// </summary>
	private GameObject m_ptclParent;
	
	//	カメラ外のカメラ
	private Camera m_nguiCamera;
	
	/// <summary>
	/// Timer and stage (0 or 1) of the finisher sequence; both return to 0 when it completes.
	/// </summary>
	private float m_fCnt;
	private int m_fMode;
	/// <summary>
	/// Seconds of finisher boost left, set to 10 times the finisher level. While above 0 it forces
	/// m_speedScale to 1, and each hit resets the gain count.
	/// </summary>
	private float m_finisherTime;
	
	//	走行物の状態
	private int m_compType;
	
	//	走行物の目的地
	private float m_goalDistance;
	
	/// <summary>
	/// True while the player is ahead of the competitor, recomputed in updateDistance(true). Raises
	/// the score per hit and is required for a level-mode goal.
	/// </summary>
	private bool m_winner;
	/// <summary>
	/// Set when the level-mode goal is reached while winning. It stops footsteps and normal play
	/// and starts the reload countdown.
	/// </summary>
	private bool m_goalFlg;
	
	/// <summary>
	/// Seconds since the goal; the scene reloads after 2.
	/// </summary>
	private float m_goalCnt;
	
	/// <summary>
	/// Comes from table param2, or m_level * 10 in level mode. It shortens the spawn interval,
	/// lowers the gain per hit and raises the decay.
	/// </summary>
	private int m_appLv;
	
	/// <summary>
	/// Spawn timer, and the position within a group of 4 spawns. The flags allow at most one type 1
	/// and one type 2 spawn per group.
	/// </summary>
	private float m_appTime;
	private int m_appNum;
	private bool m_appMiss;
	private bool m_appBanish;
	
	// Use this for initialization
	private void Start () {
		//	GameMainの開始処理を実行
		base.Start();
		
		// Sets the walking pose and then freezes it; intro stage 0 restarts it.
		m_girlAnimator.playBodyAnimation("Walk");
		m_girlAnimator.playHeadAnimation("Idle");
		m_girlAnimator.changeBodyAnimationSpeed(0.75f);
		m_girlAnimator.stopAnimation();
		
		m_nguiCamera = m_backPanel.transform.parent.gameObject.GetComponent<Camera>();
		
		// Not parented, so its (-4, 4, 1) position is in world space.
		m_ptclParent = new GameObject("ParticleParent");
		m_ptclParent.transform.localPosition = new Vector3(-4.0f, 4.0f, 1.0f);
		
		//	各コンポーネントを作成
		GameObject runObject = new GameObject("RunObject");
		runObject.transform.parent = gameObject.transform;
		runObject.transform.localPosition = Vector3.zero;
		runObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		runObject.transform.localScale = Vector3.one;
		
		m_blackObject = runObject.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;
		
		m_rhythmBar = m_commonPanel.AddComponent<RhythmBar>();
		m_rhythmBar.m_sceneAtlas = m_runAtlas;
		
		m_rhythmManager = m_commonPanel.AddComponent<RhythmManager>();
		m_rhythmManager.m_sceneAtlas = m_runAtlas;
		
		//	親を生成
		m_taraiParent = new GameObject("TaraiParent");
		m_taraiParent.transform.parent = gameObject.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;
		
		// Needs children named BackObject, BackScroll and FrontScroll under the back panel; a
		// missing one makes the gameObject access throw.
		m_backObjectParent = m_backPanel.transform.FindChild("BackObject").gameObject;
		
		//	親に子供のゲームオブジェクトを生成
		GameObject backScroll = m_backObjectParent.transform.FindChild("BackScroll").gameObject;
		GameObject frontScroll = m_backObjectParent.transform.FindChild("FrontScroll").gameObject;
		
		//	色々追加
		m_laceLineObject = frontScroll.AddComponent<LaceLineObject>();
		m_laceLineObject.m_sceneAtlas = m_runAtlas;
		m_laceLineObject.setParent(frontScroll);
		// The first goal line and piron are placed at -180 so they are on screen when play begins.
		m_laceLineObject.appLaceLine(-180.0f);
		
		m_pironObject = frontScroll.AddComponent<PironObject>();
		m_pironObject.m_sceneAtlas = m_runAtlas;
		m_pironObject.setParent(frontScroll);
		m_pironObject.appPiron(-180.0f);
		
		m_boardObject = frontScroll.AddComponent<BoardObject>();
		m_boardObject.m_sceneAtlas = m_runAtlas;
		m_boardObject.setParent(frontScroll);
		
		m_runBackObject = backScroll.AddComponent<RunBackObject>();
		m_runBackObject.m_sceneAtlas = m_runAtlas;
		m_runBackObject.setParent(backScroll);
		
		// Seeds four background pieces of types 0 to 3 at fixed x so the background is filled
		// before any are spawned at CORNER_X.
		m_runBackObject.appBackObject(-120.0f, 0);
		m_runBackObject.appBackObject(-60.0f, 1);
		m_runBackObject.appBackObject(40.0f, 2);
		m_runBackObject.appBackObject(180.0f, 3);
		
		m_laceLineObject.CornerX = CORNER_X;
		m_pironObject.CornerX = CORNER_X;
		m_boardObject.CornerX = CORNER_X;
		m_runBackObject.CornerX = CORNER_X + 80.0f;
		
		m_valueParent = new GameObject("ValueParent");
		m_valueParent.transform.parent = m_commonPanel.transform;
		m_valueParent.transform.localPosition = Vector3.zero;
		m_valueParent.transform.localScale = Vector3.one;
		
		// The slider prefab is loaded from Resources and kept hidden until intro stage 0.
		GameObject dashSlider = Instantiate(Resources.Load("DashSlider")) as GameObject;
		dashSlider.transform.parent = m_commonPanel.transform;
		dashSlider.transform.localPosition = new Vector3(-220.0f, -220.0f, 0.0f);
		dashSlider.transform.localScale = Vector3.one;
		
		m_dashSlider = dashSlider.GetComponent<DashSlider>();
		m_dashSlider.gameObject.SetActive(false);
		
		// Continuing a level-mode run after a win: restore level, score, life gain and life, and
		// clear the flag. RunInitFlg is set so the first Update restarts play at once. Any other
		// entry wipes the saved state.
		if (RunTraining.RunLevelFlg) {
			m_level = RunTraining.RunLevel;
			m_scorePoint = RunTraining.RunScore;
			m_lifeGain = RunTraining.RunLifeGain;
			
			m_lifeBar.LifePoint = RunTraining.RunLife;
			
			RunTraining.RunLevelFlg = false;
			
			RunTraining.RunInitFlg = true;
		}
		else {
			RunTraining.ResetLevel();
		}
		
		// Stage 6 selects this game's rows in the difficulty table and is given to the target and
		// result objects.
		int stageNo = 6;
		m_targetObject.StageNo = stageNo;
		
		int difficulty = GameDifficulty.NowDifficulty;

		if (!m_levelFlg) {
			Entity_Difficulty table = Resources.Load("Data/Difficulty") as Entity_Difficulty;

			// Row index is difficulty + 6 * DifficultyMax. targetValue is the goal distance, and
			// its integer part is the target counter maximum.
			m_goalDistance = table.param[difficulty + stageNo * GameDifficulty.DifficultyMax].targetValue;
			m_targetObject.TargetMax = (int)(m_goalDistance);

			// param1 is the competitor type, param2 the spawn level, and param3 the rhythm speed
			// level.
			m_compType = table.param[difficulty + stageNo * GameDifficulty.DifficultyMax].param1;

			m_appLv = table.param[difficulty + stageNo * GameDifficulty.DifficultyMax].param2;
			m_rhythmManager.SpeedLevel = table.param[difficulty + stageNo * GameDifficulty.DifficultyMax].param3;
		}
		else {
			// Level mode has no target counter, so that object is destroyed and every value below
			// comes from m_level.
			Destroy(m_targetObject.gameObject);
			
			// The competitor type rises every 5 levels and is capped at 3; for example level 12
			// gives 2, and level 20 gives 4, capped to 3.
			int level = m_level / 5;
			if (level > TYPE_MAX - 1) {
				level = TYPE_MAX - 1;
			}
			m_compType = level;
			
			// Level 12 gives appLv 120, rhythm speed 260 and goal 16000.
			m_appLv = m_level * 10;

			m_rhythmManager.SpeedLevel = 200 + m_level * 5;
			
			m_goalDistance = 4000 + (m_level * 1000);
			// The cap first applies at level 96, where 4000 + 96000 would be 100000.
			if (m_goalDistance > 99999.0f) {
				m_goalDistance = 99999;
			}
			
			m_resultObject.StageNo = stageNo;
		}
		
		m_distanceGauge = m_commonPanel.AddComponent<DistanceGauge>();
		m_distanceGauge.m_sceneAtlas = m_runAtlas;
		
		//	走行物を設定
		
		switch (m_compType) {
			case 3 :
				m_competitor = frontScroll.AddComponent<RocketObject>();
				break;
			default :
				m_competitor = frontScroll.AddComponent<CarObject>();
				break;
		}
		m_competitor.m_sceneAtlas = m_runAtlas;
		
		// Types 0 to 2 pass their own number. The rocket uses variant 0, and any other value from
		// the table is passed unchanged.
		switch (m_compType) {
			case 0 :
				m_competitor.appCompetitor(0);
				break;
			case 1 :
				m_competitor.appCompetitor(1);
				break;
			case 2 :
				m_competitor.appCompetitor(2);
				break;
			case 3 :
				m_competitor.appCompetitor(0);
				break;
			default :
				m_competitor.appCompetitor(m_compType);
				break;
		}
		
		// The rocket type also switches the BGM; Update switches the loop SE the same way.
		if (m_compType != 3) {
			m_bgmName = "Run_BGM";
		}
		else {
			m_bgmName = "Run02_BGM";
		}
		
		m_sceneName = "Run";
		
		//	ファイナッシャー用別カメラ設定
		ChopCamera camera = m_finisherCamera.GetComponent<ChopCamera>();
		// Two finisher camera setups, indices 0 and 1, plus a height point for ChopCamera.
		camera.setCameraPosition(0, new Vector3(-5.0f, 9.0f, 21.0f));
		camera.setCameraAngle(0, new Vector3(0.0f, 130.0f, 0.0f));

		camera.setCameraPosition(1, new Vector3(0.0f, 9.0f, 23.0f));
		camera.setCameraAngle(1, new Vector3(0.0f, 180.0f, 0.0f));
		
		camera.setHeightPoint(m_heightPoint, 2.0f);
	}
	
	/// <summary>
	/// Footsteps play only during active play before the goal. Their rate follows m_speed, and the
	/// timer restarts at zero after each step.
	/// </summary>
	private void FixedUpdate () {
		//	SE鳴らす用、実寸速度に合わせて
		if (m_startFlg && !m_goalFlg) {
			m_seTimer += Time.deltaTime * m_speed;
			if (m_seTimer >= FOOT_SE_TIME) {
				Singleton<SoundPlayer>.instance.playSE("Foot");
				m_seTimer = 0.0f;
			}
		}
	}
	
	// Update is called once per frame
	private void Update () {	
		//	RunLevel更新値リセット用
		if (RunTraining.RunInitFlg) {
			// First frame after a restored level start: end the game direction and begin the start
			// call at once. The saved finisher level is replayed by calling finisherActive once
			// per level after FinisherMode is set to 0. The menu is enabled and the flag is
			// cleared, so this runs once.
			m_gameDirect.endFunction();
			beginStartCall();
			
			int finisherCnt = RunTraining.RunFinisherLevel;
			if (finisherCnt != 0) {
				m_lifeBar.FinisherMode = 0;
				while (finisherCnt > 0) {
					m_lifeBar.finisherActive();
					finisherCnt--;
				}
			}
			
			m_commonMenu.enableButton();
			
			RunTraining.RunInitFlg = false;
		}
		
		// Nothing below runs during a fade, including base.Update.
		if (!MyNavigater.Instance.FadeFlg) {
			base.Update();
			
			if (m_startCallFlg) {
				Vector3 posBuffer = m_girlObject.transform.localPosition;
				switch (m_appMode) {
					// Stage 0 restarts the girl, shows the gauge, rhythm bar and dash slider. It
					// rebuilds a saved combo by calling appComboCount once per count, which drains
					// RunTraining.RunCombo to 0.
					case 0 :
						m_girlAnimator.restartAnimation();
						++m_appMode;
						
						m_distanceGauge.appGauge();
						m_rhythmBar.appRhythmBar();
						m_dashSlider.gameObject.SetActive(true);
						if (RunTraining.RunCombo > 0) {
							while(RunTraining.RunCombo > 0) {
								appComboCount();
								RunTraining.RunCombo--;
							}
						}
						break;
					// The girl walks forward in z at 10 units per second and is clamped at 0
					// before switching to Idle.
					case 1 :
						posBuffer.z += Time.deltaTime * 10.0f;
						if (posBuffer.z >= 0.0f) {
							posBuffer.z = 0.0f;
							m_girlAnimator.changeBodyAnimation("Idle", 0.2f);
							++m_appMode;
						}
						break;
					// After ATTACK_INTERVAL seconds idle, the girl switches to Run at normal
					// animation speed.
					case 2 :
						m_appCnt += Time.deltaTime;
						if (m_appCnt >= ATTACK_INTERVAL) {
							m_appCnt = 0.0f;
							++m_appMode;
							m_girlAnimator.changeBodyAnimationSpeed(1.0f);
							m_girlAnimator.changeBodyAnimation("Run", 0.2f);
						}
						break;
					// After 0.55 s the intro ends and the girl is frozen. The first active-play
					// frame then restarts her.
					case 3 :
						m_appCnt += Time.deltaTime;
						if (m_appCnt >= 0.55f) {
							m_appCnt = 0.0f;
							m_startCallFlg = false;
							m_girlAnimator.stopAnimation();
						}
						break;
				}
				
				m_girlObject.transform.localPosition = posBuffer;
			}
			
			if (m_startFlg && !m_goalFlg) {
				// On the first frame of active play the frozen animation resumes, and the car or
				// rocket loop SE starts.
				if (m_girlAnimator.StopFlg) {
					m_girlAnimator.restartAnimation();
					
					if (m_compType != 3) {
						Singleton<SoundPlayer>.instance.loopSE("Car_Run");
					}
					else {
						Singleton<SoundPlayer>.instance.loopSE("Rocket_Run");
					}
				}
				
				// Spawn interval is 0.6 - appLv * 0.001, floored at 0.3; appLv 120 gives 0.48 s,
				// and the floor is reached at appLv 300.
				float appInterval = 0.6f - (m_appLv * 0.001f);
				if (appInterval < 0.3f) {
					appInterval = 0.3f;
				}			
				
				m_appTime += Time.deltaTime;
				if (m_appTime >= appInterval) {
					int appType = 0;
					
					++m_appNum;
					
					// The type 1 roll is tried first, and type 2 only if it fails or was used.
					// Either flag blocks its type until the group of 4 ends.
					if (!m_appMiss && (APP_PROB <= Random.Range(0, 301))) {
						m_appMiss = true;
						appType = 1;
					}
					else if (!m_appBanish && (APP_PROB <= Random.Range(0, 301))) {
						m_appBanish = true;
						appType = 2;
					}
					
					m_rhythmManager.appRhythmObject(appType);
					
					if (m_appNum >= 4) {
						m_appNum = 0;
						m_appBanish = false;
						m_appMiss = false;
					}
					
					m_appTime = 0.0f;
				}
				
				// A true result from updateRhythmData is treated as a missed rhythm and costs
				// life.
				if (m_rhythmManager.updateRhythmData()) {
					failedProcess();
				}
				
				//	継続処理
				if (!m_finisherFlg) {
					//	touchの開始位置が判定ラインのコライダーに触れているかどうか
					if (TouchInput.checkTouch() && !m_commonMenu.CoverFlg) {
						bool checkAttack = false;
						
						// When the finisher is ready, a ray from the tap reaches 12 units. Hitting
						// the finisher collider starts the finisher, and checkAttack stops the
						// same tap from also being judged as a rhythm tap.
						if (m_lifeBar.FinisherMode == 1) {
							Ray ray = m_commonCamera.ScreenPointToRay(TouchInput.checkTouchPosition()); 
							RaycastHit hit = new RaycastHit();
							if (Physics.Raycast(ray, out hit, 12.0f)) {
								GameObject colliObject = hit.collider.gameObject;
								
								if (colliObject.GetComponent<BoxCollider>() == m_lifeBar.FinisherCollider) {
									m_girlAnimator.playBodyAnimation("Run");
									m_girlAnimator.playHeadAnimation("Idle");
									
									m_finisherFlg = true;
									m_lifeBar.finisherBanish();
									m_lifeBar.FinisherMode = 2;
									
									resetGainCount();
									
									checkAttack = true;
								}
							}
						}
						
						if (!checkAttack) {
							// Any 2D collider under the tap triggers a judgment. With no rhythm in
							// range it counts as a miss and shows value popup 2.
							Collider2D collider = Physics2D.OverlapPoint(m_commonCamera.ScreenToWorldPoint(TouchInput.checkTouchPosition()));
							
							if (collider) {
								GameObject rhythm = m_rhythmManager.checkRhythm();
								if (rhythm != null) {						
									// SuccessType 0 is passed as the perfect flag, which adds to
									// the combo in successProcess.
									int valueNum = m_rhythmManager.SuccessType;
									appValue(valueNum);
								
									successProcess(rhythm.transform.localPosition, Vector3.zero, (valueNum == 0), false);
									upSpeedScale();
								}
								else {
									failedProcess();
								
									appValue(2);
								}
							}
						}
					}
					
					if (m_rhythmManager.AutoSuccecssNum > 0) {
					}
					
					//	移動距離計算
					float speedScale = Time.deltaTime * NEXT_LINE_DIST * m_speed;
					
					foreach (GameObject frontObject in m_frontScrollObjects) {
						// A front layer with x scale 2000 wraps at x -400. Back layers move at a
						// quarter of the speed and wrap at scale / 8.
						float scale = frontObject.transform.localScale.x / 5.0f;
						
						Vector3 posBuffer = frontObject.transform.localPosition;
						posBuffer.x -= speedScale;
						
						if (posBuffer.x <= -(scale)) {
							posBuffer.x += (scale);
						}
						
						frontObject.transform.localPosition = posBuffer;
					}
					
					foreach (GameObject backObject in m_backScrollObjects) {
						float scale = backObject.transform.localScale.x / 8.0f;
						
						Vector3 posBuffer = backObject.transform.localPosition;
						posBuffer.x -= (speedScale / 4.0f);
						
						if (posBuffer.x <= -(scale)) {
							posBuffer.x += (scale);
						}
						
						backObject.transform.localPosition = posBuffer;
					}
					
					// Track objects are not moved when deltaTime is 0.
					if (Time.deltaTime != 0.0f) {					
						m_laceLineObject.updateLaceLine(speedScale);
						m_pironObject.updatePiron(speedScale);
						m_boardObject.updateBoard(speedScale);
						m_runBackObject.updateBackObject(speedScale / 2.0f);
						m_competitor.updateCompetitor(m_speed);
					}
					
					// Distance is not added while time is stopped or m_speed is 0.
					if (m_speed != 0.0f) {
						if (Time.timeScale != 0.0f) {
							updateDistance(true);
						}
					}
					
					//	続けて他のオブジェクトを出す距離になったら
					bool overObjectFlg= false;
					// Every 1000 units a goal line and a board labelled with the total appear; at
					// distance 2000 the board reads 2000. Because the line counter moves once per
					// frame, a large jump is caught up over several frames.
					if ((m_nextLineCnt + 1) * NEXT_LINE_DIST <= m_distance) {
						++m_nextLineCnt;
						m_laceLineObject.appLaceLine(CORNER_X);
						
						m_boardObject.appBoard(CORNER_X, m_nextLineCnt * 1000);
						overObjectFlg = true;
					}
					
					// At multiples of 1000 both thresholds pass on the same frame, so the piron is
					// left out to avoid overlapping the line.
					if ((m_nextPironCnt + 1) * NEXT_PIRON_DIST <= m_distance) {
						++m_nextPironCnt;
						if (!overObjectFlg) {
							m_pironObject.appPiron(CORNER_X);
						}
					}
					
					if ((m_nextBackCnt + 1) * NEXT_BACK_DIST <= m_distance) {
						// The integer Random.Range yields 0 to 4. Types 2 and 3 consume two
						// intervals, which leaves more space after them.
						int backType = Random.Range(0, 5);
						switch(backType) {
							case 2 :
							case 3 :
								m_nextBackCnt += 2;
								break;
							default :
								++m_nextBackCnt;
								break;
						}
						
						m_runBackObject.appBackObject(CORNER_X, backType);
					}
					
					if (m_dashParticle.isPlaying) {
						if (m_speedScale <= 0.25f) {
							m_dashParticle.Stop();
						}
					}
					else {
						if (m_speedScale > 0.25f) {
							m_dashParticle.Play();
						}
					}
					
					checkIdleAnimation();
					
					// Captured after this frame's taps, so updateSpeedScale recomputes m_speed
					// whenever decay moves the scale. At a scale of 0 nothing moves, and m_speed
					// is left as it was.
					float oldSpeedScale = m_speedScale;
					
					if (Time.timeScale != 0.0f) {
						updateSpeedScale(oldSpeedScale);
					}
					
					// The competitor reaching the goal while the player is not ahead and not
					// cleared kills the player.
					if (m_competitor.Distance >= m_goalDistance && !m_clearFlg && !m_winner) {
						deadAnimation(Vector3.zero, false);
						m_deadFlg = true;
					}
					
					// In level mode, reaching the goal counts only if winning. It adds level * 100
					// points, levels up, and saves everything Start and Update need to continue
					// after the reload.
					if (m_levelFlg && m_distance >= m_goalDistance) {
						if (m_winner) {
							addScorePoint(m_level * 100);
							
							m_goalFlg = true;
							
							addLevelUp();
							RunTraining.RunLevel = m_level;
							RunTraining.RunLevelFlg = true;
							
							RunTraining.RunScore = m_scorePoint;
							RunTraining.RunLife = m_lifeBar.LifePoint;
							RunTraining.RunCombo = m_comboCnt;
							RunTraining.RunLifeGain = m_lifeGain;
							RunTraining.RunFinisherLevel = m_lifeBar.FinisherLevel;
						}
					}
							
					// With |ParentX| at 510, the value is (510 - 740 + 320) / 180 = 0.5. This
					// moves the camera to x 25.5 and scales the background to 0.875.
					float distans = (Mathf.Abs(m_competitor.ParentX) - CORNER_X + 320.0f) / 180.0f;
					if (distans < 0.0f) {
						distans = 0.0f;
					}
					if (distans > 1.0f) {
						distans = 1.0f;
					}
					
					Vector3 cameraPos = m_mainCamera.transform.localPosition;
					cameraPos.x = 22.0f + distans * 7.0f;
					m_mainCamera.transform.localPosition = cameraPos;
					
					float backObjectScale = 1.0f - (distans * 0.25f);
					
					m_backObjectParent.transform.localScale = new Vector3(backObjectScale, backObjectScale, 1.0f);
					
					// Runs after the decay, so the boost keeps the scale at 1 until the time runs
					// out.
					if (m_finisherTime > 0.0f) {
						m_speedScale = 1.0f;
						m_finisherTime -= Time.deltaTime;
						
						if (m_finisherTime <= 0.0f) {
							m_finisherTime = 0.0f;
							
							m_finisherParticle.Stop();
						}
					}
					
					// Clearing m_startFlg keeps endCall from being reached again on later frames.
					if (m_endFlg || m_deadFlg) {
						m_startFlg = false;
						endCall();
					}
				}
				//	フィニッシャー処理
				else {
					// Stage 0 waits FINISHER_WAIT, starts the camera work, freezes the girl in Run
					// and shows the black object. On the next frame, stage 1 resumes her and sets
					// the boost time. It clears every pending rhythm as a perfect finisher
					// success, then returns to normal play.
					switch (m_fMode) {
						case 0 :
							m_fCnt += Time.deltaTime;
							if (m_fCnt >= FINISHER_WAIT) {
								m_fCnt = 0.0f;
								m_fMode = 1;
								m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
								
								if (!m_girlAnimator.checkBodyAnimationIsPlaying("Run")) {
									m_girlAnimator.playBodyAnimation("Run");
									m_girlAnimator.playHeadAnimation("Idle");
								}
								m_girlAnimator.stopAnimation();
								
								m_blackObject.setActive(true);
							}
							break;
						case 1 :
							m_girlAnimator.restartAnimation();
							
							m_blackObject.setActive(false);
							
							Singleton<SoundPlayer>.instance.playVoice("Cut03");
							
							m_finisherParticle.Play();
							// Finisher level 2 gives 20 seconds of boost.
							m_finisherTime = 10.0f * m_lifeBar.FinisherLevel;
							
							GameObject rhythm = m_rhythmManager.finisherRhythm();
							while (rhythm != null) {
								successProcess(rhythm.transform.localPosition, Vector3.zero, true, true);
								
								rhythm = m_rhythmManager.finisherRhythm();
							}
							
							m_fMode = 0;
							m_finisherFlg = false;
						
							m_lifeBar.resetFinisherLevel();
							resetGainCount();
							break;
					}
				}
			}
			
			// After an end or goal the girl runs off in z at 100 * m_speed per second and the
			// competitor stops. Rhythm data and the gauge keep updating without adding distance.
			if (m_endFlg || m_goalFlg) {
				//	keepを停止		
				m_dashParticle.Stop();
				m_finisherParticle.Stop();
				
				foreach (ParticleSystem aseParticle in m_aseParticles) {
					aseParticle.Stop();
				}
				
				Vector3 girlPos = m_girlObject.transform.localPosition;
				girlPos.z += Time.deltaTime * 100.0f * m_speed;
				m_girlObject.transform.localPosition = girlPos;
				
				m_competitor.updateCompetitor(0.0f);
				
				//	次の分をリセット
				m_rhythmManager.updateRhythmData();
				updateDistance(false);
				
				//	ゴール処理
				if (m_goalFlg) {
					m_goalCnt += Time.deltaTime;
					// Two seconds after the goal, the run scene reloads and picks up the state
					// saved in RunTraining.
					if (m_goalCnt >= 2.0f) {
						m_goalCnt = 0.0f;
						
						m_commonMenu.reloadeRunScene();
					}
				}
			}
			
			// Same cleanup as above on death, but the girl is not moved.
			if (m_deadFlg) {
				//	keepを停止		
				m_dashParticle.Stop();
				m_finisherParticle.Stop();
				
				foreach (ParticleSystem aseParticle in m_aseParticles) {
					aseParticle.Stop();
				}
				
				m_competitor.updateCompetitor(0.0f);
				
				//	次の分をリセット
				m_rhythmManager.updateRhythmData();
				updateDistance(false);
			}
			
			// Loop SE volume falls as the competitor moves away: |ParentX| 2400 gives 0.5, and
			// 4800 or more gives 0.
			float distanceVol = 1.0f - Mathf.Abs(m_competitor.ParentX / 4800.0f);
			if (distanceVol < 0.0f) {
				distanceVol = 0.0f;
			}
			Singleton<SoundPlayer>.instance.changeDistanceLoopSE(distanceVol);
			
			// Called on every non-fade frame with the finisher count, life amount and effect
			// position.
			gainLife(FINISHER_CNT, MINUS_LIFE, new Vector3(25.0f, 6.7f, 9.5f));
		}
	}
	
	/// <summary>
	/// Switches to the damage pose with hand trails off; checkIdleAnimation later returns it to
	/// Run.
	/// </summary>
	private void damageAnimation() {
		m_girlAnimator.changeBodyAnimation("Run_Damage_01", 0.1f);
		m_girlAnimator.changeHeadAnimation("Taki_02", 0.1f);
		m_girlAnimator.changeHandTrailEnable(false);
	}
	
	/// <summary>
	/// Run_Attack_01 is played on layer 1 over Run. The integer Random.Range(1, 3) picks voice
	/// Cut01 or Cut02.
	/// </summary>
	private void attackAnimation() {
		if (!m_girlAnimator.checkBodyAnimationIsPlaying("Run")) {
			m_girlAnimator.changeBodyAnimation("Run", 0.2f);
		}
		
		m_girlAnimator.playBodyAnimation("Run_Attack_01", 1);
		m_girlAnimator.changeHandTrailEnable(true);
		m_girlAnimator.changeHeadAnimation("Attack", 0.2f);
		
		Singleton<SoundPlayer>.instance.playSE("Shot");
		Singleton<SoundPlayer>.instance.playVoice("Cut0" + Random.Range(1, 3));
	}
	
	/// <summary>
	/// Base-layer special attack, which checkIdleAnimation leaves once BodyTime[0] reaches 0.7.
	/// </summary>
	private void specialAttackAnimation() {
		m_girlAnimator.changeBodyAnimation("Run_Attack_02", 0.2f);
		m_girlAnimator.changeHandTrailEnable(true);
		m_girlAnimator.changeHeadAnimation("Attack", 0.2f);
	}
	
	/// <summary>
	/// Chosen by what is playing. With Run or Walk on layer 1, the base layer swaps to Walk below
	/// m_speed 1 and to Run at 1 or more. An attack blends back to Run once its layer time reaches
	/// 0.6 or 0.7. Anything else, such as damage, returns to Run once base time reaches 1.0.
	/// </summary>
	private void checkIdleAnimation() {
		if (m_girlAnimator.checkBodyAnimationIsPlaying("Run", 1) || m_girlAnimator.checkBodyAnimationIsPlaying("Walk", 1)) {
			if (m_girlAnimator.checkBodyAnimationIsPlaying("Run", 0)) {
				if (m_speed < 1.0f) {
					m_girlAnimator.changeBodyAnimation("Walk", 0.2f);
				}
			}
			else {
				if (m_speed >= 1.0f) {
					m_girlAnimator.changeBodyAnimation("Run", 0.2f);
				}
			}
		}
		else if (m_girlAnimator.checkBodyAnimationIsPlaying("Run_Attack_01", 1)) {
			if (m_girlAnimator.BodyTime[1] >= 0.6f) {
				m_girlAnimator.changeBodyAnimationToLayerSync("Run", 0.4f, 1);
				
				m_girlAnimator.changeHandTrailEnable(false);
				m_girlAnimator.changeHeadAnimation("Idle", 0.4f);
			}
		}
		else if (m_girlAnimator.checkBodyAnimationIsPlaying("Run_Attack_02", 0)) {
			if (m_girlAnimator.BodyTime[0] >= 0.7f) {
				m_girlAnimator.changeBodyAnimation("Run", 0.4f);
				
				m_girlAnimator.changeHandTrailEnable(false);
				m_girlAnimator.changeHeadAnimation("Idle", 0.4f);
			}
		}
		else {
			if (m_girlAnimator.BodyTime[0] >= 1.0f) {
				m_girlAnimator.changeBodyAnimation("Run", 0.1f);
				m_girlAnimator.changeHeadAnimation("Idle", 0.1f);
				
				m_girlAnimator.changeHandTrailEnable(false);
			}
		}
	}
	
	/// <summary>
	/// Spawns a smoke effect at (1810, 1794, -3) + ptclPos under m_ptclParent with a random z
	/// rotation from 0 to 358. It is destroyed after three times its particle duration.
	/// </summary>
	private void appParticle(Vector3 ptclPos) {
		GameObject ptclObject = Instantiate(Resources.Load("Effect/Eff_Smoke03")) as GameObject;
		ptclObject.transform.parent = m_ptclParent.transform;
		ptclObject.transform.localPosition = new Vector3(1810.0f, 1794.0f, -3.0f) + ptclPos;
		ptclObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, Random.Range(0, 359));
		
		Destroy(ptclObject, ptclObject.GetComponentInChildren<ParticleSystem>().duration * 3.0f);
	}
	
	/// <summary>
	/// Score is 1 + round(combo * 0.1), or 1 + round(combo * 0.25) while winning; combo 20 gives 3
	/// or 6. A finisher hit or an active boost resets the gain count.
	/// </summary>
	private void successProcess(Vector3 pos, Vector3 ptclPos, bool perfect, bool finisher) {
		//	スコア加算
		int addScore = 0;
		if (!m_winner) {
			addScore = 1 + Mathf.RoundToInt(m_comboCnt * 0.1f);
		}
		else {
			addScore = 1 + Mathf.RoundToInt(m_comboCnt * 0.25f);
		}
		
		addScorePoint(addScore);
		
		if (perfect) {
			appComboCount(pos);
		}
		
		if (finisher || (m_finisherTime > 0.0f)) {
			resetGainCount();
		}
		
		Singleton<SoundPlayer>.instance.playSE("RunUp");
		
		appParticle(ptclPos);
	}
	
	/// <summary>
	/// Costs life and resets the combo. With life left the girl plays the damage pose; at 0 she
	/// dies. A tarai drops, and the pace is capped at 0.1 while lower values are kept.
	/// </summary>
	private void failedProcess() {
		m_lifeBar.minusLife(MINUS_LIFE);
		
		banishComboCount();
		
		Singleton<SoundPlayer>.instance.playSE("Tarai_Hit");
		Singleton<SoundPlayer>.instance.playVoice("Ita0" + Random.Range(1, 3));
		
		if (m_lifeBar.LifePoint > 0) {
			damageAnimation();
		}
		else {
			m_deadFlg = true;
			
			deadAnimation(Vector3.zero, false);
		}
		
		fallTarai(new Vector3(-160.0f, 0.0f, 0.0f), new Vector3(0.75f, 0.75f, 0.75f));
		
		//	speedScale減少
		m_speedScale = Mathf.Min(m_speedScale, 0.1f);
		Singleton<SoundPlayer>.instance.playSE("RunDown");
	}
	
	private void upSpeedScale() {
		// Scaled by deltaTime per call and clamped at 1.
		m_speedScale += Time.deltaTime * (UP_SCALE - (m_appLv * 0.0225f));
		if (m_speedScale > 1.0f) {
			m_speedScale = 1.0f;
		}
	}
	
	private void downSpeedScale() {
		// Clamped at 0; the decay applies once per frame through updateSpeedScale.
		m_speedScale -= Time.deltaTime * (DOWN_SCALE + (m_appLv * 0.0001f));
		if (m_speedScale < 0.0f) {
			m_speedScale = 0.0f;
		}
	}
	
	private void updateSpeedScale(float oldSpeedScale) {
		downSpeedScale();
		
		if (m_speedScale != oldSpeedScale) {
			// m_speedScale 0.6 gives 3.5. The animation follows m_speed except during
			// Run_Damage_01, which plays at normal speed.
			m_speed = MIN_SPEED + ((MAX_SPEED - MIN_SPEED) * (m_speedScale * (m_finisherFlg ? 2.0f : 1.0f)));
			
			if (!m_girlAnimator.checkBodyAnimationIsPlaying("Run_Damage_01")) {
				m_girlAnimator.changeBodyAnimationSpeed(m_speed);
			}
			else {
				m_girlAnimator.changeBodyAnimationSpeed(1.0f);
			}
			
			m_dashSlider.updateGauge(m_speedScale);
		}
		
		// Runs every call, even when the scale did not change, so the slider tracks the boost
		// state.
		m_dashSlider.updateAnimation(m_finisherTime > 0.0f);
	}
	
	//	距離を更新
	private void updateDistance(bool target) {		
		// With target true, m_speed is added, m_winner is recomputed, and outside level mode the
		// target count is set. The gauge shows both ratios either way; 8000 of a 16000 goal is
		// 0.5.
		if (target) {
			m_distance += m_speed;
		}
		
		int distanceValue = Mathf.RoundToInt(m_distance);
		int carValue = Mathf.RoundToInt(m_competitor.Distance);
		
		if (target) {
			m_winner = m_competitor.Distance < m_distance;
			if (!m_levelFlg) {
				addTargetCountSimple(distanceValue);
			}
		}
		
		m_distanceGauge.updateGauge(distanceValue / m_goalDistance, carValue / m_goalDistance);
	}

	private void appValue(int valueNum) {
		// Shows a popup at (420, -60) on the common panel; value 2 is the miss popup.
		GameObject valueObject = new GameObject("Value");
		valueObject.transform.parent = m_valueParent.transform;
		valueObject.transform.localPosition = new Vector3(420.0f, -60.0f, 0.0f);
		valueObject.transform.localScale = Vector3.one;
		
		RunValueObject runValueObject = valueObject.AddComponent<RunValueObject>();
		runValueObject.m_sceneAtlas = m_runAtlas;
		runValueObject.appValue(valueNum);
	}
}
