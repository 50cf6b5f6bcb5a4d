/*
 * Runs a straw-cutting minigame: a truck carrying three straws, each under an arrow panel, drives
 * across the screen, and the player swipes in each arrow's direction to cut the straws from left
 * to right. At the top of each frame, MakiMain's Update refreshes m_truckFlg and m_arrowCnt from
 * TruckObject. It then steps an integer mode through spawning, swipe waiting, a short wind-up, cut
 * or miss handling, driving off and a finisher sequence. TruckObject owns the truck hierarchy and
 * its motion, and forwards cut requests to a StrawObject component it adds for each truck; that
 * component holds the random arrow angles and the count of cut straws. A miss, or a truck leaving
 * with straws uncut, drops a tarai and costs life, while in level mode every fully cut truck
 * counts toward a speed level-up. DoorObject slides two quad doors open and shut on a timer and is
 * not referenced by the other classes here.
 */
using UnityEngine;

public class MakiMain : GameMain {

	/*==========定数ここから==========*/

	// 減るライフの数
	private const int MINUS_LIFE = 1;
	// フィニッシャー準備時間
	private const float SLASH_WAIT = 0.1f;
	private const float FINISHER_WAIT = 0.1f;
	// 難易度を上げる回数
	private const int LVUP_COUNT = 3;
	// トラックの通常時スピードの値
	private const int SPD_BASIC = 50;
	// １上がる毎のスピードの値
	private const int SPD_DIFF = 10;
	
	/*==========定数ここまで==========*/

	/*==========メンバここから==========*/

	// パーティクルのゲームオブジェクト
	public GameObject m_particleObject = null;
	// 斬ったときのエフェクトのゲームオブジェクト
	public GameObject m_slashParticle = null;
	// アトラスのやつら
	public UIAtlas m_makiAtlas;

	// スプライトオブジェクトスクリプト
	private TruckObject m_truckObject = null;
	private SlashObject m_slashObject = null;
	private SmokeObject m_smokeObject = null;
	// パーティクルをしまっておくゲームオブジェクト
	private GameObject m_ptclParent = null;
	// トラックの視認状態を取得
	private Camera m_backNGUICamera = null;

	// 処理分け
	private int m_makiMode;
	// スワイプの方向
	private int m_swipeDir;
	// 真樹のカウンター
	private float m_makiCnt = 0f;
	// TruckObjectを判別するためのフラグ
	private bool m_truckFlg;
	// 折れた分を足して、矢印の角度を出す
	private int m_arrowCnt;

	// トラックのスピード
	private int m_spdLv;

	// スワイプの履歴
	private int[] m_swipeHistory = {-1, -1, -1};

	/*==========メンバここまで==========*/
	
	/*
	 * MonoBehaviour関数ここから
	 */
	
	// Use this for initialization
	public override void Start () {
		// スタート
		base.Start();
		
		// ゲーム時間
		m_gameCountMax = 40;

		// アニメーションを設定
		m_girlAnimator.playBodyAnimation("Attack_Idle");
		m_girlAnimator.playHeadAnimation("Idle");
		m_girlAnimator.changeBodyAnimationSpeed(2f, "Attack_01");
		m_girlAnimator.changeBodyAnimationSpeed(2f, "Attack_02");

		// オブジェクト作成
		GameObject mainObject = new GameObject("MakiObject");
		mainObject.transform.parent = gameObject.transform;
		mainObject.transform.localPosition = Vector3.zero;
		mainObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		mainObject.transform.localScale = Vector3.one;

		// スプライトオブジェクトのコンポーネントアタッチ
		m_truckObject = m_backPanel.AddComponent<TruckObject>();
		// TruckObject parents its truck under m_backPanel, so TruckX is a local x in that panel.
		m_truckObject.m_sceneAtlas = m_makiAtlas;
		// たらいをしまっておくゲームオブジェクト作成
		m_taraiParent = new GameObject("TaraiParent");
		m_taraiParent.transform.parent = mainObject.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;
		m_slashObject = m_backPanel.AddComponent<SlashObject>();
		m_slashObject.m_sceneAtlas = m_gameAtlas;
		m_smokeObject =  mainObject.AddComponent<SmokeObject>();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;
		// パーティクルのゲームオブジェクト作成
		m_ptclParent = new GameObject("ParticleParent");
		// ParticleParent is given no parent, so this local position is also its world position;
		// appParticle aims each swipe particle from this point.
		m_ptclParent.transform.localPosition = new Vector3(-1f, 5f, 0f);
		// 暗転オブジェクト
		m_blackObject = mainObject.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;
		// 背景のNGUIカメラ取得
		m_backNGUICamera = m_backPanel.transform.parent.gameObject.GetComponent<Camera>();
		// もろもろのパラメータ初期化
		m_bgmName = "Maki_BGM";
		m_sceneName = "Maki";
		m_cameraCnt = 1f;
		int stageNo = 2;
		m_targetObject.StageNo = stageNo;
		m_targetObject.TargetMax = 100;
		
		int diff = GameDifficulty.NowDifficulty;
		// 難易度を使う場合は、難易度データ参照
		if(!m_levelFlg) {
			Entity_Difficulty param = Resources.Load("Data/Difficulty") as Entity_Difficulty;
			// Rows are grouped by stage, DifficultyMax rows per stage; for example, if
			// DifficultyMax were 3, difficulty 1 here would read row 1 + 2 * 3 = 7. That row's
			// param1 becomes the speed level passed to moveTruck.
			m_targetObject.TargetMax = param.param[diff + (stageNo * GameDifficulty.DifficultyMax)].targetValue;
			m_spdLv = param.param[diff + (stageNo * GameDifficulty.DifficultyMax)].param1;
		}
		// 使わない場合は、目標標的表示の削除とトラックスピードの値を初期化
		else {
			// 目標標的表示削除
			Destroy(m_targetObject.gameObject);
			// トラックスピードの値
			m_spdLv = SPD_BASIC;
			// 結果画面の星の数は一番大きい数を設定しておく
			m_resultObject.StageNo = stageNo;
		}
	}
	
