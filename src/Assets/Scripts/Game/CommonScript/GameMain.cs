/*
 * Runs the shared flow of a mini-game scene, which subclasses extend through the virtual Start and
 * Update and the protected helpers. Start finds the character, then builds the life bar, time bar,
 * Ready/Go/Clear/Failed sprites and the combo, result, flash and target objects, giving each a
 * rising NGUI depth. Update waits for the opening direction to end, and beginStartCall then starts
 * a Ready–Go chain driven by tween callbacks that ends in endStartCall setting m_startFlg. During
 * play the clock runs and subclasses report hits, misses, life gains and deaths. Reaching
 * TargetMax grades stars and saves progress, and the result screen's end flag leads to a retry
 * prompt and then backMenu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMain : MonoBehaviour
{
	/**
	 * フィールド変数宣言
	 */
	private const float FONT_NSIZE = 60f;
	private const float FONT_MSIZE = 120f;
	private const float FONT_MMSIZE = 160f;
	/// <summary>
	/// Seconds of body-animation time after which checkIdleAnimation switches the character back to
	/// its idle pose.
	/// </summary>
	private const float IDLE_CNT = 0.5f;
	private const int DEFAULT_LIFE_MAX = 10;
	/// <summary>
	/// Life cap used when m_levelFlg is set, so in that mode a single lost life ends the run.
	/// </summary>
	private const int TRAINING_LIFE_MAX = 1;
	/// <summary>
	/// Update enables the finisher each frame while life is at or below this value, except when
	/// m_levelFlg is set.
	/// </summary>
	protected const int FINISHER_LIFE = 3;
	/// <summary>
	/// Upper bound for m_level in addLevelUp; once m_level reaches it, level-ups are silently
	/// skipped.
	/// </summary>
	private const int LEVLE_MAX = 99;
	
	/// <summary>
	/// Length of a timed round in seconds; gameMainCount sets m_endFlg once m_gameCnt reaches it,
	/// but the clock only advances while m_timeFlg is set.
	/// </summary>
	protected int m_gameCountMax = 40;// 戦闘の時間
	/// <summary>
	/// Step index for countStartCall, from 3 down to 0. Each call handles the current value and
	/// then decrements it, so any call after it drops below 0 does nothing.
	/// </summary>
	protected int m_startCnt = 3;// 戦闘開始時間
	/* コンボカウント */
	private ComboCount m_comboCount;
	/* 汎用タッチパネルオブジェクト */
	public GameObject m_backPanel;
	/* 共用タッチパネルオブジェクト */
	public GameObject m_commonPanel;
	/* ゲーム用タッチパネルオブジェクト */
	public GameObject m_directPanel;
	/* 影 */
	public GameObject m_girlShadow;
	/* カメラのコンポーネント */
	public Camera m_mainCamera;
	/* 回復パーティクル */
	protected GameObject m_lifeParticle;
	/* メニューパネルのカメラコンポーネント */
	protected Camera m_commonCamera;
	/* 戦闘中の共通オブジェクト */
	protected CommonMenu m_commonMenu;
	/* ゲームオブジェクト */
	protected GameObject m_gameParent;
	/* Girlオブジェクト */
	protected GameObject m_girlObject;
	/* Girlオブジェクトの各パラメータ */
	protected GirlAnimator m_girlAnimator;
	/// <summary>
	/// m_heightPoint is the height-slider value plus 0.16 when the heel option is on, and it is
	/// passed to the finisher camera.
	/// </summary>
	protected ClothManager m_clothManager;
	protected HeightSlider m_heightSlider;
	protected float m_heightPoint;
	/* 戦闘開始、終了の管理 */
	protected float m_gameCnt;
	/// <summary>
	/// Seconds accumulated after the result screen reports its end; at 1 second Update calls
	/// backMenu.
	/// </summary>
	protected float m_endCnt;
	protected bool m_stopFlg;
	/// <summary>
	/// Gates gameMainCount; set by endStartCall at the end of the Go tween, or at once in demo
	/// mode.
	/// </summary>
	protected bool m_startFlg;
	protected bool m_endFlg;
	/// <summary>
	/// While set, blocks clear detection in Update and life gains in gainLife.
	/// </summary>
	protected bool m_deadFlg;
	protected bool m_initFlg;
	protected bool m_directFlg;
	/* ゲーム開始前のカメラの管理 */
	protected float m_cameraCnt;
	/// <summary>
	/// Set by beginStartCall; Update counts m_cameraCnt down and enables the main camera and shadow
	/// when it reaches zero. With m_cameraCnt at zero this happens on the next frame.
	/// </summary>
	protected bool m_cameraFlg;
	/* 開始演出呼び出しフラグ */
	protected bool m_startCallFlg;
	/* スコアのカウント */
	protected int m_comboCnt;
	/// <summary>
	/// Compared against m_targetObject.TargetMax each frame; reaching it clears the stage.
	/// </summary>
	protected int m_targetCnt;
	protected int m_scorePoint;
	/// <summary>
	/// Filled only on clear, from difficulty and stars, and handed to the result object in
	/// openResult.
	/// </summary>
	protected int m_clearPoint;
	/* 死んで上をみるための計算 */
	protected float m_deadAngle;
	/* メインカウントを時間制で行うフラグ */
	protected bool m_timeFlg;
	/* 落下するタライを格納するオブジェクト */
	protected GameObject m_taraiParent;
	/* フラッシュオブジェクト */
	protected FlashObject m_flashObject;
	/* 目標文字 */
	protected TargetObject m_targetObject;
	/* フィニッシャー用カメラ */
	public GameObject m_finisherCamera;
	/* ブラックアウトオブジェクト */
	protected BlackObject m_blackObject;
	/* ゲーム演出 */
	protected GameDirection m_gameDirect;
	/* Ready文字 */
	private GameObject m_readyObject;
	/* Go文字 */
	private GameObject m_goObject;
	/* Clear文字 */
	private GameObject m_clearObject;
	/* Failed文字 */
	private GameObject m_failObject;
	/* 共通ライフバー */
	private GameObject m_lifeObject;
	/* 共通タイムバー */
	private GameObject m_timeObject;
	/* コンボ数 */
	private GameObject m_comboNumObject;
	/* コンボ終了単語 */
	private GameObject m_comboWordObject;
	/* タイトル */
	private GameObject m_titleObject;
	/* タイムバー共通 */
	private UISlider m_timeBar;
	/* ライフバー */
	protected LifeBar m_lifeBar;
	/* シーン名 */
	protected string m_sceneName;
	/* デモプレイフラグ(デモプレイ時はゲームは始まらない) */
	protected bool m_demoFlg;
	/* プレイヤーの難易度 */
	protected int m_level;
	protected int m_lvCount;
	/// <summary>
	/// True when no difficulty is selected (NowDifficulty is -1) outside demo play; it gives one
	/// life and disables the finisher.
	/// </summary>
	protected bool m_levelFlg;
	/// <summary>
	/// Incremented by each banishComboCount and used in Update to grade stars on clear.
	/// </summary>
	protected int m_failedCnt;
	/* BGMステータス($はフェードアウト用接頭語) */
	protected string m_bgmName = "Title_BGM";
	/* ゲームアトラス */
	public UIAtlas m_gameAtlas;
	/* ルミナスエフェクト用アトラス */
	public UIAtlas m_addAtlas;
	/* ゲーム結果表示 */
	protected ResultObject m_resultObject;
	/* ゲイン用カウント */
	protected int m_lifeGain;
	/* クリア・チャレンジ・フィニッシャーフラグ */
	protected bool m_clearFlg = false;
	protected bool m_challengeFlg;
	protected bool m_finisherFlg;
	/* ゲームすべてのジャイロムーブ */
	public GyroMove[] m_gyroMoves;
	/* 攻撃アニメーション切り替えフラグ */
	private bool m_animFlg;
	/* タイム制限フラグ */
	private bool m_limitFlg;
	/* 結果のスター */
	private int m_starResult;
	/* ボーナスゲームフラグ */
	private bool m_bonusFlg;
	/* リトライフラグ */
	private bool m_retryFlg;
	/* レベルアップフラグ */
	private bool m_difficultyFlg;
	
	/// シーンの奥行き
	private static int m_sceneDepth = 0;
	/// <summary>
	/// Static, so one value is shared by every instance; Start resets it to 0 on each scene load.
	/// </summary>
	public static int SceneDepth{
		get { return m_sceneDepth; }
		set{m_sceneDepth = value; }
	}

	/* デバッグ用タイマー */
	private DebugTimer m_debugTimer;
	
	/**
	 * 初期化処理
	 */
	public virtual void Start()
	{
		m_sceneDepth = 0;
		// girlオブジェクト
		m_girlObject = GameObject.FindGameObjectWithTag("Girl_M");
		// The character must carry GirlAnimator, ClothManager, HeightSlider and HeerSlider
		// components, because these lookups and the height sum below use them directly.
		m_girlAnimator = m_girlObject.GetComponent<GirlAnimator>();
		m_clothManager = m_girlObject.GetComponent<ClothManager>();
		m_heightSlider = m_girlObject.GetComponent<HeightSlider>();
		HeerSlider breastSlider = m_girlObject.GetComponent<HeerSlider>();
		m_heightPoint = m_heightSlider.SliderParam + (breastSlider.HeerEnable ? (0.16f):(0.0f));

		// Running NGUI depth: each sprite created below takes the next value, so later widgets
		// draw on top. LifeBar.setDepth returns the value to continue from.
		int depth = 1000;
		// ゲームパネルオブジェクト
		m_gameParent = new GameObject("GameParent");
		m_gameParent.transform.parent = base.gameObject.transform;
		m_gameParent.transform.localPosition = Vector3.zero;
		m_gameParent.transform.localScale = Vector3.one;
		// レベルスライダーの判別
		m_levelFlg = ((GameDifficulty.NowDifficulty == -1) && !m_demoFlg);

		/**
		 * メニューパネル
		 */
		if(m_commonPanel != null){
			// The menu camera is taken from the common panel's parent object.
			m_commonCamera = m_commonPanel.transform.parent.gameObject.GetComponent<Camera>();
			m_commonMenu = m_commonPanel.GetComponent<CommonMenu>();
			//ゲーム演出用のオブジェクトのための設定
			if(m_directPanel != null){
				m_gameDirect = m_directPanel.GetComponent<GameDirection>();
				m_gameDirect.GameAtlas = m_gameAtlas;
				/* 作品タイトル */
				m_titleObject = new GameObject("TitleObject");
				UISprite titleSprite = m_titleObject.AddComponent<UISprite>();
				titleSprite.depth = depth = depth + 1;
				titleSprite.atlas = m_gameAtlas;
				titleSprite.spriteName = m_gameDirect.MainTitle;
				m_titleObject.transform.parent = m_commonPanel.transform;
				m_titleObject.transform.localPosition = new Vector3(-340f,280f,0);
				m_titleObject.transform.localScale = m_gameDirect.m_mainTitleScale;
				// The title tween shrinks it to half its configured scale over 0.4 s. The object
				// is deactivated straight after, so the shrink shows once beginStartCall activates
				// the title.
				TweenScale.Begin(m_titleObject, 0.4f, m_gameDirect.m_mainTitleScale * 0.5f);
				m_titleObject.SetActive(false);
			}
		}

		/* LIFE BAR */
		m_lifeObject = Instantiate(Resources.Load("LifeBar")) as GameObject;
		m_lifeObject.transform.parent = m_commonPanel.transform;
		m_lifeObject.transform.localPosition = new Vector3(0,-270,0);
		m_lifeObject.transform.localScale = new Vector3(1.4f,1.4f,1);
		m_lifeBar = m_lifeObject.GetComponentInChildren<LifeBar>();
		// For example, with m_levelFlg true the bar holds 1 life instead of 10, before Initialize
		// builds it.
		if (m_levelFlg) {
			m_lifeBar.LifeMax = TRAINING_LIFE_MAX;
		} else {
			m_lifeBar.LifeMax = DEFAULT_LIFE_MAX;
		}
		m_lifeBar.Initialize();
		depth = m_lifeBar.setDepth(depth);
		m_lifeObject.SetActive(false);
		
		/* TIME BAR */
		m_timeObject = Instantiate(Resources.Load("TimeSlider")) as GameObject;
		// Every sprite in the time slider gets its own incremented depth, keeping them above the
		// life bar.
		UISprite[] spriteBodies = m_timeObject.GetComponentsInChildren<UISprite>();
		foreach(UISprite sp in spriteBodies) {
			sp.depth = depth = depth + 1;
		}
		m_timeObject.transform.parent = m_commonPanel.transform;
		m_timeObject.transform.localPosition = new Vector3(-440,-280,0);
		m_timeObject.transform.localScale = new Vector3(1,1,1);
		m_timeBar = m_timeObject.GetComponent<UISlider>();
		m_timeObject.SetActive(false);
		
		/* Ready Object */
		m_readyObject = new GameObject("Ready");
		UISprite rdSprite = m_readyObject.AddComponent<UISprite>();
		rdSprite.depth = depth = depth + 1;
		rdSprite.atlas = m_gameAtlas;
		rdSprite.spriteName = "ob_ready";
		m_readyObject.transform.parent = m_gameParent.transform;
		m_readyObject.transform.localPosition = Vector3.zero;
		// With these NGUI sprites the local scale sets the on-screen pixel size, here 640×128.
		m_readyObject.transform.localScale = new Vector3(640,128,1);
		m_readyObject.SetActive(false);
		
		/* Go Object */
		m_goObject = new GameObject("Go");
		UISprite goSprite = m_goObject.AddComponent<UISprite>();
		goSprite.depth = depth = depth + 1;
		goSprite.atlas = m_gameAtlas;
		goSprite.spriteName = "ob_go";
		m_goObject.transform.parent = m_gameParent.transform;
		m_goObject.transform.localPosition = Vector3.zero;
		m_goObject.transform.localScale = new Vector3(640,128,1);
		m_goObject.SetActive(false);

		/* Clear Object */
		m_clearObject = new GameObject("ClearObject");
		UISprite clSprite =  m_clearObject.AddComponent<UISprite>();
		// A fixed depth of 20000 keeps the Clear and Failed banners above every sprite numbered
		// from the counter, which starts at 1000.
		clSprite.depth = 20000;
		clSprite.atlas = m_gameAtlas;
		clSprite.spriteName = "ob_success";
		m_clearObject.transform.parent = m_gameParent.transform;
		m_clearObject.transform.localPosition = Vector3.zero;
		m_clearObject.transform.localScale = new Vector3(640,128,1);
		m_clearObject.SetActive(false);
		
		/* Failed Object */
		m_failObject = new GameObject("FailedObject");
		UISprite feSprite =  m_failObject.AddComponent<UISprite>();
		feSprite.depth = 20000;
		feSprite.atlas = m_gameAtlas;
		feSprite.spriteName = "ob_failure";
		m_failObject.transform.parent = m_gameParent.transform;
		m_failObject.transform.localPosition = Vector3.zero;
		m_failObject.transform.localScale = new Vector3(640,128,1);
		m_failObject.SetActive(false);
		
		/* Combo Object */
		GameObject comboParent = new GameObject("ComboObject");
		m_comboCount = comboParent.AddComponent<ComboCount>();
		// The combo display continues numbering from the current depth for its own sprites.
		m_comboCount.StartDepth = depth;
		m_comboCount.m_sceneAtlas = m_gameAtlas;
		m_comboCount.m_lightAtlas = m_addAtlas;
		comboParent.transform.parent = m_commonPanel.transform;
		comboParent.transform.localPosition = new Vector3(-460,150,0);
		comboParent.transform.localScale = Vector3.one;
		
		/* Result Object */
		GameObject rslObject = new GameObject("ResultObject");
		rslObject.transform.parent = m_commonPanel.transform;
		rslObject.transform.localPosition = Vector3.zero;
		rslObject.transform.localScale = Vector3.one;
		m_resultObject = rslObject.AddComponent<ResultObject>();
		m_resultObject.m_sceneAtlas = m_gameAtlas;
		
		/* Flash Object */
		GameObject fshObject = new GameObject("FlashObject");
		fshObject.transform.parent = m_commonPanel.transform;
		fshObject.transform.localPosition = Vector3.zero;
		fshObject.transform.localScale = Vector3.one;
		m_flashObject = fshObject.AddComponent<FlashObject>();
		m_flashObject.m_sceneAtlas = m_gameAtlas;
		
		/* Target Object */
		GameObject tarObject = new GameObject("TargetObject");
		tarObject.transform.parent = m_commonPanel.transform;
		tarObject.transform.localPosition = new Vector3(414f, 140f, 0f);
		tarObject.transform.localScale = Vector3.one;
		m_targetObject = tarObject.AddComponent<TargetObject>();
		m_targetObject.m_sceneAtlas = m_gameAtlas;
		
		/* スキル発動時のカメラオブジェクト */
		if(m_finisherCamera != null){
			// The finisher camera starts at the character's local position and rotation and
			// receives the height point and the flash object it drives.
			m_finisherCamera.transform.localPosition = m_girlObject.transform.localPosition;
			m_finisherCamera.transform.localRotation = m_girlObject.transform.localRotation;
			m_finisherCamera.transform.localScale = Vector3.one;
			ChopCamera chCamera = m_finisherCamera.GetComponent<ChopCamera>();
			chCamera.setHeightPoint(m_heightPoint,2f);
			chCamera.FlashObject = m_flashObject;
		}
	}

	/**
	 * フレーム更新処理
	 */
	public virtual void Update()
	{
		// Demo play skips the opening and Ready–Go. The game starts immediately with bars and loop
		// sounds on, and the title BGM fades out.
		if(m_demoFlg && !m_startFlg){
			m_startFlg = true;
			m_startCallFlg = true;
			enableBar();
			playLoopSE();
			Singleton<SoundPlayer>.instance.stopBGM(0.5f);
		}
		if(m_startFlg) {
			// ゲームのメインタイマー処理
			gameMainCount();
		} else {
		}
		/* ゲーム開始演出の呼び出し */
		if(m_gameDirect != null){
			// BgmMode 1 asks for the BGM to start; setting it to 2 keeps it from restarting, and
			// beginStartCall checks the same value.
			if(m_gameDirect.BgmMode == 1){
				Singleton<SoundPlayer>.instance.playBGM(m_bgmName, 0.5f);
				m_gameDirect.BgmMode = 2;
				playLoopSE();
			}
			/* 開始演出の終了 */
			if(m_gameDirect.EndFlg){
				/* ゲームをプレイしていない */
				if( SaveData.loadTrainingFirst( m_gameDirect.m_gameNo) == 0 ) {
					m_commonMenu.openSelectObjectDemo(m_sceneName);
					SaveData.saveFirstTraining( m_gameDirect.m_gameNo);
				}
				m_commonMenu.enableButton();// ゲームメニューボタンの有効化
				// While time is stopped (timeScale 0) the start is postponed. beginStartCall
				// destroys the panel that owns m_gameDirect, so this block no longer runs once the
				// component compares as null.
				if (Time.timeScale != 0) {
					beginStartCall();
				}
			}
		}
		/* 開始演出終止時のカメラを有効 */
		if (m_mainCamera != null) {
			// The camera stays off until the countdown runs out; the extra enabled check ends this
			// block once the camera is on.
			if ((m_cameraFlg) && (!m_mainCamera.enabled)) {
				// カメラが有効になる 
				m_cameraCnt -= Time.deltaTime;
				if(m_cameraCnt <= 0){
					m_cameraCnt = 0;
					m_mainCamera.enabled = true;
					m_cameraFlg = false;
					if (m_girlShadow != null) {
						m_girlShadow.SetActive(true);
					}
				}
			}
		}

		// After a failed run, the retry prompt opens once (m_retryFlg), except in the scene at
		// TrainingName[11]. One second later backMenu is called.
		if (m_resultObject.EndFlg) {
			/* リトライ画面の呼び出し */
			if ((!m_clearFlg) && (!m_retryFlg)) {
				if ((m_sceneName != MenuMain.TrainingName[11])) {
					m_commonMenu.openSelectObjectRetry(m_sceneName);
					Singleton<SoundPlayer>.instance.loopStop();
					m_retryFlg = true;
				}
			}
			// 終了時のカウント
			m_endCnt += Time.deltaTime;
			if (m_endCnt >= 1.0f) {
				backMenu();//ゲーム終了イベントへ
			}
		}
		
		Singleton<SoundPlayer>.instance.update();
		
		/* プラスエフェクトの処理 */
		if (m_comboCount != null) {
			m_comboCount.updateComboEffect();
		}
		//フィニッシャー呼び出し
		if ((m_lifeBar != null) && (m_lifeBar.LifePoint <= FINISHER_LIFE) && (!m_levelFlg)) {
			// ライフのフィニッシャー許可
			finisherEnable();
		}
		if (m_targetObject != null) {
			/* フラッシュエフェクトの処理 */
			m_targetObject.updateTargetEffect();
			m_targetObject.updateIcon();
			/* ゲームをクリアした */
			if((!m_clearFlg) && (!m_challengeFlg) && (!m_deadFlg)){
				// The clear check runs once because m_clearFlg is set at once. It also ends the
				// game through m_endFlg.
				if(m_targetObject.TargetMax <= m_targetCnt) {
					m_clearFlg = true;
					m_endFlg = true;
					ReviewDialog.clearFlg = true;
					// Allowed misses for 2 stars scale with stage size. For example, TargetMax 250
					// with a 100 base gives 2, so 0 misses earn 3 stars, 1–2 earn 2, and 3 or more
					// earn 1. A Run stage with 3000 targets gives 0, which is raised to 1.
					int baseNum = ((m_bgmName == "Run_BGM")||(m_bgmName == "Run02_BGM")) ? (5000) : (100);
					int maxFailed = m_targetObject.TargetMax / baseNum;
					if (maxFailed <= 0) {
						maxFailed = 1;
					}
					m_starResult = 1;
					if(m_failedCnt == 0){
						m_starResult = 3;
					}else if(m_failedCnt <= maxFailed){
						m_starResult = 2;
					}
					int stageNo = m_targetObject.StageNo; // 現在のステージ
					int clsLevel = SaveData.loadClearTraining(stageNo); // 最終クリアレベル
					// Difficulty indices start at 0, so the saved clear level is one higher. A new
					// clear level is stored only on a 3-star run above the previous best. It
					// either unlocks the next difficulty (m_difficultyFlg) or, at the top level,
					// marks maxFlg.
					int nowDifficulty = GameDifficulty.NowDifficulty + 1;
					bool maxFlg = false;
					if (clsLevel < nowDifficulty) {
						if(m_starResult == 3){
							SaveData.saveClearTraining(stageNo, nowDifficulty);
							if(nowDifficulty < GameDifficulty.DifficultyMax){
								m_difficultyFlg = true;
							}else{
								maxFlg = true;
							}
						}
					}
					// The best star count is kept per stage and 0-based difficulty, and it only
					// ever rises.
					int reviewValue = SaveData.loadReviewTraining(stageNo, nowDifficulty -1);
					if( m_starResult > reviewValue){
						SaveData.saveReviewTraining(stageNo, nowDifficulty -1, m_starResult);
					}
					// 記録結果
					m_clearPoint = nowDifficulty * 200 * m_starResult;
					if(maxFlg){
						m_clearPoint += 100000;
					}
					// トレーニング回数
					SaveData.saveTrainingCount();
					// The training counter is incremented first, so every 10th clear sets
					// m_bonusFlg and backMenu then jumps to the bonus scene.
					if(SaveData.loadTrainingCount() % 10 == 0){
						m_bonusFlg = true;
					}
				}
			}
		}
	}
	
	/**
	 * バーを有効
	 */
	private void enableBar()
	{
		// A timed game shows the time bar and otherwise the life bar; the two are never shown
		// together.
		if(m_timeFlg){
			m_timeObject.SetActive(true);
		}else{
			m_lifeObject.SetActive(true);
		}
	}
	
	/**
	 * ゲーム開始演出
	 */
	protected void beginStartCall()
	{
		// 開始演出を消す
		Destroy(m_directPanel.transform.parent.parent.gameObject);
		// 作品タイトル
		m_titleObject.SetActive(true);
		// 共通バーを表示
		enableBar();
		// The call order matters: countStartCall begins the Ready tweens, whose callbacks drive
		// the rest of the count, and m_startFlg is set only later by endStartCall.
		Singleton<SoundPlayer>.instance.playVoice("Ready");
		// 演出 Ready～Go! 起動
		countStartCall();
		// 演出有効化
		m_startCallFlg = true;
		m_cameraFlg = true;
		foreach(GyroMove gyroMove in m_gyroMoves) {
			gyroMove.enabled = true;
		}
		// BGM is started here only if Update's BgmMode 1 branch has not already started it.
		if (m_gameDirect.BgmMode != 2) {
			Singleton<SoundPlayer>.instance.playBGM(m_bgmName, 0.5f);
			m_gameDirect.BgmMode = 2;
			playLoopSE();
		}
	}
		/**
	 * ゲームスタート演出
	 */
	protected void countStartCall()
	{
		if (m_startCnt >= 0) {
			switch (m_startCnt) {
			// Ready slides in from x=1280 and fades in over 1 s. Its TweenAlpha then calls
			// countStartCall again, which now handles step 2.
			case 3:
				m_readyObject.SetActive(true);
				m_readyObject.GetComponent<UISprite>().alpha = 0f;
				m_readyObject.transform.localPosition = new Vector3(1280,0,0);
				TweenPosition.Begin(m_readyObject, 1.0f, new Vector3(0,0,0));
				TweenAlpha reTween =
					TweenAlpha.Begin(m_readyObject,1.0f,1f);
				reTween.eventReceiver = this.gameObject;
				reTween.callWhenFinished = "countStartCall";
				break;
			case 2:
				// The Ready tweens are reused to slide out to x=-1280 and fade after a 1 s delay.
				// The TweenAlpha keeps the countStartCall callback from step 3, so the end of the
				// fade advances to step 1.
				TweenPosition rtPosition = m_readyObject.GetComponent<TweenPosition>();
				rtPosition.delay = 1.0f;
				rtPosition.from = new Vector3(0,0,0);
				rtPosition.to = new Vector3(-1280,0,0);
				rtPosition.enabled = true;
				rtPosition.Reset();
				rtPosition.eventReceiver = this.gameObject;
				
				TweenAlpha rtTween = m_readyObject.GetComponent<TweenAlpha>();
				rtTween.delay = 1.0f;
				rtTween.from = 1f;
				rtTween.to = 0f;
				rtTween.enabled = true;
				rtTween.Reset();
				break;
			case 1:
				m_goObject.SetActive(true);
				// Go shrinks from 1280×256 to 640×128 in 0.2 s, and that finish runs step 0. Its
				// fade starts after a 0.6 s delay and calls endStartCall, which starts the game.
				m_goObject.transform.localScale = new Vector3(1280,256,1);
				TweenScale gsTween =
					TweenScale.Begin(m_goObject, 0.2f, new Vector3(640,128,1));
				gsTween.eventReceiver = this.gameObject;
				gsTween.callWhenFinished = "countStartCall";
				TweenAlpha guTween =
					TweenAlpha.Begin(m_goObject, 0.2f, 0f);
				guTween.delay = 0.6f;
				guTween.eventReceiver = this.gameObject;
				guTween.callWhenFinished = "endStartCall";
				Singleton<SoundPlayer>.instance.playVoice("Go");
				break;
			case 0:
				// A copy of Go grows and fades in 0.1 s. Its copied callbacks are cleared so it
				// does not call countStartCall or endStartCall again.
				GameObject g = Instantiate(m_goObject) as GameObject;
				g.transform.parent = m_goObject.transform.parent;
				g.transform.localPosition = m_goObject.transform.localPosition;
				g.transform.localScale = m_goObject.transform.localScale;
				TweenScale zsTween = g.GetComponent<TweenScale>();
				zsTween.duration = 0.1f;
				zsTween.from = new Vector3(640,128,1);
				zsTween.to = new Vector3(1280,256,1);
				zsTween.callWhenFinished = string.Empty;
				zsTween.enabled = true;
				zsTween.Reset();
				TweenAlpha zuTween = g.GetComponent<TweenAlpha>();
				zuTween.delay = 0f;
				zuTween.duration = 0.1f;
				zuTween.callWhenFinished = string.Empty;
				zuTween.enabled = true;
				zuTween.Reset();
				break;
			}
			m_startCnt --;
		}
	}
	
	/**
	 * スタートカウント終了
	 */
	private void endStartCall()
	{
		m_startFlg = true;
	}
	
	/**
	 * 終了演出
	 */
	protected void endCall()
	{
		// Only one banner survives: the other is destroyed. The banner shrinks into place, then
		// fades after 1 s and calls openResult. The menu buttons are disabled.
		if (m_clearFlg) {
			Destroy(m_failObject);
			m_clearObject.SetActive(true);
			m_clearObject.transform.localScale = new Vector3(1280,256,1);
			TweenScale.Begin(m_clearObject, 0.2f, new Vector3(640,128,1));
			TweenAlpha cluTween =
				TweenAlpha.Begin(m_clearObject, 0.2f, 0f);
			cluTween.delay = 1.0f;
			cluTween.eventReceiver = this.gameObject;
			cluTween.callWhenFinished = "openResult";
		}else{
			Destroy(m_clearObject);
			m_failObject.SetActive(true);
			m_failObject.transform.localScale = new Vector3(1280,256,1);
			TweenScale.Begin(m_failObject, 0.2f, new Vector3(640,128,1));
			TweenAlpha fuTween =
				TweenAlpha.Begin(m_failObject, 0.2f, 0f);
			fuTween.delay = 1.0f;
			fuTween.eventReceiver = this.gameObject;
			fuTween.callWhenFinished = "openResult";
		}
		m_commonMenu.disableButton();
		Singleton<SoundPlayer>.instance.playSE("Whistle");
	}
	
	// 結果表示
	private void openResult()
	{
		// Copies score, clear points, stars, bonus, level and difficulty-up state into the result
		// object before it is shown, so these must be final by now.
		m_resultObject.ResultPoint = m_scorePoint;
		m_resultObject.ClearPoint = m_clearPoint;
		m_resultObject.StarPoint = m_starResult;
		m_resultObject.BonusFlg = m_bonusFlg;
		m_resultObject.BestNow = m_level;
		m_resultObject.DifficultyFlg = m_difficultyFlg;
		m_resultObject.appResult();
	}
	
	/**
	 * ゲームメインカウント
	 */
	private void gameMainCount()
	{
		if(m_gameCnt < m_gameCountMax){
			if(m_timeFlg){
				m_gameCnt += Time.deltaTime;
				// The bar shows the remaining fraction. For example, with a 40 s round at 37.5 s
				// it reads 2.5/40 = 0.0625. From 3 s left, the foreground starts a ping-pong alpha
				// blink, started only once (m_limitFlg).
				m_timeBar.sliderValue = (m_gameCountMax - m_gameCnt) / m_gameCountMax;
				if((m_gameCountMax - m_gameCnt <= 3) && !m_limitFlg) {
					m_limitFlg = true;
					GameObject objForeTimeBar = m_timeObject.transform.FindChild("Foreground").gameObject;
					TweenAlpha limitAlpaha =
						TweenAlpha.Begin(objForeTimeBar, 0.1f, 0f);
					limitAlpaha.style = UITweener.Style.PingPong;
					
				}
			}
		}else{
			// ゲーム終了
			m_endFlg = true;
		}
	}
	
	/**
	 * タイムの減算
	 */
	protected void minusMainCount(float minusTime)
	{
		// A positive value pushes the clock forward and shortens the round. For example, 2 on a 40
		// s round drops the bar by 0.05; gameMainCount then ends the game if this passes the
		// maximum.
		m_gameCnt += minusTime;
		m_timeBar.sliderValue = (m_gameCountMax - m_gameCnt) / m_gameCountMax;
	}

	/**
	 * 攻撃モーション
	 */
	protected void attackAnimation(bool voice)
	{
		// Alternates Attack_01 and Attack_02 so that attacks in a row switch poses.
		// Random.Range(1,3) with integers yields 1 or 2, picking Cut01 or Cut02.
		if(m_girlAnimator.checkBodyAnimationIsPlaying("Attack_01")) {
			m_girlAnimator.changeBodyAnimation("Attack_02",0.1f);
		}else{
			m_girlAnimator.changeBodyAnimation("Attack_01",0.1f);
		}
		m_girlAnimator.playHeadAnimation("Attack");
		m_girlAnimator.changeHandTrailEnable(true);
		if(voice){
			Singleton<SoundPlayer>.instance.playVoice("Cut0"+Random.Range(1,3) );
		}
	}
	/**
	 * 固定時の攻撃モーション
	 */
	protected void attackFixedAnimation(bool voice)
	{
		// Only every other call plays the attack; the calls in between just flip m_animFlg back.
		if(!m_animFlg) {
			attackAnimation(voice);
			m_animFlg = true;
		}else{
			m_animFlg = false;
		}
	}
	
	protected void checkIdleAnimation()
	{
		// Returns to idle only when the first body layer's time has reached IDLE_CNT (0.5) and
		// idle is not already playing.
		if(!m_girlAnimator.checkBodyAnimationIsPlaying("Attack_Idle")){
			if( m_girlAnimator.BodyTime[0] >= IDLE_CNT){
				m_girlAnimator.changeBodyAnimation("Attack_Idle",0.4f);
				m_girlAnimator.changeHeadAnimation("Idle",0.4f);
				m_girlAnimator.changeHandTrailEnable(false);
			}
		}
	}

	/**
	 * スコアポイントの管理
	 */
	protected void addScorePoint(int score)
	{
		m_scorePoint += score;
	}
	/**
	 * コンボカウントの加算
	 */
	protected void appComboCount()
	{
		// Both overloads raise the streak. This one bumps the display directly, and the next one
		// plays an effect at effPos instead.
		m_comboCount.addCount();
		m_comboCnt ++;
	}
	/**
	 * エフェクト付きのコンボカウントの加算
	 */
	protected void appComboCount(Vector3 effPos)
	{
		m_comboCount.startEffAnim(effPos);
		m_comboCnt ++;
	}
	/**
	 * コンボのリセット
	 */
	protected void banishComboCount()
	{
		// A miss resets the streak and the gain baseline, and adds one failure used for star
		// grading.
		m_comboCount.banish();
		m_comboCnt = 0;
		m_lifeGain = 0;
		m_failedCnt++;
	}
	
	/**
	 * ターゲットテキストにアペンドする
	 */
	protected void addTargetCount(Vector3 effPos, float delay, int type)
	{
		if (m_targetObject != null) {
			/* エフェクトの開始 */
			m_targetObject.startEffAnim(effPos, delay,type);
			// A target counts only when a target object exists, so without one the clear condition
			// is never met.
			m_targetCnt ++;
		}
	}
	/**
	 * 固定モードのターゲットテキストへの加算
	 */
	protected void addTargetCountSimple(int targetNum)
	{
		if (m_targetObject != null) {
			// Fixed mode sets the count directly and clamps it. For example, 120 with TargetMax
			// 100 stores 100.
			m_targetCnt = targetNum;
			if(m_targetCnt > m_targetObject.TargetMax){
				m_targetCnt = m_targetObject.TargetMax;
			}
			m_targetObject.addTargetNumSimple(m_targetCnt);
		}
	}

	protected void addTargetCount(Vector3 effPos)
	{
		// Convenience overloads without delay, defaulting type to 0 or using the given type.
		addTargetCount(effPos, 0f, 0);
	}
	protected void addTargetCount(Vector3 effPos, int type)
	{
		addTargetCount(effPos, 0f, type);
	}
	
	protected void fallTarai(Vector3 fallPos, Vector3 scale)
	{
		// Does nothing without a tarai parent; each fall gets its own child object that starts
		// itself through appTarai.
		if (m_taraiParent != null) {
			GameObject taraiGroup = new GameObject("Tarai");
			taraiGroup.transform.parent = m_taraiParent.transform;
			taraiGroup.transform.localPosition = Vector3.zero;
			taraiGroup.transform.localScale = Vector3.one;
			TaraiObject taraiObject = taraiGroup.AddComponent<TaraiObject>();
			taraiObject.FallPosition = fallPos;
			taraiObject.TaraiScale = scale;
			taraiObject.m_sceneAtlas = m_gameAtlas;
			taraiObject.appTarai();
		}
	}
	
	/**
	 * 戻るボタン
	 */
	protected void backMenu()
	{
		// A bonus run goes to the scene at TrainingName[11]. A challenge backs up 1 view unless
		// only one view is open. Every path stops looping SE.
		if (m_bonusFlg) {
			MyNavigater.Instance.NextScene(MenuMain.TrainingName[11] + "Scene");
		}else if (m_challengeFlg) {
			if (MyNavigater.Instance.ViewCnt != 1) {
				MyNavigater.Instance.BackScene(1);
			}else{
				MyNavigater.Instance.BackScene(0);
			}
		}else{
			MyNavigater.Instance.BackScene(0);
		}
		// ループSEの停止
		Singleton<SoundPlayer>.instance.loopStop();
	}
	
	/**
	 *  ループSE 環境音、走る音などの専用
	 */
	private void playLoopSE()
	{
		// Only these BGM names have a looping ambient sound; any other name plays none.
		switch (m_bgmName) {
		case "Beer_BGM":
			Singleton<SoundPlayer>.instance.loopSE("River");
			break;
		case "Run_BGM":
			Singleton<SoundPlayer>.instance.loopSE("Car_Idle");
			break;
		case "Run02_BGM":
			Singleton<SoundPlayer>.instance.loopSE("Quake");
			break;
		case "Taki_BGM":
			Singleton<SoundPlayer>.instance.loopSE("Taki");
			break;
		case "Balloon_BGM":
		case "Maki_BGM":
		case "Egg_BGM":
			Singleton<SoundPlayer>.instance.loopSE("Forest");
			break;
		}
	}
	
	/**
	 * レベルアップイベント
	 */
	protected void addLevelUp()
	{
		if (LEVLE_MAX > m_level) {
			m_level ++;
			m_comboCount.playLvParticle();
			Singleton<SoundPlayer>.instance.playSE("LvUp");
		}
	}
	/////////////////////////////////////////
	/**
	 * ライフゲイン
	 */
	protected void gainLife(int gp, int lp, Vector3 ptclPos)
	{
		// m_lifeGain is the combo count already spent on healing. For example, with combo 12,
		// m_lifeGain 10 and gp 2, 12 ≤ 12 passes and the baseline becomes 12, so the next gain
		// needs combo 14.
		if ((!m_deadFlg)&&(m_lifeGain + gp <= m_comboCnt)) {
			m_lifeGain += gp;
			if(m_lifeBar.plusLife(lp)){
				/* プラス文字の添付 */
				appLifeGain();
				appLGParticle();
				LGParticlePosition(ptclPos);
				Singleton<SoundPlayer>.instance.playSE("Heal");
			}else{
				// When plusLife returns false, FinisherMode is reset to 0 so that finisherEnable
				// activates the finisher.
				m_lifeBar.FinisherMode = 0;
				// フィニッシュ可能
				finisherEnable();
			}
		}
	}
	/* ゲインカウントのリセット */
	protected void resetGainCount()
	{
		// Moves the baseline to the current combo, so the next gain needs gp further hits.
		m_lifeGain = m_comboCnt;
	}
	
	/**
	 * フィニッシャー有効化
	 */
	private void finisherEnable()
	{
		// finisherActive runs only while FinisherMode is 0, so the per-frame calls from Update do
		// not re-trigger it.
		if (m_lifeBar.FinisherMode == 0) {
			m_lifeBar.finisherActive();
		}
	}
	
	/**
	 * ライフゲイン文字
	 */
	private void appLifeGain()
	{
		GameObject lObject = new GameObject("LG_WORD");
		lObject.transform.parent = m_commonPanel.transform;
		// Each gain spawns a separate LifeGainObject at x=-400 on the common panel; appGain starts
		// its display.
		lObject.transform.localPosition = new Vector3(-400f, 0f, 0f);
		lObject.transform.localScale = Vector3.one;
		LifeGainObject lgObject = lObject.AddComponent<LifeGainObject>();
		lgObject.m_sceneAtlas = m_gameAtlas;
		lgObject.appGain();
	}
	/**
	 * ライフゲインのパーティクルを出力
	 */
	private void appLGParticle()
	{
		// m_lifeParticle holds only the newest heal effect, which LGParticlePosition moves. Each
		// effect destroys itself 0.3 s before its system's duration ends.
		m_lifeParticle = Instantiate(Resources.Load("Effect/Eff_Heal_4")) as GameObject;
		m_lifeParticle.transform.localPosition = Vector3.zero;
		ParticleSystem pSys = m_lifeParticle.GetComponentInChildren<ParticleSystem>();
		pSys.Simulate(0);
		pSys.Play();
		// 自動削除
		Destroy(m_lifeParticle, pSys.duration-0.3f);
	}
	/**
	 * ライフゲインパーティクルの移動
	 */
	public void LGParticlePosition(Vector3 ptclPos)
	{
		if (m_lifeParticle != null) {
			// Moves only the last spawned heal effect, and does nothing before the first one.
			m_lifeParticle.transform.localPosition = ptclPos;
		}
	}
	
	/**
	 * 死亡アニメーション
	 */
	protected void deadAnimation(Vector3 lastRot, bool water)
	{
		// Speed is reset to 1 before the damage clip so any earlier speed change does not carry
		// over.
		m_girlAnimator.changeBodyAnimationSpeed(1.0f);
		m_girlAnimator.changeBodyAnimation("Run_Damage_02",0.1f);
		m_girlAnimator.changeHeadAnimation("Taki_02",0.1f);
		m_girlAnimator.changeHandTrailEnable(false);
		// 荒ぶるアニメーション
		if(lastRot != Vector3.zero){
			StartCoroutine(deadRotationAnimation(lastRot));
		}
		// 倒れる音
		StartCoroutine(deadSE(water));
	}
	
	private IEnumerator deadSE(bool water)
	{	
		float tNow = Time.time;
		// Waits 1 s of scaled game time, so pausing delays the fall sound. Water picks Down03 and
		// otherwise Down02.
		while (Time.time - tNow < 1.0f) {
			yield return null;
		}
		Singleton<SoundPlayer>.instance.playSE(water ? "Down03":"Down02");
	}
	
	private IEnumerator deadRotationAnimation(Vector3 lastRot)
	{
		Vector3 nowRot = m_girlObject.transform.localRotation.eulerAngles;
		float tNow = Time.time;
		while (Time.time - tNow < 0.5f) {
			// Interpolates the Euler angles over 0.5 s, then snaps to lastRot so the final frame
			// is exact.
			float rate = (Time.time - tNow) / 0.5f;
			m_girlObject.transform.localRotation = Quaternion.Euler(Vector3.Lerp(nowRot, lastRot, rate));
			yield return null;
		}
		m_girlObject.transform.localRotation = Quaternion.Euler(lastRot);
	}
	
	/**
	 * 死亡時の移動
	 */
	protected Vector3 deadMove(float yspd)
	{
		if (Time.timeScale != 0) {
			// While time runs, the character sways on x by sin(angle) × 7 units per second, the
			// angle advances 500 degrees per second, and DefaultY sinks by yspd per second.
			m_girlObject.transform.localPosition +=  new Vector3(Mathf.Sin(Mathf.Deg2Rad * m_deadAngle) * 7.0f * Time.deltaTime, 0,0);
			m_deadAngle += 500f * Time.deltaTime; 
			m_heightSlider.DefaultY -= Time.deltaTime * yspd;
		}
		// The offset is returned even when paused; deltaTime is then 0, so its y part is 0.
		return new Vector3((Mathf.Sin(Mathf.Deg2Rad * m_deadAngle) / 10), - Time.deltaTime * yspd, 0);
	}
	
	/**
	 * 死亡時の回転
	 */
	protected void deadRotate()
	{
		// Spins the character by m_deadAngle degrees each frame, and the spin slows by 20 per
		// second until the angle reaches 0. deadMove raises this same angle.
		if (m_deadAngle>0) {
			m_deadAngle -= Time.deltaTime * 20;
			m_girlObject.transform.Rotate(0, m_deadAngle, 0);
		}
	}
}
