/*
 * Runs the chop mini-game on top of GameMain. Start builds manager components under one
 * ChopObject, reads difficulty data and sets up the milk. Update drives a state machine in
 * m_chopMode. Mode 0 waits for a tap. Modes 1, 3 and 4 play the power-5 finisher path, and mode 2
 * the ordinary swing. Mode 5 scores a hit and mode 6 costs a life on a miss. Modes 7 to 10 wait,
 * replace the gauge and bottle, and apply level-ups. The timed modes share one timer, m_slashCnt,
 * which is zeroed at each timed transition, and every chop gets a new ChopGauge from appChopGauge.
 */
using UnityEngine;

public class ChopMain : GameMain {

		/// <summary>
		/// Durations are in seconds and are compared with m_slashCnt, which grows by
		/// Time.deltaTime.
		/// </summary>
		const int MINUS_LIFE = 1;
		const float SLASH01_MAX = 0.30f;
		const float SLASH02_MAX = 0.20f;
		const float SLASH03_MAX = 0.15f;
		const float WAIT_MAX = 0.50f;
		const float WAIT02_MAX = 0.30f;
		const float FAILED_WAIT = 0.30f;
		const int LVUP_COUNT = 20;
		const int GAUGE_BASIC = 10;
		const int SCALE_BASIC = 10;
		const int GAUGE_DIFF = 5;
		const int SCALE_DIFF = 5;

		public GameObject m_milkParticle;
		public GameObject m_slashParticle;
		public UIAtlas m_chopAtlas;

		// 管理クラス
		private BoxObject m_boxObject;
		private BottleObject m_bottleObject;
		private MilkObject m_milkObject;
		private SlashObject m_slashObject;
		private SmokeObject m_smokeObject;

		// ゲージ管理
		private ChopGauge m_chopGauge;
		// スコア管理
		private GameObject m_valueParent;

		// スラッシュ管理
		private int m_chopMode;
		/// <summary>
		/// Ranges from 0 to 5: either graded by the gauge or forced to 5 by a finisher tap.
		/// </summary>
		private int m_chopPower;
		private float m_slashCnt;
		/// <summary>
		/// Sums chop powers; once it reaches LVUP_COUNT, mode 7 turns the milk on.
		/// </summary>
		private int m_milkCount;
		/// <summary>
		/// Both values are passed to each new gauge through setSpeed and setScaleSpeed.
		/// </summary>
		private int m_gaugeLv;
		private int m_scaleLv;

		public override void Start () {
				base.Start ();
		
				m_gameCountMax = 30;

				m_girlAnimator.playBodyAnimation ("Attack_Idle");
				m_girlAnimator.playHeadAnimation ("Idle");

				m_girlAnimator.changeBodyAnimationSpeed (1.50f, "Attack_01");
				m_girlAnimator.changeBodyAnimationSpeed (1.50f, "Attack_02");
		
				// リソース確認
				GameObject ChopObject = new GameObject ("ChopObject");
				ChopObject.transform.parent = this.gameObject.transform;
				ChopObject.transform.localPosition = Vector3.zero;
				ChopObject.transform.localRotation = Quaternion.Euler (Vector3.zero);
				ChopObject.transform.localScale = Vector3.one;

				// 箱管理
				m_boxObject = ChopObject.AddComponent<BoxObject> ();
				m_boxObject.m_sceneAtlas = m_chopAtlas;
		
				// 瓶管理
				m_bottleObject = ChopObject.AddComponent<BottleObject> ();
				m_bottleObject.m_sceneAtlas = m_chopAtlas;
		
				// 牛乳管理
				m_milkObject = ChopObject.AddComponent<MilkObject> ();
				m_milkObject.m_sceneAtlas = m_chopAtlas;
		
				// スラッシュ管理
				m_slashObject = ChopObject.AddComponent<SlashObject> ();
				m_slashObject.m_sceneAtlas = m_gameAtlas;

				// たらい管理
				m_taraiParent = new GameObject ("TaraiParent");
				m_taraiParent.transform.parent = ChopObject.transform;
				m_taraiParent.transform.localPosition = Vector3.zero;
				m_taraiParent.transform.localScale = Vector3.one;

				// 煙管理
				m_smokeObject = ChopObject.AddComponent<SmokeObject> ();
				m_smokeObject.m_sceneAtlas = m_gameAtlas;
		
				// 背景の黒枠
				m_blackObject = ChopObject.AddComponent<BlackObject>();
				m_blackObject.m_sceneAtlas = m_gameAtlas;
		
				// フィニッシュ用のスコア
				m_valueParent = new GameObject("ValueParent");
				m_valueParent.transform.parent = m_commonPanel.transform;
				m_valueParent.transform.localPosition = Vector3.zero;
				m_valueParent.transform.localScale = Vector3.one;

				// 着物の違いによるスコア箱の大きさ変更
		
				int clothNO = m_clothManager.ClothNumber[(int)ClothManager.ClothType.TYPE_TOP];
		
				if (clothNO == ClothManager.CLOTH_RIKO) {
						m_boxObject.BoxPosition = new Vector3 (-60.0f, -190.0f, 0.0f);
						m_boxObject.BoxSize = new Vector3 (496.0f, 350.0f, 1.0f);
				}
		
				// BGMの取得
				m_bgmName = "Chop_BGM";

				// シーン名の取得
				m_sceneName = "Chop";
		
				// カメラの速度取得
				m_cameraCnt = 1.0f;
		
				// ステージ番号取得
				int stageNo = 0;
				m_targetObject.StageNo = stageNo;
				m_targetObject.TargetMax = 100;
		
				// 難易度の取得
				int difflv = GameDifficulty.NowDifficulty;
				// フィニッシュモードとか難易度変更モードの場合のみ行う
				if (!m_levelFlg) {
						// The table row is difflv + stageNo × DifficultyMax, so with stage 0 the
						// row is just difflv, for example row 2 for difficulty 2.
						Entity_Difficulty diffParam = Resources.Load ("Data/Difficulty") as Entity_Difficulty;
						m_targetObject.TargetMax = diffParam.param [difflv + (stageNo * GameDifficulty.DifficultyMax)].targetValue;
						m_gaugeLv = diffParam.param [difflv + (stageNo * GameDifficulty.DifficultyMax)].param1;
						m_scaleLv = diffParam.param [difflv + (stageNo * GameDifficulty.DifficultyMax)].param2;
				} else {
						// Level mode has no target counter and starts from the basic levels; mode
						// 10 raises them later.
						Destroy (m_targetObject.gameObject);
						m_gaugeLv = GAUGE_BASIC;
						m_scaleLv = SCALE_BASIC;
						m_resultObject.StageNo = stageNo;
				}

				// The milk is active only while its material is changed. It then stays hidden
				// until m_milkCount reaches LVUP_COUNT.
				m_clothManager.changeMilkActive (true);
				m_clothManager.changeMilkMaterial (false);
				m_clothManager.changeMilkActive (false);
	
		}
	
