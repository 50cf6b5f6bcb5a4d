/*
 * Plays a scripted, self-running demo of the zombie chop game. Start builds the table, zombie,
 * blood, slash, smoke and curtain objects on one child, and the first started frame places them
 * and creates a chop gauge. Each frame m_demoCnt fires one-shot steps that tap the finger sprite
 * and, near each tap, fix the gauge's ThumbAngle and set m_demoPush, or later set m_demoFinisher.
 * m_chopMode then runs the chop: 0 waits for a push, 2 slashes or 1 and 3 darken and slash for the
 * finisher, 4 cuts, 5 handles a miss, and 6 to 9 wait, replace the zombie and bring a new gauge
 * before returning to 0.
 */
using UnityEngine;

public class ZombieDemo : GameMain {
	
	//--------------
	// 定数
	//--------------
	
	private const float SLASH01_MAX = 0.30f;		// 出た状態の時間
	/// <summary>
	/// Mode 3: time from lifting the curtain to the cut.
	/// </summary>
	private const float SLASH02_MAX = 0.20f;		// 暗さが抜ける時間
	/// <summary>
	/// Mode 1: time before the finisher darkening.
	/// </summary>
	private const float SLASH03_MAX = 0.15f;		// 暗くなる時間
	/// <summary>
	/// Mode 6: pause after a cut or miss before idling again.
	/// </summary>
	private const float WAIT_MAX = 0.5f;		// 待機時間
 	private const float WAIT02_MAX = 0.3f;		// 待機時間02
	private const float FAILED_WAIT = 0.3f;		// 失敗タイミングの時間
 	/// <summary>
 	/// One flag per timed step, handled by cases 0 to 11 in Update.
 	/// </summary>
 	private const int DEMO_NUM = 12;
	
	//--------------
	// ゾンビ
	//--------------
	
	private TableObject m_tableObject;	// 堂オブジェクト
	private ZombieObject m_zombieObject;	// ゾンビ用オブジェクト
	private BloodObject m_bloodObject;		// 血用オブジェクト
	private SlashObject m_slashObject;		// 斬撃用オブジェクト
	private SmokeObject m_smokeObject;	// 煙用オブジェクト
	
	/// <summary>
	/// Replaced by a new instance each time appChopGauge runs.
	/// </summary>
	private ChopGauge m_chopGauge;		// チョップゲージ
	
	private FingerObject m_fingerObject;	// 指
	
	private GameObject m_valueParent;		// 値の親オブジェクト
	
	public GameObject m_milkParticle; 		// 血ミルクパーティクル
	public GameObject m_slashParticle;		// 切り裂いた後のパーティクル
	public UIAtlas m_zombieAtlas;			// ゾンビ用アトラス
	
	//--------------
	// 便利関数
	//--------------

	private int m_chopMode;					// モード
	/// <summary>
	/// Read from the gauge when a push is handled, or forced to 5 for the finisher; 0 is a miss and
	/// 5 takes the finisher path.
	/// </summary>
	private int m_chopPower;					// 斬撃力
	/// <summary>
	/// Shared timer for the timed modes; each mode resets it to 0 when it moves on.
	/// </summary>
	private float m_slashCnt;				// 斬撃カウンター
	private int m_motionCnt;				// モーションカウンター
	
	//--------------
	// デモ
	//--------------
	
	private float m_demoCnt;
	/// <summary>
	/// Cleared by mode 0 when it reads it; a push raised while another mode runs waits until mode 0
	/// comes back.
	/// </summary>
	private bool m_demoPush;
	private bool m_demoFinisher;
	private bool[] m_demoSwitch;
	
	//--------------
	// セカンダリー
	//--------------

