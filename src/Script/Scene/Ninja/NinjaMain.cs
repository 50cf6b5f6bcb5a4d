/*
 * Runs the ninja mini-game. Start builds the slash, smoke, door and ninja parents and loads the
 * difficulty levels. Each Update spawns ninja panels on a timer and turns touches into hits
 * through raycasts from the sub camera. m_ninjaPosList holds the occupied spawn positions:
 * createNinjaPanel adds to it, and each NinjaObject calls removeNo when it leaves and addBanishCnt
 * when a non-cat times out. Hitting a cat, or letting BANISH_MAX misses pass without a hit, drops
 * a tarai and costs life. A finisher touch freezes every ninja, and a four-step m_fMode sequence
 * then plays the camera work and destroys each live non-cat ninja at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 忍ゲームのメイン処理クラス
/// </summary>
public class NinjaMain : GameMain
{
	private const int MINUS_LIFE = 1;
	private const int LVUP_COUNT = 10;
	private const int BANISH_MAX = 5;
	/// <summary>
	/// On level-up, LIFE_DIFF, APP_DIFF and CAT_DIFF multiply m_level into m_lifeLv, m_appLv and
	/// m_catLv. LIFE_DIFF is also passed to gainLife every frame.
	/// </summary>
	private const int LIFE_DIFF = 10;
	private const int APP_DIFF = 10;
	private const int CAT_DIFF = 2;
	private const int CAT_MAX = 200;
	private const int CAT_NINJA_MAX = 10;
	/// <summary>
	/// Serves both as the slash delay and as the wait before finisher steps 0 and 2 advance.
	/// </summary>
	private const float FINISHER_WAIT = 0.1f;

	public Material[] m_ninjaMaterials;
	public Material[] m_doorMaterials;
	public Camera m_subCamera;
	public GameObject m_slashParticle;

	private Camera m_nguiCamera;
	private GameObject m_ninjaParent;
	private DoorObject m_doorObject;
	/// <summary>
	/// Aim points for slash particles, indexed by position type 0 to 4. appParticle rotates each
	/// particle from m_ptclParent toward the entry for the hit ninja.
	/// </summary>
	private Vector3[] PARTICLE_POS = new Vector3[]
	{
		new Vector3(24.4f, -11.0f, 211.0f),
		new Vector3(-37.7f, -13.0f, 211.0f),
		new Vector3(55.7f, 45.5f, 211.0f),
		new Vector3(33.1f, 44.5f, 211.0f),
		new Vector3(-26.9f, 36.3f, 211.0f),
	};
	private GameObject m_ptclParent;
	private SlashObject m_slashObject;

	/// <summary>
	/// Position types currently in use. createNinjaPanel stops adding once it holds BANISH_MAX
	/// entries, so a new ninja never takes a slot that is still listed.
	/// </summary>
	private List<int> m_ninjaPosList;
	private SmokeObject m_smokeObject;
	/// <summary>
	/// m_lifeLv shortens each ninja's lifetime, m_appLv shortens the spawn interval, and m_catLv
	/// raises the chance of a cat. All three start at zero unless Start loads them from the
	/// difficulty data.
	/// </summary>
	private int m_lifeLv;
	private int m_appLv;
	private int m_catLv;
	/// <summary>
	/// Seconds since the last spawn attempt. It is reset after each createNinjaPanel call, even
	/// when that call spawns nothing because every slot is full.
	/// </summary>
	private float m_appTime;
	private Vector2 m_touchPosition;
	/// <summary>
	/// Counts misses since the last hit. Every hit and every tarai fall resets it to zero.
	/// </summary>
	private int m_banishCnt;

	/// <summary>
	/// During the finisher, m_fMode is the current step (0 to 3) and m_fCnt times the wait inside
	/// steps 0 and 2.
	/// </summary>
	private float m_fCnt;
	private int m_fMode;

	/// <summary>
	/// 初期処理です
	/// </summary>
	public override void Start()
	{
		// 親処理を呼びます
		base.Start();

		// ゲームカウント
		m_gameCountMax = 30;

		// アニメーションの設定
		m_girlAnimator.playBodyAnimation("Attack_Idle");
		m_girlAnimator.playHeadAnimation("Idle");
		m_girlAnimator.changeBodyAnimationSpeed(2.0f, "Attack_01");
		m_girlAnimator.changeBodyAnimationSpeed(2.0f, "Attack_02");

		// destroyNinjaPanel uses this camera to map sub-camera screen points back into this
		// object's local UI space.
		m_nguiCamera = transform.parent.gameObject.GetComponent<Camera>();

		m_ptclParent = new GameObject("ParticleParent");
		// The particle parent has no parent of its own, so this local position is also its world
		// position and is the start point for appParticle's aim.
		m_ptclParent.transform.localPosition = new Vector3(-4.0f, 4.0f, 1.0f);

		// ゲームオブジェクト
		GameObject ninjaObject = new GameObject("NinjaObject");
		ninjaObject.transform.parent = gameObject.transform;
		ninjaObject.transform.localPosition = Vector3.zero;
		ninjaObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		ninjaObject.transform.localScale = Vector3.one;

		// クラスにアタッチします
		m_slashObject = ninjaObject.AddComponent<SlashObject>();
		m_slashObject.m_sceneAtlas = m_gameAtlas;
		m_slashObject.SlashAngle = 30.0f;
		m_slashObject.SlashDelay = FINISHER_WAIT;
		m_smokeObject = ninjaObject.AddComponent<SmokeObject>();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;
		m_blackObject = ninjaObject.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;

		// Taraiパーツの親を作る
		m_taraiParent = new GameObject("TaraiParent");
		m_taraiParent.transform.parent = ninjaObject.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;


		// Ninjaパーツの親を作る
		m_ninjaParent = new GameObject("NinjaParent");
		// The ninja parent is also left unparented and shifted 120 on x. The door gets the same
		// offset, and destroyNinjaPanel undoes this shift when it projects a ninja's local
		// position.
		m_ninjaParent.transform.localPosition = new Vector3(120.0f, 0.0f, 0.0f);

		// ゲームオブジェクト
		GameObject doorParent = new GameObject("DoorParent");

		// クラスにアタッチします
		m_doorObject = doorParent.AddComponent<DoorObject>();

		// 親を継承します
		m_doorObject.transform.parent = m_backPanel.transform;

		// 表示します
		m_doorObject.appDoorObject(m_doorMaterials);

		m_doorObject.transform.localPosition = new Vector3(120.0f, 0.0f, 0.0f);

		m_ninjaPosList = new List<int>();

		// BGM名を指定
		m_bgmName = "Ninja_BGM";

		// シーン名を指定
		m_sceneName = "Ninja";

		// カメラコントロールのカウント
		m_cameraCnt = 1.0f;

		// ステージ番号取得
		int stageNo = 3;
		// Stage number 3 selects this game's block of rows in the difficulty table.
		m_targetObject.StageNo = stageNo;

		// 仮
		m_targetObject.TargetMax = 100;
		// Each stage has GameDifficulty.DifficultyMax rows, so the row index is difficulty +
		// stageNo * DifficultyMax. For example, with DifficultyMax 4 and difficulty 1, row 13 is
		// used.
		int difficulty = GameDifficulty.NowDifficulty;
		// In level mode there is no target, and the levels start at zero and grow through
		// addLevelUp in destroyNinjaPanel.
		if (m_levelFlg == false)
		{
			// 難易度ファイル読み込み
			Entity_Difficulty difficultyData = Resources.Load("Data/Difficulty") as Entity_Difficulty;

			// 難易度データのセット
			m_targetObject.TargetMax = difficultyData.param[difficulty + stageNo * GameDifficulty.DifficultyMax].targetValue;
			m_lifeLv = difficultyData.param[difficulty + stageNo * GameDifficulty.DifficultyMax].param1;
			m_appLv = difficultyData.param[difficulty + stageNo * GameDifficulty.DifficultyMax].param2;
			m_catLv = difficultyData.param[difficulty + stageNo * GameDifficulty.DifficultyMax].param3;
		}
		else
		{
			// ターゲット不要
			Object.Destroy(m_targetObject.gameObject);

			// リザルトクラスにレベルセット
			m_resultObject.StageNo = stageNo;
		}
	}

	/// <summary>
	/// 更新処理です
	/// </summary>
	public override void Update()
	{
		// ゲームが終わってないならば
		if (!MyNavigater.Instance.FadeFlg)
		{
			// 親処理を呼びます
			base.Update();

			// ゲーム開始時の呼び出しなら
			if (m_startCallFlg)
			{
				// 煙を出す
				m_smokeObject.appSmoke(new Vector3(-420.0f, -320.0f, 0.0f));
				m_smokeObject.appSmoke(new Vector3(-380.0f, -200.0f, 0.0f));
				m_startCallFlg = false;
			}

			// ゲーム開始が押されていたら
			if (m_startFlg)
			{
				// Finisherモードでないならば
				if (!m_finisherFlg)
				{
					// 一定時間で
					m_appTime += Time.deltaTime;
					// The spawn interval is 0.6 - m_appLv * 0.0015 seconds. For example, m_appLv
					// 100 gives 0.45 s. At 400 or above the interval is zero or less, so a spawn
					// is tried every frame and only BANISH_MAX limits the count.
					if (m_appTime >= 0.6f - m_appLv * 0.0015f)
					{
						// ニンジャの素のプレートを作る
						createNinjaPanel();
						m_appTime = 0.0f;
					}

					// タッチされていたら
					int touchCnt = TouchInput.checkMultiTouch();
					// A value of -1 means that no touch is active this frame.
					if (touchCnt != -1)
					{
						// レイの距離
						float rayLength = 10.0f;

						// タッチされた座標を得る
						m_touchPosition = TouchInput.checkMultiTouchPosition(touchCnt);

						// レイベクトル
						Ray mainRay = m_subCamera.ScreenPointToRay(m_touchPosition);

						// レイにコライダーが当たったら
						RaycastHit mainHit;
						mainHit = new RaycastHit();

						// メニューが開いていないかつ、選択されているゲームの時だけ動く
						if (!m_commonMenu.CoverFlg)
						{
							// アイテムを選択した場合
							if (Physics.Raycast(mainRay, out mainHit, rayLength))
							{
								// 忍者プレートの場合
								GameObject selectObj = mainHit.collider.gameObject;
								if (selectObj != null)
								{
									// Colliders whose parent carries a DoorObject are ignored. Any
									// other hit is treated as a ninja's Ninja_M panel, and the hit
									// also resets the miss count.
									if (selectObj.transform.parent.gameObject.GetComponent<DoorObject>() == null)
									{
										// 攻撃アニメーション
										attackAnimation(true);

										// 忍者プレートを消滅処理
										destroyNinjaPanel(selectObj, false, true);
										Singleton<SoundPlayer>.instance.playSE("Shot");
									}
								}
							}

							// 攻撃判定があるならば
							else if (m_lifeBar.FinisherMode == 1)
							{
								// レイベクトル
								mainRay = m_commonCamera.ScreenPointToRay(m_touchPosition);

								// アイテムを選択した場合
								if (Physics.Raycast(mainRay, out mainHit, 12.0f))
								{
									GameObject selectObj = mainHit.collider.gameObject;
									if (selectObj.GetComponent<BoxCollider>() == m_lifeBar.FinisherCollider)
									{
										// 攻撃アニメーション
										m_girlAnimator.playBodyAnimation("Attack_01");
										m_girlAnimator.playHeadAnimation("Attack");
										m_girlAnimator.changeHandTrailEnable(true);

										// (仮)汎用のアニメーションを作ります
										m_lifeBar.finisherBanish();

										// 攻撃モードにする
										m_lifeBar.FinisherMode = 2;

										// カメラ固定モードにする
										m_finisherFlg = true;

										// カウントをリセットする
										resetGainCount();

										// 残りのゲームオブジェクトを止める
										NinjaObject[] ninjas = m_ninjaParent.GetComponentsInChildren<NinjaObject>();
										// Every ninja and the door are frozen, so nothing times
										// out or reports a miss while the finisher plays.
										foreach (NinjaObject ninja in ninjas)
										{
											ninja.StopFlg = true;
										}

										m_doorObject.StopFlg = true;
									}
								}
							}
						}
					}

					// 終了判定
					if (m_endFlg || m_deadFlg)
					{
						// ゲームを終わります
						m_startFlg = false;
						endCall();
					}
				}
				else
				{
					// モードによって動きを変える
					switch (m_fMode)
					{
						// Step 0 waits FINISHER_WAIT, then starts the camera work, pauses the
						// girl's body animation and shows the black overlay.
						case 0:
							m_fCnt += Time.deltaTime;
							if (m_fCnt >= FINISHER_WAIT)
							{
								// 一定時間で次へ
								m_fCnt = 0.0f;
								m_fMode = 1;

								// FinisherCameraワークを起動させる
								m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();

								// 一時停止
								m_girlAnimator.stopBodyAnimation();
								m_blackObject.setActive(true);
							}
							break;

						// Step 1 runs on the next frame. It resumes the animation, hides the
						// overlay and plays the cut sounds.
						case 1:
							// カメラがついた瞬間、手に光を集める
							m_girlAnimator.restartBodyAnimation();
							m_blackObject.setActive(false);
							Singleton<SoundPlayer>.instance.playVoice("Cut03");
							Singleton<SoundPlayer>.instance.playSE("Air_Cut");
							m_fMode = 2;
							break;

						// Step 2 waits FINISHER_WAIT again, then fires the slash particle.
						case 2:
							m_fCnt += Time.deltaTime;
							if (m_fCnt >= FINISHER_WAIT)
							{
								m_slashParticle.particleSystem.Play();

								// 一定時間で次へ
								m_fCnt = 0.0f;
								m_fMode = 3;
							}
							break;

						// Step 3 unfreezes every ninja and destroys each live non-cat in finisher
						// mode. Only the first ninja in the array can pass seFlg as true, because
						// the flag is cleared after each loop pass. Ninjas that are already dead
						// have lost their Ninja_M child, which is why DeadFlg is checked before
						// FindChild.
						case 3:
							bool seFlg = true;
							{
								// ゲームオブジェクトを止める
								NinjaObject[] ninjas = m_ninjaParent.GetComponentsInChildren<NinjaObject>();
								foreach (NinjaObject ninja in ninjas)
								{
									ninja.StopFlg = false;
									if (ninja.NinjaType != 5)
									{
										if (!ninja.DeadFlg)
										{
											destroyNinjaPanel(ninja.transform.FindChild("Ninja_M").gameObject, true, seFlg);
										}
									}
									seFlg = false;
								}
							}

							Singleton<SoundPlayer>.instance.playSE("Critical_Cut");
							m_doorObject.StopFlg = false;

							// 一定時間でモードを変更
							m_fMode = 0;
							// Returns to normal play with the finisher level and gain count reset,
							// and step 0 ready for the next finisher.
							m_finisherFlg = false;
							m_lifeBar.resetFinisherLevel();
							resetGainCount();
							break;
					}
				}
			}

			// 死んでないかつ、タッチされていないなら
			if (!m_deadFlg)
			{
				// アイドルアニメーションチェック
				checkIdleAnimation();
			}

			// 獲得ライフ処理
			gainLife(LIFE_DIFF, MINUS_LIFE, new Vector3(-2.2f, 5.2f, -17.7f));
		}
	}

	/// <summary>
	/// 忍者プレートを生成する
	/// </summary>
	private void createNinjaPanel()
	{
		// すでにいっぱい出てたら
		if (m_ninjaPosList.Count >= BANISH_MAX) { return; }

		// 場所のタイプを習得する
		int posType = 0;
		// Draws random position types until one passes. The door test sits inside the foreach, so
		// with an empty list the first draw is taken without asking the door. For side slots 0 and
		// 1, a candidate is rejected if its door is not closed.
		int check = 0;
		while (check < 1)
		{
			// チェック
			bool loopCheck = true;

			// 場所を取得する
			posType = Random.Range(0, BANISH_MAX);

			// 他のオブジェクトで出ていたら
			foreach (int ninja in m_ninjaPosList)
			{
				if (ninja == posType) { loopCheck = false; }

				// 左・右 は扉が閉まっているか調べる
				if (posType == 0 || posType == 1)
				{
					// 扉が開いていたら
					if (!m_doorObject.checkClose(posType)) { loopCheck = false; }
				}
			}

			// 成功したら
			if (loopCheck)
			{
				check++;
			}
		}

		// ねこかどうか
		int type = Random.Range(0, 5);
		// The integer Random.Range excludes its upper bound, so the roll is 1 to 299. With m_catLv
		// 30, a cat appears for rolls 1 to 29, about 9.7% of spawns. At CAT_MAX 200 the chance is
		// 199 in 299.
		if (Random.Range(1, 300) < m_catLv) // 実際は 1 ~ 300
		{
			type = 5;
		}

		// 場所と番号を保存しておく
		m_ninjaPosList.Add(posType);

		// 中身の空ゲームオブジェクトを作る
		GameObject PanelObject = new GameObject("Ninja");
		PanelObject.transform.parent = m_ninjaParent.transform;

		// 忍クラスにアタッチして作成する
		NinjaObject ninjaObject = PanelObject.AddComponent<NinjaObject>();

		// 開放タイマーを調整
		float time = 3.5f - m_lifeLv * 0.01066f;	// 300/0.6 + 0.5
		// The lifetime is 3.5 - m_lifeLv * 0.01066 seconds, floored at 0.3. For example, m_lifeLv
		// 100 gives 2.434 s. The floor is reached once m_lifeLv passes about 300.
		if (time < 0.3f) { time = 0.3f; }

		// 左・右 の場合
		if (posType == 0 || posType == 1)
		{
			// 出現時間を伸ばす
			time += 0.2f;

			// 扉が開いているならば
			if (!m_doorObject.checkOpenFlg(posType))
			{
				// 待機状態にする
				ninjaObject.AppFlg = false;
			}

			// 扉を開く
			m_doorObject.openDoor(posType, time - 0.2f);
		}

		// 忍アニメーションを起動する
		ninjaObject.appNinjaQuad(m_ninjaMaterials, this, posType, type, time);
	}

	/// <summary>
	/// 忍者プレートを破棄した際の処理
	/// </summary>
	/// <param name="obj"></param>
	private void destroyNinjaPanel(GameObject obj, bool finisher, bool seFlg)
	{
		// 親オブジェクトを取得する
		GameObject parent = obj.transform.parent.gameObject;

		// 相対位置を取得（うそ）
		m_subCamera.transform.localPosition -= new Vector3(120.0f, 0.0f, 0.0f);
		// The ninja's localPosition is relative to m_ninjaParent, which sits at x 120. Moving the
		// camera by -120 while projecting gives the same screen point as projecting the ninja's
		// world position. The screen point is then mapped through the NGUI camera into this
		// object's local space, and the camera is moved back afterwards.
		Vector3 touchPos = m_subCamera.WorldToScreenPoint(parent.transform.localPosition);
		Vector3 ngScrPos = m_nguiCamera.ScreenToWorldPoint(touchPos);
		Vector3 ngPos = gameObject.transform.InverseTransformPoint(ngScrPos);
		ngPos.z = 0.0f;
		m_slashObject.SlashPosition = ngPos;
		m_subCamera.transform.localPosition += new Vector3(120.0f, 0.0f, 0.0f);

		// 忍クラスを取得する
		NinjaObject ninjaObject = parent.GetComponent<NinjaObject>();

		// 消滅させる
		ninjaObject.startDestroy();

		// ポスタイプを習得する
		int posType = ninjaObject.PosType;
		int ninjaType = ninjaObject.NinjaType;

		// スラッシュの起動
		m_slashObject.appSlash(seFlg);

		// Finisherモードならば視認性を考えて表示しない
		if (!finisher)
		{
			// 煙のポンッを出す
			appParticle(posType);
		}

		// 獲得後の処理
		m_banishCnt = 0;

		// 左・右 ならば
		if (posType == 0 || posType == 1)
		{
			// 扉を閉める
			m_doorObject.closeDoor(posType, 0.5f);
		}

		// 猫なら
		if (ninjaType == 5)
		{
			// タライの落下
			taraiFallFunction();
			Singleton<SoundPlayer>.instance.playVoice("Cat01");
		}
		else
		{
			// コンボ数を増やす
			appComboCount(ngPos);

			// スコア獲得
			int level = m_lifeBar.FinisherLevel;
			// The score is (1 + floor(combo * 0.25)), multiplied by the finisher level only in a
			// finisher. For example, combo 9 at level 3 gives (1 + 2) * 3 = 9 in a finisher and 3
			// otherwise.
			int scorePoint = (1 + (int)(m_comboCnt * 0.25f)) * (finisher ? level : 1);
			addScorePoint(scorePoint);

			// ターゲット獲得
			int addCnt = (level - 1) + level;
			for (int i = 0; i < (finisher ? addCnt : 1); i++)
			{
				addTargetCount(ngPos, i * 0.05f, ninjaType);
			}
		}

		// レベル上げなら
		if (m_levelFlg)
		{
			// In level mode, every LVUP_COUNT hits (cats included) raise the level, and the three
			// levels are recomputed from m_level. For example, m_level 5 gives 50, 50 and 10. The
			// cat level stops rising at level 100.
			m_lvCount++;
			if (m_lvCount >= LVUP_COUNT)
			{
				// レベルを上げる
				addLevelUp();

				m_appLv = m_level * APP_DIFF;
				m_lifeLv = m_level * LIFE_DIFF;
				m_catLv = m_level * CAT_DIFF;
				if (m_catLv > CAT_MAX) { m_catLv = CAT_MAX; }

				m_lvCount -= LVUP_COUNT;

			}
		}
	}

	/// <summary>
	/// 忍者オブジェクトの場所の消去処理
	/// </summary>
	/// <param name="no"></param>
	public void removeNo(int no)
	{
		// 要素を消去
		m_ninjaPosList.Remove(no);
	}

	/// <summary>
	/// たらいを落下させます
	/// </summary>
	public void addBanishCnt()
	{
		// 終了したなら処理しない
		if (m_endFlg || m_deadFlg) { return; }

		// 数え或えて5以上ならば落下させる
		m_banishCnt++;
		// The fifth miss without a hit in between drops a tarai, and taraiFallFunction then resets
		// the count.
		if (m_banishCnt >= BANISH_MAX)
		{
			// タライの落下
			taraiFallFunction();
		}
	}

	/// <summary>
	/// 妨害オブジェクトの処理を行います
	/// </summary>
	private void taraiFallFunction()
	{
		// 落下
		fallTarai(new Vector3(-380.0f, 60.0f + m_heightPoint * 140.0f, 0.0f), new Vector3(1.5f, 1.5f, 1.0f));

		// 残数を減らす
		m_deadFlg = m_lifeBar.minusLife(MINUS_LIFE);

		// 残数が0ならば
		if (m_deadFlg)
		{
			// 死亡演出が始まる
			deadAnimation(Vector3.zero, false);
		}

		// コンボ終了の挨拶をする
		banishComboCount();

		// 脱落数をリセット
		m_banishCnt = 0;

		// 土壇場発動中に殺られたらラインを消す
		if (m_lifeBar.LifePoint == 3) { m_lifeBar.FinisherMode = 0; }
	}

	/// <summary>
	/// ニンジャをスラッシュする時のパーティクル
	/// </summary>
	private void appParticle(int posType)
	{
		// 中身の空ゲームオブジェクトを作る
		GameObject particle = Object.Instantiate(Resources.Load("Effect/SlashParticle")) as GameObject;
		particle.transform.parent = m_ptclParent.transform;
		particle.transform.localPosition = Vector3.zero;
		Vector3 fromPos = m_ptclParent.transform.localPosition;
		// The particle is aimed from the particle parent toward the slot's PARTICLE_POS entry.
		Vector3 toTarget = (PARTICLE_POS[posType] - fromPos);
		Quaternion rotation = Quaternion.LookRotation(toTarget);
		particle.transform.rotation = rotation;

		// The particle instance is destroyed after the duration of its first child ParticleSystem.
		Object.Destroy(particle, particle.GetComponentInChildren<ParticleSystem>().duration);
	}
}
