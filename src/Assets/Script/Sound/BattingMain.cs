/*
 * Runs a batting minigame as a per-frame state machine in m_battingMode. The pitcher winds up and
 * a physics ball is launched toward the camera. The pitch ends when the ball hits the home-run
 * wall, hits the strike wall, times out, or a finisher completes, and there is a short pause
 * before the next pitch. A tap that hits no collider swings the bat, and a swing while the ball is
 * in the aura window picks a hit power that the swing block applies as force shortly afterwards. A
 * tap on the finisher collider while it is charged hands control to a separate m_fMode sequence
 * that flies a laser effect to the home-run wall and scores by finisher level.
 */
using UnityEngine;

public class BattingMain : GameMain
{
	/// <summary>
	/// Life taken per strike-wall hit; the same amount is passed to gainLife together with
	/// FINISHER_CNT.
	/// </summary>
	private const int MINUS_LIFE = 1;

	private const int FINISHER_CNT = 5;
	private const int LVUP_COUNT   = 5;

	private const float FINISHER_WAIT = 0.10f;
	private const float FINISHER02_WAIT = 0.15f;

	private const float SPD_BASIC = 0.0f;
	/// <summary>
	/// In level mode m_spdLv becomes m_level * SPD_DIFF, so level 4 gives 0.1.
	/// </summary>
	private const float SPD_DIFF  = 0.025f;


	//ボールの判定位置
	private float[] BALL_JUDG = {-0.4f, -1.9f, -3.2f, -4.6f};


	
	//ボールの判定->到着までの時間
	private float[] BALL_TIME_JUDG = new float[4];


	public UIAtlas m_battingAtlas = null;


	private PitcherObject     m_pitcherObject   = null;
	private HitLineObject     m_hitLineObject   = null;
	private GameObject        m_ballObject      = null;
	private GameObject        m_ptclParent      = null;
	private GameObject        m_battingStage    = null;
	private HomeRunObject     m_homerunObject   = null;
	private SmokeObject       m_smokeObject     = null;
	private WallCollider      m_strWall         = null;
	private WallCollider      m_hrWall          = null;

	/// <summary>
	/// Pitch state: 0 starts the pitcher animation, 1 waits 0.8 s and throws, 2 tracks the ball in
	/// flight, and 3 waits 0.5 s before returning to 0. m_battingCnt is the shared timer for modes
	/// 1 to 3 and is reset on every transition.
	/// </summary>
	private int     m_battingMode = 0;
	private float   m_battingCnt  = 0.0f;

	private bool    m_swingFlg    = false;
	private float   m_swingCnt    = 0f;
	/// <summary>
	/// 0 means no hit is pending. A tap inside the aura window sets 1 or 2, and the swing block
	/// consumes it once the swing has run for 0.05 s.
	/// </summary>
	private int     m_hitPower    = 0;

	private Vector3 m_hitPos      = Vector3.zero;

	/// <summary>
	/// 0 before the ball reaches BALL_JUDG[0], 1 while it is between BALL_JUDG[0] and BALL_JUDG[3]
	/// (aura shown, hits possible), and 2 once it has passed or has been hit.
	/// </summary>
	private int     m_auraMode    = 0;

	/// <summary>
	/// Finisher state: m_fMode is the step and m_fCnt its timer. m_fFromPos, m_fToPos and
	/// m_fPosParam drive the laser's straight-line flight. m_fBatFlg tells pitch mode 2 to close
	/// the pitch on the frame after the finisher ends.
	/// </summary>
	private float m_fCnt = 0;
	private int   m_fMode = 0;
	private bool  m_fBatFlg = false;
	private GameObject m_fParticle = null;
	private Vector3 m_fFromPos = Vector3.zero;
	private Vector3 m_fToPos   = Vector3.zero;
	private float   m_fPosParam = 0f;



	/// <summary>
	/// Scales the launch force. Outside level mode it comes from the difficulty table as param1 /
	/// 300, so param1 150 gives 0.5.
	/// </summary>
	private float m_spdLv = 0.0f;