	public override void Start () {
		
		m_demoFlg = true;
		
		m_demoSwitch = new bool[DEMO_NUM];
		for(int i=0;i<8;i++) {
			m_demoSwitch[i] = false;
		}
		
		
		base.Start();
		m_gameCountMax = 30;
		
		m_girlAnimator.playBodyAnimation("Attack_Idle");
		m_girlAnimator.playHeadAnimation("Idle");
		m_girlAnimator.changeBodyAnimationSpeed(1.0f);
		// Attack_01 plays at 1.3 times speed, other body animations at 1.0.
		m_girlAnimator.changeBodyAnimationSpeed(1.3f, "Attack_01");
		
		GameObject chopObject = new GameObject("ChopObject");
		chopObject.transform.parent = gameObject.transform;
		chopObject.transform.localPosition = Vector3.zero;
		chopObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		chopObject.transform.localScale = Vector3.one;
		m_tableObject = chopObject.AddComponent<TableObject>();
		m_tableObject.m_sceneAtlas = m_zombieAtlas;
		
		m_zombieObject = chopObject.AddComponent<ZombieObject>();
		m_zombieObject.m_sceneAtlas = m_zombieAtlas;
		
		m_bloodObject = chopObject.AddComponent<BloodObject>();
		m_bloodObject.m_sceneAtlas = m_zombieAtlas;
		
		m_slashObject = chopObject.AddComponent<SlashObject>();
		m_slashObject.m_sceneAtlas = m_gameAtlas;
		
		// 桶用親オブジェクト
		m_taraiParent = new GameObject("TaraiParent");
		m_taraiParent.transform.parent = chopObject.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;
		
		// 煙
		m_smokeObject = chopObject.AddComponent<SmokeObject>();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;
		
		// 暗幕
		m_blackObject = chopObject.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;
		
		// 値の親オブジェクト
		m_valueParent = new GameObject("ValueParent");
		m_valueParent.transform.parent = m_commonPanel.transform;
		m_valueParent.transform.localPosition = Vector3.zero;
		m_valueParent.transform.localScale = Vector3.one;
		
		// デモオブジェクト
		DemoObject demoObject = m_commonPanel.AddComponent<DemoObject>();
		demoObject.m_sceneAtlas = m_gameAtlas;
		demoObject.appDemoObject();
		
		m_fingerObject = m_commonPanel.AddComponent<FingerObject>();
		m_fingerObject.m_sceneAtlas = m_gameAtlas;
		
		m_bgmName = "Zombie_BGM";
		
		// 不要なものは削除
		Destroy(m_targetObject.gameObject);
	}

