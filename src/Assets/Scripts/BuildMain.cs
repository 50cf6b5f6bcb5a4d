/*
 * Runs the build stage. Start reads the floor count and speed level from the difficulty table, or
 * uses fixed values in level mode, and attaches the building, plate, dust, smoke and overlay
 * components. Update treats m_buildMode as a per-attempt loop: show a time slider, then wait for a
 * swipe, a timeout or a finisher tap. A swipe becomes a broken plate or a miss. A finisher tap
 * runs a timed chain of states. Every route ends in state 8, which clears the timer and shaking
 * and returns to state 0. Camera zoom, level-ups and life gain run alongside each frame.
 */
using UnityEngine;

public class BuildMain : GameMain {

	// 定数定義 //

	private const int MINUS_LIFE = 1;

	/// <summary>
	/// Serves as the base score per finisher level and is also passed to gainLife.
	/// </summary>
	private const int FINISHER_CNT = 5;

	private const int LVUP_COUNT = 20;

	private const float FINISHER_WAIT = 0.05f;
	private const float FINISHER02_WAIT = 0.1f;

	/// <summary>
	/// APP_BASIC is the starting speed level in level mode. APP_DIFF is added per level and also
	/// doubles as the initial floor count there.
	/// </summary>
	private const int APP_BASIC = 50;
	private const int APP_DIFF = 10;

	private const float QUAKE_SCALE = 3f;
	
	private const float HIT_DIFF = 5f;
	private const float SLASH_DIFF = 17.5f;

	private Vector3 HIT_POS = new Vector3(07.5f,	05f,		05f);
	private Vector3 SLASH_POS = new Vector3(30f,	-08.5f,		110f);

	// 変数宣言 //

	public UIAtlas m_buildAtlas;

	private LoopBuildObject m_buildObject;

	private GameObject m_ptclParent;
	private GameObject m_slashParent;

	/// <summary>
	/// One slash colour per finisher level 1 to 3, indexed by level - 1.
	/// </summary>
	private Color[] FINISHER_COLOR = {new Color(0.26666668f, 1f, 0.26666668f),new Color(1f, 1f, 0.26666668f),new Color(1f, 0.26666668f, 0.26666668f)};

	private DustObject m_dustObject;
	private BuildCursorObject m_bCursorObject;

	private Vector3 m_defaultPosition;
	
	private int m_touchNo = -1;

	private Camera m_nguiCamera;

	private SmokeObject m_smokeObject;
	private BuildPlate m_buildPlate;
	private BuildTimeSlider m_bTimeSlider;

	private TweenPosition m_twpQuake;

	private float m_fallCnt;
	private int m_touchCnt;
	private int m_crackCnt;

	private int m_buildStories;

	private int m_buildMode;
	private float m_fCnt;
	private int m_fMode;
	private int m_finisherLevel;

	/// <summary>
	/// Speed level; every point cuts 0.006 s from the time limit.
	/// </summary>
	private int m_appLv;

	private float m_cameraDistance;
	private float m_camBackCnt;

	/// <summary>
	/// m_buildTimeMax is in seconds. m_buildTime grows from 0 to 1 as a fraction of that limit.
	/// </summary>
	private float m_buildTimeMax;
	private float m_buildTime;