	public override void Start()
	{
		base.Start();

        m_gameCountMax = 45;


		m_girlAnimator.playBodyAnimation("Attack_Idle");
		m_girlAnimator.playHeadAnimation("Idle");
		m_girlAnimator.changeBodyAnimationSpeed (1.0f);
		// Attack_01 normally plays at triple speed; the finisher lowers it to 2 and restores 3
		// when it ends.
		m_girlAnimator.changeBodyAnimationSpeed (3.0f, "Attack_01");

		m_ptclParent = new GameObject ("ParticleParent");

		GameObject batAllParent = new GameObject ("BattingAllParent");
		batAllParent.transform.parent        = this.gameObject.transform;
		batAllParent.transform.localPosition = Vector3.zero;
		batAllParent.transform.localScale    = Vector3.one;

		//ピッチャー生成
		m_pitcherObject = m_backPanel.AddComponent<PitcherObject>();
		m_pitcherObject.m_sceneAtlas = m_battingAtlas;
		m_pitcherObject.appPitcherObject();

		m_hitLineObject = m_backPanel.AddComponent<HitLineObject>();
		m_hitLineObject.m_sceneAtlas = m_battingAtlas;

		//ホームラン
		m_homerunObject = m_backPanel.AddComponent<HomeRunObject>();
		m_homerunObject.m_sceneAtlas = m_battingAtlas;
		m_homerunObject.appHomeRunObject ();


		//フィン類親
		m_taraiParent = new GameObject ("TaraiParent");
		m_taraiParent.transform.parent = batAllParent.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;


		//煙パーティクル生成
		m_smokeObject = batAllParent.AddComponent<SmokeObject>();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;


		//ブラックイン・アウト
        m_blackObject = batAllParent.AddComponent<BlackObject>();
        m_blackObject.m_sceneAtlas = m_gameAtlas;

		// The stage prefab must contain children named HB_Board (home-run wall) and BWall_Board
		// (strike wall), each carrying a WallCollider that Update polls.
		m_battingStage = Instantiate (Resources.Load ("Batting/Stage")) as GameObject;
		GameObject target;
		target = m_battingStage.transform.FindChild ("HB_Board").gameObject;
		m_hrWall = target.GetComponent<WallCollider>();
		target = m_battingStage.transform.FindChild ("BWall_Board").gameObject;
		m_strWall = target.GetComponent<WallCollider>();


        m_bgmName = "Batting_BGM";
        m_sceneName = "Batting";

		m_cameraCnt = 1.0f;



		int stageNo = 7;
		m_targetObject.StageNo = stageNo;
		m_targetObject.TargetMax  =  100;
		int difficulty = GameDifficulty.NowDifficulty;
		if (!m_levelFlg) {
			Entity_Difficulty entity = Resources.Load ("Data/Difficulty") as Entity_Difficulty;
			// Difficulty rows are laid out stage by stage: the index is difficulty + stageNo *
			// DifficultyMax. With DifficultyMax 3 and difficulty 1, stage 7 reads row 22.
			m_targetObject.TargetMax = entity.param [difficulty + stageNo * GameDifficulty.DifficultyMax].targetValue;
			int param1 = entity.param [difficulty + stageNo * GameDifficulty.DifficultyMax].param1;
			m_spdLv = (float)param1 / 300;
		} else {
			// Level mode has no target count, so the target object is removed and speed starts at
			// 0, rising with level in Update.
			Destroy (m_targetObject.gameObject);
			m_spdLv = 0;
			m_resultObject.StageNo = stageNo;

		}


	}