	// Update is called once per frame
	public override void Update () {
		// 暗転中じゃ無いときだけ書いてちょ
		if(!MyNavigater.Instance.FadeFlg) {
			// 基底のプロパティを呼んでちょ
			base.Update ();
		
			// ゲームを開始したとき
			if(m_startCallFlg) {
				// Runs only on the first frame after the game starts, because the flag is cleared
				// right after.
				m_smokeObject.appSmoke(new Vector3(-240f, -320f, 0f));
				m_smokeObject.appSmoke(new Vector3(-320f, -320f, 0f));
				m_startCallFlg = false;
			}
			// TruckParent reads as null once destroyTruck's Destroy has taken effect, which the
			// modes below use to detect that the truck has left the screen.
			m_truckFlg = m_truckObject.TruckParent != null;
			if(m_truckFlg) {
				// Cached before any mode runs, so within this frame it still holds the count from
				// before a cut made in mode 2 or 12; the slash and particle positions depend on
				// that.
				m_arrowCnt = m_truckObject.getArrowCnt();
				m_truckObject.moveTruck(m_spdLv);
			}
			if(m_startFlg) {
				// スワイプの方向を履歴に積む
				if(!m_commonMenu.CoverFlg) {
					// Each new swipe is pushed onto a three-entry history, newest at index 0,
					// unless the cover menu is shown; a swipe made during a wait mode stays queued
					// until mode 1 reads it.
					int subDir = TouchInput.checkSwipeSubDirection();
					if(subDir != -1) {
						m_swipeHistory[2] = m_swipeHistory[1];
						m_swipeHistory[1] = m_swipeHistory[0];
						m_swipeHistory[0] = subDir;
					}
				}
				// Modes 1 to 6 and 9 fall back to resetGameMode when the truck is gone, and
				// resetGameMode always moves on to mode 7 or 8.
				switch(m_makiMode) {
				// トラックが生成されていないとき
				case 0:
					// トラックを出現させる
					m_truckObject.appTruckSet();
					// Clearing the history for each new truck keeps swipes meant for the previous
					// truck from being judged against the new straws.
					m_swipeHistory[0] = -1;
					m_swipeHistory[1] = -1;
					m_swipeHistory[2] = -1;
					m_makiMode = 1;
					break;
				// スワイプの入力待ち
				case 1:
					if(m_truckFlg) {
						// スワイプの方向を取得
						m_swipeDir = m_swipeHistory[0];
						// -1 means no queued swipe. Directions 2 and 6 are ignored without
						// penalty; StrawObject never picks them as arrow angles, so they could
						// never match.
						if(m_swipeDir != -1 && m_swipeDir != 2 && m_swipeDir != 6) {
							attackAnimation(true);
							m_makiMode = 2;
							// Consumes the swipe just used by shifting older entries down, so a
							// second queued swipe is taken on the next return to mode 1.
							m_swipeHistory[0] = m_swipeHistory[1];
							m_swipeHistory[1] = m_swipeHistory[2];
							m_swipeHistory[2] = -1;
							appParticle();
							Singleton<SoundPlayer>.instance.playSE("Shot");
						} else {
							// フィニッシャーの準備が整っていて、入力待ちになったら、フィニッシャー状態に移行する
							if(m_lifeBar.FinisherMode == 1 && TouchInput.checkTouch()) {
								// The touch ray, up to 12 units long, must hit the life bar's
								// FinisherCollider; on a hit, play moves to mode 9 and the truck
								// stays halted until mode 12 restarts it.
								Vector3 touchPos = TouchInput.checkTouchPosition();
								
								Ray ray = m_commonCamera.ScreenPointToRay(touchPos);
								RaycastHit hit = new RaycastHit();
								if(Physics.Raycast(ray, out hit, 12f)) {
									GameObject collideObject = hit.collider.gameObject;
									if(collideObject.GetComponent<BoxCollider>() == m_lifeBar.FinisherCollider) {
										m_makiMode = 9;
										m_girlAnimator.playBodyAnimation("Attack_01");
										m_girlAnimator.playHeadAnimation("Attack");
										m_girlAnimator.changeHandTrailEnable(true);
										m_lifeBar.finisherBanish();
										m_lifeBar.FinisherMode = 2;
										m_finisherFlg = true;
										resetGainCount();
										// トラック停止
										m_truckObject.stopTruck();
									}
								}
							}	
						}
					}
					// トラックが生成されていないときは処理終了
					else {
						resetGameMode();
					}
					break;
				// 少し溜めを作る
				case 2:
					// The swipe is judged only after SLASH_WAIT of wind-up. m_makiCnt is the
					// shared timer for modes 2, 4, 5, 8, 9 and 11, and each of them resets it to 0
					// when it finishes.
					m_makiCnt += Time.deltaTime;
					if(m_makiCnt >= SLASH_WAIT) {
						m_makiCnt = 0f;
						// トラックオブジェクトが残ってたら
						if(m_truckFlg) {
							// スワイプの方向と切っていいっぽ
							bool okFlg = m_truckObject.cuttingStraw(m_swipeDir, false);
							// あっている方向なら、切る判定を有効にする
							if(okFlg) {
								// Straw i sits at TruckX - 160 + 160i, so the slash lands 30 units
								// left of the straw being cut; for example, TruckX 100 with
								// m_arrowCnt 1 gives x = 70. The swipe direction times 45 gives
								// the same degrees as the arrow rotation.
								Vector3 slashPos = new Vector3(m_truckObject.TruckX - 190f + (m_arrowCnt * 160), 24f, 0f);
								m_slashObject.SlashPosition = slashPos;
								m_slashObject.SlashAngle = m_swipeDir * 45;
								m_slashObject.appSlash(false);
								appComboCount(slashPos);
								// Each four combo adds one point: combo 3 gives 1, combo 4 gives
								// 2, combo 8 gives 3.
								int addPoint = 1 + (int)(m_comboCnt * 0.25f);
								addScorePoint(addPoint);
								addTargetCount(slashPos);
								m_makiMode = 3;
							}
							// 切れていないなら、溜めを戻して再入力状態に移行
							else {
								// A wrong direction is a miss: the tarai falls, life drops, and
								// the truck stays halted for mode 4's one-second lockout.
								m_makiMode = 4;
								taraiFallFunction();
								// トラック停止
								m_truckObject.stopTruck();
							}
						}
						// トラックが無い時は資源の無駄だから次に行こうね
						else {
							resetGameMode();
						}
					}
					break;
				// 折られた藁は超重力で落とす
				case 3:
					if(m_truckFlg) {
						// The particle x maps the panel's TruckX at 0.025 per unit, shifted 4 for
						// each straw already cut; Simulate(0) before Play restarts the burst.
						ParticleSystem ptclSystem = m_particleObject.GetComponent<ParticleSystem>();
						ptclSystem.startSpeed = 12f;
						ptclSystem.maxParticles = 40;
						m_particleObject.transform.localPosition = new Vector3(m_truckObject.TruckX * 0.025f - 12f + (m_arrowCnt * 4f), 10f, 5f);
						ptclSystem.Simulate(0f);
						ptclSystem.Play(true);
						Singleton<SoundPlayer>.instance.playSE("Ninja_Cut_02");
						// 藁が3個折れたら、トラックを発進させて完全に処理を終了する
						if(m_truckObject.checkStraw()) {
							// With all three straws cut, the truck drives away; otherwise play
							// returns to waiting for the next swipe.
							m_makiMode = 5;
						}
						// 折れた処理が終わったら入力待ちに移行
						else {
							m_makiMode = 1;
						}
					}
					// トラックが無い時は資源の無駄だから次に行こうね
					else {
						resetGameMode();
					}
					break;
				// ミスしたときの処理
				case 4:
					if(m_truckFlg) {
						m_makiCnt += Time.deltaTime;
						// 決定後に２個のたらいが落ちる時間の間入力を出来ないようにする
						if(m_makiCnt >= 1f) {
							m_makiCnt = 0f;
							// トラックを再出発させる
							m_truckObject.restartTruck();
							// 入力待ちに戻して、排除後のたらい処理を終了する
							m_makiMode = 1;
							// スワイプの履歴を消す
							for(int n = 0; n < 3; n++) {
								// Clearing the history discards swipes made during the lockout
								// instead of judging them.
								m_swipeHistory[n] = -1;
							}
						}
					}
					// トラックが無い時は資源の無駄だから次に行こうね
					else {
						resetGameMode();
					}
					break;
				// 条件を達成して、後片付け
				case 5:
					m_makiCnt += Time.deltaTime;
					// After 0.6 s the truck accelerates, and mode 6 then waits for destroyTruck
					// before calling resetGameMode.
					if(m_makiCnt >= 0.6f) {
						m_makiCnt = 0f;
						if(m_truckFlg) {
							m_truckObject.accelTruck();
							m_makiMode = 6;
						}
						// トラックが無い時は資源の無駄だから次に行こうね
						else {
							resetGameMode();
						}
					}
					break;
				// 終わり
				case 6:
					// トラックが無い時だけ、たらい処理移行
					if(!m_truckFlg) {
						resetGameMode();
					}
					break;
				// ミスタイムかスピードレベルアップに入る前の最後準備だよ
				case 7:
					// Mode 7 lasts only one frame before the next truck is spawned in mode 0.
					m_makiMode = 0;
					break;
				// ミスした後すぐにたらいを出現させる
				case 8:
					// Holds 0.6 s after a missed truck's tarai before the next truck appears.
					m_makiCnt += Time.deltaTime;
					if(m_makiCnt >= 0.6f) {
						m_makiCnt = 0f;
						m_makiMode = 0;
					}
					break;
				// フィニッシャー処理へ移行
				case 9:
					if(m_truckFlg) {
						m_makiCnt += Time.deltaTime;
						if(m_makiCnt >= 0.1f) {
							m_makiCnt = 0f;
							m_makiMode = 10;
							// Starts the finisher camera, freezes the body animation and darkens
							// the screen; mode 10 undoes the freeze and the darkening on the next
							// frame.
							m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
							m_girlAnimator.stopBodyAnimation();
							m_blackObject.setActive(true);
						}
						
					}
					// トラックが無い時は資源の無駄だから次に行こうね
					else {
						resetGameMode();
					}
					break;			
				// フィニッシャーに移行したモードのために最初にやることを定義する
				case 10:
					m_girlAnimator.restartBodyAnimation();
					m_blackObject.setActive(false);
					Singleton<SoundPlayer>.instance.playVoice("Cut03");
					Singleton<SoundPlayer>.instance.playSE("Air_Cut");
					m_makiMode =  11;
					break;
				// フィニッシャー発動
				case 11:
					m_makiCnt += Time.deltaTime;
					if(m_makiCnt >= 0.1f){
						m_slashParticle.particleSystem.Play();
						m_makiCnt = 0f;
						m_makiMode = 12;
					}
					break;
				// 藁を３連続切り落とし
				case 12:
					// Cuts every straw still standing. m_arrowCnt keeps its value from the top of
					// the frame, so i offsets it for the slash position. checkCuttingAngle reads
					// StrawObject's own count, which each cut advances, so the angle passed to
					// cuttingStraw always matches.
					for(int i = 0; i < 3 - m_arrowCnt; i++) {
						// 折れた藁の数と同じだけ折れ処理を呼ぶ必要がある
						int orderFlg = m_truckObject.checkCuttingAngle();
						m_truckObject.cuttingStraw(orderFlg, true);
						Vector3 slashPos = new Vector3(m_truckObject.TruckX - 190f + ((m_arrowCnt + i) * 160), 24f, 0f);
						appComboCount(slashPos);
						int finisherLevel = m_lifeBar.FinisherLevel;
						// Normal per-slash score times FinisherLevel; for example, combo 4 at
						// level 3 gives (1 + 1) * 3 = 6 for that straw.
						int addPoint = (1 + (int)(m_comboCnt * 0.25f)) * finisherLevel;
						addScorePoint(addPoint);
						// 斬った回数と同じだけ、ターゲットを概算する必要がある
						int addCount = (finisherLevel * 2) - 1;
						for(int ii = 0; ii < addCount; ii++) {
							addTargetCount(slashPos, ii * 0.05f, 0);
						}
					}
					ParticleSystem ptcle = m_particleObject.GetComponent<ParticleSystem>();
					ptcle.startSpeed = 24f;
					ptcle.maxParticles = 80;
					m_particleObject.transform.localPosition = new Vector3(m_truckObject.TruckX * 0.025f - 12f + 8, 10f, 5f);
					ptcle.Simulate(0f);
					ptcle.Play(true);
					Singleton<SoundPlayer>.instance.playSE("Critical_Cut");
					// ここからはフィニッシャーじゃないモードの処理を参照
					// トラック再出発する
					m_makiMode = 5;
					// Rejoins the normal drive-away path in mode 5 with the truck moving again.
					m_truckObject.restartTruck();
					m_lifeBar.resetFinisherLevel();
					resetGainCount();
					break;
				}
				// Time-up or death ends the game only once the mode is back at 1, so a cut, miss
				// or finisher already in progress completes first.
				if(m_endFlg || m_deadFlg) {
					if(m_makiMode == 1) {
						m_startFlg = false;
						endCall();
					}
				}
				// 規定以上のスコアが貯まってたらライフを１回復する
				gainLife(9, 1, new Vector3(-3.6f, 5.5f, -13f));
			}
			if(!m_deadFlg) {
				checkIdleAnimation();
			}
		}
	}
	
