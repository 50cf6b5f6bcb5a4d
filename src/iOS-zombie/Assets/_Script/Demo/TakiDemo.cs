/*
 * Plays a scripted, self-running demo of the waterfall rhythm game. Start builds the wood,
 * waterfall, rhythm bar, rhythm manager and effect parents. Update then drives everything from
 * m_demoCnt: each slot of m_demoSwitch fires once when its time passes. A step moves or taps the
 * finger sprite and raises m_demoPush or m_demoFinisher as if the player had acted. Rhythm objects
 * spawn from m_demoRhythm every 0.6 s and slide down each frame; a push judges those in the hit
 * window, ones that fall past the bottom cost life, and the finisher clears them all. Any touch
 * returns to the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class TakiDemo : GameMain {
	
	//--------------
	// 定数
	//--------------
	
	private const int RHYTHM_MAX = 20;			// リズムリストの最大
	private const int RHYTHM_NUM = 10;			// リズムの最大数
	private const float WAIT_MAX = 0.25f;	// 流れるリズム待ち時間
	
	/// <summary>
	/// Count of timed demo steps; m_demoSwitch has one flag per step, and Update's switch handles
	/// cases 0 to 18.
	/// </summary>
	private const int DEMO_NUM = 19;
	
	//--------------
	// 滝
	//--------------
	
	private WoodObject m_woodObject;			// 木製オブジェクト
	private WaterFallObject m_wfObject;			// 滝オブジェクト
	
	//--------------
	// リズム
	//--------------
	
	private float[] PARTICLE_X = new float[]{-6.5f, 6.5f};						// パーティクルX値
	/// <summary>
	/// X used for the combo pop-up when a push hits, indexed by posNo (0 is the negative, left
	/// side; 1 is the right).
	/// </summary>
	private float[] TARGET_X = new float[]{-1.45f, 1.45f};						// ターゲットX値
	
	/// <summary>
	/// Number of rhythm objects the demo spawns. It is raised from 10 to 16 at the 13 s step, and
	/// never exceeds m_demoRhythm's 16 entries, so m_demoRhythm[m_demoNum] stays in range.
	/// </summary>
	private int m_demoMax = 10;
	/// <summary>
	/// Spawn order of rhythm types, passed one per spawn to appRhythmObject.
	/// </summary>
	private int[] m_demoRhythm = new int[]{0, 0, 1, 1, 0, 0, 0, 1, 1, 1, 0, 0, 1, 1, 0, 1};
	
	private TakiRhythmBar m_rhythmBar;			// リズムバー
	private TakiRhythmManager m_rhythmManager;	// リズムマネージャー
	private GameObject m_rhythmsParent;			// リズムの親オブジェクト
	/// <summary>
	/// Rhythm objects still falling; they are moved every frame and removed when missed, hit or
	/// swept by the finisher.
	/// </summary>
	private List<GameObject> m_rhythmList;		// リズムのリスト
	/// <summary>
	/// Objects that were hit or swept and are fading out; each is destroyed once its sprite alpha
	/// reaches 0.
	/// </summary>
	private List<GameObject> m_successList;		// 成功した時のリスト
	private List<int> m_timingList;				// ジャストタイミングのリスト
	private GameObject m_valueParent;			// 効果音値の親オブジェクト
	
	public UIAtlas m_takiAtlas;					// リズム用画像
	public Camera m_nguiCamera;					// NGUI用カメラ（ターゲットの位置調整用で使う）
	public GameObject[] m_takiParticles;		// 滝のパーティクル
	public UIAtlas m_waterAtlas;					// 滝用アトラス
	
	//--------------
	// パーティクル
	//--------------
	
	private GameObject m_ptclParent;	// パーティクルの親オブジェクト
	
	//--------------
	// デモ関係
	//--------------
	
	private FingerObject m_fingerObject;			// 指
	/// <summary>
	/// Index 0 is the left finger spot and index 1 the right.
	/// </summary>
	private Vector3[] m_demoFingerPos = new Vector3[]{	new Vector3(-320.0f, -160.0f, 0.0f),
														new Vector3(400.0f, -160.0f, 0.0f)};	// 指の座標
	
	//--------------
	// 便利関数
	//--------------
	
	private float m_takiCnt;					// 滝の時間
	private float m_takiMax;					// 滝の最大時間
	
	private int m_takiMode;						// 滝のモード
	private int m_rhythmSpeed;					// リズムの速さ
	private float m_fCnt;						// フィニッシュ用カウンター
	
	/// <summary>
	/// Seconds since the game started; every demo step compares against it.
	/// </summary>
	private float m_demoCnt;
	/// <summary>
	/// Set by a demo tap step and cleared in the same frame's judging branch.
	/// </summary>
	private bool m_demoPush;
	private bool m_demoFinisher;
	private bool m_demoSuccess;
	private bool[] m_demoSwitch;
	
	/// <summary>
	/// Time since the last spawn; reset to 0 on each spawn.
	/// </summary>
	private float m_appTime;
	/// <summary>
	/// Index of the next m_demoRhythm entry to spawn.
	/// </summary>
	private int m_demoNum;
	
	//--------------
	// セカンダリー
	//--------------

	public override void Start () {
		
		m_demoFlg = true;
		// Every step starts unfired; Update sets a flag to true once its time passes, so each step
		// runs exactly once.
		m_demoSwitch = new bool[DEMO_NUM];
		for(int i=0;i<DEMO_NUM;i++) {
			m_demoSwitch[i] = false;
		}
		
		base.Start();
		m_gameCountMax = 36;
		
		// モデルのアニメーション開始
		m_girlAnimator.playBodyAnimation("Taki_01");
		m_girlAnimator.playHeadAnimation("Taki_01");
		
		GameObject takiObject = new GameObject("TakiObject");
		takiObject.transform.parent = gameObject.transform;
		takiObject.transform.localPosition = Vector3.zero;
		takiObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		takiObject.transform.localScale = Vector3.one;
		// The wood, the waterfall and the black curtain share one TakiObject child of this object.
		m_woodObject = takiObject.AddComponent<WoodObject>();
		m_woodObject.m_sceneAtlas = m_takiAtlas;
		m_woodObject.appLeftWood();
		m_woodObject.appRightWood();
		
		m_wfObject = takiObject.AddComponent<WaterFallObject>();
		m_wfObject.m_sceneAtlas = m_waterAtlas;
		m_wfObject.appWaterFall(m_backPanel);
		
		// The bar itself is only shown on the first started frame, in Update.
		m_rhythmBar = m_commonPanel.AddComponent<TakiRhythmBar>();
		m_rhythmBar.m_sceneAtlas = m_takiAtlas;

		// 滝の桶
		m_taraiParent = new GameObject("TaraiParent");
		m_taraiParent.transform.parent = gameObject.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;
		
		// 暗幕
		m_blackObject = takiObject.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;
		
		// 効果音値の親オブジェクト
		m_valueParent = new GameObject("ValueParent");
		m_valueParent.transform.parent = m_commonPanel.transform;
		m_valueParent.transform.localPosition = Vector3.zero;
		m_valueParent.transform.localScale = Vector3.one;
		
		// リズムの親オブジェクト
		m_rhythmsParent = new GameObject("RhythmsParent");
		m_rhythmsParent.transform.parent = m_commonPanel.transform;
		m_rhythmsParent.transform.localPosition = Vector3.zero;
		m_rhythmsParent.transform.localScale = Vector3.one;
		
		// リズムの管理オブジェクト
		m_rhythmManager = m_rhythmsParent.AddComponent<TakiRhythmManager>();
		m_rhythmManager.m_sceneAtlas = m_takiAtlas;
		
		// リズムリスト
		m_rhythmList = new List<GameObject>();
		
		// 成功リスト
		m_successList = new List<GameObject>();
		
		// タイミングリスト
		m_timingList = new List<int>();
		
		// パーティクルの親オブジェクト
		m_ptclParent = new GameObject("PaticleParent");
		// This parent is not attached to anything, so it sits at world Y 4 and every water and
		// impact effect is placed relative to it.
		m_ptclParent.transform.localPosition = new Vector3(0.0f, 4.0f, 0.0f);
		
		m_fingerObject = m_commonPanel.AddComponent<FingerObject>();
		m_fingerObject.m_sceneAtlas = m_gameAtlas;
		
		// デモオブジェクト
		DemoObject demoObject = m_commonPanel.AddComponent<DemoObject>();
		demoObject.m_sceneAtlas = m_gameAtlas;
		demoObject.appDemoObject();
		
		// モデルと高さ調整を行う
		GameObject girl = GameObject.FindGameObjectWithTag("Girl_M");
		HeightSlider hs = girl.GetComponent<HeightSlider>();
		// Maps the slider around its midpoint and shifts the model. For example, SliderParam 0.75
		// gives (0.75-0.5)*2 = 0.5, so DefaultY drops by 0.5*1.25 = 0.625; 0.5 leaves it
		// unchanged.
		float fValue = hs.SliderParam;
		fValue = (fValue - 0.5f) * 2.0f;
		hs.DefaultY += fValue * -1.25f;
		
		m_takiMax =  WAIT_MAX;
		m_bgmName = "Taki_BGM";
		
		// 不要なものは削除
		Destroy(m_targetObject.gameObject);
		
		// カメラの位置調整
		ChopCamera chopCamera = m_finisherCamera.GetComponent<ChopCamera>();
		// Two positions for the camera work started by the demo finisher step.
		chopCamera.setCameraPosition(0, new Vector3(11.0f, 11.5f, 4.5f));
		chopCamera.setCameraPosition(1, new Vector3(00.0f, 09.0f, 10.0f));
	}

	public override void Update() {
		
		// Nothing updates while a screen fade runs, base.Update included.
		if(MyNavigater.Instance.FadeFlg) return;
		
		base.Update();

		m_wfObject.updateWaterFall();
		
		// タッチで戻る
		if(TouchInput.checkTouch()) {
			// Any touch ends the demo early; step 18 calls backMenu itself at 19.5 s.
			backMenu();
		}
		
		// 最初の処理
		if(m_startCallFlg) {
			// Runs once, on the first frame the base sets m_startCallFlg.
			m_rhythmBar.appRhythmBar(m_rhythmsParent);			// リズムバー
			m_startCallFlg = false;
		}
		
		// リズムを移動させる
		if(!m_finisherFlg) {
			// Rhythms fall at 800/3.5 ≈ 228.6 units per second, scaled by frame time, and freeze
			// while the finisher runs.
			foreach(GameObject obj in m_rhythmList) {
				float fSpeed = 3.5f;
				if(fSpeed < 0.5f) {
					fSpeed = 0.5f;
				}
				float moveY = 800.0f / fSpeed;
				obj.transform.localPosition -= new Vector3(0.0f, moveY * Time.deltaTime, 0.0f);
			}
		}
		
		bool failedFlg = false;		// 失敗フラグ
		// Both are written by the step switch and by the RemoveAll lambdas below, which capture
		// them; the last write in the frame decides where the value pop-up and particle go.
		int posNo = 0;				// 座標番号
		
		// 開始
		if(m_startFlg) {
			
			// デモ
			
			m_demoCnt += Time.deltaTime;
			// Every unfired step is checked each frame, so several steps can fire in one frame
			// after a long frame.
			for(int i=0;i<DEMO_NUM;i++) {
				if(!m_demoSwitch[i]) {
					switch(i) {
					case 0:
						if(m_demoCnt >= 1.0f) {
							m_fingerObject.appFinger(m_demoFingerPos[0]);
							m_demoSwitch[i] = true;
						}
						break;
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
						// Taps come at 2.90 s plus 0.60 s per step: step 1 at 2.90 s, step 4 at
						// 4.70 s, step 8 at 7.10 s. Steps 3, 4 and 8 judge the right side (posNo
						// 1), the rest the left.
						if(m_demoCnt >= 2.90f + ((i - 1) * 0.60f)) {
							m_fingerObject.tapFinger();
							m_demoPush = true;
							m_demoSwitch[i] = true;
							posNo = (i == 3 || i == 4 || i == 8) ? 1 : 0;
						}
						break;
					case 9:
					case 10:
						// Two more right-side taps, at 8.1 s and 11.1 s.
						if(m_demoCnt >= 8.1f + ((i - 9) * 3.0f)) {
							m_fingerObject.tapFinger();
							m_demoPush = true;
							m_demoSwitch[i] = true;
							posNo = 1;
						}
						break;
					case 11:
					case 12:
						// Step 11 moves the finger right at 3.5 s, and step 12 moves it back left
						// at 4.7 s.
						if(m_demoCnt >= 3.5f + ((i - 11) * 1.2f)) {
							int iPos = (i == 11) ? 1 : 0;
							m_fingerObject.moveFinger(m_demoFingerPos[iPos]);
							m_demoSwitch[i] = true;
						}
						break;
					case 13:
						if(m_demoCnt >= 6.5f) {
							m_fingerObject.moveFinger(m_demoFingerPos[1]);
							m_demoSwitch[i] = true;
						}
						break;
					case 14:
						if(m_demoCnt >= 13.0f) {
							// At 13 s the finisher gauge is made ready and six more rhythms, up to
							// 16, may spawn.
							m_lifeBar.finisherActive();
							m_demoSwitch[i] = true;
							m_demoMax = 16;
						}
						break;
					case 15:
						if(m_demoCnt >= 15.0f) {
							m_fingerObject.moveFinger(new Vector3(-148.0f, -290.0f, 0.0f));
							m_demoSwitch[i] = true;
						}
						break;
					case 16:
						if(m_demoCnt >= 16.80f) {
							m_fingerObject.tapFinger();
							m_demoSwitch[i] = true;
						}
						break;
					case 17:
						// The finisher is raised 0.05 s after the tap at 16.80 s.
						if(m_demoCnt >= 16.85f) {
							m_demoFinisher = true;
							m_demoSwitch[i] = true;
						}
						break;
					case 18:
						if(m_demoCnt >= 19.50f) {
							backMenu();
							m_demoSwitch[i] = true;
						}
						break;

					}
				}
				
			}
			
			
			// リズムを流す
			if(m_demoNum < m_demoMax) {
				float fTime = 0.6f;
				if(fTime < 0.3f) {
					fTime = 0.3f;
				}
				m_appTime += Time.deltaTime;
				if(m_appTime >= fTime) {
					m_rhythmList.Add(m_rhythmManager.appRhythmObject(m_rhythmsParent, m_demoRhythm[m_demoNum]));
					m_appTime = 0.0f;
					m_demoNum++;
				}
			}
			
			// 範囲外になったリズムのリストを取得する
			List<GameObject> removeList = new List<GameObject>();
			List<GameObject> animList = new List<GameObject>();
			
			// 範囲外のリズムを削除する
			m_rhythmList.RemoveAll( delegate(GameObject obj)
			{
				bool boRemove = false;
				Vector3 pos = obj.transform.localPosition;
				// A rhythm reaching Y -400 is a miss. It is destroyed, the frame fails, and posNo
				// becomes the index of the manager's lane X equal to its X; if none matches, posNo
				// keeps its earlier value.
				if(pos.y <= -400.0f) {
					boRemove = true;
					removeList.Add(obj);
					
					// ライフを減らす
					failedFlg = true;
					
					// 値を取得する
					for(int i=0;i<m_rhythmManager.PointNum;i++) {
						if(pos.x == m_rhythmManager.PointX[i]) {
							posNo = i;
							break;
						}
					}
				}
				return boRemove;
			});
			
			// フィニッシャー
			if(m_finisherFlg) {
				// m_fCnt is 0 on the first finisher frame, so the curtain is lifted and the voice
				// played once per finisher.
				if(m_fCnt <= 0.0f) {
					m_blackObject.setActive(false);
					SoundPlayer.instance.playVoice("Cut03");
				}
				
				m_fCnt += Time.deltaTime;
				// After 0.5 s every remaining rhythm is swept into animList with one combo and,
				// when leveling, one level count each, and the finisher ends.
				if(m_fCnt >= 0.5f) {
					m_fCnt = 0.0f;

					// エフェクト作成
					appParticleImpact();
					
					// 効果音
					SoundPlayer.instance.playSE("Bomb");
					
					m_rhythmList.RemoveAll( delegate(GameObject obj) {
						animList.Add(obj);
						
						Vector3 pos = obj.transform.localPosition;
						appComboCount(pos);

						// レベルアップバー
						if(m_levelFlg) {
							m_lvCount++;
						}
						
						return true;
					});
					
					m_finisherFlg = false;
					
					// アニメーションを再生
					m_girlAnimator.restartBodyAnimation();
					
					// フィニッシャーゲージを初期化する
					m_lifeBar.resetFinisherLevel();
					
					// 滝のパーティクルを再生
					foreach(GameObject obj in m_takiParticles) {
						obj.GetComponent<ParticleSystem>().Play();
					}
				}
				
						
			} else if(m_demoPush) {
				// リズムをチェックする
			m_rhythmList.RemoveAll( delegate(GameObject obj)
			{
				bool boRemove = false;
				
				Vector3 pos = obj.transform.localPosition;
				// A Y between -185 and -95 is a full hit (value 0, combo, water particle); up to
				// 20 units further either side, -205 to -75, is a near hit (value 1, sound only).
				// The side judged is posNo from the tap step, not the object's X, and every object
				// in the window is taken by one tap.
				if(pos.y <= -95.0f && pos.y >= -185.0f) {
					boRemove = true;
					animList.Add(obj);
	
					// エフェクトを作成する
					appComboCount(new Vector3(TARGET_X[posNo], -0.30f, 0.0f));
					appParticle(posNo);
					
					// 効果音
					SoundPlayer.instance.playSE("Water");
					
					appValue(posNo, 0);
				}
				// 1つ前はOKだったか
				else if(pos.y <= -75.0f && pos.y >= -205.0f) {
					boRemove = true;
					animList.Add(obj);
					
					// 効果音
					SoundPlayer.instance.playSE("Water");
					appValue(posNo, 1);
				}
				return boRemove;
			});
				
				// アニメーションしないものは失敗とする
				if(animList.Count == 0) {
					failedFlg = true;
				}
				
				m_demoPush = false;
			} else if(m_demoFinisher) {
				// Stops the body animation and waterfall particles, lowers the curtain and sets
				// m_finisherFlg, so the finisher branch above runs from the next frame and taps
				// are no longer judged.
				m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
				
				// アニメーションを停止する
				m_girlAnimator.stopBodyAnimation();
				
				
				m_blackObject.setActive(true);
				
				m_finisherFlg = true;
				
				// フィニッシャーゲージ削除
				m_lifeBar.finisherBanish();
				
				// ライフゲージは猫の表示にしたままにしておく
				m_lifeBar.FinisherMode = 2;
				
				// ゲージをリセットする
				resetGainCount();

				// 滝のパーティクルを停止する
				foreach(GameObject obj in m_takiParticles) {
					obj.GetComponent<ParticleSystem>().Pause();
				}
				
				m_demoFinisher = false;
			}
			
			// 失敗
			if(failedFlg) {
				// 桶を出す
				fallTarai(new Vector3(0.0f, 280.0f, 0.0f), new Vector3(2.0f, 2.0f, 1.0f));
				
				// One penalty per frame however many rhythms failed: fallTarai, one life lost,
				// combo cleared, value 2 shown at posNo.
				m_deadFlg = m_lifeBar.minusLife(1);

				banishComboCount();
				
				appValue(posNo, 2);
			}
			
			// 成功したリストから透明になったものを取得する
			m_successList.RemoveAll( delegate(GameObject obj) 
			{
				bool boRemove = false;
				// Objects queued from animList in earlier frames reach alpha 0 after the 0.2 s
				// delay plus the 0.2 s fade, and are then destroyed.
				if(obj.GetComponent<UISprite>().alpha == 0.0f) {
					boRemove = true;
					removeList.Add(obj);
				}
				return boRemove;
			});
			
			// 演出
			foreach(GameObject obj in animList) {
				// Each caught object changes sprite, fades after 0.2 s, and reuses its own
				// TweenScale to grow to 512 over 0.4 s.
				obj.GetComponent<UISprite>().spriteName = "st02_dew_01";
				
				// 透明にする
				TweenAlpha tAlpha = TweenAlpha.Begin(obj, 0.2f, 0.0f);
				tAlpha.delay = 0.2f;
				
				// 成功リストに追加
				m_successList.Add(obj);
				
				// 拡大する
				TweenScale tScale = obj.GetComponent<TweenScale>();
				tScale.enabled = false;
				tScale.to = new Vector3(512.0f, 512.0f, 1.0f);	// 回収した時の大きさ
				tScale.style = UITweener.Style.Once;
				tScale.enabled = true;
				tScale.duration = 0.40f;
				tScale.Play(true);
				tScale.Reset();
			}
			
			// 削除
			foreach(GameObject obj in removeList) {
				Destroy(obj);
			}
			
			
			// 状態によってボディーアニメーション変更
			switch(m_lifeBar.LifePoint) {
			case 6:
				if(!m_girlAnimator.checkBodyAnimationIsPlaying("Taki_02")) {
					m_girlAnimator.changeBodyAnimation("Taki_02", 0.5f);
					m_girlAnimator.changeBodyAnimation("Taki_02", 0.5f);
					for(int i=0;i<3;i++) {
						moveParticlePosition(i, new Vector3(0.0f, 0.0f, -0.5f));
					}
				}
				break;
			case 3:
				if(!m_girlAnimator.checkBodyAnimationIsPlaying("Taki_03")) {
					m_girlAnimator.changeBodyAnimation("Taki_03", 0.5f);
					m_girlAnimator.changeBodyAnimation("Taki_03", 0.5f);
					moveParticlePosition(0, new Vector3(0.0f, -1.0f, 0.0f));
					moveParticlePosition(1, new Vector3(-0.4f, -0.6f, -1.0f));
					moveParticlePosition(2, new Vector3(0.4f, -0.6f, -1.0f));
				}
				break;
			}
			
		}
		
	}
	
	//----------------------
	// パーティクルの位置を変える
	//----------------------
	private void moveParticlePosition(int idx, Vector3 vecMove) {
		// The target is the current local position plus vecMove, so offsets add up across calls;
		// an existing SpringPosition is retargeted rather than adding a second one.
		Vector3 pos = m_takiParticles[idx].transform.localPosition;
		SpringPosition sping = m_takiParticles[idx].GetComponent<SpringPosition>();
		if(sping == null) {
			sping = SpringPosition.Begin(m_takiParticles[idx], pos + vecMove, 10.0f);
		} else {
			sping.enabled = false;
			sping.target = pos + vecMove;
			sping.strength = 10.0f;
			sping.enabled = true;
		}
	}
	
	//----------------------
	// パーティクルを作成する
	//----------------------
	private void appParticle(int posNo) {
		// 水フィルター
		GameObject obj = Instantiate(Resources.Load("Effect/Eff_Water_2")) as GameObject;
		obj.transform.parent = m_ptclParent.transform;
		obj.transform.localPosition = new Vector3(PARTICLE_X[posNo], -6.5f, 0.0f) + new Vector3(1800.0f, 1800.0f, 0.0f);
		
		obj.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 359));
		Destroy(obj, obj.GetComponentInChildren<ParticleSystem>().duration * 3.0f);
	}
	
	//----------------------
	// パーティクルを作成する
	//----------------------
	private void appParticleImpact() {

		// The impact effect is removed 0.3 s before its particle duration ends.
		GameObject obj = Instantiate(Resources.Load("Effect/Eff_Impact_01")) as GameObject;
		obj.transform.parent = m_ptclParent.transform;
		obj.transform.localPosition = new Vector3(0.0f, 2.75f, -15.0f);
		Destroy(obj, obj.GetComponentInChildren<ParticleSystem>().duration - 0.3f);
	}
	
	//----------------------
	// 値を作成する
	//----------------------
	private void appValue(int posNo, int valueNum) {
		// Pop-up at the lane X for posNo and Y -100; valueNum is 0 for a hit, 1 for a near hit and
		// 2 for a miss, as chosen by Update.
		GameObject obj = new GameObject("Value");
		obj.transform.parent = m_valueParent.transform;
		obj.transform.localPosition = new Vector3(m_rhythmManager.PointX[posNo], -100.0f, 0.0f);
		obj.transform.localScale = Vector3.one;
		TakiValueObject takiValueObject = obj.AddComponent<TakiValueObject>();
		takiValueObject.m_sceneAtlas = m_takiAtlas;
		takiValueObject.appValue(valueNum);
	}
}
