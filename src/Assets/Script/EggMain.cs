/*
 * Runs the egg-breaking stage. Start builds the scene hierarchy, reads the difficulty parameters
 * and hands them to EggObject, and Update handles spawning, touch attacks and the finisher
 * sequence each frame. A tap first tries a 3D raycast for the finisher collider. If that hits
 * nothing, a 2D overlap test picks the nearest egg collider, breakProcess asks EggObject to damage
 * it, and successProcess scores it and, in level mode, raises the difficulty. EggObject's
 * BanishCnt is polled every frame, and every fifth unbroken egg drops a tub that costs life.
 */
using UnityEngine;

public class EggMain : GameMain {
    //エサのオブジェクト
    private EggObject	m_eggObject;
	/// <summary>
	/// Atlas passed to EggObject for the egg, shell and chick sprites; the smoke and black overlay
	/// use the inherited game atlas instead.
	/// </summary>
	public	UIAtlas		m_eggAtlas;

	/// <summary>
	/// Camera of the back panel's parent; it turns touch points into world points for the 2D egg
	/// colliders, while m_commonCamera serves the 3D finisher raycast.
	/// </summary>
	private new Camera		m_backCamera;
	private SmokeObject		m_smokeObject;
	
	private const int		MINUS_LIFE = 1;			//エサ消滅によるライフ減少量
	
	/// <summary>
	/// Last touch position in screen coordinates, fed to both the raycast and the 2D overlap test.
	/// </summary>
	private Vector3			m_touchPoint = Vector3.zero;  //たらいの置き位置

	private const int 		FINISHER_CNT = 10;
	private const float		FINISHER_WAIT = 0.1f;
	public  GameObject		m_slashParticle;
	
	/// <summary>
	/// Seconds since the last automatic spawn; it only advances outside the finisher.
	/// </summary>
	private float			m_appTime;
	private const float 	FINISHER02_WAIT = 0.15f;
	/// <summary>
	/// Holder for slash and hit effects; its local position is subtracted from the egg world
	/// positions so effects point at and land on the struck egg.
	/// </summary>
	private GameObject		m_ptclParent;
	
	//ゲームレベル用
	private int				m_lifeLv;
	/// <summary>
	/// These levels come from the difficulty table row or, in level mode, are recomputed from
	/// m_level: m_lifeLv shortens egg lifetime, m_appLv shortens the spawn interval and m_metalLv
	/// raises the metal-egg chance.
	/// </summary>
	private int				m_appLv;
	/// <summary>
	/// Every LVUP_COUNT breaks add a level, and each level is worth LIFE_DIFF, APP_DIFF and
	/// METAL_DIFF of the three levels, the metal level capped at METAL_MAX.
	/// </summary>
	private const int		LVUP_COUNT = 10;
	private const int		BANISH_MAX = 5;
	private const int		LIFE_DIFF = 10;
	private const int		APP_DIFF = 10;
	private const int		METAL_DIFF = 2;
	private const int		METAL_MAX = 200;
	private int				m_metalLv;
	
	//Finisher時用
	private float 			m_fCnt;				//フィニッシャー用カウント
	/// <summary>
	/// Finisher step in Update: 0 waits, 1 lifts the dark overlay and plays sounds, 2 waits then
	/// plays the slash particle, 3 breaks every egg and returns to 0.
	/// </summary>
	private int				m_fMode;			//カウンター用モード

