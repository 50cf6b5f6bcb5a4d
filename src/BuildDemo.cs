/*
 * Runs a self-playing demo of the building-smash minigame on top of GameMain. Start builds the
 * scene: a stack of buildings, plates, dust, smoke, a black overlay, a disabled ping-pong shake
 * tween and a guide finger. Each frame, Update fires a fixed timeline of scripted steps keyed on
 * elapsed time. Those steps only move the finger or set m_demoSwipe and m_demoFinisher, which
 * stand in for player input. The m_buildMode state machine then consumes those values: a timed
 * attack window, the miss branch, and a multi-stage finisher that returns to mode 8 and then 0.
 * The camera pull-back and recovery run on every frame.
 */
using UnityEngine;

public class BuildDemo : GameMain
{
	private const int DEMO_NUM = 30;
	private const int MINUS_LIFE = 1;
	private const int FINISHER_CNT = 5;
	private const int LVUP_COUNT = 20;
	private const float FINISHER_WAIT = 0.05f;
	private const float FINISHER02_WAIT = 0.1f;
	private const int APP_BASIC = 50;
	private const int APP_DIFF = 10;
	private const float QUAKE_SCALE = 3.0f;
	private const float HIT_DIFF = 5f;
	private const float SLASH_DIFF = 17.5f;
	public UIAtlas m_buildAtlas;

	/// <summary>
	/// Slash particle tints chosen by finisher level; appParticle reads entry level-1, so it
	/// expects a level from 1 to 3 when nonzero.
	/// </summary>
	private Color[] FINISHER_COLOR = new Color[3] {
		new Color( 68f/255f, 255f/255f,  68f/255f ),
		new Color(255f/255f, 255f/255f,  68f/255f ),
		new Color(255f/255f,  68f/255f,  68f/255f )
	};

	private LoopBuildObject m_buildObject;
	private GameObject m_ptclParent;
	private GameObject m_slashParent;
	private DustObject m_dustObject;
	private BuildCursorObject m_bCursorObject;
	private Vector3 m_defaultPosition;
	private Camera m_nguiCamera;
	private SmokeObject m_smokeObject;
	private BuildPlate m_buildPlate;
	private BuildTimeSlider m_bTimeSlider;
	private TweenPosition m_twpQuake;
	private FingerObject m_fingerObject;

	//Hit時のパーティクル位置
	private Vector3 HIT_POS = new Vector3( 7.5f,  5f, 5f );
	//スラッシュパーティクル(アイコン)の位置
	private Vector3 SLASH_POS = new Vector3( 30f, -8.5f, 110f );

	/// <summary>
	/// Timing and mode state shared across frames by Update, the state machine and the helpers
	/// below.
	/// </summary>
	private float m_fallCnt = 0f;
	private int m_touchCnt = 0;
	private int m_crackCnt = 0;
	private int m_touchNo = -1;

	private int m_buildStories = 0;
	private int m_buildMode = 0;
	private int m_demoSwipe = -1;
	private float m_fCnt = 0f;
	private int m_fMode = 0;
	private int m_finisherLevel = 0;

	private int m_appLv = 0;
	/// <summary>
	/// Current back-panel scale used as a zoom amount; zoomOutCamera shrinks it toward 1.1 and
	/// zoomUpCamera grows it back to 1.3.
	/// </summary>
	private float m_cameraDistance = 0f;
	/// <summary>
	/// Seconds left before zoomUpCamera may start undoing a pull-back.
	/// </summary>
	private float m_camBackCnt = 0f;

	/// <summary>
	/// m_buildTime is a 0-to-1 fraction of the attack window, not seconds; m_buildTimeMax is the
	/// window length in seconds.
	/// </summary>
	private float m_buildTimeMax = 0f;
	private float m_buildTime = 0;


	private float m_demoCnt = 0f;
	/// <summary>
	/// One flag per timeline step, set once the step fires so it never repeats.
	/// </summary>
	private bool[] m_demoSwitch;
	private bool m_demoFinisher = false;
	/// <summary>
	/// Camera rest position, restored at the top of every Update.
	/// </summary>
	private Vector3 m_demoGyroPos = Vector3.zero;