	public override void Update()
	{
		// Nothing runs during a fade, not even the base time processing.
		if (MyNavigater.Instance.FadeFlg) {return;}

		base.Update(); //-----時間処理----//

		// One-shot start setup: shows the hit line and two smoke puffs, then clears the flag.
		if(m_startCallFlg) {

			m_hitLineObject.appHitLine();

			m_startCallFlg = false;
			m_smokeObject.appSmoke(new Vector3(-340f, -320f, 0f));
			m_smokeObject.appSmoke(new Vector3(-360f, -180f, 0f));
		}


		if (m_startFlg) {
		
		//フィニッシュ中じゃなければ
		if (!m_finisherFlg) {
		
		switch(m_battingMode) {
		case 0:
			m_pitcherObject.playPitcherAnim();
			m_battingMode = 1;
			break;

		case 1:
			m_battingCnt += Time.deltaTime;
			if(m_battingCnt >= 0.8f) {
				m_ballObject = Instantiate (Resources.Load ("Batting/Ball_02")) as GameObject;

				// With int arguments Random.Range excludes its maximum, so the x jitter is -100 to
				// 99. At m_spdLv 0.5 the force is about (100 ± 100, -750, -3000), so higher speed
				// levels throw harder and steeper.
				m_ballObject.rigidbody.AddForce( new Vector3(60f + 80f * m_spdLv+ UnityEngine.Random.Range (-100, 100) ,
			    	                                              -390f - 720f * m_spdLv,
			        	                                      -2000f - 2000f *m_spdLv));

				m_ballObject.rigidbody.useGravity = true;

				m_battingCnt  = 0.0f;
				m_battingMode = 2;

				Singleton<SoundPlayer>.instance.playSE("Title02");
			}
			break;

		case 2:
			// Set by finisher completion, home run, strike-wall hit or a 6 s timeout; any one of
			// them ends this pitch below.
			bool retFlg = false;
			//フィニッシュ中
			if(m_fBatFlg) {

				retFlg = true;
				m_fBatFlg = false;

			}else{
			// The ball travels toward negative z. Crossing BALL_JUDG[0] turns on its first child
			// (the aura) and, unless a swing is in progress, halves time. Crossing BALL_JUDG[3]
			// turns the aura off and restores time.
			switch(m_auraMode) {
			case 0:
				if(m_ballObject.transform.localPosition.z <= BALL_JUDG[0]) {
					m_ballObject.transform.GetChild(0).gameObject.SetActive(true);
					m_auraMode = 1;
					if(!m_swingFlg) {
						Time.timeScale = 0.5f;
					}
				}
				break;

			case 1:
				if(m_ballObject.transform.localPosition.z <= BALL_JUDG[3]) {
					m_ballObject.transform.GetChild(0).gameObject.SetActive(false);

					m_auraMode = 2;
					if(!m_swingFlg) {
						Time.timeScale = 1.0f;
					}
				}
				break;
			}

			if(m_hrWall.CollisionFlg) {
				m_homerunObject.activeHomeRun();
				m_hrWall.CollisionFlg = false;
				retFlg = true;

				appComboCount();
				// Score rises with the combo: if m_comboCnt is 3 after appComboCount, the hit is
				// worth 16.
				int score = 10 + m_comboCnt * 2;
				addScorePoint(score);

				addTargetCount(new Vector3(0,240f,0));

				Singleton<SoundPlayer>.instance.playSE("Fence");

				appParticle(m_ballObject.transform.localPosition, 0);

				if(m_levelFlg) {
					m_lvCount++;
				}
			}

			if(m_strWall.CollisionFlg) {
				// A strike-wall hit calls fallTarai at a height scaled by m_heightPoint, costs
				// MINUS_LIFE, may trigger the death animation and clears the combo.
				fallTarai(new Vector3(-240f, 100f + m_heightPoint * 160f, 0), new Vector3(1.5f, 1.5f, 1f));

				m_deadFlg = m_lifeBar.minusLife(MINUS_LIFE);

				if( m_deadFlg ) {
					deadAnimation(Vector3.zero, false);
				}


				banishComboCount();
				m_strWall.CollisionFlg = false;
				retFlg = true;

				Singleton<SoundPlayer>.instance.playSE("Fence");

				if(m_lifeBar.LifePoint == 3) {
					m_lifeBar.FinisherMode = 0;
				}

			}
			// The timer runs through the whole flight, so a ball that hits neither wall ends the
			// pitch after 6 s.
			m_battingCnt += Time.deltaTime;
			if(m_battingCnt >= 6f) {
				retFlg = true;
			}
		}
			if(retFlg) {
				Destroy(m_ballObject);
				m_pitcherObject.resetPitcherAnim();
				m_battingCnt = 0f;
				m_battingMode = 3;
			}

			break;

		case 3:
			m_battingCnt += Time.deltaTime;
			if(m_battingCnt >= 0.5f) {
				m_battingCnt = 0f;
				m_battingMode = 0;
				m_auraMode = 0;
			}
			break;
		}

		// A ray from m_commonCamera up to 40 units: if it hits nothing the tap is a swing,
		// otherwise it may be a tap on the finisher collider.
		if(TouchInput.checkTouch()) {
			Vector3 position = TouchInput.checkTouchPosition();

			Ray ray = m_commonCamera.ScreenPointToRay(position);
			RaycastHit hit = new RaycastHit();

			if(!Physics.Raycast(ray, out hit, 40f)) {

				// One swing at a time: m_swingFlg clears only after m_swingCnt reaches 1 s.
				if(!m_swingFlg) {

				attackAnimation(true);

				Singleton<SoundPlayer>.instance.playSE("Air_Cut");
				m_swingFlg = true;
				// A hit is tested only inside the aura window with no hit already pending. A
				// second ray from Camera.main (10 units) finds the ball, and its z picks the
				// power: the middle band from BALL_JUDG[1] to BALL_JUDG[2] gives 2 and the outer
				// bands give 1. For example, z = -2.5 lies between -1.9 and -3.2 and gives power
				// 2.
				if(m_hitPower == 0 && m_auraMode == 1) {
					float distance = 10f;

					Ray tRay = Camera.main.ScreenPointToRay( TouchInput.checkTouchPosition() );
					RaycastHit tHit = new RaycastHit();
					//オートにした場合カメラ上額に対応
					if(Physics.Raycast(tRay, out tHit, distance)){
						GameObject ballObj = tHit.collider.gameObject;
						
						if(ballObj != null) {
							Vector3 ballPos = ballObj.transform.localPosition;
							if(ballPos.z <= BALL_JUDG[0] && ballPos.z > BALL_JUDG[1]) {
								m_hitPower = 1;
							}else if(ballPos.z <= BALL_JUDG[1] && ballPos.z >= BALL_JUDG[2]) {
								m_hitPower = 2;
							}else if(ballPos.z < BALL_JUDG[2] && ballPos.z >= BALL_JUDG[3]) {
								m_hitPower = 1;
							}

							if(m_hitPower != 0) {
								m_hitPos = ballPos;
							}
						}
					}

					// Any swing in the aura window restores normal time, hit or not.
					Time.timeScale = 1f;
				}
				}

			}else{
			// The finisher is only possible while it is charged (FinisherMode 1) and a ball is in
			// flight.
			if(m_lifeBar.FinisherMode == 1 && m_battingMode == 2) {
			
			GameObject tObj = hit.collider.gameObject;
			if(tObj.GetComponent<BoxCollider>() == m_lifeBar.FinisherCollider) {
				// Inside the aura window the finisher starts: the ball's physics sleeps and Update
				// switches to the m_fMode branch. Outside the window the charge is spent and its
				// level reset with no effect.
				if(m_auraMode == 1) {
					Time.timeScale = 1f;
					m_girlAnimator.changeBodyAnimationSpeed(2f, "Attack_01");

					m_lifeBar.FinisherMode = 2;


					m_finisherFlg = true;
					m_fMode = 0;


					if(m_ballObject != null) {

					m_ballObject.rigidbody.Sleep();

					}
				}else{
					m_girlAnimator.changeBodyAnimationSpeed(3f, "Attack_01");

					m_finisherFlg = false;
					m_lifeBar.resetFinisherLevel();
				}
				m_lifeBar.finisherBanish();
				resetGainCount();
				m_girlAnimator.playBodyAnimation("Attack_01");
				m_girlAnimator.playHeadAnimation("Attack");

			}


			}
			}


		}



		//----スイング判定処理---//
		if(m_swingFlg) {
			m_swingCnt += Time.deltaTime;
			if(m_swingCnt >= 1f) {
				m_swingCnt = 0f;
				m_swingFlg = false;
			}

			// Force is applied once, from 0.05 s into the swing, because m_hitPower is zeroed
			// afterwards. Power 2 is a straight hard hit with little sideways scatter; power 1
			// scatters wider and may be weaker.
			if(m_swingCnt >= 0.05f) {
				if(m_hitPower != 0) {
					// The particle index is power minus 1: power 1 uses Eff_Hit_1s and power 2
					// uses Eff_Hit_1.
					appParticle(m_hitPos, m_hitPower - 1);

						Singleton<SoundPlayer>.instance.playSE("Batting");
					switch(m_hitPower) {
					case 1:
						m_ballObject.rigidbody.AddForce(UnityEngine.Random.Range (-1800,  1800),
						                                UnityEngine.Random.Range (4000,  4500), 
						                                UnityEngine.Random.Range (6000,  8000)
						                                );
						break;
					case 2:
						m_ballObject.rigidbody.AddForce(UnityEngine.Random.Range (-800,  800),
						                                4500f, 
						                                8000f
						                                );
						break;
					}

					m_hitPower = 0;
					m_ballObject.transform.GetChild(0).gameObject.SetActive(false);


					// Moving past the window stops the aura checks and keeps a second hit from
					// registering on this pitch.
					m_auraMode = 2;


				}
			}
		}


		}else{
			// Step 0 waits FINISHER_WAIT, then starts the camera work, freezes the girl and shows
			// the black overlay. Step 1 unfreezes her one frame later with sounds. Step 2 waits
			// again, then swaps the ball for the laser. Step 3 flies the laser to the home-run
			// wall.
			switch(m_fMode) {

			case 0:
				m_fCnt += Time.deltaTime;
				if(m_fCnt >= FINISHER_WAIT) {
					m_fCnt = 0;
					m_fMode = 1;
					m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
					m_girlAnimator.stopAnimation();
					m_blackObject.setActive(true);
				}
					break;

			case 1:
				m_girlAnimator.restartAnimation();
				m_blackObject.setActive(false);
				Singleton<SoundPlayer>.instance.playVoice("Cut03");
				Singleton<SoundPlayer>.instance.playSE("Air_Cut");
				m_fMode = 2;

				break;

			case 2:
				m_fCnt += Time.deltaTime;
				if(m_fCnt >= FINISHER_WAIT) {
					m_fCnt = 0;
					m_fMode = 3;

				if(m_ballObject != null) {
					m_ballObject.rigidbody.WakeUp();
					m_fParticle = Instantiate(Resources.Load ("Effect/Eff_Laser_2")) as GameObject;
					
					m_fParticle.transform.parent = m_ptclParent.transform ;
					m_fParticle.transform.localPosition = m_ballObject.transform.localPosition;

					// The laser is aimed at the wall, then turned a further 90 degrees about y.
					m_fParticle.transform.LookAt(m_hrWall.transform.localPosition);
					//90度回転
					m_fParticle.transform.Rotate(new Vector3(0f, 90f, 0f));

					appParticle(m_ballObject.transform.localPosition, 1);

					m_fFromPos = m_fParticle.transform.localPosition;
					m_fToPos   = m_hrWall.transform.localPosition;
					m_fPosParam = 0.0f;


					Destroy(m_ballObject);

                    Singleton<SoundPlayer>.instance.playSE("Build01");
				}

				}
				break;

			case 3:
				// Straight-line move from m_fFromPos to m_fToPos. The parameter grows 2 per
				// second, so the flight takes about 0.5 s.
				m_fParticle.transform.localPosition = 
					m_fFromPos + Vector3.Scale(m_fToPos - m_fFromPos, 
				                            new Vector3(m_fPosParam, m_fPosParam, m_fPosParam));
				m_fPosParam += Time.deltaTime * 2f;

				Vector3 ePosVec = m_fParticle.transform.localPosition;

				if(m_fPosParam >= 1f) {
					appParticle(ePosVec, 2);
					Destroy(m_fParticle);

					m_homerunObject.activeHomeRun();
					m_hrWall.CollisionFlg = false;

					appComboCount();
					int multi = m_lifeBar.FinisherLevel;

					// The finisher multiplies its score by FinisherLevel and queues three target
					// counts per level, 0.05 s apart. With level 2 and combo 4 that is (10 + 20) *
					// 2 = 60 points and 6 counts.
					int score = (10 + m_comboCnt * 5) * multi;
					addScorePoint(score);

					for(int i=0; i < multi*3 ; i++) {
						addTargetCount(new Vector3(0,240f,0),0.05f*i, 0);				
					}

					Singleton<SoundPlayer>.instance.playSE("Build02");

					m_girlAnimator.changeBodyAnimationSpeed(3f, "Attack_01");
					// Lets pitch mode 2 close this pitch on the next frame.
					m_fBatFlg = true;
					m_fMode = 0;
					m_finisherFlg = false;

					m_lifeBar.resetFinisherLevel();
					resetGainCount();

					if(m_levelFlg) {
						m_lvCount++;
					}
				}
				break;

			}
		}

		// Ending or dying stops the game loop before endCall.
		if(m_endFlg || m_deadFlg) {
			m_startFlg = false;

			endCall();
		}


		// Called every frame while the game runs.
		gainLife(FINISHER_CNT, MINUS_LIFE, new Vector3(-1.7f, 5.2f, -7.0f));

		} //----End Start Flg----//

		if(!m_deadFlg){
			checkIdleAnimation();
		}

		// Surplus counts carry over because LVUP_COUNT is subtracted rather than the count being
		// zeroed; speed is then set from the new level.
		if (m_levelFlg) {
			if (m_lvCount >= LVUP_COUNT) {
				addLevelUp ();
				m_spdLv = m_level * SPD_DIFF;
				m_lvCount -= LVUP_COUNT;
			}
		}
	}



	/// <summary>
	/// effType indexes three effect prefabs, 0 to 2. Each instance is parented under m_ptclParent
	/// and destroyed after its particle system's duration.
	/// </summary>
	private void appParticle(Vector3 vecPos, int effType) {

		string[] filePathList = {"Effect/Eff_Hit_1s" , "Effect/Eff_Hit_1", "Effect/Eff_Hit_2"};
		GameObject particle = Instantiate(Resources.Load (filePathList[effType])) as GameObject;
		particle.transform.parent = m_ptclParent.transform ;

		particle.transform.localPosition = vecPos;

		Destroy(particle, particle.GetComponentInChildren<ParticleSystem>().duration);

	}
}