	public override void Start(){
		base.Start();
		m_gameCountMax = 30;
		
		m_girlAnimator.playBodyAnimation("Attack_Idle");
		m_girlAnimator.playHeadAnimation("Idle");
		m_girlAnimator.changeBodyAnimationSpeed(1.0f);
		m_girlAnimator.changeBodyAnimationSpeed(2.0f, "Attack_01");
		m_girlAnimator.changeBodyAnimationSpeed(2.0f, "Attack_02");

		m_backCamera = m_backPanel.transform.parent.camera;
		
		m_ptclParent = new GameObject("ParticleParent");
		// Dividing by 100 turns the offset (-400, 400) into (-4, 4).
		m_ptclParent.transform.localPosition = new Vector3(-400.0f / 100.0f, 400.0f / 100.0f, 1.0f);
		
		//背景とエサは同じ親の元に設置（設定をわかりやすく）
		GameObject eggObject = new GameObject ("EggObject");
		eggObject.transform.parent = gameObject.transform;
		eggObject.transform.localPosition	= Vector3.zero;
		eggObject.transform.localRotation	= Quaternion.Euler(Vector3.zero);
		eggObject.transform.localScale		= Vector3.one;

		m_taraiParent = new GameObject("TaraiParent");
		m_taraiParent.transform.parent = eggObject.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;

		//煙を生成
		m_smokeObject = eggObject.AddComponent<SmokeObject>();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;

		//暗転用オブジェクト生成
		m_blackObject = eggObject.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;
		//エサオブジェクトスクリプト追加
		m_eggObject = m_backPanel.AddComponent<EggObject>();
		// EggObject sits on the back panel, so egg sprites live in the panel's local space and are
		// hit-tested through m_backCamera.
		m_eggObject.m_sceneAtlas = m_eggAtlas;

		//基本設定
		m_bgmName		= "Egg_BGM";
		m_sceneName		= "Egg";
		m_cameraCnt		= 1.0f;

		// Stage 8 selects this stage's rows in the difficulty table; TargetMax 100 holds until the
		// table row overrides it.
		int stageNo = 8;
		m_targetObject.StageNo = stageNo;
		m_targetObject.TargetMax = 100;

		//難易度取得
		int difNo = GameDifficulty.NowDifficulty;

		//パラメータ設定
		if(!m_levelFlg){
			Entity_Difficulty difficultyFile = Resources.Load("Data/Difficulty") as Entity_Difficulty;

			// Rows are grouped per stage, DifficultyMax rows each: with difNo 1 and a
			// DifficultyMax of 3 the row is 1 + 8 * 3 = 25. param1 to param3 feed the life, spawn
			// and metal levels.
			m_targetObject.TargetMax = difficultyFile.param[difNo + stageNo * GameDifficulty.DifficultyMax].targetValue;	
			m_lifeLv = difficultyFile.param[difNo + stageNo * GameDifficulty.DifficultyMax].param1;
			m_appLv	 = difficultyFile.param[difNo + stageNo * GameDifficulty.DifficultyMax].param2;
			m_metalLv = difficultyFile.param[difNo + stageNo * GameDifficulty.DifficultyMax].param3;
		}else{
			// In level mode the target object is removed and the three levels keep their default
			// of 0 until the first level-up.
			Destroy(m_targetObject.gameObject);

			//ゲームレベルの場合格納情報も変更
			m_resultObject.StageNo = stageNo;
		}

		// Pushes the levels into EggObject, which must already exist, hence this comes last.
		setEggStatus();
	}
	