	public override void Start()
	{
		// Set before base.Start so the base initialisation already runs in demo mode.
		m_demoFlg = true;
		base.Start();		//ベース親用静的初期化

		m_girlAnimator.playBodyAnimation( "Attack_Idle" );
		m_girlAnimator.playHeadAnimation( "Idle" );
		m_girlAnimator.changeBodyAnimationSpeed( 1.0f );
		m_girlAnimator.changeBodyAnimationSpeed( 3.0f, "Attack_01" );
		m_girlAnimator.changeBodyAnimationSpeed( 3.0f, "Attack_02" );

		m_nguiCamera = gameObject.transform.parent.gameObject.GetComponent<Camera>();

		//カメラ引き専用の変数
		m_cameraDistance = m_backPanel.transform.localScale.x;

		m_ptclParent = new GameObject( "ParticleParent" );
		m_slashParent = new GameObject( "SlashParent" );
		m_slashParent.transform.localPosition = new Vector3( -3.5f, 4f, 0f);

		//Buildシーン以下のオブジェクトを一つの親に入れる
		GameObject buildAllParent = new GameObject( "BuildAllParent" );
		buildAllParent.transform.parent = gameObject.transform;
		buildAllParent.transform.localPosition = Vector3.zero;
		buildAllParent.transform.localScale = Vector3.one;

		m_taraiParent = new GameObject( "TaraiParent" );
		m_taraiParent.transform.parent = buildAllParent.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;


		int appNum = APP_DIFF;

		//攻撃可能な間隔時間
		m_buildTimeMax = 5f ;

		/***ビルオブジェクトの召喚***/
		m_buildObject = m_backPanel.AddComponent<LoopBuildObject>();
		m_buildObject.m_sceneAtlas = m_buildAtlas;
		// Creates APP_DIFF (10) buildings up front, so the demo starts with a full stack on
		// screen.
		m_buildObject.initBuilding( appNum, true );

		for ( int i = 0 ; i < appNum ; i++ )
			m_buildObject.appOneBuilding();


		/***ビルプレートの召喚***/
		m_buildPlate = m_backPanel.AddComponent<BuildPlate>();
		m_buildPlate.m_sceneAtlas = m_buildAtlas;

		/***土煙の召喚***/
		m_dustObject = m_backPanel.AddComponent<DustObject>();
		m_dustObject.m_sceneAtlas = m_buildAtlas;
		m_dustObject.appDustObject();

		//Chopシーンから煙オブジェクトをコピー
		m_smokeObject = buildAllParent.AddComponent<SmokeObject>();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;

		m_blackObject = buildAllParent.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;

		//揺れ用に右にオブジェクト群を寄る
		m_backPanel.transform.localPosition = new Vector3( 3f, 0f, 0f );

		m_twpQuake = TweenPosition.Begin( m_backPanel, FINISHER02_WAIT, new Vector3( -3f, 0f, 0f ) );
		m_twpQuake.style = UITweener.Style.PingPong;
		m_twpQuake.enabled = false;
		m_backPanel.transform.localPosition = new Vector3( 0, 0f, 0f );

		//元座標を保存しておく
		m_defaultPosition = Vector3.zero;

		//お遊び用共通オブジェクトの召喚
		DemoObject demoObject = m_commonPanel.AddComponent<DemoObject>();
		demoObject.m_sceneAtlas = m_gameAtlas;
		demoObject.appDemoObject();

		m_fingerObject = m_commonPanel.AddComponent<FingerObject>();
		m_fingerObject.m_sceneAtlas = m_gameAtlas;

		m_bgmName = "Build_BGM";

		m_cameraCnt = 1f;

		m_demoSwitch = new bool[DEMO_NUM];
		for ( int i = 0 ; i < DEMO_NUM ; i++ )
			m_demoSwitch[i] = false;

		// Must run after base.Start has placed the main camera, because Update resets the camera
		// to this value every frame.
		m_demoGyroPos = m_mainCamera.transform.localPosition;

		Destroy( m_targetObject.gameObject );
	}


