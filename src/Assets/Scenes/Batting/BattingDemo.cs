/*
 * Plays a scripted, self-running batting demo on top of GameMain. Start builds the pitcher, hit
 * line, home-run, smoke, black, finger and demo helpers, plus the stage and its two measuring
 * boards. Update then steps through a timeline of one-shot switches driven by m_demoCnt, which
 * feed fake input into two state machines: m_battingMode pitches and tracks one ball, and m_fMode
 * runs the finisher beam once m_finisherFlg is set. Hits, home runs and strikes reach the shared
 * life bar, combo and level counters, and any touch leaves through backMenu.
 */
using UnityEngine;

/// <summary>
/// バッティングデモ
/// </summary>
public class BattingDemo : GameMain
{

	// ライフを１減らす
	private const int MINUS_LIFE = 1;

	// フィニッシャーに必要なカウント
	private const int FINISHER_CNT = 5;

	// レベルアップに必要なカウント
	private const int LVUP_COUNT = 5;

	// フィニッシャーウェイト時間
	private const float FINISHER_WAIT = 0.1f;
	
	// フィニッシャーウェイト時間
	private const float FINISHER02_WAIT = 0.15f;
	
	// レベル基礎スピード
	private const float SPD_BASIC = 0.0f;

	// レベルごとのスピード差
	private const float SPD_DIFF = 0.025f;

	// デモ用スイッチ数
	private const int DEMO_NUM = 30;

	// スイングジャッジ
	private float[] BALL_JUDG = new float[]{
		-0.6f, -1.9f, -3.2f, -4.6f
	};

	// スイングジャッジ秒数
	private float[] BALL_TIME_JUDG = new float[4];

	/// <summary>
	/// ターゲットアトラス
	/// </summary>
	public UIAtlas m_battingAtlas;

	// ピッチャーオブジェクト
	private PitcherObject m_pitcherObject;

	// ラインオブジェクト
	private HitLineObject m_hitLineObject;

	// ボールオブジェクト
	private GameObject m_ballObject;

	// パーティクルの親
	private GameObject m_ptclParent;

	// バッティング筐体
	private GameObject m_battingStage;

	// ホームラン
	private HomeRunObject m_homerunObject;

	// 煙オブジェクト
	private SmokeObject m_smokeObject;

	// ストライクゾーンの測定板
	private WallCollider m_strWall;
	
	// ホームランゾーンの測定板
	private WallCollider m_hrWall;

	// 指オブジェクト
	private FingerObject m_fingerObject;

	// バッティングモード
	private int m_battingMode = -1;
	
	// バッティングカウント
	private float m_battingCnt = 0;
	
	// スイングフラグ
	private bool m_swingFlg = false;
	
	// スイングカウント
	private float m_swingCnt = 0;
	
	// ヒットパワー
	private int m_hitPower = 0;
	
	// ヒット位置
	private Vector3 m_hitPos;
	
	// オーラモード
	private int m_auraMode = 0;
	
	// フィニッシャーカウント
	private float m_fCnt = 0;
	
	// フィニッシャーモード
	private int m_fMode = 0;
	
	// フィニッシャーバットフラグ
	private bool m_fBatFlg = false;
	
	// フィニッシャー用パーティクル
	private GameObject m_fParticle;
	
	// フィニッシャーパーティクル動作開始位置
	private Vector3 m_fFromPos;
	
	// フィニッシャーパーティクル動作終了位置
	private Vector3 m_fToPos;
	
	// フィニッシャーパーティクル動作量
	private float m_fPosParam;
	
	// スピードレベル
	private float m_spdLv = 0;

	// デモ用カウント
	private float m_demoCnt;
	
	// デモ用プッシュフラグ
	private bool m_demoPush;
	
	// デモ用成功フラグ
	private bool m_demoSuccess;
	
	// デモ用フィニッシャーフラグ
	private bool m_demoFinisher;
	
	// デモ用X値
	private float m_demoX;
	
	// デモ用スイッチ配列
	private bool[] m_demoSwitch;

	// デモ用
	private float[] DEMO_TOUCH_X = new float[]{
		0.0f, 100.0f, -100.0f
	};

