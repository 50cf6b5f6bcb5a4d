/*
 * Plays a scripted demo of the balloon game. Once started, a timer runs a fixed timeline of steps
 * that spawn balloons, move and tap an on-screen finger, trigger the finisher and finally call
 * backMenu. The steps write shared fields (balloon start and end X, angle, touch point, and the
 * push, hit and finisher flags), and the rest of Update consumes them in the same frame as if the
 * player had touched. A real touch calls backMenu at once. While the finisher flag is set, a
 * four-state switch runs the finisher over several frames.
 */
using UnityEngine;

public class BalloonDemo : GameMain {

	//風船解除システム
	const int BANISH_MAX = 3;

	/* オブジェクト */
	public UIAtlas		m_balloonAtlas;
	GameObject			m_balloonParent;	//風船生成元
	Camera				m_nguiCamera;
	GameObject			m_smokeParent;		//ケムリ生成元

	/* 時間 */
	float				m_appTime;
	
	/* 解除システム */
	int					m_banishCnt;

	public GameObject		m_taraiPanel;

	public GameObject		m_slashParticle;

	FingerObject			m_fingerObject;

	/* デモ用の変数 */
	const int DEMO_NUM = 30;
	/// <summary>
	/// One flag per timeline step, so each step fires only once; only steps 0 to 28 have actions.
	/// </summary>
	bool[]	m_demoSwitch;
	float m_demoCnt;
	bool m_demoPush;
	bool m_demoFinisher;
	Vector2	m_demoTouchPos;

	float m_demoSX;
	float m_demoEX;
	float m_demoAngle;
	bool	m_demoSuccessFlg;

	const float FINISHER_WAIT = 0.1f;

	/* フィニッシャー変数 */
	float m_fCnt;
	int m_fMode;

	/// <summary>
	/// Viewport X of the last demo touch (0 at the left, 1 at the right), used to place tarai drops
	/// and smoke.
	/// </summary>
	float m_taraiX	= 0.5f;

	public override void Start () {
		m_demoFlg = true;
		base.Start ();

		m_gameCountMax = DEMO_NUM;
		m_girlAnimator.playBodyAnimation("Attack_Idle");
		m_girlAnimator.playHeadAnimation("Idle");
		m_girlAnimator.changeBodyAnimationSpeed( 2.0f ,"Attack_01" );
		m_girlAnimator.changeBodyAnimationSpeed( 2.0f ,"Attack_02" );

		// The parent's camera converts demo touch points into the viewport X stored in m_taraiX.
		m_nguiCamera = gameObject.transform.parent.gameObject.GetComponent<Camera>();

		GameObject obj = new GameObject( "BalloonObject" );
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.Euler( Vector3.zero );
		obj.transform.localScale = Vector3.one;

		m_balloonParent = new GameObject( "BalloonParent" );
		m_balloonParent.transform.parent = obj.transform;
		m_balloonParent.transform.localPosition = Vector3.zero;
		m_balloonParent.transform.localRotation = Quaternion.Euler( Vector3.zero );
		m_balloonParent.transform.localScale = Vector3.one;

		m_taraiParent = new GameObject( "TaraiParent" );
		m_taraiParent.transform.parent = m_taraiPanel.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;

		m_smokeParent = new GameObject( "SmokeParent" );
		m_smokeParent.transform.parent = m_backPanel.transform;
		m_smokeParent.transform.localPosition = Vector3.zero;
		m_smokeParent.transform.localScale = Vector3.one;

		m_blackObject = obj.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;

		DemoObject demoObj = m_commonPanel.AddComponent<DemoObject>();
		demoObj.m_sceneAtlas = m_gameAtlas;
		demoObj.appDemoObject();

		m_fingerObject = m_commonPanel.AddComponent<FingerObject>();
		m_fingerObject.m_sceneAtlas = m_gameAtlas;


		m_bgmName = "Balloon_BGM";

		m_demoSwitch = new bool[DEMO_NUM];
		for( int ii = 0 ; ii < DEMO_NUM ; ii++ ){
			m_demoSwitch[ii] = false;
		}
		Destroy( m_targetObject.gameObject );

	}
	