	public override void Update()
	{
		// Resetting first means the Z offsets that the zoom helpers add later in the frame do not
		// pile up across frames.
		m_mainCamera.transform.localPosition = m_demoGyroPos;

		//お遊びの切替時はここで処理停止
		if ( MyNavigater.Instance.FadeFlg ) return;

		base.Update();

		//最初建物を置いておく
		if ( m_startCallFlg )
		{
			m_buildPlate.appPlate( true );
			m_startCallFlg = false;
		}

		//お遊び後、画面タッチでシーン戻る
		if ( TouchInput.checkTouch() ) backMenu();

		//スタート後の動作処理
		if ( m_startFlg )
		{
			m_demoCnt += Time.deltaTime;


			// Each step fires once, on the first frame its time threshold is passed. Within one
			// frame the steps are checked in index order, not time order.
			for ( int i = 0 ; i < DEMO_NUM ; i++ )
			{
				if ( m_demoSwitch[i] ) continue;

				switch ( i )
				{
				//指召喚
				case 0:
					if ( m_demoCnt >= 1.0f )
					{
						m_fingerObject.appFinger( Vector3.zero );
						m_demoSwitch[i] = true;
					}
					break;

				//指動き
				case 1:
				case 2:
				case 3:
					// Thresholds 2.0, 2.6 and 3.2 seconds for steps 1 to 3.
					if ( m_demoCnt >= 2.0f + (i-1) * 0.6f )
					{
						m_fingerObject.swipeFinger( m_buildPlate.NextAngle );
						m_demoSwitch[i] = true;
					}
					break;

				//攻撃セット
				case 4:
				case 5:
				case 6:
					// The attack lands 0.1 s after each matching finger swipe (2.1, 2.7 and 3.3
					// s), using the plate's expected direction.
					if ( m_demoCnt >= 2.1f + (i-4)*0.6f )
					{
						m_demoSwipe = m_buildPlate.NextAngle;
						m_demoSwitch[i] = true;
					}
					break;

				case 7:
				case 8:
				case 9:
					if ( m_demoCnt >= 2.5f + (i-7)*0.6f )
					{
						m_fingerObject.appFinger( Vector3.zero );
						m_demoSwitch[i] = true;
					}
					break;

				//指
				case 10:
					if ( m_demoCnt >= 6f )
					{
						// Adds 4 and wraps at 8 to get the opposite direction. For example,
						// NextAngle 5 gives 9, which wraps to 1.
						int swipeAngle = m_buildPlate.NextAngle + 4;
						if ( swipeAngle >= 8 ) swipeAngle -= 8;

						m_fingerObject.swipeFinger( swipeAngle );
						m_demoSwitch[i] = true;
					}
					break;

				//攻撃セット
				case 11:
					if ( m_demoCnt >= 6.1f )
					{
						// Attacks in the same opposite direction the finger just showed.
						m_demoSwipe = m_buildPlate.NextAngle + 4;
						if ( m_demoSwipe >= 8 ) m_demoSwipe -= 8;

						m_demoSwitch[i] = true;
					}
					break;

				//指セット
				case 12:
					if ( m_demoCnt >= 9f )
					{
						m_fingerObject.appFinger( Vector3.zero );
						m_demoSwitch[i] = true;

						//ライフバーセット
						m_lifeBar.finisherActive();
					}
					break;

				case 13:
					if ( m_demoCnt >= 10f )
					{
						m_fingerObject.moveFinger( new Vector2( -148f, -290f ) );
						m_demoSwitch[i] = true;
					}
					break;

				case 14:
					if ( m_demoCnt >= 10.8f )
					{
						m_fingerObject.tapFinger();
						m_demoSwitch[i] = true;
					}
					break;

				//攻撃セット
				case 15:
					if ( m_demoCnt >= 10.85f )
					{
						m_demoFinisher = true;
						m_demoSwitch[i] = true;
					}
					break;

				//バック処理
				case 16:
					if ( m_demoCnt >= 14f )
					{
						backMenu();
						m_demoSwitch[i] = true;
					}
					break;
				}
			}


			switch( m_buildMode )
			{
			//タイマークリア
			case 0:
				//建築ゲージ
				appTimeSlider();

				m_buildMode = 1;
				break;


			//ビルタッチ待機
			case 1:
				// Dividing by m_buildTimeMax turns seconds into a fraction. With 5 s the fraction
				// reaches 0.5 after 2.5 s, which starts the shake, and 1.0 after 5 s, which times
				// out.
				m_buildTime += Time.deltaTime * ( 1 / m_buildTimeMax );
				m_bTimeSlider.updateGauge( 1f - m_buildTime );

				if ( m_buildTime >= 0.5f && !m_twpQuake.enabled )
				{
					m_twpQuake.enabled = true;
					// Reset restarts the ping-pong from its first end each time the shake is
					// enabled.
					m_twpQuake.Reset();
				}

				//お遊び攻撃セット
				if ( m_demoSwipe != -1 )
				{
					//攻撃モーション
					attackAnimation( true );

					//攻撃セット
					int plateNo = m_buildPlate.attackPlate(m_demoSwipe);
					// The attack registered. When plateNo is nonzero the mode stays at 1, so
					// further swipes can hit the remaining plates within the same window.
					if ( plateNo != -1 )
					{
						//ヒビ
						m_buildObject.appCrack();

						//パーティクル
						appParticle( plateNo );

						//カメラ引き
						zoomOutCamera();

						//打撃音
						SoundPlayer.instance.playSE( "Build02" );

						// Plate 0 ends the building: it drops one building, adds combo, and moves
						// to the reset stage.
						if ( plateNo == 0 )
						{
							bool endFlg = m_buildObject.goDownBuilding( false );
							appComboCount( Vector3.zero );
							SoundPlayer.instance.playSE("Quake");

							if ( m_levelFlg ) m_lvCount++;

							//建物が読み込み待機中でないとき
							if ( !endFlg )
							{
								//消滅マンションのプレート削除
								m_buildPlate.appPlate( false );
							}

							m_buildMode = 8;
						}
					}
					else 
					{
						// A returned -1 means the swipe did not register, which is handled as a
						// miss.
						m_buildMode = 2;
					}

					m_demoSwipe = -1;
				}
				//時間切れ
				else if ( m_buildTime >= 1f )
				{
					m_buildMode = 2;
				}


				/***必殺技***/
				if ( m_lifeBar.FinisherMode == 1 && m_demoFinisher )
				{
					// Captured before finisherBanish so the level survives for the later finisher
					// stages and appParticle's tint.
					m_finisherLevel = m_lifeBar.FinisherLevel;

					m_girlAnimator.playBodyAnimation( "Attack_01" );
					m_girlAnimator.playHeadAnimation( "Attack" );

					m_girlAnimator.changeHandTrailEnable( true );

					m_lifeBar.finisherBanish();
					m_lifeBar.FinisherMode = 2;

					m_finisherFlg = true;
					resetGainCount();

					m_buildMode = 3;

					m_demoFinisher = false;
				}
				break;


			//攻撃が外れて消滅
			case 2:
				//タライ落下
				taraiFallFunction();

				//画面内にビルがあるとき、何かしらの処理を行う
				if ( m_buildObject.BuildNum > 3 )
				{
					//上のビルを下に落とす
					m_buildObject.goDownBuilding( true );	//即消滅
				}
				else
				{
					//ヒビ戻し
					m_buildObject.backCrack();
				}

				//プレート消す
				m_buildPlate.destroyAll();
				// Clears the current plates and places a fresh set for the next attempt.
				m_buildPlate.appPlate( false );

				m_buildMode = 8;
				break;


			/***必殺技発動***/

			//カットイン時間
			case 3:
				// m_fCnt is shared by stages 3, 5 and 6, and each stage zeroes it when it
				// finishes.
				m_fCnt += Time.deltaTime;
				if ( m_fCnt >= FINISHER_WAIT )
				{
					m_fCnt = 0f;

					m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
					m_girlAnimator.stopAnimation();

					m_blackObject.setActive( true );
					m_buildMode++;
				}
				break;

			//カットイン復帰
			case 4:
				m_girlAnimator.restartAnimation();

				m_blackObject.setActive( false );
				SoundPlayer.instance.playVoice( "Cut03" );
				SoundPlayer.instance.playSE( "Air_Cut" );
				m_buildMode++;
				break;


			//消滅カウント前ウェイト
			case 5:
				m_fCnt += Time.deltaTime;
				if ( m_fCnt >= FINISHER_WAIT )
				{
					m_fCnt = 0f;

					//プレートを全て消滅させる
					int breakNum = m_buildPlate.destroyAll();
					// One hit and slash effect per destroyed plate, spread sideways by index.
					for ( int i = 0 ; i < breakNum ; i++ )
						appParticle( i );

					m_buildMode++;
				}
				break;


			//カメラ揺さぶる
			case 6:
				m_fCnt += Time.deltaTime;
				if ( m_fCnt >= FINISHER02_WAIT )
				{
					m_fCnt = 0f;
					m_buildMode++;
				}
				break;


			//ボーナススコア
			case 7:
				// The bonus scales with the captured level. For example, level 3 adds three combo
				// counts and tries to drop up to three buildings.
				for ( int i = 0 ; i < m_finisherLevel ; i++ )
					appComboCount( Vector3.zero );


				//建物をすべて落とす
				bool endFlg2 = false;
				for ( int i = 0 ; i < m_finisherLevel ; i++ )
				{
					endFlg2 = m_buildObject.goDownBuilding( false );
					// Stops early once goDownBuilding reports a pending building, and no plate is
					// placed in that case.
					if ( endFlg2 ) break;
				}

				//落下中のビルがないとき
				if ( !endFlg2 )
				{
					//消滅マンションのプレート削除
					m_buildPlate.appPlate( false );
				}


				m_finisherFlg = false;
				m_finisherLevel = 0;

				SoundPlayer.instance.playSE( "Build02" );

				m_lifeBar.resetFinisherLevel();
				resetGainCount();
				m_buildMode++;
				break;


			//建物タッチ情報リセット
			case 8:
				// Fades this window's slider. State 0 then instantiates a new one.
				m_bTimeSlider.fadeOutSlider();

				m_buildMode = 0;
				m_buildTime = 0f;
				// Disabling the tween can leave the panel mid-swing, so its position is snapped
				// back to zero.
				m_twpQuake.enabled = false;
				m_backPanel.transform.localPosition = Vector3.zero;
				break;
			}


			//おわり
			if ( m_endFlg || m_deadFlg )
			{
				m_startFlg = false;
				endCall();
			}


			//ライフ増殖
			gainLife( FINISHER_CNT, MINUS_LIFE, new Vector3( -1.6f, 5.2f, -7f ) );
		}


		//状況によって待機ループを切り替え
		if ( !m_deadFlg ) checkIdleAnimation();

		//カメラ戻す
		zoomUpCamera();
	}


