/*
 * Runs a scripted, self-playing bottle-chop demo on top of GameMain. Start builds the bottle,
 * tarai parent, smoke, black, value parent, chop gauge, slash, demo and finger helpers. Update
 * steps through one-shot switches on m_demoCnt that set m_demoPush or m_demoFinisher. m_beerMode
 * then takes one bottle through spawn, drop with the gauge, chop, finisher pause, break or miss,
 * removal and gauge fade before it loops, sending results to the shared combo, life bar and tarai
 * helpers, and any touch returns to the menu.
 */
using UnityEngine;

public class BeerDemo : GameMain
{
	// デモ用スイッチ数
	private const int DEMO_NUM = 30;

	// ライフを１減らす
	private const int MINUS_LIFE = 1;
	
	// フィニッシャーに必要なカウント
	private const int FINISHER_CNT = 5;
	
	// フィニッシャーウェイト時間
	private const float FINISHER_WAIT = 0.1f;
	
	// フィニッシャー０２ウェイト時間
	private const float FINISHER02_WAIT = 0.15f;

	// レベル基礎スピード
	private const float SPD_BASIC = 2.0f;
	
	// 基礎チョップゲージ
	private const int GAUGE_BASIC = 10;
	
	// 基礎配置スケール
	private const int SCALE_BASIC = 10;
	
	// レベルごとのチョップゲージ差
	private const int GAUGE_DIFF = 5;
	
	// レベルごとのスケール差
	private const int SCALE_DIFF = 5;

	/// <summary>
	/// スラッシュパーティクル
	/// </summary>
	public GameObject m_slashParticle;

	/// <summary>
	/// ビールパーティクル
	/// </summary>
	public GameObject m_beerParticle;

	/// <summary>
	/// 水パーティクル
	/// </summary>
	public GameObject m_waterParticle;

	/// <summary>
	/// ビールアトラス
	/// </summary>
	public UIAtlas m_beerAtlas;

	/// <summary>
	/// 煙オブジェクト
	/// </summary>
	private SmokeObject m_smokeObject;

	public GameObject m_fScondPanel;

	// ビールボトルオブジェクト
	private BeerBottleObject m_beerBottleObject;

	// 斬撃オブジェクト
	private SlashObject m_slashObject;

	// 数値演出の親
	private GameObject m_valueParent;

	// チョップゲージ
	private BeerChopGauge m_chopGauge;

	// 指オブジェクト
	private FingerObject m_fingerObject;

	// ビールモード
	private int m_beerMode = 0;

	// ビールカウント
	private float m_beerCnt;

	// パワー度
	private int m_power;

	// ゲージLv
	private int m_gaugeLv = 0;

	// スケールLv
	private int m_scaleLv = 0;
	
	// フィニッシャーカウント
	private float m_fCnt = 0;
	
	// フィニッシャーモード
	private int m_fMode = 0;

	// デモ用
	private float m_demoCnt;
	private bool m_demoPush;
	private bool m_demoFinisher;
	private bool[] m_demoSwitch;

	// スクロールスピード
	private float m_scrollSpeed = 1.0f;
		