	/// <summary>
	/// スタート関数
	/// </summary>
	public override void Start () {

		base.Start();
		
		this.m_girlAnimator.playBodyAnimation("Attack_Idle");
		this.m_girlAnimator.playHeadAnimation("Idle");

		this.m_girlAnimator.changeBodyAnimationSpeed(1f);
		this.m_girlAnimator.changeBodyAnimationSpeed(3f, "Attack_01");
		this.m_girlAnimator.changeBodyAnimationSpeed(3f, "Attack_02");

		// Requires the parent object to carry a Camera component.
		this.m_nguiCamera = this.gameObject.transform.parent.gameObject.GetComponent<Camera>();
		// Zoom starts from whatever scale the back panel already has.
		this.m_cameraDistance = this.m_backPanel.transform.localScale.x;

		this.m_ptclParent = new GameObject("ParticleParent");
		this.m_slashParent = new GameObject("SlashParent");
		this.m_slashParent.transform.localPosition = new Vector3(-3.5f, 4f, 0f);

		// ステージ建築オブジェクトの親生成
		GameObject buildAllParent = new GameObject("BuildAllParent");
		buildAllParent.transform.parent = this.gameObject.transform;
		buildAllParent.transform.localPosition = Vector3.zero;
		buildAllParent.transform.localScale = Vector3.one;

		this.m_taraiParent = new GameObject("TaraiParent");
		this.m_taraiParent.transform.parent = buildAllParent.transform;
		this.m_taraiParent.transform.localPosition = Vector3.zero;
		this.m_taraiParent.transform.localScale = Vector3.one;

		int stageNo = 9;
		this.m_targetObject.StageNo = stageNo;
		this.m_targetObject.TargetMax = 100;

		int difficuty = GameDifficulty.NowDifficulty;

		int stories = 0;

		if (!this.m_levelFlg) {
			// ステージ情報取得
			Entity_Difficulty stageData = Resources.Load("Data/Difficulty") as Entity_Difficulty;
			// Row index is difficulty + stageNo * DifficultyMax. For example, if DifficultyMax
			// were 3, difficulty 1 would read row 28. targetValue sets both the target and the
			// number of floors built.
			this.m_targetObject.TargetMax = stageData.param[difficuty + (stageNo * GameDifficulty.DifficultyMax)].targetValue;

			// 速さ取得
			this.m_appLv = stageData.param[difficuty + (stageNo * GameDifficulty.DifficultyMax)].param1;

			stories = this.m_targetObject.TargetMax;
		}
		else {
			// Level mode has no target object, and the result screen is told stage 9.
			GameObject.Destroy(this.m_targetObject.gameObject);

			this.m_appLv = APP_BASIC;

			// リザルトのステージ番号を9にする
			this.m_resultObject.StageNo = stageNo;

			stories = APP_DIFF;
		}

		// For example, a speed level of 50 gives 3.5 - 0.3 = 3.2 s per attempt.
		this.m_buildTimeMax = 3.5f - ((this.m_appLv) * 0.006f);
		
		// スプライト表示
		this.m_buildObject = this.m_backPanel.AddComponent<LoopBuildObject>();
		this.m_buildObject.m_sceneAtlas = this.m_buildAtlas;
		this.m_buildObject.initBuilding(stories, this.m_levelFlg);
		for (int i = 0; i < stories; i++) {
			this.m_buildObject.appOneBuilding();

		}

		this.m_buildPlate = this.m_backPanel.AddComponent<BuildPlate>();
		this.m_buildPlate.m_sceneAtlas	= this.m_buildAtlas;

		this.m_dustObject = this.m_backPanel.AddComponent<DustObject>();
		this.m_dustObject.m_sceneAtlas	= this.m_buildAtlas;
		this.m_dustObject.appDustObject();

		this.m_smokeObject = buildAllParent.AddComponent<SmokeObject>();
		this.m_smokeObject.m_sceneAtlas = this.m_gameAtlas;

		this.m_blackObject = buildAllParent.AddComponent<BlackObject>();
		this.m_blackObject.m_sceneAtlas = this.m_gameAtlas;

		// 背景を左右にずらして揺れ実現
		this.m_backPanel.transform.localPosition = new Vector3(3f, 0f, 0f);
		// Begin takes the current position as its start point. Moving to +3 first makes the
		// disabled tween swing between +3 and -3 every 0.1 s once enabled; the panel is then put
		// back to zero.
		this.m_twpQuake = TweenPosition.Begin(this.m_backPanel, FINISHER02_WAIT, new Vector3(-3f, 0f, 0f));
		this.m_twpQuake.style = UITweener.Style.PingPong;
		this.m_twpQuake.enabled = false;
		this.m_backPanel.transform.localPosition = Vector3.zero;

		this.m_defaultPosition = Vector3.zero;

		// BGM情報入力
		this.m_bgmName = "Build_BGM";
		this.m_sceneName = "Build";

		this.m_cameraCnt = 1f;
	}