	//func//


	//画面揺れ関係//

	//画面揺さぶり発生
	private void appHitQueke()
	{
		// Pushes the build object 12 units right; backPositionQueke restores it to
		// m_defaultPosition, which is zero.
		m_buildObject.transform.localPosition = new Vector3( 12f, 0f, 0f );
	}

	//画面揺さぶり終了
	private void backPositionQueke()
	{
		m_buildObject.transform.localPosition = m_defaultPosition;
	}


	//必殺技関係//

	//パーティクルを召還
	private void appParticle( int no )
	{
		GameObject ptcl = Instantiate( Resources.Load( "Effect/Eff_Hit_5" ) ) as GameObject;
		ptcl.transform.parent		= m_ptclParent.transform;
		// Each index moves the burst 5 units left. For example, no=0 gives (7.5, 5, 5) and no=2
		// gives (-2.5, 5, 5).
		ptcl.transform.localPosition	= HIT_POS - new Vector3( HIT_DIFF*no, 0f, 0f );

		// Integer Random.Range excludes its upper bound, so the yaw is 0 to 358 degrees.
		ptcl.transform.localRotation	= Quaternion.Euler( 0f, UnityEngine.Random.Range( 0, 359 ), 0f );
		Destroy( ptcl, ptcl.GetComponentInChildren<ParticleSystem>().duration );


		GameObject slash = Instantiate( Resources.Load( "Effect/SlashParticle" ) ) as GameObject;

		// At level 0 the slash keeps the prefab's own colour.
		if ( m_finisherLevel != 0 )
		{
			slash.particleSystem.startColor = FINISHER_COLOR[ m_finisherLevel - 1 ];
		}
		slash.transform.parent = m_slashParent.transform;
		slash.transform.localPosition = Vector3.zero;

		//大元の座標をスラッシュの生成要素に加算
		Vector3 start	= m_ptclParent.transform.localPosition;
		// Each index moves the target 17.5 units left. For example, no=1 aims at (12.5, -8.5, 110)
		// from the particle parent's position, which nothing here moves from the origin.
		Vector3 end		= (SLASH_POS - new Vector3( SLASH_DIFF*no, 0f, 0f ));
		Vector3 toward		= end - start;
		Quaternion lookRot	= Quaternion.LookRotation( toward );
		// Slerp with t=1 returns lookRot exactly, so this simply faces the slash toward the
		// target.
		slash.transform.rotation = Quaternion.Slerp( slash.transform.rotation, lookRot, 1f );

		Destroy( slash, slash.GetComponentInChildren<ParticleSystem>().duration );
	}