	/*
	 * プライベート関数ここから
	 */
	
	private void resetGameMode() {
		// やられていたら処理終了
		if(m_arrowCnt >= 3) {
			// A count of 3 means every straw was cut before the truck left, so there is no
			// penalty. In level mode every third such truck calls addLevelUp and sets speed to
			// SPD_BASIC + m_level * SPD_DIFF (level 2 gives 70); subtracting LVUP_COUNT restarts
			// the count.
			m_makiMode = 7;
			if(m_levelFlg) {
				m_lvCount++;
				if(m_lvCount >= LVUP_COUNT) {
					addLevelUp();
					m_spdLv = SPD_BASIC + (m_level * SPD_DIFF);
					m_lvCount -= LVUP_COUNT;
				}
			}
		}
		// 矢印４つ出る前ならたらい処理して最初に戻る
		else {
			// The truck left with straws uncut, which counts as a miss; mode 8 then waits before
			// the next truck.
			taraiFallFunction();
			m_makiMode = 8;
		}
	}

	private void appParticle() {
		// Each valid swipe spawns its own particle under ParticleParent and destroys it after its
		// child system's duration.
		GameObject particle = Instantiate(Resources.Load("Effect/SlashParticle")) as GameObject;
		particle.transform.parent = m_ptclParent.transform;
		particle.transform.localPosition = Vector3.zero;

		Vector3 fromPos = m_ptclParent.transform.localPosition;
		// Aims toward the straw being cut using the same 0.025 scaling of TruckX as the hit
		// particles; with TruckX 0 and one straw cut the target is (-4, 10, 5). Slerp with t = 1
		// returns the target rotation exactly.
		Vector3 toPos = new Vector3(m_truckObject.TruckX * 0.025f - 8f + (m_arrowCnt * 4f), 10f, 5f);
		Vector3 toTarget = (toPos - fromPos);
		Quaternion looking = Quaternion.LookRotation(toTarget);
		particle.transform.rotation = Quaternion.Slerp(particle.transform.rotation, looking, 1f);

		Destroy(particle, particle.GetComponentInChildren<ParticleSystem>().duration);
	}