	/// <summary>
	/// 開始
	/// </summary>
	public override void Start ()
	{
		// The demo flag is raised before base.Start(), so it is already true for the whole base
		// setup.
		m_demoFlg = true;
		base.Start ();
		
		// ゲームの長さ
		m_gameCountMax = 45;

		// 通常モードへ
		m_girlAnimator.playBodyAnimation ("Attack_Idle");
		m_girlAnimator.playHeadAnimation ("Idle");
		m_girlAnimator.changeBodyAnimationSpeed (1.0f);
		// The general body speed is set first, then Attack_01 alone is overridden to 3x; the
		// finisher path drops it to 2x and puts it back to 3x when the beam lands.
		m_girlAnimator.changeBodyAnimationSpeed (3.0f, "Attack_01");
		
		// パーティクル親の生成
		m_ptclParent = new GameObject ("ParticleParent");

		// バッティング親オブジェクトを生成
		GameObject batAllParent = new GameObject ("BattingAllParent");
		batAllParent.transform.parent = gameObject.transform;
		batAllParent.transform.localPosition = Vector3.zero;
		batAllParent.transform.localScale = Vector3.one;

		// ピッチャーオブジェクトの生成
		m_pitcherObject = m_backPanel.AddComponent<PitcherObject> ();
		m_pitcherObject.m_sceneAtlas = m_battingAtlas;
		// The pitcher gets the batting atlas before appPitcherObject runs; the hit line and
		// home-run objects below are given their atlas the same way.
		m_pitcherObject.appPitcherObject ();

		// ラインオブジェクトの生成
		m_hitLineObject = m_backPanel.AddComponent<HitLineObject> ();
		m_hitLineObject.m_sceneAtlas = m_battingAtlas;

		// ホームランオブジェクトの生成
		m_homerunObject = m_backPanel.AddComponent<HomeRunObject> ();
		m_homerunObject.m_sceneAtlas = m_battingAtlas;
		m_homerunObject.appHomeRunObject ();

		// たらい用の親
		m_taraiParent = new GameObject("TaraiParent");
		// Tarai spawned by fallTarai on a strike are kept under this child of the batting parent.
		m_taraiParent.transform.parent = batAllParent.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;

		// 煙オブジェクト生成
		m_smokeObject = batAllParent.AddComponent<SmokeObject> ();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;
		
		// 黒オブジェクト生成
		m_blackObject = batAllParent.AddComponent<BlackObject> ();
		m_blackObject.m_sceneAtlas = m_gameAtlas;

		// 指オブジェクト生成
		m_fingerObject = m_commonPanel.AddComponent<FingerObject> ();
		m_fingerObject.m_sceneAtlas = m_gameAtlas;
		
		// デモオブジェクト生成
		DemoObject demoObject = m_commonPanel.AddComponent<DemoObject>();
		demoObject.m_sceneAtlas = m_gameAtlas;
		demoObject.appDemoObject();

		// バッティング筐体
		m_battingStage = Instantiate (Resources.Load ("Batting/Stage")) as GameObject;

		// ホームランゾーンの測定板取得
		GameObject winObj = m_battingStage.transform.FindChild ("HB_Board").gameObject;
		// The home-run board's WallCollider raises CollisionFlg, which Update polls and clears
		// both in ball mode 2 and in the last finisher step.
		m_hrWall = winObj.GetComponent<WallCollider> ();

		// ストライクゾーンの測定板取得
		GameObject strObj = m_battingStage.transform.FindChild ("BWall_Board").gameObject;
		// The strike board is handled the same way and stands for a pitch that got past the
		// batter.
		m_strWall = strObj.GetComponent<WallCollider> ();

		// BGM名
		m_bgmName = "Batting_BGM";
		
		// カメラカウント
		m_cameraCnt = 1;

		// スピードレベル初期化
		m_spdLv = 0;

		// デモフラグ
		
		// デモ用スイッチ初期化
		m_demoSwitch = new bool[DEMO_NUM];
		// All switches start false, and each one fires at most once per run, on the first frame
		// its time and condition are met.
		for (int i = 0; i < DEMO_NUM; i++) {
			m_demoSwitch[i] = false;
		}

		// バッティングモード初期化
		m_battingMode = -1;

		// MyNavigaterのゴミを削除
		Destroy (m_targetObject.gameObject);

		return;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update ()
	{
		// NaviからのFadeFlgがfalseの時だけ動く
		if (!MyNavigater.Instance.FadeFlg) {
			// Nothing in this update runs while the navigator is fading, so demo time and ball
			// timers stand still during fades.
			base.Update ();

			// スタート呼び出しフラグがOnのときだけ実行
			if (m_startCallFlg) {
				// m_startCallFlg is a one-shot: the hit line is shown on the first update that
				// sees it, and the flag is then cleared.
				m_hitLineObject.appHitLine ();
				m_startCallFlg = false;
			}

			/*
			 * ゲームの進行系追記
			 */

			// タッチで戻る
			if (TouchInput.checkTouch ()) {

				// 戻る
				backMenu ();
			}
			
			// 開始フラグ
			if (m_startFlg) {
				
				// デモ用カウント
				m_demoCnt += Time.deltaTime;

				// デモ用スイッチ判定
				for (int i = 0; i < DEMO_NUM; i++) {
					// Each switch is checked only until it fires; indexes with no case below stay
					// false and never do anything.
					if (!m_demoSwitch[i]) {
						switch (i) {
						case 0:
							// At 1 s the finger hint appears at x 60, the same base x that cases 7
							// and 8 later shift by the pitch offset.
							if (m_demoCnt >= 1.0f) {
								m_fingerObject.appFinger (new Vector3 (0.0f + 60.0f, -220.0f, 0.0f));
								m_demoSwitch [i] = true;
							}
							break;
						case 1:
						case 2:
						case 3:
							// Three pitches start at 2, 6 and 10 s, each taking its x offset from
							// DEMO_TOUCH_X (0, 100 and -100), which is added to the ball's launch
							// force.
							if (m_demoCnt >= 2.0f + (i - 1) * 4.0f) {
								m_battingMode = 0;
								m_demoX = DEMO_TOUCH_X[i - 1];
								m_demoSwitch [i] = true;
							}
							break;
						case 4:
						case 5:
						case 6:
							// A swing is faked at 3.5, 7.5 and 11.5 s, but only while the current
							// ball's aura is on; if the aura is not on yet, the switch stays
							// pending and fires on a later frame once it is.
							if (m_demoCnt >= 3.5f + (i - 4) * 4.0f && m_auraMode == 1) {
								m_fingerObject.tapFinger ();
								m_demoPush = true;
								m_demoSuccess = true;
								m_demoSwitch[i] = true;
							}
							break;
						case 7:
						case 8:
							// At 6.5 and 10.5 s the finger moves to 60 plus the coming pitch's
							// offset, which gives 160 and -40, before those pitches' balls appear
							// 0.8 s after they start.
							if (m_demoCnt >= 2.5f + (i - 6) * 4.0f) {
								m_fingerObject.moveFinger (new Vector3 (60.0f + DEMO_TOUCH_X[i - 6], -220.0f, 0.0f));
								m_demoSwitch [i] = true;
							}
							break;
						case 9:
							// The fourth pitch at 14 s has no matching swing, so it ends through
							// the strike board or the 6 s timeout rather than a hit.
							if (m_demoCnt >= 14.0f) {
								m_battingMode = 0;
								m_demoX = 0.0f;
								m_demoSwitch[i] = true;
							}
							break;
						case 10:
							if (m_demoCnt >= 18.0f) {
								// At 18 s the finisher is made available on the life bar, and at
								// 18.5 s the finger moves over to (-148, -290).
								m_lifeBar.finisherActive();
								m_demoSwitch[i] = true;
							}
							break;
						case 11:
							if (m_demoCnt >= 18.5f) {
								m_fingerObject.moveFinger(new Vector3(-148.0f, -290.0f, 0.0f));
								m_demoSwitch[i] = true;
							}
							break;
						case 12:
							// A last pitch starts at 19 s; at 20.5 s, once its aura is on, case 13
							// asks for the finisher instead of a normal swing.
							if (m_demoCnt >= 19.0f) {
								m_battingMode = 0;
								m_demoX = 0.0f;
								m_demoSwitch[i] = true;
							}
							break;
						case 13:
							if (m_demoCnt >= 20.5f && m_auraMode == 1) {
								m_fingerObject.tapFinger();
								m_demoFinisher = true;
								m_demoSuccess = true;
								m_demoSwitch[i] = true;
							}
							break;
						case 14:
							if (m_demoCnt >= 22.0f) {
								// At 22 s the demo returns to the menu by itself.
								backMenu();
								m_demoSwitch[i] = true;
							}
							break;
						}
					}
				}

				// フィニッシャーフラグがFalseの時
				if(!m_finisherFlg){
					// バッティングプロセス
					switch (m_battingMode) {
						
						// モード０：ピッチャーアニメ
					case 0:
						// Mode -1 is idle; a switch sets mode 0, which starts the pitcher
						// animation and moves to mode 1 in the same frame.
						m_pitcherObject.playPitcherAnim ();
						m_battingMode++;
						break;
						
						// モード１：ボール出現
					case 1:
						// カウント
						m_battingCnt += Time.deltaTime;
						
						// ●秒経過したら次へ
						if (m_battingCnt >= 0.8f) {
							
							// ボール生成
							m_ballObject = Instantiate (Resources.Load ("Batting/Ball_02")) as GameObject;
							
							// AddForce
							m_ballObject.rigidbody.AddForce (new Vector3(100.0f + m_demoX, -750.0f, -3000.0f));
							
							// 重力設定等解除
							m_ballObject.rigidbody.useGravity = true;

							// バッティングカウントリセット
							m_battingCnt = 0;

							// 次へ
							m_battingMode = 2;

							// サウンド
							Singleton<SoundPlayer>.instance.playSE ("Title02");
						}
						// Mode 1 waits 0.8 s and then launches the ball with force (100 + m_demoX,
						// -750, -3000), so the offsets of 100 and -100 push pitches two and three
						// to either side.
						break;
						
						// モード２－１：ボール動作中
					case 2:
						// 動作終了判定
						bool retFlg = false;

						// フィニッシャーバットフラグがTrueの時の処理
						if(m_fBatFlg){
							// The finisher has already destroyed the ball and scored the home run,
							// so this flag only ends the pitch and is cleared for the next one.
							retFlg = true;
							m_fBatFlg = false;
						}else{
							// オーラスイッチ
							switch(m_auraMode){
								
								// オーラー発生
							case 0:
								// The aura turns on when the ball's local z first reaches
								// BALL_JUDG[0] (-0.6) and off at BALL_JUDG[3] (-4.6); the demo
								// waits for this window before tapping, and the hit zones cover
								// the same range.
								if(m_ballObject.transform.localPosition.z <= BALL_JUDG[0]){
									m_ballObject.transform.GetChild(0).gameObject.SetActive(true);
									m_auraMode = 1;
								}
								break;
								
								// オーラー消滅
							case 1:
								if(m_ballObject.transform.localPosition.z <= BALL_JUDG[3]){
									m_ballObject.transform.GetChild(0).gameObject.SetActive(false);
									m_auraMode = 2;
								}
								break;
							}
							
							// 板接触判定(ホームラン)
							if(m_hrWall.CollisionFlg){
								// A home run shows the banner and clears the board flag so it
								// counts once. It also adds a combo, bursts the first hit effect
								// at the ball and, while levelling is on, adds one toward the next
								// level.
								m_homerunObject.activeHomeRun();
								m_hrWall.CollisionFlg = false;
								retFlg = true;

								appComboCount();
								
								// サウンド
								Singleton<SoundPlayer>.instance.playSE ("Fence");
								
								// パーティクル発生
								appParticle(m_ballObject.transform.localPosition, 0);
								
								// レベルカウント
								if(m_levelFlg){
									m_lvCount ++;
								}
							}
							
							// 板接触判定(ストライク)
							if(m_strWall.CollisionFlg){
								
								// たらい発生
								fallTarai(new Vector3(-240.0f, 100.0f + m_heightPoint*160, 0.0f), 
								          new Vector3(1.5f, 1.5f, 1.0f));
								
								// たらい落下時ののライフバー
								m_deadFlg = m_lifeBar.minusLife(MINUS_LIFE);
								// minusLife reports whether the life has run out; if it has, the
								// death animation plays and the game-over check below ends the
								// game in this same frame.
								if(m_deadFlg){
									deadAnimation(Vector3.zero, false);
								}

								// A strike also breaks the current combo.
								banishComboCount();
								
								m_strWall.CollisionFlg = false;
								retFlg = true;
								
								// サウンド
								Singleton<SoundPlayer>.instance.playSE ("Fence");
								
								// フィニッシャーゲージ解除
								if(m_lifeBar.LifePoint == 3){
									// If the life point reads 3 after the loss, the finisher gauge
									// is set back to mode 0.
									m_lifeBar.FinisherMode = 0;
								}
							}
							
							// ストライクカウント
							m_battingCnt += Time.deltaTime;
							// m_battingCnt was reset at launch, so a ball that touches neither
							// board ends the pitch 6 s after it was thrown.
							if(m_battingCnt >= 6.0f){
								retFlg = true;
							}
						}

						// 動作終了時の処理
						if(retFlg){
							// ボールの解除
							Destroy (m_ballObject);
							
							// ピッチャーアニメ解除
							m_pitcherObject.resetPitcherAnim();
							
							// バッティングカウントリセット
							m_battingCnt = 0;
							
							// 次へ
							m_battingMode = 3;
						}
						break;
						
						// モード3：ウェイト
					case 3:
						// カウント
						m_battingCnt += Time.deltaTime;
						
						// 0.5秒経過したら次へ
						if (m_battingCnt >= 0.5f) {
							
							// バッティングカウントリセット
							m_battingCnt = 0;
							
							// 一周で戻る
							m_battingMode = -1;

							// オーラスイッチ初期化
							m_auraMode = 0;
						}
						// Mode 3 waits 0.5 s, then returns to idle and resets the aura so the next
						// ball starts again from aura mode 0.
						break;
					}

					// バッティング処理
					if (!m_swingFlg && m_demoPush){

						// アタックアニメ機能へ
						attackAnimation (true);
						
						// サウンド
						Singleton<SoundPlayer>.instance.playSE ("Air_Cut");
						
						// スイングフラグOn
						m_swingFlg = true;

						// デモ用成功判定
						if(m_hitPower == 0 && m_demoSuccess){
						
							// ヒット判定
							GameObject ballObj = m_ballObject;
							// The ball's local z at the moment of the swing sets the power. (-1.9,
							// -0.6] and [-4.6, -3.2) give 1, and [-3.2, -1.9] gives 2, so z = -2.5
							// gives 2. A z outside -0.6 to -4.6 leaves the power at 0, and no hit
							// follows.
							if (ballObj != null) {
								
								// ボール位置を取っておく
								Vector3 ballPos = ballObj.transform.localPosition;
								
								// パーティクル生成判定　〇の〇％で当たった判定にする
								if (ballPos.z <= BALL_JUDG[0] && ballPos.z > BALL_JUDG[1]) {
									
									// プレミアムパワー
									m_hitPower = 1;
								} else if (ballPos.z <= BALL_JUDG[1] && ballPos.z >= BALL_JUDG[2]) {
									
									// スーパーパーフェクト
									m_hitPower = 2;
								} else if (ballPos.z < BALL_JUDG[2] && ballPos.z >= BALL_JUDG[3]) {
									
									// プレミアムパワー
									m_hitPower = 1;
								}
								
								// パーティクルパワーが初期状態以外だったら
								if (m_hitPower != 0) {
									
									// パーティクル生成位置
									m_hitPos = ballPos;
								}
							}
						}

						// デモ用プッシュフラグ
						m_demoPush = false;
						// Both demo flags are used up here, so one tap makes one swing.
						m_demoSuccess = false;
					}else if(m_demoFinisher){

						// デモ用フィニッシャーフラグ
						if (m_demoSuccess) {
							// On success the finisher slows Attack_01 to 2x and puts the life
							// bar's finisher in mode 2. It then hands control to the m_fMode
							// machine from step 0 and puts the ball's rigidbody to sleep so it
							// waits in place for the beam.
							m_girlAnimator.changeBodyAnimationSpeed(2.0f, "Attack_01");
							m_lifeBar.FinisherMode = 2;
							m_finisherFlg = true;
							m_fMode = 0;

							if (m_ballObject != null) {
								m_ballObject.rigidbody.Sleep ();
							}
						} else {
							// Without success the finisher is dropped: the normal swing speed
							// returns and the finisher level is reset.
							m_girlAnimator.changeBodyAnimationSpeed(3.0f, "Attack_01");
							m_finisherFlg = false;
							m_lifeBar.resetFinisherLevel ();
						}
						// In both cases the finisher banner is cleared, the gain count is reset
						// and Attack_01 plays.
						m_lifeBar.finisherBanish ();
						resetGainCount ();

						m_girlAnimator.playBodyAnimation ("Attack_01");
						m_demoFinisher = false;
						m_demoSuccess = false;
					}

					// パーティクル処理
					if(m_swingFlg){

						// スイングカウント
						m_swingCnt += Time.deltaTime;
						
						// 一定時間経過後元に戻る
						if(m_swingCnt >= 1.0f){
							// A swing lasts 1 s, and m_demoPush is not read until it ends, so a
							// tap during a swing waits for the next one.
							m_swingCnt = 0;
							m_swingFlg = false;
						}
						
						// パーティクル生成
						if(m_swingCnt >= 0.05f && m_hitPower != 0){

							// パーティクル生成
							appParticle(m_hitPos, m_hitPower - 1);

							// サウンド
							Singleton<SoundPlayer>.instance.playSE ("Batting");
							
							// The hit is applied once, 0.05 s into the swing: power 1 uses the
							// first hit effect with a random force of x -1800 to 1800, y 3600 to
							// 4000 and z 6000 to 8000, and power 2 uses the second with 4500 up,
							// 8000 forward and x -800 to 800. Afterwards the power is reset and
							// the aura is forced to 2 so it does nothing more this pitch.
							switch(m_hitPower){
								
								// プレミアムパワー
							case 1:
								m_ballObject.rigidbody.AddForce(Random.Range(-1800, 1800), 
								                                Random.Range(3600, 4000), 
								                                Random.Range(6000, 8000));
								break;	
								
								// スーパーパワー
							case 2:
								m_ballObject.rigidbody.AddForce(Random.Range(-800, 800), 
								                                4500, 
								                                8000);
								break;	
							}
							
							// ヒットパワー初期化
							m_hitPower = 0;

							// オーラオブジェクト解除
							m_ballObject.transform.GetChild(0).gameObject.SetActive(false);

							// オーラスイッチ
							m_auraMode = 2;	
						}
					}
				}else{

					// フィニッシャーモードスイッチ
					switch(m_fMode){
						
						// 一定時間経過でフィニッシャー開始
					case 0:
						// Step 0 waits FINISHER_WAIT (0.1 s), then starts the finisher camera,
						// freezes the girl and shows the black overlay.
						m_fCnt += Time.deltaTime;
						if(m_fCnt >= FINISHER_WAIT){
							m_fCnt = 0;
							m_fMode = 1;
							
							m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
							m_girlAnimator.stopAnimation();
							m_blackObject.setActive(true);
						}
						break;
						
						// フィニッシャースタート
					case 1:
						// Step 1 lasts a single frame: it resumes the animation, hides the overlay
						// and plays the cut sounds.
						m_girlAnimator.restartAnimation();
						m_blackObject.setActive(false);
						
						// サウンド
						Singleton<SoundPlayer>.instance.playVoice ("Cut03");
						Singleton<SoundPlayer>.instance.playSE ("Air_Cut");
						
						m_fMode = 2;
						break;
						
						// 一定時間経過でフィニッシャー終わる＆ライフゲージ発生
					case 2:
						m_fCnt += Time.deltaTime;
						if(m_fCnt >= FINISHER_WAIT){
							m_fCnt = 0;
							m_fMode = 3;
							
							// After another 0.1 s the ball is woken and replaced by a laser beam
							// aimed at the home-run board (LookAt plus a 90 degree turn about y),
							// and the ball is then destroyed. The beam's start and the board's
							// position are stored for step 3.
							if(m_ballObject != null){
								m_ballObject.rigidbody.WakeUp();
								
								// 発射ビームプレファブ生成
								m_fParticle = Instantiate(Resources.Load("Effect/Eff_Laser_2")) as GameObject;
								m_fParticle.transform.parent = m_ptclParent.transform;
								m_fParticle.transform.localPosition = m_ballObject.transform.localPosition;
								m_fParticle.transform.LookAt(m_hrWall.transform.localPosition);
								m_fParticle.transform.Rotate(new Vector3(0, 90, 0));
								
								// パーティクル生成
								appParticle(m_ballObject.transform.localPosition, 1);
								
								m_fFromPos = m_fParticle.transform.localPosition;
								m_fToPos = m_hrWall.transform.localPosition;
								
								m_fPosParam = 0;
								
								// フィニッシャー用ボール削除
								Destroy(m_ballObject);
								
								// サウンド
								Singleton<SoundPlayer>.instance.playSE ("Build01");
								
							}
						}
						break;
						
						// フィニッシャービーム飛んでく
					case 3:
						
						// 徐々に移動
						m_fParticle.transform.localPosition = m_fFromPos + Vector3.Scale(m_fToPos - m_fFromPos, new Vector3(m_fPosParam,m_fPosParam,m_fPosParam));
						// The beam moves in a straight line from m_fFromPos to m_fToPos. The
						// parameter grows by 2 per second, so the trip takes 0.5 s and the beam is
						// halfway at 0.5. The final burst uses the position drawn before this
						// frame's increase.
						m_fPosParam += Time.deltaTime * 2.0f;
						
						// ビームパーティクル停止位置
						Vector3 pos = m_fParticle.transform.localPosition;
						
						// ●％到達したらホームラン発生
						if(m_fPosParam >= 1.0f){
							
							// フィニッシャーパーティクル消滅
							appParticle(pos, 2);
							
							// ビーム削除
							Destroy(m_fParticle);
							
							// ホームランの発生
							m_homerunObject.activeHomeRun();
							// The board flag is cleared here too, so a pending board hit is not
							// scored a second time; m_fBatFlg then makes mode 2 end the pitch on
							// its next frame.
							m_hrWall.CollisionFlg = false;
							appComboCount();
							
							// サウンド
							Singleton<SoundPlayer>.instance.playSE ("Build02");
							
							// アタックアニメ機能へ
							m_girlAnimator.changeBodyAnimationSpeed(3.0f, "Attack_01");

							// バッティングフラグを一時退避
							m_fBatFlg = true;

							// フィニッシャー収束
							m_fMode = 0;
							// Control returns to m_battingMode with the finisher level and gain
							// count reset; like a batted home run, the beam adds one to the level
							// count.
							m_finisherFlg = false;
							m_lifeBar.resetFinisherLevel();
							resetGainCount();
							
							// レベルカウント
							if(m_levelFlg){
								m_lvCount ++;
							}
						}
						break;
					}
				}
				
				// ゲームオーバーチェック
				if (m_endFlg || m_deadFlg) {
					
					// ゲームを終了するので、スタートフラグをFalseに
					m_startFlg = false;
					
					// エンドコールメソッド
					endCall ();
				}

				// ライフゲージ増減系
				gainLife (FINISHER_CNT, MINUS_LIFE, new Vector3 (-1.7f, 5.2f, -7.0f));
			}

			// 死亡演出中はアイドルモーションストップ
			if(!m_deadFlg){
				// アイドルモーションチェック
				checkIdleAnimation ();
			}
			
			// レベルアップ
			if (m_levelFlg && m_lvCount >= LVUP_COUNT) {
				// Every LVUP_COUNT (5) level counts raise the level, and the speed level becomes
				// m_level times 0.025. Only 5 is subtracted, so a count of 6 keeps 1 toward the
				// next level.
				addLevelUp ();
				
				// スピードレベル計算
				m_spdLv = m_level * SPD_DIFF;

				m_lvCount -= LVUP_COUNT;
			}
		} // FadeフラグチェックEnd
	}
	
	/// <summary>
	/// パーティクルの発生
	/// <summary>
	private void appParticle(Vector3 vecPos, int effType){
		
		// プレファブ名リスト
		string[] particleList = {
			"Effect/Eff_Hit_1s",
			"Effect/Eff_Hit_1", 
			"Effect/Eff_Hit_2"
		};
		
		// パーティクル生成
		GameObject hitParticle = Instantiate(Resources.Load(particleList[effType])) as GameObject;
		
		// パーティクル管理の親を設定
		hitParticle.transform.parent = m_ptclParent.transform;
		
		// パーティクイルの位置設定
		hitParticle.transform.localPosition = vecPos;
		
		// パーティクル削除カウント
		Destroy(hitParticle, hitParticle.GetComponentInChildren<ParticleSystem>().duration);
	}
}