	public override void Update () {
		if( MyNavigater.Instance.FadeFlg == false ){
			base.Update ();
		
			if( TouchInput.checkTouch() == true ){
				
				backMenu();
			}

			if( m_startFlg == true ){
				
				m_demoCnt += Time.deltaTime;
				
				// Each frame scans every unfired step. A step fires on the first frame m_demoCnt
				// reaches its time, and several steps can fire in the same frame.
				for( int ii = 0 ; ii < DEMO_NUM ; ii++ ){
					if( m_demoSwitch[ii] == false ){
						if( ii == 0 ){
							if( m_demoCnt >= 1.0f ){
								m_fingerObject.appFinger( new Vector3( 210f , 120.0f , 0 ) );
								m_demoSwitch[ii] = true;
							}
						}else if( ii >= 1 && ii <= 4 ){
							// Steps 1-4 spawn vertical balloons at 1.5, 1.9, 2.3 and 2.7 s; the X
							// formula gives 300, -300, 150 and -150.
							if( m_demoCnt >= 1.5f + ( ii - 1 ) * 0.4f ){
								m_demoSX = ii < 3 ? 300 - 600 * ( ii - 1 ) : 150 - 300 * ( ii - 3 );
								m_demoEX = ii < 3 ? 300 - 600 * ( ii - 1 ) : 150 - 300 * ( ii - 3 );
								m_demoAngle = 0f;
								createBalloon();
								m_demoSwitch[ii] = true;
							}
						}else if( ii >= 5 && ii <= 8 ){
							if( m_demoCnt >= 2.8f + ( ii - 5 ) * 0.4f ){
								// Steps 5-8 move the finger to those X values plus 40, between 2.8
								// and 4.0 s.
								m_fingerObject.moveFinger(new Vector3( ( ii < 7 ? 300 - 600 * ( ii - 5 ) : 150 - 300 * ( ii - 7 ) )+40, 0, 0 ));
								m_demoSwitch[ii] = true;
							}
						}else if( ii >= 9 && ii <= 12 ){
							if( m_demoCnt >= 3.0f + ( ii - 9 ) * 0.4f ){
								m_fingerObject.tapFinger();
								Vector3 fingerPos = m_fingerObject.FingerPosition;
								// The finger's layout position is centred on 0 in a 1136x640
								// layout. It becomes viewport coordinates (x 340 gives 0.799) and
								// then a screen point that stands in for a touch.
								fingerPos.x /= 1136f;
								fingerPos.y /= 640f;
								m_demoTouchPos = Camera.main.ViewportToScreenPoint( fingerPos + new Vector3( 0.5f,0.5f,0 ) );
								m_demoPush = true;
								// Taps from 3.0 to 4.2 s count as hits, so Update pops a balloon.
								m_demoSuccessFlg = true;
								m_demoSwitch[ii] = true;
							}
						}
						//大外し
						else if( ii >= 13 && ii <= 14){
							// Steps 13-14 send tilted balloons from 300 to -300 and from -100 to
							// 100, at 5.0 and 5.4 s.
							if( m_demoCnt >= 5.0f + ( ii -13) * 0.4f ){
								m_demoSX = ii == 13 ? 300 : -100;
								m_demoEX = ii == 13 ? -300 : 100;
								m_demoAngle = ii == 13 ? 10 : -10;
								createBalloon();
								m_demoSwitch[ii] = true;
							}
						}
						else if( ii == 15){
							if( m_demoCnt >= 6.0f ){
								m_demoSX = 0;
								m_demoEX = 0;
								m_demoAngle = 0f;
								createBalloon();
								m_demoSwitch[ii] = true;
							}
						}
						else if( ii >= 16 && ii <= 17 ){
							if( m_demoCnt >= 6.3f + ( ii - 16 ) * 0.4f ){
								// Moves the finger to 340 and then -260, at 6.3 and 6.7 s.
								m_fingerObject.moveFinger(new Vector3( ( 300 - (ii - 16) * 600 )+40, 0, 0 ));
								m_demoSwitch[ii] = true;
							}
						}
						else if( ii >= 18 && ii <= 19 ){
							if( m_demoCnt >= 6.5f + ( ii - 18 ) * 0.4f ){
								m_fingerObject.tapFinger();
								Vector3 fingerPos = m_fingerObject.FingerPosition;
								fingerPos.x /= 1136f;
								fingerPos.y /= 640f;
								m_demoTouchPos = Camera.main.ViewportToScreenPoint( fingerPos + new Vector3( 0.5f,0.5f,0 ) );
								m_demoPush = true;
								// These two taps count as misses, so Update drops a tarai instead
								// of popping a balloon.
								m_demoSuccessFlg = false;
								m_demoSwitch[ii] = true;
							}
						}
						//フィニッシャーデモ
						else if( ii == 20 ){
							if( m_demoCnt >= 10.5f ){
								m_lifeBar.finisherActive();
								m_demoSwitch[ii] = true;
							}

						}else if( ii == 21 ){
							if( m_demoCnt >= 11.5f ){
								m_fingerObject.moveFinger( new Vector3( -148f, -290f, 0.0f ));
								m_demoSwitch[ii] = true;
							}

						}else if( ii == 22 ){
							if( m_demoCnt >= 12.3f ){
								m_fingerObject.tapFinger();
								m_demoSwitch[ii] = true;
							}
						}else if( ii == 23 ){
							if( m_demoCnt >= 12.35f ){
								m_demoFinisher = true;
								m_demoSwitch[ii] = true;
							}
						}
						else if( ii >= 24 && ii <= 27 ){
							// Steps 24-27 map to sequence 1-4 and repeat the opening X values
							// between 10.0 and 11.2 s, overlapping the finisher activation at 10.5
							// s.
							int sequence = ii - 23;
							if( m_demoCnt >= 10.0f + ( sequence - 1 ) * 0.4f ){
								m_demoSX = sequence < 3 ? 300 - 600 * ( sequence - 1 ) : 150 - 300 * ( sequence - 3 );
								m_demoEX = sequence < 3 ? 300 - 600 * ( sequence - 1 ) : 150 - 300 * ( sequence - 3 );

								m_demoAngle = 0f;
								
								createBalloon();
								m_demoSwitch[ii] = true;
							}
						}
						else if( ii == 28 ){
							if( m_demoCnt >= 15.0f ){
								backMenu();
								m_demoSwitch[ii] = true;
							}
						}
					}
				}
			

				// Balloons only move, and input is only handled, while no finisher is running.
				if( m_finisherFlg == false ){
					foreach(BalloonObject obj in m_balloonParent.GetComponentsInChildren<BalloonObject>()){
						obj.moveBalloon(36);	//風船が垂直に上がるためのガイド
						
					}

					if( m_banishCnt >= BANISH_MAX ){
						taraiFallFunction( );
						
					}


					if( m_demoPush == true ){
						
						Vector3 touchPos = m_demoTouchPos;
						
						Vector3 girlPos = m_girlObject.transform.localPosition;
						// ScreenToWorldPoint needs a depth from the camera, taken here as the Z
						// gap between the girl and the main camera. Y is then forced back to her
						// own value, so she only shifts sideways.
						float z = girlPos.z - Camera.main.transform.localPosition.z;
						Vector3 girlScreenPos	= touchPos;
						girlScreenPos.z			= z;
						Vector3 pos = Camera.main.ScreenToWorldPoint( girlScreenPos );
						pos.y = girlPos.y;
						attackMove( pos );
						
						// Converting the screen point to an NGUI world point and then to a
						// viewport point gives m_taraiX. It is set only after attackMove runs, so
						// attackMove's smoke uses the previous touch's X.
						Vector2 posAfterConvert = m_nguiCamera.ScreenToWorldPoint( touchPos );
						Vector2 viewportPos = m_nguiCamera.WorldToViewportPoint( posAfterConvert );
						m_taraiX = viewportPos.x;
						
						// Takes whichever Collider2D is found first under the balloon parent. A
						// hit pops that balloon, while a miss or an empty sky drops a tarai.
						Collider2D collObj = m_balloonParent.GetComponentInChildren<Collider2D>();
						if( collObj != null && m_demoSuccessFlg ){
							destroyBalloon( collObj.gameObject, false, true );
							attackAnimation(true);
							Singleton<SoundPlayer>.instance.playSE("Air_Cut");
						}else{
							attackAnimation(true);
							Singleton<SoundPlayer>.instance.playSE("Air_Cut");
							taraiFallFunction();
						}
					}
					else if( m_demoFinisher == true ){
						m_girlAnimator.playBodyAnimation("Attack_01");
						m_girlAnimator.playHeadAnimation("Attack");
						m_girlAnimator.changeHandTrailEnable(true);
						m_lifeBar.finisherBanish();
						m_lifeBar.FinisherMode = 2;
						m_finisherFlg = true;
						
					}

					// Demo inputs are cleared every frame, so each tap acts only once.
					m_demoPush = false;
					m_demoFinisher = false;
					m_demoSuccessFlg = false;

				}else
				{
					// State 0 waits FINISHER_WAIT, then starts the chop camera, freezes the body
					// and shows the black overlay. State 1 resumes the animation and plays the cut
					// sounds. State 2 waits again and fires the slash particles. State 3 pops
					// every balloon whose DeadFlg is false, with only the first playing its sound,
					// and then ends the finisher.
					switch( m_fMode ){
					case 0:
						m_fCnt += Time.deltaTime;
						if( m_fCnt >= FINISHER_WAIT ){
							m_fCnt = 0.0f;
							m_fMode = 1;
							m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
							m_girlAnimator.stopBodyAnimation();
							m_blackObject.setActive( true );

						}
						break;
					case 1:
						m_girlAnimator.restartBodyAnimation();
						m_blackObject.setActive( false );
						Singleton<SoundPlayer>.instance.playVoice( "Cut03" );
						Singleton<SoundPlayer>.instance.playSE("Air_Cut");
						m_fMode = 2;
						break;
					case 2:
						m_fCnt += Time.deltaTime;
						if( m_fCnt >= FINISHER_WAIT ){
							m_slashParticle.particleSystem.Play();
							m_fCnt = 0.0f;
							m_fMode = 3;
						}
						break;
					case 3:
						bool seFlg = true;
						foreach(BalloonObject obj in m_balloonParent.GetComponentsInChildren<BalloonObject>()){
							if( obj.DeadFlg == false ){
								destroyBalloon( obj.transform.FindChild( "Balloon" ).gameObject, true, seFlg );
								seFlg = false;
							}
						}
						m_fMode = 0;
						m_finisherFlg	= false;
						Singleton<SoundPlayer>.instance.playSE("Critical_Cut");
						m_lifeBar.resetFinisherLevel();
						break;
					}
				}
			}

			checkIdleAnimation();
		}
	}