		// Update is called once per frame
		public override void Update () {
				if (!MyNavigater.Instance.FadeFlg) {
						base.Update ();
			
						// One-time setup for the first chop; the flag is cleared so this block
						// runs only once.
						if (m_startCallFlg) {
								// 箱と瓶
								m_boxObject.appBox ();
								m_bottleObject.appBottle ();
								m_bottleObject.alphaBottle ();
				
								// 煙
								m_smokeObject.appSmoke (new Vector3 (0.0f, -240.0f, 0.0f));
								m_smokeObject.appSmoke (new Vector3 (-120.0f, -120.0f, 0.0f));
				
								// ゲージ
								appChopGauge ();
				
								m_startCallFlg = false;
						}
			
						if (m_startFlg) {

								switch (m_chopMode) {
								case 0:
					// Called every frame in mode 0; startScale ignores repeated calls.
					m_chopGauge.startScale ();

					if (TouchInput.checkTouch ()) {
								Vector3 clickPos = TouchInput.checkTouchPosition ();
								Ray ray = m_commonCamera.ScreenPointToRay (clickPos);
								RaycastHit hitInfo = new RaycastHit ();
								// A tap that hits no collider within 12 units counts as an
								// ordinary chop. A tap that hits something counts only if it is
								// the finisher collider while FinisherMode is 1.
								if (!Physics.Raycast (ray, out hitInfo, 12.0f)) {
										m_chopMode = 1;
										m_chopGauge.stopThumb ();
										m_chopPower = m_chopGauge.ChopPower;
										// 切るアニメ開始
										m_girlAnimator.playBodyAnimation ("Attack_01");
										m_girlAnimator.playHeadAnimation ("Attack");
										m_girlAnimator.changeHandTrailEnable (true);
										// Power 5 takes the finisher camera path through mode 1;
										// any lower power, including 0, takes mode 2.
										switch (m_chopPower) {
										case 5:
												m_chopMode = 1;
												break;
										default:
												m_chopMode = 2;
												Singleton<SoundPlayer>.instance.playVoice ("Cut0" + Random.Range (1, 3));
												Singleton<SoundPlayer>.instance.playSE ("Air_Cut");
												break;
										}
								} else {
										if (m_lifeBar.FinisherMode == 1) {
												GameObject touchObject = hitInfo.collider.gameObject;
												if (touchObject.GetComponent<BoxCollider> () == m_lifeBar.FinisherCollider) {
														m_chopMode = 1;
														m_chopGauge.stopThumb ();
														m_chopPower = 5;
														// 切るアニメ開始
														m_girlAnimator.playBodyAnimation ("Attack_01");
														m_girlAnimator.playHeadAnimation ("Attack");
														m_girlAnimator.changeHandTrailEnable (true);
														m_lifeBar.finisherBanish ();
														m_lifeBar.FinisherMode = 2;
														m_finisherFlg = true;
														// A finisher tap skips gauge grading and always
														// scores power 5, multiplied later by FinisherLevel.
														resetGainCount ();
												}
										}
								}
						}

								break;
								case 1:
					m_slashCnt += Time.deltaTime;
					// After 0.15 seconds, freezes the girl's animation, starts the ChopCamera work
					// and shows the black overlay.
					if (m_slashCnt >= SLASH03_MAX) {
							m_slashCnt = 0.0f;
							m_chopMode = 3;
							m_finisherCamera.GetComponent<ChopCamera> ().startCameraWork ();
							m_girlAnimator.stopAnimation ();
							m_blackObject.setActive (true);
					}
								break;
								case 2:
					m_slashCnt += Time.deltaTime;
					if (m_slashCnt >= WAIT02_MAX) {
							m_slashCnt = 0.0f;
							// A power of 0 is a miss and goes to mode 6. Otherwise a slash effect
							// plays and mode 5 scores the hit.
							switch (m_chopPower) {
							case 0:
									m_chopMode = 6;
									break;
							default:
									m_slashObject.SlashScale = new Vector3 (316.0f, 18.0f, 1.0f);
									m_slashObject.SlashPosition = new Vector3 (0.0f, 3.0f, 0.0f);
									m_slashObject.appSlash (false);
									m_chopMode = 5;
									break;
							}
					}
								break;
								case 3:
					// Runs for one frame: it resumes the animation, hides the overlay and plays
					// the cut sounds.
					m_girlAnimator.restartBodyAnimation ();
					m_blackObject.setActive (false);
					Singleton<SoundPlayer>.instance.playVoice ("Cut03");
					Singleton<SoundPlayer>.instance.playSE ("Air_Cut");
					m_chopMode = 4;
								break;
								case 4:
					m_slashCnt += Time.deltaTime;
					if (m_slashCnt >= SLASH02_MAX) {
							m_slashCnt = 0.0f;
							// Only power 5 reaches this path, so it continues to mode 5.
							if (m_chopPower != 0) {
									m_chopMode = 5;
							} else {
									m_chopMode = 6;
							}
							m_slashParticle.particleSystem.Play (); // 時間後にはparticle発動
					}
								break;
								case 5:
					// 牛乳のparticle設定・発動
					ParticleSystem pSystem = m_milkParticle.particleSystem;
					// For example, power 3 allows 240 milk particles.
					pSystem.maxParticles = m_chopPower * 80;
					pSystem.Play ();
			
					// 瓶を斬る
					m_bottleObject.cuttingBottle (m_chopPower);
					// 牛乳
					m_milkObject.appMilk (m_chopPower);
		 
					int addScore = 0;
					int finisherLevel = m_lifeBar.FinisherLevel;
					// For example, with combo 4, a power-5 hit scores 50 + 12 = 62, or 124 at
					// finisher level 2. A power-3 hit scores 15 + 8 = 23.
					switch (m_chopPower) {
					case 5:
							Singleton<SoundPlayer>.instance.playSE ("Critical_Cut");
				
							appValue ();		
							if (!m_finisherFlg) {
									addScore += m_chopPower * 10 + m_comboCnt * 3;
							} else {
									addScore += ((m_chopPower * 10) + (m_comboCnt * 3)) * finisherLevel;
							}
							addScorePoint (addScore);
						break;
					default:
							Singleton<SoundPlayer>.instance.playSE ("Ninja_Cut");
						addScore += m_chopPower * 5 + m_comboCnt * 2;
						addScorePoint (addScore);
						break;
					}
			
					appComboCount (new Vector3 (0.0f, 0.0f, 0.0f));
							if (!m_finisherFlg) {
									// Shows one target-count marker per power point. Markers are
									// spaced 48 apart from x = -60, so power 3 gives -60, -12 and
									// 36, with 0.1 seconds between them. A finisher hit shows
									// power × level markers at half the spacing and delay.
									for (int i = 0; i < m_chopPower; i++) {
											addTargetCount (new Vector3 (-60.0f + 48.0f * i, 0.0f, 0.0f), i * 0.1f, 0);
									}
							} else {
									for (int i = 0; i < m_chopPower * finisherLevel; i++) {
											addTargetCount (new Vector3 (-60.0f + 24.0f * i, 0.0f, 0.0f), i * 0.05f, 0);
									}
							}
					m_chopMode = 7;
								break;
								case 6:
					m_slashCnt += Time.deltaTime;
					if (m_slashCnt >= WAIT02_MAX) {
							m_slashCnt = 0.0f;
							// After 0.3 seconds the tub falls, one life is lost and the combo
							// clears. If exactly 3 life points remain, FinisherMode returns to 0.
							fallTarai (new Vector3 (-20.0f, 80.0f + 80.0f * m_heightPoint, 0.0f), new Vector3 (0.8f, 0.8f, 1.0f));
							m_deadFlg = m_lifeBar.minusLife (MINUS_LIFE);
							if (m_lifeBar.LifePoint == 3) {
									m_lifeBar.FinisherMode = 0;
							}
							banishComboCount ();
							m_chopMode = 7;
							if (m_deadFlg) {
									deadAnimation (new Vector3 (0.0f, 70.0f, 0.0f), false);
							}
					}
								break;
								case 7:
					m_slashCnt += Time.deltaTime;
					// Returns to idle poses unless dead, turns off the hand trail and moves to
					// mode 8.
					if (m_slashCnt >= WAIT_MAX) {
							if (!m_deadFlg) {
									m_girlAnimator.changeBodyAnimation ("Attack_Idle", 0.8f);
									m_girlAnimator.changeHeadAnimation ("Idle", 0.8f);
							}
							m_girlAnimator.changeHandTrailEnable (false);
							m_slashCnt = 0.0f;
							m_chopMode++;
								
							m_milkCount += m_chopPower;
							if (m_milkCount >= LVUP_COUNT) {
									m_clothManager.changeMilkActive (true);
							}
					}
								break;
								case 8:
								// Runs for one frame: the old gauge fades and destroys itself, and
								// a hit bottle is replaced by a new falling one.
								m_chopGauge.fadeoutChopGauge ();
								if (m_chopPower != 0) {
									m_bottleObject.destroyBottle ();
									m_bottleObject.appBottle ();
									m_bottleObject.fallBottle ();		
								}
					m_chopMode++;
								break;
								case 9:
						m_slashCnt += Time.deltaTime;
						if (m_slashCnt >= FAILED_WAIT) {
								m_slashCnt = 0.0f;
								m_chopMode++;
						}
								break;
								case 10:
					if (m_levelFlg) {
							// Surplus carries over: 18 + 5 = 23 becomes 3 after a level-up. The
							// levels become 10 + level × 5.
							m_lvCount += m_chopPower;
							if (m_lvCount >= LVUP_COUNT) {
									m_lvCount -= LVUP_COUNT;
									addLevelUp ();
									m_gaugeLv = GAUGE_BASIC + m_level * GAUGE_DIFF;
									m_scaleLv = SCALE_BASIC + m_level * SCALE_DIFF;
							}
					}
					// ゲージ出す
					appChopGauge ();
					m_chopMode = 0;
					if (m_finisherFlg) {
						m_finisherFlg = false;
						m_lifeBar.resetFinisherLevel ();
						resetGainCount ();
					}
								break;
								}
				
								if ((m_endFlg || m_deadFlg)) {
										// Ending waits until mode 0 or 10, so a chop already in
										// progress finishes first.
										if (m_chopMode == 0 || m_chopMode == 10) {
												m_startFlg = false;
												endCall ();
										}
								}
				
								// 体力為の処理
								gainLife (5, 1, new Vector3 (-0.64f, 5.9f, -23.18f));
								// 体力回復ここまで
						}
			
				}
		}