	// たらい処理
	private void taraiFallFunction() {
		// たらいを落とす
		fallTarai(new Vector3(-280 , -60 + (160 * m_heightPoint), 0), new Vector3(1.5f, 1.5f, 1f));
		// ライフを減らす。このとき返り値がtrueならゲームオーバー
		m_deadFlg = m_lifeBar.minusLife(MINUS_LIFE);
		// ゲームオーバーになったら、死ぬ！
		if(m_deadFlg) {
			deadAnimation(new Vector3(0, 0, 0), false);
		}
		// 溜め回数初期化
		banishComboCount();
		// フィニッシャーの準備が無くなったら、フィニッシャーの準備を終了する
		if(m_lifeBar.LifePoint == 3) {
			// Finisher readiness is cleared whenever life is exactly 3 after the loss.
			m_lifeBar.FinisherMode = 0; 
		}
	}
}

/// <summary>
/// One instance is added per truck; m_arrowCnt counts straws cut and indexes every per-straw array
/// from left to right.
/// </summary>
public class StrawObject : SpriteObject {
	
	/*==========定数ここから==========*/
	
	// 藁の数
	private const int STRAW_NUM = 3;
	// 藁の種類の数
	private const int TYPE_NUM = 3;
	// 正面パネルの幅
	private const float STRAW_SPACE = 160f;
	