	public override void Update() {
		
		// Nothing updates while a screen fade runs.
		if(MyNavigater.Instance.FadeFlg) return;
		
		base.Update();
		
		// Runs once, on the first frame the base sets m_startCallFlg; the zombie starts
		// transparent.
		if(m_startCallFlg) {
			// ゾンビ配置
			m_tableObject.appTable();				// 机
			m_zombieObject.appZombie();			// ゾンビ
			m_zombieObject.alphaZombie();			// ゾンビを透明にする
			m_smokeObject.appSmoke(new Vector3(0.0f, -240.0f, 0.0f));	// 煙

			
			// チョップバー
			appChopGauge();
			
			m_startCallFlg = false;
		}
		
		// タッチで戻る
		if(TouchInput.checkTouch()) {
			// Any touch ends the demo early; step 11 calls backMenu itself at 22.5 s.
			backMenu();
		}

		if(m_startFlg) {
			
			// デモ
			
			m_demoCnt += Time.deltaTime;
			for(int i=0;i<DEMO_NUM;i++) {
				
				if(!m_demoSwitch[i]) {
					
					switch(i) {
					case 0:
						if(m_demoCnt >= 2.0f) {
							m_fingerObject.appFinger(new Vector3(40.0f, 80.0f, 0.0f));
							m_demoSwitch[i] = true;
						}
						break;
					case 1:
						if(m_demoCnt >= 5.0f) {
							m_fingerObject.tapFinger();
							m_demoSwitch[i] = true;
						}
						break;
					case 2:
						// This push comes at 4.95 s, 0.05 s before its tap animation at 5.0 s; the
						// pushes at 8.15 s and 13.00 s come 0.05 s after their taps.
						if(m_demoCnt >= 4.95f) {
							m_demoPush = true;
							// The three pushes use angles 6, -20 and 0, and the power each gets is
							// read back through m_chopGauge.ChopPower.
							m_chopGauge.ThumbAngle = 6;
							m_demoSwitch[i] = true;
						}
						break;
					case 3:
						if(m_demoCnt >= 8.10f) {
							m_fingerObject.tapFinger();
							m_demoSwitch[i] = true;
						}
						break;
					case 4:
						if(m_demoCnt >= 8.15f) {
							m_demoPush = true;
							m_chopGauge.ThumbAngle = -20;
							m_demoSwitch[i] = true;
						}
						break;
					case 5:
						if(m_demoCnt >= 12.95f) {
							m_fingerObject.tapFinger();
							m_demoSwitch[i] = true;
						}
						break;
					case 6:
						if(m_demoCnt >= 13.00f) {
							m_demoPush = true;
							m_chopGauge.ThumbAngle = 0;
							m_demoSwitch[i] = true;
						}
						break;
					case 7:
						if(m_demoCnt >= 16.00f) {
							// At 16 s the finisher gauge is made ready; the finisher itself is
							// raised at 19.65 s, 0.05 s after the tap at 19.60 s.
							m_lifeBar.finisherActive();
							m_demoSwitch[i] = true;
						}
						break;
					case 8:
						if(m_demoCnt >= 18.00f) {
							m_fingerObject.moveFinger(new Vector3(-148.0f, -290.0f, 0.0f));
							m_demoSwitch[i] = true;
						}
						break;
					case 9:
						if(m_demoCnt >= 19.60f) {
							m_fingerObject.tapFinger();
							m_demoSwitch[i] = true;
						}
						break;
					case 10:
						if(m_demoCnt >= 19.65f) {
							m_demoFinisher = true;
							m_demoSwitch[i] = true;
						}
						break;
					case 11:
						if(m_demoCnt >= 22.5f) {
							backMenu();
							m_demoSwitch[i] = true;
						}
						break;
					}
				
				}
			}

			switch(m_chopMode) {
			//------------------
			// 振り下ろす前の状態
			//------------------
			case 0:
				// Called every frame while mode 0 waits.
				m_chopGauge.startScale();
				if(m_demoPush) {
					m_chopMode = 1;
					m_chopGauge.stopThumb();
					m_chopPower = m_chopGauge.ChopPower;

					// 振り下ろすアニメーションの開始
					m_girlAnimator.playBodyAnimation("Attack_01");
					m_girlAnimator.playHeadAnimation("Attack");
					m_girlAnimator.changeHandTrailEnable(true);
					
					// Power 5 goes to mode 1 for the darkened sequence. Any other power goes to
					// mode 2 and plays Cut01 or Cut02, because integer Random.Range(1, 3) returns
					// 1 or 2.
					switch(m_chopPower) {
					// フィニッシュ
					case 5:
						m_chopMode = 1;
						break;
						
					// 通常
					default:
						m_chopMode = 2;
						
						
						SoundPlayer.instance.playSE("Cut0" + UnityEngine.Random.Range(1, 3));
						SoundPlayer.instance.playSE("Air_Cut");
						break;

					}
					
					m_demoPush = false;
				
				} else if(m_demoFinisher) {
					// フィニッシャー
					
					m_chopMode = 1;
					// The finisher ignores the gauge's value and forces power 5, so it always runs
					// modes 1, 3 and 4.
					m_chopGauge.stopThumb();
					m_chopPower = 5;
					
					// アニメーション開始
					m_girlAnimator.playBodyAnimation("Attack_01");
					m_girlAnimator.playHeadAnimation("Attack");
					m_girlAnimator.changeHandTrailEnable(true);
					
					// フィニッシャーゲージを削除
					m_lifeBar.finisherBanish();
					
					
					// ライフゲージは猫の表示にしたままにしておく
					m_lifeBar.FinisherMode = 2;
					
					m_finisherFlg = true;
					
					m_demoFinisher = false;
					
					

				}
				
				break;
			//------------------
			// フィニッシュ前の暗転
			//------------------
			case 1:
				
				// After 0.15 s the camera work starts, animation stops and the curtain falls; the
				// timer is reset to 0 so mode 3 can detect its first frame.
				m_slashCnt += Time.deltaTime;
				if(m_slashCnt >= SLASH03_MAX) {
					m_slashCnt = 0.0f;
					
					// 暗くする
					m_chopMode = 3;
					m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
					
					// アニメーションを停止する
					m_girlAnimator.stopAnimation();
					m_blackObject.setActive(true);
				}
				break;
				
			//------------------
			//斬撃
			//------------------
			case 2:
				
				m_slashCnt += Time.deltaTime;
				// After 0.30 s, power 0 becomes a miss (mode 5); any other power shows the slash
				// line and cuts (mode 4).
				if(m_slashCnt >= SLASH01_MAX) {
					m_slashCnt = 0.0f;
					switch(m_chopPower) {
					// 無し
					case 0:
						m_chopMode = 5;
						break;
						
					default:
						m_slashObject.SlashScale = new Vector3(316.0f, 18.0f, 1.0f);
						m_slashObject.SlashPosition = new Vector3(0.0f, 3.0f, 0.0f);
						m_slashObject.appSlash(false);
						m_chopMode = 4;
						break;
					}
				}
				break;

			// フィニッシュ時の斬撃
			case 3:
				// True only on mode 3's first frame because mode 1 left the timer at 0, so the
				// animation restarts, the curtain lifts and the sounds play once.
				if(m_slashCnt <= 0.0f) {
					// アニメーションを再生
					m_girlAnimator.restartAnimation();
					
					m_blackObject.setActive(false);
					SoundPlayer.instance.playSE("Cut03");
					SoundPlayer.instance.playSE("Air_Cut");
				}

				m_slashCnt += Time.deltaTime;
				// 0.20 s later the slash particle plays and mode 4 cuts.
				if(m_slashCnt >= SLASH02_MAX) {
					m_slashCnt = 0.0f;
					m_chopMode = 4;
					
					m_slashParticle.particleSystem.Play();
				}
				break;

			//------------------
			// 切断
			//------------------
			case 4:
				
				// 血パーティクルを作成する
				ParticleSystem ptcl = m_milkParticle.particleSystem;
				// The particle cap grows with power: power 3 gives 240 and the finisher's 5 gives
				// 400. Mode 4 lasts a single frame.
				ptcl.maxParticles = m_chopPower * 80;
				ptcl.Play();
				
				// ゾンビを切る
				m_zombieObject.cuttingZombie(m_chopPower);
				
				// 血
				m_bloodObject.appBlood(m_chopPower);
				
				// 効果音
				if(m_chopPower == 5) {
					// Only the finisher plays the critical sound and shows a pop-up value.
					SoundPlayer.instance.playSE("Critical_Cut");
					appValue();
				} else {
					SoundPlayer.instance.playSE("Ninja_Cut");
				}

				appComboCount(new Vector3(0.0f, 0.0f, 0.0f));
				
				// コンボ数表示
				m_chopMode = 6;
				break;
				
			//------------------
			// 失敗
			// スローの次
			//------------------
			case 5:
				// A further 0.30 s wait, so a miss is penalised 0.60 s after the push. The tub
				// falls from Y 80 + m_heightPoint * 80, e.g. 160 for a height point of 1.
				m_slashCnt += Time.deltaTime;
				if(m_slashCnt >= SLASH01_MAX) {
					m_slashCnt = 0.0f;
					
					// 桶を出す
					fallTarai(new Vector3(-20.0f, 80.0f + (m_heightPoint * 80.0f), 0.0f), new Vector3(0.8f, 0.8f, 1.0f));
					m_deadFlg = m_lifeBar.minusLife(1);

					banishComboCount();
					
					m_chopMode = 6;
				}
				break;
				
			//------------------
			// 通常時の待機時間
			//------------------
			case 6:
				
				m_slashCnt += Time.deltaTime;
				// After 0.5 s the idle animations return and the hand trail is switched off.
				if(m_slashCnt >= WAIT_MAX) {
				
					// アニメーションを再生
					m_girlAnimator.changeBodyAnimation("Attack_Idle", 0.6f);
					
					m_girlAnimator.playHeadAnimation("Idle");
					m_girlAnimator.changeHandTrailEnable(false);
					
					m_slashCnt = 0.0f;
					m_chopMode++;
				}
				break;
			//------------------
			// モデルを退ける
			//------------------
			case 7:
				
				// チョップゲージを透明にする
				m_chopGauge.fadeoutChopGauge();
				
				// 斬撃力が0以外だったらゾンビを入れ替える
				if(m_chopPower != 0) {
					// ゾンビの終了
					m_zombieObject.destroyZombie();
					
					// ゾンビの作成
					m_zombieObject.appZombie();
					
					// 落とすモーション
					m_zombieObject.fallZombie();				// ゾンビを落とす
				}
				
				// Mode 7 lasts one frame: the gauge fades and, for any power but 0, the zombie is
				// destroyed, rebuilt and dropped in; a miss keeps the same zombie.
				m_chopMode++;
				
				break;
				
			//------------------
			//待機時間
			//------------------
			case 8:

				m_slashCnt += Time.deltaTime;
				// 0.30 s pause before the next gauge.
				if(m_slashCnt >= 0.30f) {
					m_slashCnt = 0.0f;
					m_chopMode++;
				}
				
				break;
			// 次の層を出す
			case 9:
				// The new gauge replaces m_chopGauge, and mode 0 waits for the next push.
				appChopGauge();
				m_chopMode = 0;
				break;
			}

		}

	}
	
	//----------------------
	// チョップゲージを出す
	//----------------------	
	private void appChopGauge() {
		
		// Loads the gauge prefab from Resources, places it 400 units up under this object, enables
		// its target point and sets speed 15.
		GameObject obj = Instantiate(Resources.Load("ChopGauge_01")) as GameObject;
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = new Vector3(0.0f, 400.0f, 0.0f);
		obj.transform.localScale = Vector3.one;
		m_chopGauge = obj.GetComponent<ChopGauge>();
		m_chopGauge.setTargetPoint(true);
		m_chopGauge.setSpeed(15);
	}
	
	//----------------------
	// 値を作成する
	//----------------------
	private void appValue() {
		// Pop-up shown only for the finisher, at X -400.
		GameObject obj = new GameObject("Value");
		obj.transform.parent = m_valueParent.transform;
		obj.transform.localPosition = new Vector3(-400.0f, 0.0f, 0.0f);
		obj.transform.localScale = Vector3.one;
		ChopValueObject chopValueObject = obj.AddComponent<ChopValueObject>();
		chopValueObject.m_sceneAtlas = m_gameAtlas;
		chopValueObject.appValue();
	}
}