	public override void Update () {
		if(!MyNavigater.Instance.FadeFlg){
			base.Update();
			
			//開始コールが来たら煙を飛ばす
			if(m_startCallFlg){
				// Runs once per start call: two smoke puffs, then the flag is cleared so they
				// don't repeat.
				m_smokeObject.appSmoke(new Vector3(-420.0f, -320.0f, 0.0f));
				m_smokeObject.appSmoke(new Vector3(-380.0f, -200.0f, 0.0f));
				m_startCallFlg = false;
			}

			if(m_startFlg){
				if(!m_finisherFlg){
					m_appTime += Time.deltaTime;

					//演出周期毎にエサ発生（自動）
					if(m_appTime >= (0.7f - (m_appLv * 0.001f))){
						m_eggObject.appEggAuto();
						m_appTime = 0.0f;
					}
					
					//タッチでのたらいが置かれる場所用
					int touchCnt = TouchInput.checkMultiTouch();
					// -1 means no touch to handle this frame.
					if(touchCnt != -1){
						m_touchPoint = TouchInput.checkMultiTouchPosition(touchCnt);
						
						Ray ray = m_commonCamera.ScreenPointToRay(m_touchPoint);
						RaycastHit hit = new RaycastHit();
						// A 3D hit within 12 units is only acted on when the finisher gauge is in
						// mode 1 and the hit collider is the gauge's own; any other 3D hit does
						// nothing and never falls through to the egg test.
						if(Physics.Raycast(ray, out hit, 12.0f)){
							//ファイナライザーが発動した場合の当たり判定
							if(m_lifeBar.FinisherMode == 1){
								GameObject hitObj = hit.collider.gameObject;
								if(hitObj.GetComponent<BoxCollider>() == m_lifeBar.FinisherCollider){
									m_girlAnimator.playBodyAnimation("Attack_01");
									m_girlAnimator.playHeadAnimation("Attack");
									m_girlAnimator.changeHandTrailEnable(true);
									m_lifeBar.finisherBanish();
									m_lifeBar.FinisherMode = 2;
									
									// Enters the finisher: Update switches to the m_fMode
									// sequence, eggs stop timing out and the miss counter is
									// cleared.
									m_finisherFlg = true;
									resetGainCount();

									m_eggObject.StopFlg = true;
									m_eggObject.BanishCnt = 0;
								}
							}
						}else{
							//レイなしで一番近いエサを探し攻撃
							Vector2 checkPoint 		= m_backCamera.ScreenToWorldPoint(m_touchPoint);
							Collider2D[] gotColls	= Physics2D.OverlapPointAll(checkPoint);

							if(gotColls.Length != 0){
								float[] distance = new float[gotColls.Length];
								// The nearest search only runs with two or more hits; min starts
								// at 400, so if every hit is farther than that the first collider
								// stays the target.
								float min		 = 400.0f;
								GameObject target = gotColls[0].gameObject;
								if(gotColls.Length > 1){
									for(int i = 0; i < gotColls.Length; i++){
										distance[i] = Vector2.Distance(checkPoint, gotColls[i].gameObject.transform.position);
										if(distance[i] < min){
											min = distance[i];
											target = gotColls[i].gameObject;	
										}
									}
								}
		
								// Any tap on an egg collider plays the attack; breakProcess
								// decides whether it finished the egg.
								attackAnimation(true);
								breakProcess(target, false, true);
							}
						}
					}
				}else{
					switch(m_fMode){
					case 0:
						m_fCnt += Time.deltaTime;
						// After FINISHER_WAIT (0.1 s) the cut camera starts, the girl freezes and
						// the screen goes dark.
						if(m_fCnt >= FINISHER_WAIT){
							m_fCnt = 0.0f;
							m_fMode = 1;
							m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
							m_girlAnimator.stopAnimation();
							m_blackObject.setActive(true);
						}
						break;
					case 1:
						// Lasts a single frame: unfreezes, removes the dark overlay and plays the
						// cut sounds.
						m_girlAnimator.restartAnimation();
						m_blackObject.setActive(false);				
						Singleton<SoundPlayer>.instance.playVoice("Cut03");
						Singleton<SoundPlayer>.instance.playSE("Air_Cut");
						m_fMode = 2;
						break;
					case 2:
						m_fCnt += Time.deltaTime;
						if(m_fCnt >= FINISHER_WAIT){
							m_slashParticle.particleSystem.Play();
							m_fCnt = 0.0f;
							m_fMode = 3;
						}
						break;
					case 3:
						// Breaks every egg under AllParent that still has a CircleCollider2D,
						// which leaves out eggs timing out or already hit; finisher true sets
						// damage to HP, so metal eggs break too.
						CircleCollider2D[] allEggs = m_eggObject.AllParent.transform.GetComponentsInChildren<CircleCollider2D>();
						foreach(CircleCollider2D egg in allEggs){
							GameObject target = egg.gameObject;
							breakProcess(target, true, false);
						}

						// Resets for the next finisher and lets eggs resume their lifetimes.
						m_fMode = 0;
						m_finisherFlg = false;
						Singleton<SoundPlayer>.instance.playSE("Critical_Cut");
						m_lifeBar.resetFinisherLevel();
						resetGainCount();

						m_eggObject.StopFlg = false;

						break;
					}
				}
				
				//はずれたエサ5個毎にたらいが落ちる（ライフ減少）
				if(m_eggObject.BanishCnt >= BANISH_MAX){
					// A successful break also zeroes this count inside EggObject, so a tub needs
					// five timeouts with no break between.
					taraiFallFunction();
					m_eggObject.BanishCnt = 0;
				}

				//終了処理（タイム終了時も含む）
				if(m_endFlg || m_deadFlg){
					// Clearing m_startFlg means endCall runs only once.
					m_startFlg	= false;
					endCall();
				}
			}

			//タライ失敗時の演出終了後に設定
			if (!m_deadFlg)
			{
				checkIdleAnimation();
			}

			gainLife(LIFE_DIFF, MINUS_LIFE, new Vector3(-2.3f, 5.2f, -18.0f));
		}
	}
	
	//エサをわったときの処理
	private void breakProcess(GameObject obj, bool finisher, bool seFlg){
		// The parent position is read first; BreakColor and BreakPosition must be read after
		// breakEgg, which is what sets them.
		GameObject eggParent = obj.transform.parent.gameObject;
		Vector3 appPoint = eggParent.transform.localPosition;
		bool clearFlg = m_eggObject.breakEgg(obj, finisher);
		int typeNo = m_eggObject.BreakColor;
		int posNo = m_eggObject.BreakPosition;

		if(seFlg){
			Singleton<SoundPlayer>.instance.playSE("Shot");
		}

		//フィニッシャーモードでなければエフェクト発生
		if(!finisher){

			//パーティクル発生（ヒット位置）
			appParticle(posNo);
		}
			
		//成功していれば成功処理
		if(clearFlg){
			successProcess(appPoint, typeNo, finisher);
		}
	}
	