	/*==========定数ここまで==========*/
	
	/*==========メンバここから==========*/
	
	// 折れた分を足して、矢印の角度を出す
	private int m_arrowCnt = 0;
	// 置いておくオブジェクト
	private GameObject[] m_strawObjects = null;
	private GameObject[] m_bottomObjects = null;
	private GameObject[] m_topObjects = null;
	private GameObject[] m_panelObjects = null;
	private GameObject[] m_arrowObjects = null;
	// 根元の大きさ
	private float BOTTOM_W = 94f;
	/// <summary>
	/// These size arrays are indexed by straw type 0 to 2, chosen from the arrow angle, not by
	/// straw position.
	/// </summary>
	private float[] BOTTOM_H = {220f, 245f, 232f};
	private float[] BOTTOM_Y = {134f, 146.5f, 140f};
	// 先っぽの大きさ
	private float TOP_W = 44f;
	private float[] TOP_H = {132f, 138f, 147};
	private float[] TOP_Y = {310f, 307f, 302.5f};
	// 上の藁が回転していく角度
	private float[] ROT_Z = {10f, 250f, -250f};

	// 矢印の角度
	private int[] m_arrowAngle = new int[STRAW_NUM];

	/*==========メンバここまで==========*/

	public StrawObject() {
	}
	 
	public void appStrawObject(GameObject nidaiParent) {
		// はりぼて
		m_strawObjects = new GameObject[STRAW_NUM];
		for(int i = 0; i < STRAW_NUM; i++) {
			m_strawObjects[i] = new GameObject();
			createObjectSprite(m_strawObjects[i], "Straw" + (i + 1), "st03_straw");
			// 座標設定
			m_strawObjects[i].transform.parent = nidaiParent.transform;
			// Straws sit 160 apart at x = -160, 0 and 160 under the bobbing bed, so they move with
			// the truck.
			m_strawObjects[i].transform.localPosition = new Vector3(-160f + (STRAW_SPACE * i), 200f, 0f);
			m_strawObjects[i].transform.localScale = new Vector3(94f, 352f, 0f);
		}
		// 矢印の角度をランダムで決める
		for(int i = 0; i < STRAW_NUM; i++) {
			int angle = 2;
			// Random.Range with int arguments excludes the upper bound, so draws run from 0 to 7;
			// redrawing 2 and 6 leaves six possible directions.
			while(angle == 2 || angle == 6) { angle = Random.Range(0, 8); }
			m_arrowAngle[i] = angle;
		}
		
		// 折れた藁を生成
		m_bottomObjects = new GameObject[STRAW_NUM];
		m_topObjects = new GameObject[STRAW_NUM];
		m_panelObjects = new GameObject[STRAW_NUM];
		m_arrowObjects = new GameObject[STRAW_NUM];
		int type = 0;
		string bottomName = "st03_straw_b0";
		string topName = "st03_straw_t0";
		for(int i = 0; i < STRAW_NUM; i++) {
			// Opposite directions share a broken-sprite type: 0 and 4 give type 0, 3 and 7 give
			// type 1, 1 and 5 give type 2.
			switch(m_arrowAngle[i]) {
			case 0: case 4:
				type = 0;
				break;
			case 3: case 7:
				type = 1;
				break;
			case 1: case 5:
				type = 2;
				break;
			}
			// 藁（根元）
			m_bottomObjects[i] = new GameObject();
			createObjectSprite(m_bottomObjects[i], "Straw_B_" + (i + 1), (bottomName + type));
			m_bottomObjects[i].transform.parent = nidaiParent.transform;
			setBottomTransform(i, type);
			m_bottomObjects[i].SetActive(false);

			// 藁（先っぽ）
			m_topObjects[i] = new GameObject();
			createObjectSprite(m_topObjects[i], "Straw_T_" + (i + 1), (topName + type));
			m_topObjects[i].transform.parent = nidaiParent.transform;
			setTopTransform(i, type);
			// Rotation is locked so that the tween, not physics, turns the tip; while the object
			// is inactive it neither falls nor tweens until cuttingStraw shows it.
			Rigidbody2D rb2d = m_topObjects[i].AddComponent<Rigidbody2D>();
			rb2d.mass = 1f;
			rb2d.angularDrag = 0.05f;
			rb2d.gravityScale = 1f;
			rb2d.fixedAngle = true;
			TweenRotation.Begin(m_topObjects[i], 0.5f, Quaternion.Euler(0f, 0f, ROT_Z[type]));
			TweenAlpha.Begin(m_topObjects[i], 0.8f, 0f);
			m_topObjects[i].SetActive(false);

			// パネル生成
			m_panelObjects[i] = new GameObject();
			createObjectSprite(m_panelObjects[i], "Panel" + (i + 1), "st03_plate");
			// 座標設定
			m_panelObjects[i].transform.parent = nidaiParent.transform;
			m_panelObjects[i].transform.localPosition = new Vector3(-160f + (STRAW_SPACE * i), 256f, 0f);
			m_panelObjects[i].transform.localScale = new Vector3(128f, 128f, 1f);
			
			// 矢印生成
			m_arrowObjects[i] = new GameObject();
			createObjectSprite(m_arrowObjects[i], "Arrow" + (i + 1), "st03_arrow");
			// 座標設定
			m_arrowObjects[i].transform.parent = nidaiParent.transform;
			m_arrowObjects[i].transform.localPosition = new Vector3(-160f + (STRAW_SPACE * i), 256f, 0f);
			m_arrowObjects[i].transform.localScale = new Vector3(128f, 128f, 1f);
			m_arrowObjects[i].transform.localRotation = Quaternion.Euler(0, 0, (m_arrowAngle[i] * 45));
			// 一番最初の矢印は点滅させる
			if(i == 0) {
				// Only the first arrow gets a TweenAlpha here; each later arrow gets one when the
				// previous straw is cut, and cuttingStraw reads it from the current arrow.
				TweenAlpha.Begin(m_arrowObjects[i], 0.4f, 0f).style = UITweener.Style.PingPong;
			}
		}
	}
	