	/// <summary>
	/// 更新関数
	/// </summary>
	public override void Update () {

		// The whole stage pauses while the navigator is fading.
		if (!MyNavigater.Instance.FadeFlg) {
			base.Update();

			// Runs only on the first started frame: two smoke puffs and the first set of plates.
			if (this.m_startCallFlg) {
				this.m_smokeObject.appSmoke(new Vector3(-320f, -320f,	0f));
				this.m_smokeObject.appSmoke(new Vector3(-320f, -200f,	0f));
				this.m_buildPlate.appPlate(true);
				this.m_startCallFlg = false;
			}

			if (this.m_startFlg) {
				
				switch (this.m_buildMode) {

					// 制限時間スライダー表示
					case 0:
						this.appTimeSlider();
						this.m_buildMode = 1;
						break;

					// タッチ入力待つ
					case 1:
						// With a 3.2 s limit, each second adds about 0.31. The slider shows the
						// remaining part.
						this.m_buildTime += Time.deltaTime * (1f / this.m_buildTimeMax);
						this.m_bTimeSlider.updateGauge(1f - this.m_buildTime);
						// Shaking starts at half time, for example after 1.6 s of a 3.2 s limit,
						// and is enabled only once per attempt.
						if (this.m_buildTime >= 0.5f && !this.m_twpQuake.enabled) {
							this.m_twpQuake.enabled = true;
							this.m_twpQuake.Reset();
						}
						
						// スワイプ方向
						int swipeDir = Time.timeScale == 0f? -1: TouchInput.checkSwipeDirection();
						// While time is stopped, the swipe check is replaced by -1, so no input is
						// read.
						if (swipeDir != -1) {
							this.attackAnimation(true);

							// -1 means the swipe broke nothing and counts as a miss.
							int plateNo = this.m_buildPlate.attackPlate(swipeDir);
							// プレート破壊成功
							if (plateNo != -1) {
								this.m_buildObject.appCrack();
								this.appParticle(plateNo);
								this.zoomOutCamera();
								Singleton<SoundPlayer>.instance.playSE("Build02");
								
								// Only plate 0 ends the attempt. Other plate numbers stay in state
								// 1 with the timer still running.
								if (plateNo == 0) {
									// 床を壊した時
									bool endFlg = this.m_buildObject.goDownBuilding(false);

									this.appComboCount(Vector3.zero);
									this.addTargetCount(new Vector3(0f, 0f, 0f), 0);
									// Score is 3 + int(m_comboCnt * 1.5) after the combo update;
									// for example, a combo of 4 gives 3 + 6 = 9.
									this.addScorePoint(3 + (int)(this.m_comboCnt * 1.5f));

									Singleton<SoundPlayer>.instance.playSE("Quake");

									// エンドレス上昇
									if (this.m_levelFlg) {
										this.m_lvCount++;
									}

									// New plates appear only while the building has floors left.
									if (!endFlg) {
										this.m_buildPlate.appPlate(false);
									}
									
									this.m_buildMode = 8;
								}
							}
							// プレート破壊失敗
							else {
								this.m_buildMode = 2;
							}
						}
						// 時間切れ
						else if (this.m_buildTime >= 1f) {
							// ミスに遷移
							this.m_buildMode = 2;
						}
						
						// The finisher can be triggered only while the life bar's FinisherMode is
						// 1, by a touch whose ray hits the life bar's own finisher collider within
						// 12 units.
						if (this.m_lifeBar.FinisherMode == 1) {
							if (TouchInput.checkTouch()) {
								Ray ray = this.m_commonCamera.ScreenPointToRay(TouchInput.checkTouchPosition());
								RaycastHit hit = new RaycastHit();
								if (Physics.Raycast(ray, out hit, 12f)) {
									GameObject coliObj = hit.collider.gameObject;
									if (coliObj.GetComponent<BoxCollider>() == this.m_lifeBar.FinisherCollider) {
										// 必殺技発動
										this.m_finisherLevel = this.m_lifeBar.FinisherLevel;
										this.m_girlAnimator.playBodyAnimation("Attack_01");
										this.m_girlAnimator.playHeadAnimation("Attack");
										this.m_girlAnimator.changeHandTrailEnable(true);
										this.m_lifeBar.finisherBanish();
										this.m_lifeBar.FinisherMode = 2;
										this.m_finisherFlg = true;
										this.resetGainCount();
										this.m_buildMode = 3;
									}
								}
							}
						}

						break;
					// 失敗
					case 2:
						this.taraiFallFunction();
						
						// 破壊した床の下の床をぶらつかせる
						if (this.m_buildObject.BuildNum > 3) {
							// With more than 3 floors, the floor hangs down; otherwise only the
							// crack is undone.
							this.m_buildObject.goDownBuilding(true);
						}
						else {
							this.m_buildObject.backCrack();
						}
						// Every plate is cleared and a fresh set is laid before the reset in state
						// 8.
						this.m_buildPlate.destroyAll();
						this.m_buildPlate.appPlate(false);
						this.m_buildMode = 8;
						break;

					// 必殺技準備
					case 3:
						this.m_fCnt += Time.deltaTime;
						// States 3 to 6 run a timed chain. First a 0.05 s wait, then the camera
						// work starts, the girl animation freezes and the dark overlay shows.
						if (this.m_fCnt >= FINISHER_WAIT) {
							this.m_fCnt = 0f;
							this.m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
							this.m_girlAnimator.stopAnimation();
							this.m_blackObject.setActive(true);

							this.m_buildMode++;
						}
						break;
					// 再生開始
					case 4:
						this.m_girlAnimator.restartAnimation();
						this.m_blackObject.setActive(false);

						Singleton<SoundPlayer>.instance.playVoice("Cut03");
						Singleton<SoundPlayer>.instance.playSE("Air_Cut");

						this.m_buildMode++;
						break;
					// 必殺エフェクト表示
					case 5:
						this.m_fCnt += Time.deltaTime;
						if (this.m_fCnt >= FINISHER_WAIT) {
							this.m_fCnt = 0f;
							// A particle is spawned for each plate index that destroyAll reports
							// broken.
							int breakNum = this.m_buildPlate.destroyAll();
							for (int i = 0; i < breakNum; i++) {
								this.appParticle(i);
							}
							this.m_buildMode++;
						}
						break;
					// 床を崩す演出
					case 6:
						this.m_fCnt += Time.deltaTime;
						if (this.m_fCnt >= FINISHER02_WAIT) {
							this.m_fCnt = 0f;
							this.m_buildMode++;
						}
						break;
					case 7:
						for (int i = 0; i < this.m_finisherLevel; i++) {
							this.appComboCount(Vector3.zero);
						}
						for (int i = 0; i < this.m_finisherLevel; i++) {
							// Target counts are staggered 0.2 s apart, one per finisher level.
							this.addTargetCount(new Vector3(0f, 0f, 0f), i * 0.2f, 0);
						}
						// For example, level 3 with a combo of 10 scores (5 + 10) * 3 = 45.
						this.addScorePoint((FINISHER_CNT + this.m_comboCnt) * this.m_finisherLevel);

						bool endFlg2 = false;
						// Lowers up to one floor per level and stops early once goDownBuilding
						// reports the end.
						for (int i = 0; i < this.m_finisherLevel; i++) {
							endFlg2 = this.m_buildObject.goDownBuilding(false);
							if (endFlg2) {
								break;
							}
						}
						
						if (!endFlg2) {
							this.m_buildPlate.appPlate(false);
						}

						this.m_finisherFlg = false;
						this.m_finisherLevel = 0;
						Singleton<SoundPlayer>.instance.playSE("Build02");
						
						this.m_lifeBar.resetFinisherLevel();
						
						this.resetGainCount();
						
						this.m_buildMode++;
						break;

					case 8:
						this.m_bTimeSlider.fadeOutSlider();

						// Returning to 0 makes the next frame create a new slider and start a new
						// timed attempt.
						this.m_buildMode = 0;
						this.m_buildTime = 0f;
						this.m_twpQuake.enabled = false;
						this.m_backPanel.transform.localPosition = Vector3.zero;
						break;

				}
				// Once ended or dead, m_startFlg is cleared, so the state machine stops running.
				if (this.m_endFlg || this.m_deadFlg) {
					this.m_startFlg				= false;
					this.endCall();
				}

				this.gainLife(FINISHER_CNT, MINUS_LIFE, new Vector3(-1.6f, 5.2f, -19.3f));
			}
			
			if (!this.m_deadFlg) {
				this.checkIdleAnimation();
			}

			this.zoomUpCamera();

			// In level mode, every 20 floors raises the level. Level 1 gives a speed of 60 and a
			// 3.14 s limit. Subtracting 20 keeps any extra count for the next level.
			if (this.m_levelFlg && this.m_lvCount >= LVUP_COUNT) {
				this.addLevelUp();
				this.m_appLv = APP_BASIC + (this.m_level * APP_DIFF);
				this.m_buildTimeMax = 3.5f - ((this.m_appLv) * 0.006f);
				this.m_lvCount -= LVUP_COUNT;
			}
		}
	}
	