	//エサを割ったときの成功演出（共通）
	private void successProcess(Vector3 centerPos, int typeNo, bool finisher){
		//先にコンボ及びレベルカウント加算（スコアに影響するため）
		appComboCount(centerPos);
		
		// Score is (1 + combo / 4, truncated) times the finisher level on finisher breaks: combo
		// 10 gives 3 normally and 9 at finisher level 3.
		int fLevel = m_lifeBar.FinisherLevel;
		//得点取得
		int addScore = (1 + (int)(m_comboCnt * 0.25f)) * (finisher ? fLevel : 1);
		// Colour 6 is the metal egg: a flat 10 plus half the combo, with no finisher multiplier;
		// combo 10 gives 15.
		if(typeNo == 6){
			addScore = 10 + (int)(m_comboCnt * 0.5f);
		}
		addScorePoint(addScore);

		//フィニッシャーの格納レベルによって加算数が変わる
		int counterNum = fLevel + (fLevel - 1);
		for(int i = 0; i < (finisher ? counterNum : 1); i++){
			//ターゲットカウント加算（フィニッシャー時は少しずつずらす回数加算）
			addTargetCount(centerPos, i * 0.05f, typeNo);
		}
		
		if(m_levelFlg){
			m_lvCount++;
			//レベルアップチェック
			if(m_lvCount >= LVUP_COUNT){
				addLevelUp();
				m_appLv = m_level * APP_DIFF;
				m_lifeLv = m_level * LIFE_DIFF;
				m_metalLv = m_level * METAL_DIFF;
				//オーバーしてる場合は調整
				if(m_metalLv > METAL_MAX){
					m_metalLv = METAL_MAX;
				}
				// Subtracting keeps any surplus toward the next level.
				m_lvCount -= LVUP_COUNT;
				
				//エサのステータス再設定
				setEggStatus();
			}
		}
	}
	
	//たらい落下による減少処理
	private void taraiFallFunction(){
		//外れたたらいは落下させ変数を初期化
		fallTarai(new Vector3(-380.0f, 60.0f + m_heightPoint * 140.0f, 0.0f), new Vector3(1.5f, 1.5f, 1.0f));
		
		//ライフ減少処理（処理終了後の結果を格納しておく
		m_deadFlg = m_lifeBar.minusLife(MINUS_LIFE);
		if(m_deadFlg){
			deadAnimation(Vector3.zero, false);
		}

		//たらい消滅演出中にコンボカウント処理
		banishComboCount();
		
		//たらいが落ちた時点でカウントゼロに
		m_eggObject.BanishCnt = 0;
			
		//フィニッシャーゲージ関係
		if(m_lifeBar.LifePoint == 3){
			m_lifeBar.FinisherMode  = 0;
		}
	}
	
	//パーティクル発生用
	private void appParticle(int posType){
		GameObject effObj;
		effObj = Instantiate(Resources.Load("Effect/SlashParticle")) as GameObject;
		effObj.transform.parent = m_ptclParent.transform;
		effObj.transform.localPosition = Vector3.zero;
		
		//位置調整
		Vector3 pPosition = m_ptclParent.transform.localPosition;
		// WORLD_POS uses the same slot numbers as the eggs, so this is the direction from the
		// holder to the struck egg.
		Vector3 appPoint  = m_eggObject.WorldPos[posType] - pPosition;
		Quaternion angle = Quaternion.LookRotation(appPoint);
		// Slerp with t 1 yields the target rotation outright.
		effObj.transform.rotation = Quaternion.Slerp(effObj.transform.rotation, angle, 1.0f);
		// Each effect destroys itself after its particle system's duration.
		Destroy(effObj, effObj.GetComponentInChildren<ParticleSystem>().duration);
		
		//Hitパーティクル生成
		effObj = Instantiate(Resources.Load("Effect/Eff_Hit_1bd")) as GameObject;
		effObj.transform.parent = m_ptclParent.transform;
		effObj.transform.localPosition = appPoint;
		ParticleSystem ptcl = effObj.GetComponentInChildren<ParticleSystem>();
		Destroy(effObj, ptcl.duration);
	}

	//エサのステータス再設定
	private void setEggStatus(){
		if(m_eggObject != null){
			// Lifetime in seconds for eggs spawned afterwards: level 0 gives 3.5 s and lifeLv 100
			// gives 3.5 - 1.066 = 2.434 s; eggs already on screen keep their value.
			m_eggObject.LifeMax = 3.5f - m_lifeLv * 0.01066f;
			// Used directly as the metal threshold in appEggAuto.
			m_eggObject.MetalMax = m_metalLv;
		}
	}
}