	/// <summary>
	/// Start メソッド
	/// </summary>
	void Start ()
	{
		// As in BattingDemo, the demo flag is set before base.Start() so the base setup already
		// sees it.
		m_demoFlg = true;
		base.Start ();

		// ゲームの長さ
		m_gameCountMax = DEMO_NUM;
		
		// 通常モードへ
		m_girlAnimator.playBodyAnimation ("Attack_Idle");
		m_girlAnimator.playHeadAnimation ("Idle");
		m_girlAnimator.changeBodyAnimationSpeed (1.0f);
		// Both attack clips run at 1.2x while the general body speed stays at 1.0.
		m_girlAnimator.changeBodyAnimationSpeed (1.2f, "Attack_01");
		m_girlAnimator.changeBodyAnimationSpeed (1.2f, "Attack_02");
		
		// ビールボトルオブジェクトの生成
		GameObject beer = new GameObject ("BeerObject"); 
		// The bottle, with the smoke and black components added to the same object, lives under
		// m_fScondPanel, and the tarai parent below sits on that panel too.
		beer.transform.parent = m_fScondPanel.transform;
		beer.transform.localPosition = Vector3.zero;
		beer.transform.localScale = Vector3.one;
		m_beerBottleObject = beer.AddComponent<BeerBottleObject> ();
		m_beerBottleObject.m_sceneAtlas = m_beerAtlas;

		// たらい用の親
		m_taraiParent = new GameObject("TaraiParent");
		m_taraiParent.transform.parent = m_fScondPanel.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;

		// 煙オブジェクト生成
		m_smokeObject = beer.AddComponent<SmokeObject> ();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;
		
		// 黒オブジェクト生成
		m_blackObject = beer.AddComponent<BlackObject> ();
		m_blackObject.m_sceneAtlas = m_gameAtlas;

		// 数値演出の親オブジェクトを生成
		m_valueParent = new GameObject("ValueParent");
		// Value effects made by appValue are gathered under this parent on the common panel.
		m_valueParent.transform.parent = m_commonPanel.transform;
		m_valueParent.transform.localPosition = Vector3.zero;
		m_valueParent.transform.localScale = Vector3.one;
		
		// チョップゲージオブジェクト生成
		m_chopGauge = m_commonPanel.AddComponent<BeerChopGauge> ();
		m_chopGauge.m_sceneAtlas = m_beerAtlas;

		// 斬撃オブジェクト生成
		m_slashObject = m_commonPanel.AddComponent<SlashObject> ();
		m_slashObject.m_sceneAtlas = m_gameAtlas;

		// デモオブジェクト生成
		DemoObject demoObject = m_commonPanel.AddComponent<DemoObject>();
		demoObject.m_sceneAtlas = m_gameAtlas;
		demoObject.appDemoObject();

		// 指オブジェクト生成
		m_fingerObject = m_commonPanel.AddComponent<FingerObject> ();
		m_fingerObject.m_sceneAtlas = m_gameAtlas;


		// BGM名
		m_bgmName = "Beer_BGM";
		
		// カメラカウント
		m_cameraCnt = 1;

		// デモフラグ
		
		// デモ用スイッチ初期化
		m_demoSwitch = new bool[DEMO_NUM];
		// Every switch starts false and fires at most once.
		for (int i = 0; i < DEMO_NUM; i++) {
			m_demoSwitch[i] = false;
		}
		
		// MyNavigaterのゴミを削除
		Destroy (m_targetObject.gameObject);
		
		return;
	}
	