	/// <summary>
	/// 最大撃ち付けの画面揺れ処理
	/// </summary>
	private void appHitQueke() {
		
		// Shifts the building 12 units right; backPositionQueke restores m_defaultPosition.
		this.m_buildObject.transform.localPosition = new Vector3(12f, 0f, 0f);
		
	}
	private void backPositionQueke() {
		
		this.m_buildObject.transform.localPosition = this.m_defaultPosition;
		
	}
	
	/// <summary>
	/// エフェクトの色・位置指定
	/// </summary>
	private void appParticle(int no) {

		GameObject hit = (GameObject)GameObject.Instantiate(Resources.Load("Effect/Eff_Hit_5"));
		hit.transform.parent = this.m_ptclParent.transform;
		// Each plate index moves the hit 5 units left; index 2 gives x = 7.5 - 10 = -2.5.
		hit.transform.localPosition = this.HIT_POS - new Vector3(HIT_DIFF * no, 0f, 0f);
		// The integer Range excludes its upper bound, so the yaw is 0 to 358 degrees.
		hit.transform.localRotation = Quaternion.Euler(0f, Random.Range(0, 359), 0f);
		GameObject.Destroy(hit, hit.GetComponentInChildren<ParticleSystem>().duration);

		GameObject ptcl = (GameObject)GameObject.Instantiate(Resources.Load("Effect/SlashParticle"));
		// At finisher level 0, the particle keeps the prefab's own colour.
		if (this.m_finisherLevel != 0) {
			ptcl.particleSystem.startColor = FINISHER_COLOR[this.m_finisherLevel - 1];
		}
		ptcl.transform.parent = this.m_slashParent.transform;
		ptcl.transform.localPosition = Vector3.zero;
		Vector3 from = this.m_ptclParent.transform.localPosition;
		// Points the slash from the particle parent toward SLASH_POS, moved 17.5 units left per
		// plate index.
		Vector3 to = this.SLASH_POS - new Vector3(SLASH_DIFF * no, 0f, 0f);
		Vector3 relative = to - from ;
		Quaternion rotation = Quaternion.LookRotation(relative);
		// A blend factor of 1 yields exactly the target rotation.
		ptcl.transform.rotation = Quaternion.Slerp(ptcl.transform.rotation, rotation, 1);
		GameObject.Destroy(ptcl, ptcl.GetComponentInChildren<ParticleSystem>().duration);

	}