	// 矢印切り落とす関数
	public bool cuttingStraw(int angle, bool finisher) {
		// みごとに角度があってたら切り落とす
		if(m_arrowAngle[m_arrowCnt] == angle) {
			// A matching angle swaps the intact straw for its broken halves; a mismatch changes
			// nothing and returns false. This must not be called once all three straws are cut.
			m_strawObjects[m_arrowCnt].SetActive(false);
			m_bottomObjects[m_arrowCnt].SetActive(true);
			m_topObjects[m_arrowCnt].SetActive(true);

			// フィニッシャーの時だけ、一番上の角度じゃないやつを表示する
			if(finisher) {
				// The finisher always shows the type 0 sprites and sizes, whatever the arrow's
				// type.
				m_bottomObjects[m_arrowCnt].GetComponent<UISprite>().spriteName = "st03_straw_b00";
				m_topObjects[m_arrowCnt].GetComponent<UISprite>().spriteName = "st03_straw_t00";
				setBottomTransform(m_arrowCnt, 0);
				setTopTransform(m_arrowCnt, 0);
			}

			// 消しときゃいいんじゃね
			TweenAlpha panelTween = TweenAlpha.Begin(m_panelObjects[m_arrowCnt], 0.1f, 0f);
			panelTween.eventReceiver = gameObject;
			panelTween.callWhenFinished = "";
			// Turns the arrow's blinking ping-pong into a single 0.1 s fade.
			TweenAlpha pring = m_arrowObjects[m_arrowCnt].GetComponent<TweenAlpha>();
			pring.enabled = false;
			pring.duration = 0.1f;
			pring.style = UITweener.Style.Once;
			pring.Reset();
			pring.enabled = true;

			// ここから先っぽの重力を再現
			Rigidbody2D rb2d = m_topObjects[m_arrowCnt].GetComponent<Rigidbody2D>();
			// Pushes the tip upward by 80 and sideways by a random -20 to 19 before gravity pulls
			// it down.
			rb2d.AddForce(new Vector2(Random.Range(-20, 20), 80));

			// The next arrow starts blinking only if a straw remains, so the count stays within 0
			// to 3.
			m_arrowCnt++;
			// ここから次のやつが残っていたら、設定を点滅に戻す
			if(!checkStraw()) {
				TweenAlpha.Begin(m_arrowObjects[m_arrowCnt], 0.4f, 0f).style = UITweener.Style.PingPong;
			}
			return true;
		}
		return false;
	}

	// 折れた藁の縦横の設定初期化
	private void setBottomTransform(int no, int type) {
		m_bottomObjects[no].transform.localPosition = new Vector3(-160 + (STRAW_SPACE * no), BOTTOM_Y[type], 0f);
		m_bottomObjects[no].transform.localScale = new Vector3(BOTTOM_W, BOTTOM_H[type], 1f);
	}
	private void setTopTransform(int no, int type) {
		m_topObjects[no].transform.localPosition = new Vector3(-160 + (STRAW_SPACE * no), TOP_Y[type], 0f);
		m_topObjects[no].transform.localScale = new Vector3(TOP_W, TOP_H[type], 1f);
	}

	/*
	 * ゲッター＆セッターここから
	 */

	public int ArrowCnt {
		get { return m_arrowCnt; }
	}

	public int ArrowAngle {
		// Angle of the current uncut straw; valid only while checkStraw is false.
		get { return m_arrowAngle[m_arrowCnt]; }
	}

	// 藁が全部折れたか調べる
	public bool checkStraw() {
		return m_arrowCnt == STRAW_NUM;
	}
}

public class TruckObject : SpriteObject {
	
	/*==========定数ここから==========*/
	
	// 車輪の数
	private const int WHEEL_NUM = 4;
	
	/*==========定数ここまで==========*/
	
	/*==========メンバここから==========*/
	
	// 置いておくオブジェクト
	private GameObject m_truckParent = null;
	private GameObject m_nidaiParent = null;
	private StrawObject m_strawObject = null;
	private System.Collections.Generic.List<GameObject> m_wheelList = new System.Collections.Generic.List<GameObject>();
	
	// トラックが止まったかどうか
	private bool m_stopFlg = false;
	// 加速するかどうか
	private bool m_accelFlg = false;

	/*==========メンバここまで==========*/

	public TruckObject() {
	}
	 
