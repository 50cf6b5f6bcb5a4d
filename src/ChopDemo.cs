/*
 * Runs a self-playing demo of the bottle-cutting minigame on top of GameMain. Start builds the
 * box, bottle, milk, slash, smoke, black overlay, value parent and guide finger, and Update spawns
 * them once the base signals start. A fixed timeline moves the finger and sets m_demoPush, with a
 * preset gauge ThumbAngle, or m_demoFinisher, standing in for player taps. The m_chopMode state
 * machine consumes these. From idle it goes either through a timed normal cut or miss, or through
 * a finisher with a cut-in. All paths end in shared wait, gauge-fade and gauge-rebuild stages that
 * return to mode 0. m_slashCnt is the one timer reused by every timed stage.
 */
using UnityEngine;

public class ChopDemo : GameMain
{
	private const float SLASH01_MAX = 0.3f;
	private const float SLASH02_MAX = 0.2f;
	private const float SLASH03_MAX = 0.15f;

	private const float WAIT_MAX = 0.5f;
	private const float WAIT02_MAX = 0.3f;

	private const float FAILED_WAIT = 0.3f;

	public GameObject m_milkParticle;
	public GameObject m_slashParticle;
	private BoxObject m_boxObject;
	private BottleObject m_bottleObject;
	private MilkObject m_milkObject;
	private SlashObject m_slashObject;
	private SmokeObject m_smokeObject;
	private ChopGauge m_chopGauge;
	private FingerObject m_fingerObject;
	private GameObject m_valueParent;

	public UIAtlas m_chopAtlas;

	/// <summary>
	/// m_chopPower is read from the gauge when a push lands; 0 means a miss, 5 means a finisher,
	/// and it sets the milk particle count.
	/// </summary>
	private int m_chopMode = 0;
	private int m_chopPower = 0;
	private float m_slashCnt = 0f;
	private int m_motionCnt = 0;

	private float m_demoCnt = 0f;
	/// <summary>
	/// One flag per timeline step, set once the step fires so it never repeats.
	/// </summary>
	private bool[] m_demoSwitch;
	private bool m_demoPush = false;
	private bool m_demoFinisher = false;
	private const int DEMO_NUM = 12;


	public override void Start()
	{
		// Set before base.Start so the base initialisation already runs in demo mode.
		m_demoFlg = true;
		m_demoSwitch = new bool[DEMO_NUM];
		for ( int i = 0 ; i < 8 ; i++ )
			m_demoSwitch[i] = false;

		base.Start();		//ベース親用静的初期化
		
		m_gameCountMax = 30;

		m_girlAnimator.playBodyAnimation( "Attack_Idle" );
		m_girlAnimator.playHeadAnimation( "Idle" );
		m_girlAnimator.changeBodyAnimationSpeed( 1.5f, "Attack_01" );
		m_girlAnimator.changeBodyAnimationSpeed( 1.5f, "Attack_02" );

		GameObject chopObject = new GameObject( "ChopObject" );
		chopObject.transform.parent = gameObject.transform;
		chopObject.transform.localPosition = Vector3.zero;
		chopObject.transform.localRotation = Quaternion.Euler( Vector3.zero );
		chopObject.transform.localScale = Vector3.one;

		m_boxObject = chopObject.AddComponent<BoxObject>();
		m_boxObject.m_sceneAtlas = m_chopAtlas;

		m_bottleObject = chopObject.AddComponent<BottleObject>();
		m_bottleObject.m_sceneAtlas = m_chopAtlas;

		m_milkObject = chopObject.AddComponent<MilkObject>();
		m_milkObject.m_sceneAtlas = m_chopAtlas;

		m_slashObject = chopObject.AddComponent<SlashObject>();
		m_slashObject.m_sceneAtlas = m_gameAtlas;

		//ビルドからオブジェクト群を持ってきた
		m_taraiParent = new GameObject( "TaraiParent" );
		m_taraiParent.transform.parent = chopObject.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;

		//Chopシーンから煙オブジェクトをコピー
		m_smokeObject = chopObject.AddComponent<SmokeObject>();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;
		
		m_blackObject = chopObject.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;


		m_valueParent = new GameObject( "ValueParent" );
		m_valueParent.transform.parent = m_commonPanel.transform;
		m_valueParent.transform.localPosition = Vector3.zero;
		m_valueParent.transform.localScale = Vector3.one;


		DemoObject dObj = m_commonPanel.AddComponent<DemoObject>();
		dObj.m_sceneAtlas = m_gameAtlas;
		dObj.appDemoObject();


		int clothNo = m_clothManager.ClothNumber[(int)ClothManager.ClothType.TYPE_TOP];
		// Two top-cloth numbers get a moved and resized box.
		if( clothNo == ClothManager.CLOTH_RIKO || clothNo == ClothManager.CLOTH_RIN )
		{
			m_boxObject.BoxPosition = new Vector3( -60f, -190f, 0.0f );
			m_boxObject.BoxSize     = new Vector3( 496f, 350f, 1.0f);
		}

		m_fingerObject = m_commonPanel.AddComponent<FingerObject>();
		m_fingerObject.m_sceneAtlas = m_gameAtlas;

		m_bgmName = "Chop_BGM";

		Destroy( m_targetObject.gameObject );
	}