	/// <summary>
	/// Update メソッド
	/// </summary>
	void Update ()
	{
		// NaviからのFadeFlgがfalseの時だけ動く
		if (!MyNavigater.Instance.FadeFlg) {
			base.Update ();

			// スタート呼び出しフラグがOnのときだけ実行
			if (m_startCallFlg) {
				// The water particle starts on the first update after the start call; it is paused
				// on each chop and played again once the bottle's result has finished.
				m_waterParticle.particleSystem.Play ();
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
					// Indexes with no case stay false and never act.
					if (!m_demoSwitch[i]) {
						switch (i) {
						case 0:
							if (m_demoCnt >= 2.0f) {
								m_fingerObject.appFinger (new Vector3 (40.0f, 0.0f, 0.0f));
								m_demoSwitch [i] = true;
							}
							break;
						case 1:
							// Each fake chop comes in a pair, with the push set 0.05 s before the
							// finger's tap (4.45/4.5, 10.45/10.5 and 13.45/13.5 s). A push set
							// outside mode 1 stays pending until mode 1 reads it.
							if (m_demoCnt >= 4.5f) {
								m_fingerObject.tapFinger ();
								m_demoSwitch[i] = true;
							}
							break;
						case 2:
							if (m_demoCnt >= 4.45f) {
								m_demoPush = true;
								m_demoSwitch[i] = true;
							}
							break;
						case 5:
							if (m_demoCnt >= 10.5f) {
								m_fingerObject.tapFinger ();
								m_demoSwitch[i] = true;
							}
							break;
						case 6:
							if (m_demoCnt >= 10.45f) {
								m_demoPush = true;
								m_demoSwitch[i] = true;
							}
							break;
						case 7:
							if (m_demoCnt >= 13.5f) {
								m_fingerObject.tapFinger ();
								m_demoSwitch[i] = true;
							}
							break;
						case 8:
							if (m_demoCnt >= 13.45f) {
								m_demoPush = true;
								m_demoSwitch[i] = true;
							}
							break;
						case 11:
							if (m_demoCnt >= 24.0f) {
								// At 24 s the finisher is made available; the finger moves at 25 s
								// and taps at 26 s, m_demoFinisher is raised 0.05 s later, and at
								// 28 s the demo returns to the menu.
								m_lifeBar.finisherActive();
								m_demoSwitch[i] = true;
							}
							break;
						case 12:
							if (m_demoCnt >= 25.0f) {
								m_fingerObject.moveFinger(new Vector3(-148.0f, -290.0f, 0.0f));
								m_demoSwitch[i] = true;
							}
							break;
						case 13:
							if (m_demoCnt >= 26.0f) {
								m_fingerObject.tapFinger();
								m_demoSwitch[i] = true;
							}
							break;
						case 14:
							if (m_demoCnt >= 26.05f) {
								m_demoFinisher = true;
								m_demoSwitch[i] = true;
							}
							break;
						case 15:
							if (m_demoCnt >= 28.0f) {
								backMenu();
								m_demoSwitch[i] = true;
							}
							break;
						}
					}
				}


				switch (m_beerMode) {
				// Mode 0 shows a new bottle and its chop gauge and moves to mode 1 in the same
				// frame.
				case 0:
					// ビールオブジェクト生成
					m_beerBottleObject.appBeerBottle ();

						// チョップゲージオブジェクト生成
						m_chopGauge.appBeerChopGauge ();
					
						// モードチェンジ
						m_beerMode ++;

					break;
					
					// チョップ待ち＆ビール落下
				case 1:
					// ビール落下
					if (m_beerBottleObject.updateBeerBottle(m_scrollSpeed)) {
						// If updateBeerBottle reports the bottle done before any chop, m_beerCnt
						// is preset to 1.0, so mode 7's 1 s wait is already met and the tarai
						// falls on the next frame.
						m_beerCnt = 1.0f;
						m_beerMode = 7;

					} else {

						// ゲージ更新
						m_chopGauge.updateChopGauge (m_beerBottleObject.checkXRatio ());

						// デモ用
						if (m_demoPush) {

							// ゲージ停止
							m_chopGauge.stopThumb ();

							// アタックアニメ機能へ
							m_girlAnimator.playBodyAnimation ("Attack_01");
							// checkPower picks the path: 5 goes through the finisher pause (modes
							// 2 and 3), 0 is a miss (mode 6), and anything else breaks the bottle
							// at once in mode 4.
							m_girlAnimator.playHeadAnimation ("Attack");

							// パワーを取得
							m_power = m_beerBottleObject.checkPower ();

							// モード３へ
							switch (m_power) {
							case 5:
								m_beerMode = 2;
								break;
							case 0:
								m_beerMode = 6;
								break;
							default:
								m_beerMode = 4;
								break;
							}
							
							m_demoPush = false;

							// パーティクル停止
							m_waterParticle.particleSystem.Pause();
						}else if(m_demoFinisher){

							// The finisher always chops at power 5 and goes through mode 9, which
							// pauses like mode 2 and then joins mode 3.
							m_power = 5;

							// フィニッシャーモード突入
							m_beerMode = 9;
							
							// アタックアニメ機能へ
							m_girlAnimator.playBodyAnimation ("Attack_01");
							m_girlAnimator.playHeadAnimation ("Attack");
							
							// 斬撃軌跡エフェクト生成
							m_girlAnimator.changeHandTrailEnable (true);
							
							// フィニッシャーバナー解除
							m_lifeBar.finisherBanish();
							m_lifeBar.FinisherMode = 2;
							m_finisherFlg = true;
							resetGainCount ();
							m_demoFinisher = false;

							// パーティクル停止
							m_waterParticle.particleSystem.Pause();
						}
					}
					break;
					
					// フィニッシャー用処理
				case 2:
					// フィニッシャー待ち
					m_beerCnt += Time.deltaTime;
					// After FINISHER02_WAIT (0.15 s) the girl freezes under the black overlay;
					// mode 3 then starts the camera and mode 4 resumes play.
					if (m_beerCnt >= FINISHER02_WAIT) {
						m_girlAnimator.stopAnimation ();
						m_blackObject.setActive (true);
						m_beerCnt = 0;
						
						// モードチェンジ
						m_beerMode ++;
					}
					break;
					
					// フィニッシャーカメラON
				case 3:
					m_finisherCamera.GetComponent<ChopCamera> ().startCameraWork ();
					m_beerMode ++;
					break;
					
					// アニメーション再開
				case 4:
					m_girlAnimator.restartAnimation ();
					m_blackObject.setActive (false);

					// サウンド
					Singleton<SoundPlayer>.instance.playSE ("Air_Cut");
					// Power 5 uses the Cut03 voice; otherwise the integer Random.Range(1, 3) gives
					// 1 or 2, so Cut01 or Cut02.
					if (m_power == 5) {			
						Singleton<SoundPlayer>.instance.playVoice ("Cut03");
					} else {
						Singleton<SoundPlayer>.instance.playVoice ("Cut0" + Random.Range (1, 3));
					}
					
					// ビール瓶処理
					m_beerBottleObject.startBreak (m_power);
					
					// 成功処理
					successProcess (m_power, m_finisherFlg);
					
					// パーティクルプレファブ生成
					float partX = m_beerBottleObject.BottlePosition.x / 160.0f;
					// The effect's x is the bottle's x divided by 160, so a bottle at x 320 bursts
					// at 2.0, and the particle cap grows with power, for example 3 × 80 = 240.
					m_beerParticle.transform.localPosition = new Vector3 (partX, 7.0f, -6.0f);
					
					// パーティクル発射
					ParticleSystem partEmitter = m_beerParticle.particleSystem;
					partEmitter.maxParticles = m_power * 80;
					partEmitter.Play ();
					
					// 斬撃も生成(フィニッシャーのみ)
					if (m_finisherFlg || m_power == 5) {
						// A finisher or power 5 plays the slash particle; weaker chops draw the
						// flat slash object at y -120 with SlashDelay 0.2.
						m_slashParticle.particleSystem.Play ();
					} else {
						m_slashObject.SlashPosition = new Vector3 (0.0f, -120.0f, 0.0f);
						m_slashObject.SlashScale = new Vector3 (520.0f, 18.0f, 1.0f);
						m_slashObject.SlashDelay = 0.2f;
						m_slashObject.appSlash (false);
					}
					
					// 数値取得
					if (m_power == 5) {
						// Only a power-5 chop spawns the value effect.
						appValue ();
					}
					
					// モードチェンジ
					m_beerMode ++;
					break;
					
					// フィニッシャー終了待ち
				case 5:
					m_beerCnt += Time.deltaTime;
					// One second after the break, the water resumes and mode 8 removes the bottle.
					if (m_beerCnt >= 1.0f) {
						m_beerCnt = 0;
						
						// モードチェンジ
						m_beerMode = 8;

						// ビールをまた正常に戻す
						m_waterParticle.particleSystem.Play ();

					}
					break;

					// 失敗時の処理
				case 6:
					// A zero-power chop skips the pause, so this mode only plays the swing sounds
					// before mode 7's 1 s wait and tarai.
					m_girlAnimator.restartAnimation ();
					m_blackObject.setActive (false);
					
					// サウンド
					Singleton<SoundPlayer>.instance.playSE ("Air_Cut");
					Singleton<SoundPlayer>.instance.playVoice ("Cut0" + Random.Range (1, 3));

					// モードチェンジ
					m_beerMode ++;
					break;

					// 失敗
				case 7:
					m_beerCnt += Time.deltaTime;
					// After 1 s the tarai falls through taraiFallFunction and the water resumes.
					if (m_beerCnt >= 1.0f) {

						// たらい落下処理
						taraiFallFunction();

						m_beerCnt = 0;

						// モードチェンジ
						m_beerMode ++;

						// ビールをまた正常に戻す
						m_waterParticle.particleSystem.Play ();
					}
					break;
					
					// ビール瓶解除
				case 8:
					// The bottle keeps updating with SCALE_BASIC (10) in place of m_scrollSpeed
					// until it reports done; it is then destroyed and any finisher state is
					// cleared.
					if (m_beerBottleObject.updateBeerBottle (SCALE_BASIC)) {
						// ビールオブジェクト削除
						m_beerBottleObject.destroyBeerBottle ();

						// フィニッシャーゲージ解除
						if (m_finisherFlg) {
							m_finisherFlg = false;
							m_lifeBar.resetFinisherLevel ();
						}
						
						// モードチェンジ
						m_beerMode = 10;
					}
					break;
					
					// フィニッシャー終了時のしょり
				case 9:
					// フィニッシャー待ち
					m_beerCnt += Time.deltaTime;
					if (m_beerCnt >= FINISHER02_WAIT) {
						m_girlAnimator.stopAnimation ();
						m_blackObject.setActive (true);

						// カウントリセット
						m_beerCnt = 0;

						// モードチェンジ
						m_beerMode = 3;
					}
					break;
					
					// モード終了時チョップゲージ解除
				case 10:
					// m_beerCnt is 0 on entry because modes 5 and 7 reset it, so the gauge fade
					// starts only on the first frame; after 0.3 s the loop returns to mode 0.
					if(m_beerCnt == 0){
						 m_chopGauge.fadeoutChopGauge();
					}
					
					m_beerCnt += Time.deltaTime;
					if (m_beerCnt >= 0.3f) {
						m_beerCnt = 0;
						
						// モードチェンジ
						m_beerMode = 0;
					}
					break;
				}

				// ゲームオーバーチェック
				if (m_endFlg || m_deadFlg) {
					
					// ゲームを終了するので、スタートフラグをFalseに
					m_startFlg = false;
					
					// エンドコールメソッド
					endCall ();
				}
			}
			
			// 死亡演出中はアイドルモーションストップ
			if(!m_deadFlg){
				// アイドルモーションチェック
				checkIdleAnimation ();
			}

			// ライフゲージ増減系
			gainLife (FINISHER_CNT, MINUS_LIFE, new Vector3 (0.1f, 6.0f, -7.0f));

		} // FadeフラグチェックEnd
	}

	// アイドルモーションチェック
	private void checkIdleAnimation () {

		// フレームラグ調整
		if (!m_girlAnimator.checkBodyAnimationIsPlaying ("Attack_Idle") && 
		    m_girlAnimator.BodyTime [0] >= 1.0f) {
			// Once the body is off Attack_Idle and the first BodyTime value has reached 1.0, both
			// layers cross-fade back to idle over 0.8 and the hand trail turned on by the finisher
			// is switched off.
			m_girlAnimator.changeBodyAnimation ("Attack_Idle", 0.8f);
			m_girlAnimator.changeHeadAnimation ("Idle", 0.8f);
			m_girlAnimator.changeHandTrailEnable (false);
		}
	}
		
	// 成功時の処理ーまとめ
	private void successProcess (int power, bool finisher) {
		
		// コンボカウント増加
		appComboCount (Vector3.zero);
	}
	
	/// <summary>
	/// 数値演出プレファブの生成
	/// <summary>
	private void appValue(){
		
		// The value effect is placed at (-400, -60) under m_valueParent and gets the game atlas
		// before appValue runs.
		GameObject valObj = new GameObject("Value");
		valObj.transform.parent = m_valueParent.transform;
		valObj.transform.localPosition = new Vector3(-400.0f, -60.0f, 0.0f);
		valObj.transform.localScale = Vector3.one;
		ChopValueObject chopValue = valObj.AddComponent<ChopValueObject>();
		chopValue.m_sceneAtlas = m_gameAtlas;
		chopValue.appValue();
	}

	/// <summary>
	/// たらい落下処理
	/// </summary>
	void taraiFallFunction() {

		// たらい発生
		fallTarai(new Vector3(0.0f, 240.0f, 0.0f), 
		          new Vector3(1.5f, 1.5f, 1.0f));

		// たらい落下時ののライフバー
		m_deadFlg = m_lifeBar.minusLife(MINUS_LIFE);
		// minusLife reports whether the life ran out; if so, the death animation plays and
		// Update's game-over check ends the game in the same frame.
		if(m_deadFlg){
			
			// 死亡アニメーション
			deadAnimation(Vector3.zero, false);
		}

		// コンボ解除
		banishComboCount();
		
		// フィニッシャーゲージ解除
		if(m_lifeBar.LifePoint == 3){
			// The combo is broken, and a life point of 3 after the loss sets the finisher gauge
			// back to mode 0.
			m_lifeBar.FinisherMode = 0;
		}

	}
}