	public void appTruckSet() {
		// トラックは藁の数スクリプトをアタッチさせる
		m_strawObject = gameObject.AddComponent<StrawObject>();
		m_strawObject.m_sceneAtlas = m_sceneAtlas;

		// トラックが動く音
		Singleton<SoundPlayer>.instance.loopSE("Truck");

		// まだトラック生成してないならやる
		if(m_truckParent == null) {
			// Starts off-screen at x = 800; moveTruck destroys it at -800.
			m_truckParent = new GameObject("TruckParent");
			m_truckParent.transform.parent = gameObject.transform;
			m_truckParent.transform.localPosition = new Vector3(800, -224f, 0f);
			m_truckParent.transform.localScale = Vector3.one;
		}
		// 後輪
		for(int i = 0; i < 2; i++) {
			GameObject wheel = new GameObject();
			createObjectSprite(wheel, "Wheel_B" + i, "st03_wheel");
			wheel.transform.parent = m_truckParent.transform;
			wheel.transform.localPosition = new Vector3(128 - (256 * i), 72, 0f);
			wheel.transform.localScale = new Vector3(120f, 120f, 1f);
			m_wheelList.Add(wheel);
		}

		// 揺らすためだけのにだい
		m_nidaiParent = new GameObject("Nidai");
		m_nidaiParent.transform.parent = m_truckParent.transform;
		m_nidaiParent.transform.localPosition = Vector3.zero;
		m_nidaiParent.transform.localScale = Vector3.one;
		// Only the bed and its straws bob 2 units on a 0.2 s loop; the wheels are siblings under
		// TruckParent and stay level.
		TweenPosition pos =TweenPosition.Begin(m_nidaiParent, 0.2f, new Vector3(0f, 2f, 0f));
		pos.style = UITweener.Style.Loop;
		// にだい
		GameObject nidaiObject = new GameObject();
		createObjectSprite(nidaiObject, "Nidai_C", "st03_truck");
		// 座標設定
		nidaiObject.transform.parent = m_nidaiParent.transform;
		nidaiObject.transform.localPosition = new Vector3(0, 0, 0f);
		nidaiObject.transform.localScale = new Vector3(544f, 205f, 1f);

		// 藁の分だけ生成してけろ
		m_strawObject.appStrawObject(m_nidaiParent);
		
		// 前輪
		for(int i = 0; i < 2; i++) {
			GameObject wheel = new GameObject();
			createObjectSprite(wheel, "Wheel_F" + i, "st03_wheel");
			wheel.transform.parent = m_truckParent.transform;
			wheel.transform.localPosition = new Vector3(160 - (320 * i), 8, 0f);
			wheel.transform.localScale = new Vector3(145f, 145f, 1f);
			m_wheelList.Add(wheel);
		}

		// 各種フラグ初期化
		m_stopFlg = false;
		// Clearing both flags lets a new truck move at normal speed after the previous one
		// accelerated.
		m_accelFlg = false;
	}

	// 車輪を回転させながら前進するぞ
	public void moveTruck(int spdLv) {
		if(!m_stopFlg) {
			// スピードから考えた動く時間と回転速度は反比例
			float time = 7.7f - (spdLv * 0.025f);	
			if(time < 0.2f) {
				time = 0.2f;
			}
			// スピードから考えた移動量を計算
			float amountMove = 1600f / time;
			// もし、満タンになったらスピード爆増する
			if(m_accelFlg) {
				// An accelerated truck crosses in about 0.3 s.
				amountMove = 5333.333f;
			}
			m_truckParent.transform.localPosition -= new Vector3(amountMove * Time.deltaTime, 0f, 0f);
			// The wheels make one full turn per crossing.
			float rot = 360f / time;
			if(m_accelFlg) {
				rot = 1200f;
			}
			// 車輪を回転させる
			foreach(GameObject wheel in m_wheelList) {
				wheel.transform.Rotate(new Vector3(0, 0, (rot * Time.deltaTime)));
			}
			// 画面外に出たらトラック破棄
			if(m_truckParent.transform.localPosition.x <= -800) {
				// Destroy is deferred to the end of the frame, so MakiMain sees TruckParent as
				// null from the next frame.
				destroyTruck();
			}
		}
	}

	// トラック止める
	public void stopTruck() {
		// Halting only stops moveTruck; the bed keeps bobbing and the loop sound keeps playing.
		m_stopFlg = true;
	}
	// トラック止めるの終わり
	public void restartTruck() {
		m_stopFlg = false;
	}

	// スピードを上げて走り去る
	public void accelTruck() {
		// 動く音
		Singleton<SoundPlayer>.instance.loopStop();
		m_accelFlg = true;
	}

	// ここから、藁が残っているかチェックする
	public bool checkStraw() {
		return m_strawObject.checkStraw();
	}
	
	// 折れた藁の数を返す
	public int getArrowCnt() {
		return m_strawObject.ArrowCnt;
	}
	
	// 藁を切り落とす関数
	public bool cuttingStraw(int angle, bool finisher) {
		return m_strawObject.cuttingStraw(angle, finisher);
	}

	// 藁の角度渡す
	public int checkCuttingAngle() {
		return m_strawObject.ArrowAngle;
	}

	// トラックを破棄する
	private void destroyTruck() {
		// Destroying TruckParent removes the wheels, bed and straw sprites with it; the
		// StrawObject component lives on this GameObject, so it is destroyed separately.
		m_wheelList.Clear();
		Destroy(m_truckParent);
		Destroy(m_strawObject);
		// トラックが動く音
		Singleton<SoundPlayer>.instance.loopStop();

	}
	
	/*
	 * ゲッター＆セッターここから
	 */
	 
	public GameObject TruckParent {
		get { return m_truckParent; }
	}

	public float TruckX {
		// Valid only while TruckParent exists.
		get { return m_truckParent.transform.localPosition.x; }
	}
}

public class DoorObject : SpriteObject {
	
	/*==========定数ここから==========*/
	
	// ドアの数
	private const int DOOR_NUM = 2;
	// 開く速さ
	private const float OPEN_SPEED = 10f;
	
	/*==========定数ここまで==========*/
	
	/*==========メンバここから==========*/
	
	// 置いておくオブジェクト
	private GameObject[] m_doorObject = null;
	// ドアを閉じた位置
	private Vector3[] DOOR_CLOSE_POSITION = {new Vector3(-1.6f, -1.05f, -20.01f), new Vector3(2.45f, -0.9f, -20.01f)};
	// ドアを開いた位置
	private Vector3[] DOOR_OPEN_POSITION = {new Vector3(-3.2f, -1.05f, -20.01f), new Vector3(3.45f, -0.9f, -20.01f)};
	// ドアの大きさ
	private Vector3[] DOOR_SIZE = {new Vector3(0.5f, 1f, 0.1f), new Vector3(0.35f, 1f, 0.1f)};