	public override void Update()
	{
		if ( MyNavigater.Instance.FadeFlg ) return;

		base.Update();

		//カットシーン決め打ちで表示
		if ( m_startCallFlg )
		{
			// Scene pieces appear only once the base raises m_startCallFlg, which is then cleared
			// so this runs a single time.
			m_boxObject.appBox();
			m_bottleObject.appBottle();
			m_bottleObject.alphaBottle();

			m_smokeObject.appSmoke( new Vector3( 0f, -240f, 0f ) );

			appChopGauge();
			
			m_startCallFlg = false;
		}


		//お遊び後、画面タッチでシーン戻る
		if ( TouchInput.checkTouch() ) backMenu();

		
		if ( m_startFlg )
		{
			m_demoCnt += Time.deltaTime;


			// Each step fires once, on the first frame its time threshold is passed, not in index
			// order.
			for ( int i = 0 ; i < DEMO_NUM ; i++ )
			{
				if ( m_demoSwitch[i] ) continue;

				switch ( i )
				{
				//指
				case 0:
					if ( m_demoCnt >= 2f )
					{
						m_fingerObject.appFinger( new Vector3( 40f, 80f, 0f ) );
						m_demoSwitch[i] = true;
					}
					break;

				//速ボタン
				case 1:
					if ( m_demoCnt >= 5f )
					{
						m_fingerObject.tapFinger();
						m_demoSwitch[i] = true;
					}
					break;

				//通常ボタンセット	5f
				case 2:
					// The push is set 0.05 s before the finger tap at 5 s, with the thumb preset
					// to a chosen angle that the gauge then turns into a power.
					if ( m_demoCnt >= 4.95f )
					{
						m_demoPush = true;
						m_chopGauge.ThumbAngle = 5.0f + 1.0f;
						m_demoSwitch[i] = true;
					}
					break;

				//決め
				case 3:
					if ( m_demoCnt >= 8.1f )
					{
						m_fingerObject.tapFinger();
						m_demoSwitch[i] = true;
					}
					break;

				//決攻撃セット
				case 4:
					if ( m_demoCnt >= 8.15f )
					{
						m_demoPush = true;
						// Pairs with the tap at 8.1 s, so here the finger plays 0.05 s before the
						// push.
						m_chopGauge.ThumbAngle = -25.0f + 5.0f;
						m_demoSwitch[i] = true;
					}
					break;

				//決め
				case 5:
					if ( m_demoCnt >= 12.95f )
					{
						m_fingerObject.tapFinger();
						m_demoSwitch[i] = true;
					}
					break;

				//標准攻撃セット
				case 6:
					if ( m_demoCnt >= 13f )
					{
						m_demoPush = true;
						m_chopGauge.ThumbAngle = -5.0f + 5.0f;
						m_demoSwitch[i] = true;
					}
					break;

				//必殺技ゲージセット
				case 7:
					if ( m_demoCnt >= 16f )
					{
						m_lifeBar.finisherActive();
						m_demoSwitch[i] = true;
					}
					break;

				case 8:
					if ( m_demoCnt >= 18f )
					{
						m_fingerObject.moveFinger( new Vector2( -148f, -290f ) );
						m_demoSwitch[i] = true;
					}
					break;

				case 9:
					if ( m_demoCnt >= 19.6f )
					{
						m_fingerObject.tapFinger();
						m_demoSwitch[i] = true;
					}
					break;

				//必殺技セット
				case 10:
					if ( m_demoCnt >= 19.65f )
					{
						m_demoFinisher = true;
						m_demoSwitch[i] = true;
					}
					break;

				//バック処理
				case 11:
					if ( m_demoCnt >= 22.5f )
					{
						backMenu();
						m_demoSwitch[i] = true;
					}
					break;
				}
			}


			switch ( m_chopMode )
			{
			case 0:
				// タイマー回転
				m_chopGauge.startScale();
			
				//ボタン押されたでタイム止める
				if ( m_demoPush )
				{
					m_chopMode = 1;
					m_chopGauge.stopThumb();
					// Read after stopThumb, so the power matches where the thumb stopped.
					m_chopPower = m_chopGauge.ChopPower;  // get power

					/*
					 * ここに攻撃のアニメーションセット
					 */
					//斬プルダウンモーション・スカートトレイル
					m_girlAnimator.playBodyAnimation( "Attack_01" );
					m_girlAnimator.playHeadAnimation( "Attack" );
					m_girlAnimator.changeHandTrailEnable( true );

					
					// Power 5 keeps mode 1, the cut-in path; any other power, including 0, waits
					// in mode 2.
					switch( m_chopPower )
					{
					//雄たけび＆フラシュフェードで暗転
					case 5:
						//必殺技･薙ぎ払い
						m_chopMode = 1;
						break;

					//震え上がらせる程度
					default:
						m_chopMode = 2;
						// Integer Range(1, 3) yields 1 or 2, so one of two cut sounds plays.
						SoundPlayer.instance.playSE( "Cut0" + UnityEngine.Random.Range( 1, 3 ) );
						SoundPlayer.instance.playSE( "Air_Cut" );
						break;
					}

					m_demoPush = false;
				}
				//お遊び必殺技
				else if ( m_demoFinisher )
				{
					m_chopMode = 1;
					m_chopGauge.stopThumb();
					// Power is forced to 5 so the later stages play the full cut and the value
					// popup.
					m_chopPower = 5;

					m_girlAnimator.playBodyAnimation( "Attack_01" );
					m_girlAnimator.playHeadAnimation( "Attack" );
					m_girlAnimator.changeHandTrailEnable( true );

					m_lifeBar.finisherBanish();
					m_lifeBar.FinisherMode = 2;

					//歓声セット
					m_finisherFlg = true;

					m_demoFinisher = false;
				}
				break;

			//必殺技
			case 1:
				m_slashCnt += Time.deltaTime;
				// 0.15 s pause before the cut-in freezes the animation and blacks out the screen.
				if ( m_slashCnt >= SLASH03_MAX )
				{
					m_slashCnt = 0f;
					m_chopMode = 3;

					m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
					m_girlAnimator.stopAnimation();
					m_blackObject.setActive( true );
				}
				break;


			//落下カウント－通常
			case 2:
				m_slashCnt += Time.deltaTime;
				if ( m_slashCnt >= SLASH01_MAX )
				{
					m_slashCnt = 0f;
					// After 0.3 s, a power of 0 goes to the miss stage and any other power shows
					// the slash line.
					switch( m_chopPower )
					{
					case 0:
						m_chopMode = 5;
						break;

					default:
						m_slashObject.SlashScale = new Vector3( 316f, 18f, 1f );
						m_slashObject.SlashPosition = new Vector3( 0f, 3f, 0f );
						m_slashObject.appSlash( false );
						m_chopMode = 4;
						break;
					}
				}
				break;

			//必殺技
			case 3:
				// m_slashCnt was zeroed on leaving mode 1, so this block runs on the first frame
				// here only.
				if ( m_slashCnt <= 0f )
				{
					m_girlAnimator.restartBodyAnimation();

					m_blackObject.setActive( false );
					SoundPlayer.instance.playSE( "Cut03" );
					SoundPlayer.instance.playSE( "Air_Cut" );
				}

				m_slashCnt += Time.deltaTime;
				if ( m_slashCnt >= SLASH02_MAX )
				{
					m_slashCnt = 0f;
					m_chopMode = 4;

					m_slashParticle.particleSystem.Play();
				}
				break;


			//通常攻撃再生
			case 4:
				ParticleSystem ptcl = m_milkParticle.particleSystem;
				// Particle count is 80 per power point. For example, power 2 gives 160 and power 5
				// gives 400.
				ptcl.maxParticles = m_chopPower * 80;
				ptcl.Play();

				m_bottleObject.cuttingBottle( m_chopPower );
				m_milkObject.appMilk( m_chopPower );
				
				if ( m_chopPower == 5 )
				{
					SoundPlayer.instance.playSE( "Critical_Cut" );
					appValue();
				}
				else
				{
					SoundPlayer.instance.playSE( "Ninja_Cut" );
				}

				appComboCount( new Vector3( 0f, 0f, 0f ) );

				m_chopMode = 6;
				break;


			//ミス
			case 5:
				m_slashCnt += Time.deltaTime;
				if ( m_slashCnt >= SLASH01_MAX )
				{
					m_slashCnt = 0f;
					// Drop height follows m_heightPoint. For example, 0.5 places the tub at y=120.
					fallTarai( new Vector3( -20f, 80f + 80f * m_heightPoint, 0f ), new Vector3( 0.8f, 0.8f, 1f ) );

					//ライフを減らす
					m_deadFlg = m_lifeBar.minusLife( 1 );

					//コンボ削除
					banishComboCount();

					m_chopMode = 6;
				}
				break;


			//ウェイト
			case 6:
				m_slashCnt += Time.deltaTime;
				if ( m_slashCnt >= WAIT_MAX )
				{
					// After 0.5 s, animations blend back to idle over 0.8 s.
					m_girlAnimator.changeBodyAnimation( "Attack_Idle", 0.8f );
					m_girlAnimator.changeHeadAnimation( "Idle", 0.8f );
					m_girlAnimator.changeHandTrailEnable( false );

					m_slashCnt = 0f;
					m_chopMode++;
				}
				break;


			//ゲージフェードアウト
			case 7:
				m_chopGauge.fadeoutChopGauge();

				//失敗じゃないとき
				if ( m_chopPower != 0 )
				{
					m_bottleObject.destroyBottle();
					m_bottleObject.appBottle();
					m_bottleObject.fallBottle();
				}

				m_chopMode++;
				break;

			case 8:
				m_slashCnt += Time.deltaTime;
				if ( m_slashCnt >= WAIT02_MAX )
				{
					m_slashCnt = 0f;
					m_chopMode++;
				}
				break;

			//ゲージ作り直しで元に戻る
			case 9:
				// Builds a new gauge, since the previous one was faded out in mode 7.
				appChopGauge();
				m_chopMode = 0;
				break;
			}
		}
	}


	/// <summary>
	/// Instantiates the gauge 400 units up under this object, with its target point shown and speed
	/// 15, and makes it the one the state machine reads.
	/// </summary>
	private void appChopGauge()
	{
		GameObject obj = Instantiate( Resources.Load( "ChopGauge_01" ) ) as GameObject;
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = new Vector3( 0f, 400f, 0f );
		obj.transform.localScale = Vector3.one;
		m_chopGauge = obj.GetComponent<ChopGauge>();
		m_chopGauge.setTargetPoint( true );
		m_chopGauge.setSpeed( 15 );
	}


	/// <summary>
	/// Creates one value popup 400 units left under m_valueParent. It is called only on a power-5
	/// cut.
	/// </summary>
	private void appValue()
	{
		GameObject obj = new GameObject( "Value" );
		obj.transform.parent = m_valueParent.transform;
		obj.transform.localPosition = new Vector3( -400f, 0f, 0f );
		obj.transform.localScale = Vector3.one;

		ChopValueObject cvObj = obj.AddComponent<ChopValueObject>();
		cvObj.m_sceneAtlas = m_gameAtlas;
		cvObj.appValue();
	}
}