	//カメラ動作関係//

	//カメラを引く。薄くなる。
	private void zoomOutCamera()
	{
		// Shrinks 2.5 units per second of frame time per hit, floored at 1.1.
		m_cameraDistance -= Time.deltaTime * 2.5f;
		if ( m_cameraDistance < 1.1f )
			m_cameraDistance = 1.1f;

		m_backPanel.transform.localScale = new Vector3( m_cameraDistance, m_cameraDistance, 1.0f );

		//画面を見渡せるようにまわりをZ方向にずらす
		m_mainCamera.transform.localPosition += new Vector3( 0f, 0f, (m_cameraDistance-1.3f)*8f );

		// Holds the zoom-out for 0.2 s before zoomUpCamera starts recovering.
		m_camBackCnt = 0.2f;
	}


	//カメラを戻す。濃くなる。
	private void zoomUpCamera()
	{
		m_camBackCnt -= Time.deltaTime;
		if ( m_camBackCnt <= 0f )
		{
			m_camBackCnt = 0f;

			// After the hold, the scale grows 1 unit per second, capped at 1.3.
			m_cameraDistance += Time.deltaTime;
			if ( m_cameraDistance > 1.3f )
				m_cameraDistance = 1.3f;

			m_backPanel.transform.localScale = new Vector3( m_cameraDistance, m_cameraDistance, 1.0f );
		}

		//画面を見渡せるようにまわりをZ方向にずらす
		m_mainCamera.transform.localPosition += new Vector3( 0f, 0f, (m_cameraDistance-1.3f)*8f );
	}

	
	//攻撃失敗時の処理
	private void taraiFallFunction()
	{
		//タライを落とす
		fallTarai( new Vector3( -280f, -60f + 160f * m_heightPoint, 0f ), new Vector3( 1.5f, 1.5f, 1f ) );

		//ライフ減算
		m_deadFlg = m_lifeBar.minusLife( MINUS_LIFE );
		if ( m_deadFlg ) deadAnimation( Vector3.zero, false );


		banishComboCount();
		// Losing life down to exactly 3 clears the finisher mode.
		if ( m_lifeBar.LifePoint == 3 )
		{
			m_lifeBar.FinisherMode = 0;
		}
	}


	//演出系//

	//タイムスライダー召喚
	private void appTimeSlider()
	{
		// Each attack window gets a fresh slider under the common panel; state 8 fades the
		// previous one.
		GameObject obj = Instantiate( Resources.Load( "BuildTimeSlider" ) ) as GameObject;
		obj.transform.parent = m_commonPanel.transform;
		obj.transform.localPosition = new Vector3( -180f, 480f, 0f );
		obj.transform.localScale = Vector3.one;
		
		m_bTimeSlider = obj.GetComponent<BuildTimeSlider>();
		m_bTimeSlider.appTimeSlider();
	}
}