	// ドアを開くか
	private bool[] m_openFlg = new bool[DOOR_NUM];
	// ドアを閉じるか
	private bool[] m_closeFlg = new bool[DOOR_NUM];
	// ドアを開く時間
	private float[] m_openTime = new float[DOOR_NUM];

	// ドアの動きを止めるか
	private bool m_stopFlg = false;

	/*==========メンバここまで==========*/

	public DoorObject() {
	}
	 
	public void appDoorObject(Material[] doorMaterials) {
		// doorMaterials must supply at least DOOR_NUM materials.
		m_doorObject = new GameObject[2];
		
		// 座標設定
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		gameObject.transform.localScale    = Vector3.one;

		// ドア生成する関数
		for(int i = 0; i < DOOR_NUM; i++) {
			m_doorObject[i] = GameObject.CreatePrimitive(PrimitiveType.Quad);
			m_doorObject[i].name                                 = "Door" + (i + 1);
			m_doorObject[i].GetComponent<MeshRenderer>().material = doorMaterials[i];
			m_doorObject[i].transform.parent         = gameObject.transform;
			m_doorObject[i].transform.localPosition  = DOOR_CLOSE_POSITION[i];
			m_doorObject[i].transform.localRotation  = Quaternion.Euler(0f, 180f, 0f);
			m_doorObject[i].transform.localScale     = new Vector3(3.5f, 3.5f, 1f);

			// The quad's MeshCollider is replaced by a trigger BoxCollider sized per door in local
			// units.
			Destroy(m_doorObject[i].GetComponent<MeshCollider>());
			BoxCollider col = m_doorObject[i].AddComponent<BoxCollider>();
			col.size = DOOR_SIZE[i];
			col.isTrigger = true;
		}
	}
	
	// ドアの開閉を動かす
	void Update() {
		// ドアの動きを止めていなければ
		if(!m_stopFlg) {
			// 移動量の計算
			float delta = Time.deltaTime * OPEN_SPEED;
			// Door 0 opens toward negative x and door 1 toward positive x; door 0 travels 1.6
			// units in 0.16 s, and door 1 travels 1 unit in 0.1 s.
			for(int i = 0; i < DOOR_NUM; i++) {
				// ドアを開ける状態なら、ドアが開き終わる位置まで移動
				if(m_openFlg[i]) {
					m_doorObject[i].transform.localPosition += new Vector3(i == 0 ? -delta : delta, 0, 0);
					// ドアが開き終わったら開けるフラグOFF、閉めるフラグONにして、位置座標を合わせる
					if(i == 0 ? m_doorObject[i].transform.localPosition.x <= DOOR_OPEN_POSITION[i].x : m_doorObject[i].transform.localPosition.x >= DOOR_OPEN_POSITION[i].x) {
						m_openFlg[i] = false;
						m_closeFlg[i] = true;
						m_doorObject[i].transform.localPosition = DOOR_OPEN_POSITION[i];
					}
				}
				// ドアが開けた後なら、ドアが閉まり終わる位置まで移動
				else if(m_closeFlg[i]){
					// The open countdown runs first; the close sound plays on the frame it reaches
					// 0, and the slide back starts on the next frame.
					if(m_openTime[i] <= 0f) {
						m_doorObject[i].transform.localPosition -= new Vector3(i == 0 ? -delta : delta, 0, 0);
						if(i == 0 ? m_doorObject[i].transform.localPosition.x >= DOOR_CLOSE_POSITION[i].x : m_doorObject[i].transform.localPosition.x <= DOOR_CLOSE_POSITION[i].x) {
							m_openFlg[i] = false;
							m_closeFlg[i] = false;
							m_openTime[i] = 0f;
							m_doorObject[i].transform.localPosition = DOOR_CLOSE_POSITION[i];
						}
					} else {
					// 開いている時間を減らす
						m_openTime[i] -= Time.deltaTime;
					// もし、開いてる時間が０なら、ドアが閉まる音を鳴らす
						if(m_openTime[i] <= 0f) {
							Singleton<SoundPlayer>.instance.playSE("Door_Close");
						}
					}
				}
			}
		}
	}

	// ドア開ける関数
	public void openDoor(int num, float time) {
		// If this is called while the door is closing, the opening branch wins because Update
		// checks it first.
		m_openFlg[num] = true;
		m_openTime[num] = time;
		// ドアが開く音を鳴らす
		Singleton<SoundPlayer>.instance.playSE("Door_Open");
	}
	
	// 特定のドアを閉じていい関数
	public void closeDoor(int num, float time) {
		m_openFlg[num] = false;
		m_closeFlg[num] = true;
		// With time above 0, the door waits that long before sliding, and Update plays Door_Close
		// again when the wait ends.
		m_openTime[num] = time;
		// ドアが閉まる音を鳴らす
		Singleton<SoundPlayer>.instance.playSE("Door_Close");
	}

	public bool checkOpenFlg(int num) {
		// True from openDoor until the countdown expires, including while the door is still
		// sliding open.
		return m_openTime[num] > 0f;
	}

	// ドアがしまっているか
	public bool checkClose(int num) {
		// True only when the door is fully closed and idle.
		return !m_openFlg[num] && !m_closeFlg[num];
	}
	/*
	 * ゲッター＆セッターここから
	 */
	public bool StopFlg {
		get { return m_stopFlg; }
		// While true, Update freezes both the movement and the open countdowns.
		set { m_stopFlg = value; }
	}
}