	void attackMove( Vector3 toPos ){
		
		Vector3 girlPos = m_girlObject.transform.localPosition;
		
		m_girlObject.transform.localPosition = toPos;
		m_finisherCamera.transform.localPosition = toPos;

		// Only a jump of 3 or more world units on X leaves a smoke puff and plays the warp sound.
		if( Mathf.Abs( girlPos.x - toPos.x )  >= 3 ){
			GameObject obj = new GameObject( "Smoke" );
			obj.transform.parent = m_smokeParent.transform;
			// Viewport X maps onto the 1136-wide layout centred on 0: 0.5 gives 0 and 0.8 gives
			// 340.8.
			obj.transform.localPosition = new Vector3( m_taraiX * 1136 - 568,-120,0 );
			obj.transform.localScale = Vector3.one;
			
			BSmokeObject smoke = obj.AddComponent<BSmokeObject>();
			smoke.m_sceneAtlas = m_gameAtlas;
			smoke.appSmoke();
			Singleton<SoundPlayer>.instance.playSE("Warp");
		}
	}

	//風船生成
	void createBalloon() {
		GameObject obj = new GameObject( "Balloon" );
		obj.transform.parent = m_balloonParent.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.Euler( Vector3.zero );
		obj.transform.localScale = Vector3.one;
		BalloonObject balloon = obj.AddComponent<BalloonObject>();
		balloon.m_sceneAtlas = m_balloonAtlas;
		// Integer Random.Range excludes the maximum, so colour types run from 0 to 3.
		int colorType = Random.Range( 0, 4 );
		balloon.appBalloonDemo( colorType, m_demoSX, m_demoEX, m_demoAngle, this );
	}

	//風船割る
	void destroyBalloon(GameObject destroyObj, bool finisher, bool seFlg) {
		Vector3 pos = destroyObj.transform.localPosition;
		// destroyObj is the balloon's collider child; its parent carries the BalloonObject.
		GameObject parent = destroyObj.transform.parent.gameObject;
		BalloonObject balloonObj = parent.GetComponent<BalloonObject>();
		balloonObj.swellBalloon(seFlg);


		appComboCount( pos );
	}	

	//たらい落下
	void taraiFallFunction( ) {
		// The tarai appears at the touch X, at a height of 90 + 120 × m_heightPoint. Each drop
		// takes one life, stores minusLife's result in m_deadFlg, and resets the banish count and
		// the combo.
		Vector3 pos = new Vector3( 0, 90 + 120 * m_heightPoint, 0);
		pos.x = m_taraiX * 1136 - 568;
		fallTarai( pos , new Vector3( 1.5f, 1.5f, 1f ) );
		m_deadFlg = m_lifeBar.minusLife( 1 );

		m_banishCnt = 0;
		banishComboCount();


	}

	public void appBanish() {
		m_banishCnt ++;
	}

}