		private void appChopGauge ()
		{
				// The prefab is loaded from Resources and placed at y = 400; setTargetPoint then
				// tweens it down to y = 200.
				GameObject Gauge = Instantiate (Resources.Load ("ChopGauge_01")) as GameObject;
				Gauge.transform.parent = m_commonPanel.transform;
				Gauge.transform.localPosition = new Vector3 (0.0f, 400.0f, 0.0f);
				Gauge.transform.localScale = Vector3.one;

				m_chopGauge = Gauge.GetComponent<ChopGauge> ();
				m_chopGauge.setTargetPoint (false);
				m_chopGauge.setSpeed (m_gaugeLv);
				m_chopGauge.setScaleSpeed (m_scaleLv);
		}

		private void resetChopGaugeScale ()
		{
				// ゲージのリセット
				m_chopGauge.resetScale ();
				m_chopGauge.resetPosition ();
		}

		private void appValue ()
		{
				// Creates a self-destroying ChopValueObject at x = -400 under the common panel;
				// mode 5 calls this for power-5 hits.
				GameObject obj = new GameObject ("Value");
				obj.transform.parent = m_valueParent.transform;
				obj.transform.localPosition = new Vector3 (-400.0f, -60.0f, 0.0f);
				obj.transform.localScale = Vector3.one;

				ChopValueObject chop = obj.AddComponent<ChopValueObject> ();
				chop.m_sceneAtlas = m_gameAtlas;
				chop.appValue ();
		}
}