	/// <summary>
	/// カメラのズームアウト処理
	/// </summary>
	private void zoomOutCamera() {
		// Each call drops the distance by 2.5 * deltaTime, down to a floor of 1.1.
		this.m_cameraDistance -= Time.deltaTime * 2.5f;
		if (this.m_cameraDistance < 1.1f) {
			this.m_cameraDistance = 1.1f;
		}
		this.m_backPanel.transform.localScale = new Vector3(this.m_cameraDistance, this.m_cameraDistance, 1f);
		// The offset is added rather than set. While the distance is below 1.3, the camera keeps
		// moving on every frame that applies it; at 1.1 that is -1.6 per application.
		this.m_mainCamera.transform.localPosition += new Vector3(0f, 0f, (this.m_cameraDistance - 1.3f) * 8f);

		// Holds the zoomed-out view for 0.2 s before zoomUpCamera starts recovering.
		this.m_camBackCnt = 0.2f;
	}
	
	/// <summary>
	/// カメラのズームアップ処理
	/// </summary>
	private void zoomUpCamera() {
		this.m_camBackCnt -= Time.deltaTime;
		// 戻り待ち終了時
		if (this.m_camBackCnt <= 0f) {
			this.m_camBackCnt = 0f;
			// Recovers at 1 per second up to 1.3, so going from 1.1 back to 1.3 takes 0.2 s.
			this.m_cameraDistance += Time.deltaTime;
			if (this.m_cameraDistance > 1.3f) {
				this.m_cameraDistance = 1.3f;
			}
			this.m_backPanel.transform.localScale = new Vector3(this.m_cameraDistance, this.m_cameraDistance, 1f);
		}
		this.m_mainCamera.transform.localPosition += new Vector3(0f, 0f, (this.m_cameraDistance - 1.3f) * 8f);
	}

	
	#region /// 関数まとめ

	/// <summary>
	/// 狙われる女の子の処理
	/// </summary>
	private void taraiFallFunction() {

		// タライ吹っ飛ばす
		this.fallTarai(new Vector3(-280f, -60f + (160f * this.m_heightPoint), 0f), new Vector3(1.5f, 1.5f, 1f));

		// 命を減らす
		this.m_deadFlg = this.m_lifeBar.minusLife(MINUS_LIFE);
		// minusLife reports whether this miss was fatal; only then does the death animation play.
		if (this.m_deadFlg) {
			this.deadAnimation(Vector3.zero, false);
		}
		
		// コンボ消す
		this.banishComboCount();

		// Finisher mode is reset only when exactly 3 life points remain.
		if (this.m_lifeBar.LifePoint == 3) {
			this.m_lifeBar.FinisherMode = 0;
		}
	}

	#endregion // 関数まとめ

	private void appTimeSlider() {
		// A new slider prefab is instantiated for every attempt, under the common panel.
		GameObject slider = (GameObject)GameObject.Instantiate(Resources.Load("BuildTimeSlider"));
		slider.transform.parent = this.m_commonPanel.transform;
		slider.transform.localPosition = new Vector3(-180f, 480f, 0f);
		slider.transform.localScale = Vector3.one;
		this.m_bTimeSlider = slider.GetComponent<BuildTimeSlider>();
		this.m_bTimeSlider.appTimeSlider();
	}
}
