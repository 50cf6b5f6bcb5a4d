/*
 * Runs the balloon game. Start builds parent objects for balloons, tarai and smoke, attaches the
 * smoke and black-overlay components, and picks speed and spawn levels either from difficulty data
 * or, in level-up mode, from the basic constants. Update is skipped while the navigator fade runs.
 * Otherwise it moves every BalloonObject child, spawns balloons on a timer, and turns each touch
 * into one of three actions: a move that pops the nearest balloon under the touch, a miss that
 * drops a tarai, or a finisher start when the ray hits the life bar's finisher collider. While
 * m_finisherFlg is set, a four-step machine in m_fMode plays the finisher and pops every live
 * balloon. BalloonObject reports escaped balloons through appBanish.
 */
using UnityEngine;

/// <summary>
/// ゲームメインクラス (Balloon)
/// </summary>
public class BalloonMain : GameMain
{
	//------------------------------------------------//
	// 定数宣言 
	//------------------------------------------------//
	private const int	MINUS_LIFE					= 1;			// 減らすライフポイント
	/// <summary>
	/// Escape count at which Update calls taraiFallFunction, which zeroes the count again, so every
	/// third escaped balloon costs MINUS_LIFE.
	/// </summary>
	private const int	BANISH_MAX					= 3;			// 落としてもいい個数
	
	/// <summary>
	/// In level-up mode every 20 pops call addLevelUp. The excess is kept by subtracting rather
	/// than zeroing.
	/// </summary>
	private const int	LVUP_COUNT					= 20;			// レベルアップに必要な撃破カウント
	private const int	SPD_BASIC					= 0;			// 初期ボール移動速度
	private const int	APP_BASIC					= 250;			// 初期ボール出現速度
	/// <summary>
	/// After a level-up, m_spdLv = SPD_BASIC + m_level * SPD_DIFF and m_appLv = APP_BASIC + m_level
	/// * APP_DIFF. For example, level 3 gives speed 30 and spawn level 256.
	/// </summary>
	private const int	SPD_DIFF					= 10;			// 速度係数

	private const int	APP_DIFF					= 2;			// 出現係数

	/// <summary>
	/// Measured in seconds, because m_fCnt accumulates deltaTime.
	/// </summary>
	private const float FINISHER_WAIT				= 0.1f;			// 必殺技演出の発動待機フレーム
	private const float FINISHER02_WAIT				= 0.15f;		// 必殺技演出の発動待機フレーム

	//------------------------------------------------//
	// メンバ変数宣言 
	//------------------------------------------------//
	public UIAtlas	m_balloonAtlas;					// 風船用アトラス
	public GameObject	m_taraiPanel;				// 桶系を描画するレイヤー

	public GameObject	m_slashParticle;			// スラッシュエフェクト

	private GameObject	m_balloonParent;			// 風船の親オブジェクト
	private Camera		m_nguiCamera;				// NGUIカメラ

	private GameObject	m_smokeParent;				// 煙の親オブジェクト
	private SmokeObject	m_smokeObject;				// 煙オブジェクト

	/// <summary>
	/// Viewport x (0 to 1) of the last touch, starting at the screen centre. Local x is m_taraiX *
	/// 1136 - 568, so 0.25 maps to -284.
	/// </summary>
	private float		m_taraiX = 0.5f;			// 桶のX座標

	/// <summary>
	/// Seconds since the last spawn; compared against the interval computed in Update.
	/// </summary>
	private float		m_appTime;					// ボール出現タイマー
	private int			m_banishCnt;				// 落とした風船のカウンタ

	private int			m_spdLv;					// ボール移動速度強さ
	private	int			m_appLv;					// ボール出現係数

	/// <summary>
	/// m_fCnt and m_fMode drive the finisher sequence and are both zeroed when it finishes.
	/// </summary>
	private float		m_fCnt;						// 必殺技演出用カウンタ
	private int			m_fMode;					// 必殺技演出用ステータス


	/// <summary>
	/// ゲームメインクラスの初期化
	/// </summary>
	public override void Start()
	{
		base.Start();

		// ゲーム終了時の風船数
		m_gameCountMax	= 30;

		//------------------------------------------------//
		// 女の子の初期化
		//------------------------------------------------//
		m_girlAnimator.playBodyAnimation("Attack_Idle");
		m_girlAnimator.playHeadAnimation("Idle");
		// Both attack clips run at double speed, so swings finish quickly between touches.
		m_girlAnimator.changeBodyAnimationSpeed(2.0f, "Attack_01");
		m_girlAnimator.changeBodyAnimationSpeed(2.0f, "Attack_02");

		//------------------------------------------------//
		// NGUIカメラの取得
		//------------------------------------------------//
		m_nguiCamera = gameObject.transform.parent.gameObject.GetComponent<Camera>();
		
		//------------------------------------------------//
		// 風船管理オブジェクトの生成
		//------------------------------------------------//
		GameObject balloonObj = new GameObject("BalloonObject");
		// balloonObj is a child of this object, and m_balloonParent under it holds only spawned
		// balloons, so GetComponentsInChildren on it finds only BalloonObjects.
		balloonObj.transform.parent			= gameObject.transform;								// 風船管理オブジェクトの親
		balloonObj.transform.localPosition	= Vector3.zero;										// 風船管理オブジェクトのローカルポジション
		balloonObj.transform.localRotation	= Quaternion.Euler( Vector3.zero );					// 風船管理オブジェクトのローカルアングル
		balloonObj.transform.localScale		= Vector3.one;										// 風船管理オブジェクトのローカルサイズ
		//------------------------------------------------//
		// 風船親オブジェクトの生成
		//------------------------------------------------//
		m_balloonParent = new GameObject("BalloonParent");
		m_balloonParent.transform.parent		= balloonObj.transform;								// 風船管理オブジェクトの親
		m_balloonParent.transform.localPosition	= Vector3.zero;										// 風船親オブジェクトのローカルポジション
		m_balloonParent.transform.localRotation	= Quaternion.Euler( Vector3.zero );					// 風船親オブジェクトのローカルアングル
		m_balloonParent.transform.localScale	= Vector3.one;										// 風船親オブジェクトのローカルサイズ
		
		//------------------------------------------------//
		// ライフ親オブジェクトの生成
		//------------------------------------------------//
		m_taraiParent = new GameObject("TaraiParent");
		// m_taraiParent is placed under m_taraiPanel so tarai are drawn in that layer.
		m_taraiParent.transform.parent			= m_taraiPanel.transform;							// ライフ管理オブジェクトの親
		m_taraiParent.transform.localPosition	= Vector3.zero;										// ライフ親オブジェクトのローカルポジション
		m_taraiParent.transform.localScale		= Vector3.one;										// ライフ親オブジェクトのローカルサイズ
		
		//------------------------------------------------//
		// 煙親オブジェクトの生成
		//------------------------------------------------//
		m_smokeParent = new GameObject("SmokeParent");
		// Smoke from attackMove is placed under m_backPanel.
		m_smokeParent.transform.parent				= m_backPanel.transform;						// 煙管理オブジェクトの親
		m_smokeParent.transform.localPosition		= Vector3.zero;									// 煙親オブジェクトのローカルポジション
		m_smokeParent.transform.localScale			= Vector3.one;									// 煙親オブジェクトのローカルサイズ

		//------------------------------------------------//
		// 煙オブジェクトの生成
		//------------------------------------------------//
		m_smokeObject = balloonObj.AddComponent<SmokeObject>();				// 風船管理オブジェクトに煙オブジェクトクラスのアタッチ
		m_smokeObject.m_sceneAtlas = m_gameAtlas;							// 煙オブジェクトにシーンアトラスを渡す

		//------------------------------------------------//
		// 黒背景オブジェクトの生成
		//------------------------------------------------//
		m_blackObject = balloonObj.AddComponent<BlackObject>();				// 風船管理オブジェクトに黒背景オブジェクトクラスのアタッチ
		m_blackObject.m_sceneAtlas = m_gameAtlas;							// 黒背景オブジェクトにシーンアトラスを渡す

		//------------------------------------------------//
		// BGM・SEの初期化
		//------------------------------------------------//
		m_bgmName				= "Balloon_BGM";							// BGM名の設定
		m_sceneName				= "Balloon";								// SE名用のシーン名

		//------------------------------------------------//
		// カメラブレ設定
		//------------------------------------------------//
		m_cameraCnt = 1.0f;													// カメラブレ継続時間

		//------------------------------------------------//
		// 難易度・ステージNoの設定
		//------------------------------------------------//
		int		stageNo;														// ステージNo
		// The stage number is fixed at 4. The difficulty row is difLevel + 4 * DifficultyMax; for
		// example, DifficultyMax 3 with difLevel 1 reads row 13.
		stageNo = 4;															// ステージNoの設定
		m_targetObject.StageNo	= stageNo;										// targetObjectクラスにステージNoを渡す
		// In main mode this 100 is overwritten from the difficulty table; in level-up mode the
		// target object is destroyed.
		m_targetObject.TargetMax = 100;											// targetObjectクラスにクリアのために落とす個数を渡す

		int			difLevel;													// 難易度
		difLevel = GameDifficulty.NowDifficulty;								// 難易度
		if( ! m_levelFlg )
		{
			//------------------------------------------------//
			// メインの場合のみ
			//------------------------------------------------//
			Entity_Difficulty difEntity;										// 難易度データ
			// Requires the Data/Difficulty resource to load as an Entity_Difficulty, or difEntity
			// is null when read below.
			difEntity = Resources.Load("Data/Difficulty") as Entity_Difficulty;	// 難易度データの読み込み

			m_targetObject.TargetMax	= difEntity.param[difLevel + stageNo * GameDifficulty.DifficultyMax].targetValue;
			m_spdLv						= difEntity.param[difLevel + stageNo * GameDifficulty.DifficultyMax].param1;
			// param1 becomes the balloon speed level and param2 the spawn level used in Update.
			m_appLv						= difEntity.param[difLevel + stageNo * GameDifficulty.DifficultyMax].param2;

		}
		else
		{
			//------------------------------------------------//
			// レベルアップの場合のみ
			//------------------------------------------------//
			Destroy(m_targetObject.gameObject);										// targetObjectの削除

			// Level-up mode starts at speed level 0 and spawn level 250, which gives a 0.55 s
			// spawn interval.
			m_spdLv						= SPD_BASIC;	
			m_appLv						= APP_BASIC;

			//------------------------------------------------//
			// リザルト表示クラスにステージNoを設定
			//------------------------------------------------//
			m_resultObject.StageNo	= stageNo;										// resultObjectクラスにステージNoを渡す
		}
	}


	/// <summary>
	/// ゲームメインクラスの更新処理
	/// </summary>
	public override void Update()
	{
		// Everything, including base.Update, is skipped during the navigator fade, so no timer
		// advances then.
		if( ! MyNavigater.Instance.FadeFlg )
		{
			base.Update();

			//------------------------------------------------//
			// ゲーム開始時に加算演出発動
			//------------------------------------------------//
			if(m_startCallFlg)
			{
				// Shown once: two smoke bursts below centre, then the flag is cleared.
				m_smokeObject.appSmoke(new Vector3(0.0f, -160.0f, 0.0f));
				m_smokeObject.appSmoke(new Vector3(0.0f, -320.0f, 0.0f));
				m_startCallFlg = false;
			}

			// The normal game and the finisher sequence are mutually exclusive each frame.
			if(! m_finisherFlg)
			{
				//------------------------------------------------//
				// 風船の移動
				//------------------------------------------------//
				BalloonObject[] balloons = m_balloonParent.GetComponentsInChildren<BalloonObject>();
				foreach(BalloonObject bObj in balloons)
				{
					// Balloons move before m_startFlg is set too, because this loop sits outside
					// that check.
					bObj.moveBalloon(m_spdLv);
				}

				if(m_startFlg)
				{
					//------------------------------------------------//
					// 風船の出現
					//------------------------------------------------//
					float _timer = 1.8f - m_appLv * 0.005f;
					if(_timer < 0.3f)
					{
						_timer = 0.3f;
					}
					m_appTime += Time.deltaTime;
					if(m_appTime >= _timer)
					{
						// The timer is reset to 0 rather than reduced by the interval, so time
						// overshot in that frame is dropped.
						m_appTime = 0.0f;

						createBalloon();	// 風船の出現
					}
			
					//------------------------------------------------//
					// 落ちてしまう風船の処理
					//------------------------------------------------//
					if(m_banishCnt >= BANISH_MAX)
					{
						// taraiFallFunction resets m_banishCnt, so this fires once per three
						// escapes, not every frame.
						taraiFallFunction();
					}

					//------------------------------------------------//
					// 入力待ち
					//------------------------------------------------//
					int _touchID = TouchInput.checkMultiTouch();							// タッチタイミングを取得
					// -1 means no touch this frame.
					if( _touchID != -1 )
					{
						Vector3 _inputPos;
						_inputPos = TouchInput.checkMultiTouchPosition(_touchID);			// タッチの座標を取得

						Ray _touchRay = m_commonCamera.ScreenPointToRay(_inputPos);
						RaycastHit _raycasthit;
						_raycasthit = new RaycastHit();	
						// A 3D collider within 12 units sends the touch to the finisher branch;
						// only misses move the girl and pop balloons.
						if(! Physics.Raycast(_touchRay, out _raycasthit, 12.0f))		// 入力位置にあるColliderを判別
						{
							Vector3 _toPos;
							Vector3 _nowPos;
							_nowPos = m_girlObject.transform.localPosition;
							//------------------------------------------------//
							// 移動先を取得
							//------------------------------------------------//
							float _depth = _nowPos.z - Camera.main.transform.localPosition.z;
							_toPos = _inputPos;
							_toPos.z = _depth;
							_toPos = Camera.main.ScreenToWorldPoint(_toPos);
							_toPos.y = _nowPos.y;

							attackMove(_toPos);		// 移動先への移動

							//------------------------------------------------//
							// NGUI座標系に対応した座標
							//------------------------------------------------//
							Vector2 _toWPos = m_nguiCamera.ScreenToWorldPoint(_inputPos);
							// The NGUI world point's viewport x becomes the tarai x, so tarai and
							// particles follow the touch.
							Vector2 _toVPos = m_nguiCamera.WorldToViewportPoint(_toWPos);
							m_taraiX = _toVPos.x;		// 桶の位置を変更

							if(m_lifeParticle != null)
							{
								// (m_taraiX - 0.5) * 5 maps viewport 0 to 1 onto -2.5 to 2.5, the
								// same mapping used in the gainLife call below.
								LGParticlePosition(new Vector3((m_taraiX - 0.5f) * 5.0f, 4.2f, -14.0f));
							}

							//------------------------------------------------//
							// 重なっているColliderの配列を取得して、もっとも近いものを割る
							//------------------------------------------------//
							Collider2D[] _touchCollider = Physics2D.OverlapPointAll(_toWPos);
							if(_touchCollider.Length != 0)
							{
								float[] _dist = new float[_touchCollider.Length];
								// With several hits, only one closer than 400 replaces the default
								// first collider. A single hit is popped without a distance check.
								float _minDist = 400.0f;
								GameObject _toDestroyObj = _touchCollider[0].gameObject;
								if(_touchCollider.Length > 1)
								{
									//------------------------------------------------//
									// 親オブジェクトを含めた位置情報同士を比較してはいけないので、
									// 入力位置NGUI座標系のVector2とCollider親オブジェクトのlocalPosition
									// を比較して割るColliderを決定する
									//------------------------------------------------//
									for(int i = 0; i < _touchCollider.Length; i++)
									{
										_dist[i] = Vector2.Distance(_toWPos, _touchCollider[i].gameObject.transform.localPosition);
										// 最小なら最小を代入
										if(_dist[i] < _minDist)
										{
											_minDist = _dist[i];
											_toDestroyObj = _touchCollider[i].gameObject;
										}
									}
								}
								// 風船の色を取得しておく
								int _colorType = _toDestroyObj.transform.parent.gameObject.GetComponent<BalloonObject>().ColorType;
								// The collider sits on the Balloon child, whose parent carries
								// BalloonObject; destroyBalloon depends on that layout.
								destroyBalloon(_toDestroyObj.gameObject, false, true);	// 風船を割る
								attackAnimation(true);								// 女の子攻撃モーション
								Singleton<SoundPlayer>.instance.playSE("Air_Cut");	// 攻撃SEを鳴らす
								if(m_levelFlg)
								{
									// レベルアップパートなら
									m_lvCount ++;
									// Only pops count toward level-ups; misses and escapes do not.
									if(m_lvCount >= LVUP_COUNT)
									{
										addLevelUp();
										m_spdLv	= SPD_BASIC + m_level * SPD_DIFF;
										m_appLv	= APP_BASIC + m_level * APP_DIFF;

										m_lvCount -= LVUP_COUNT;
									}
								}
							}
							else
							{
								// Swinging at empty space plays the attack but also drops a tarai
								// and costs a life.
								attackAnimation(true);								// 女の子攻撃モーション
								Singleton<SoundPlayer>.instance.playSE("Air_Cut");	// 攻撃SEを鳴らす
								// 空振り
								taraiFallFunction();
							}
						}
						else
						{
							//------------------------------------------------//
							// フィニッシャー表示中に
							// もしも入力位置が自由落下地点の時は
							// フィニッシャーのストラテジー
							//------------------------------------------------//
							if(m_lifeBar.FinisherMode == 1)
							{
								// 攻撃対象
								GameObject _atkObj = _raycasthit.collider.gameObject;	// 対象オブジェクト
								// レベルの赤ゲージと対象のcolliderが一致しているなら必殺
								if(_atkObj.GetComponent<BoxCollider>() == m_lifeBar.FinisherCollider)
								{
									// Once m_finisherFlg is set, the next Update runs the m_fMode
									// sequence instead of normal play.
									m_girlAnimator.playBodyAnimation("Attack_01");
									m_girlAnimator.playHeadAnimation("Attack");
									m_girlAnimator.changeHandTrailEnable(true);

									m_lifeBar.finisherBanish();
									m_lifeBar.FinisherMode = 2;
									m_finisherFlg = true;
									// resetGainCount runs both when the finisher starts and when
									// it ends.
									resetGainCount();
								}
							}
						}
					}
			
			
					//------------------------------------------------//
					// ゲーム終了
					//------------------------------------------------//
					if(m_endFlg || m_deadFlg)
					{
						// Clearing m_startFlg makes this block, and endCall, run only once.
						m_startFlg = false;
						endCall();
					}
					// gainLife runs every started frame, with the position following the current
					// tarai x.
					gainLife(10, MINUS_LIFE, new Vector3((m_taraiX - 0.5f) * 5.0f, 4.2f, -14.0f));
				}
			}
			else
			{
				// Step 0 waits 0.1 s, starts the camera work, freezes the body animation and shows
				// the black overlay. Step 1, for one frame, resumes the animation and plays
				// sounds. Step 2 waits 0.1 s and fires the slash particle. Step 3 pops every
				// balloon and returns to play.
				switch(m_fMode)
				{
					case 0:
						// No.0 バッティングフィニッシャー待機
						m_fCnt += Time.deltaTime;
						if(m_fCnt >= FINISHER_WAIT)
						{
							m_fCnt = 0.0f;
							m_fMode ++;
							m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
							m_girlAnimator.stopBodyAnimation();
							m_blackObject.setActive(true);
						}
						break;
					case 1:
						// No.1 振り下ろし発動
						m_girlAnimator.restartBodyAnimation();
						m_blackObject.setActive(false);
						Singleton<SoundPlayer>.instance.playVoice("Cut03");
						Singleton<SoundPlayer>.instance.playSE("Air_Cut");
						m_fMode ++;
						break;
					case 2:
						// No.2 割る演出発動待機
						m_fCnt += Time.deltaTime;
						if(m_fCnt >= FINISHER_WAIT)
						{
							m_slashParticle.particleSystem.Play();
							m_fCnt = 0.0f;
							m_fMode ++;
						}
						break;
					case 3:
						// No.3 風船群を割る
						bool _setFlg = true;
						BalloonObject[] balloons = m_balloonParent.GetComponentsInChildren<BalloonObject>();
						foreach(BalloonObject bObj in balloons)
						{
							// Balloons already swelling have DeadFlg set and are skipped, so none
							// is scored twice.
							if(! bObj.DeadFlg)
							{
								// Passes the child named Balloon, matching what a touch pop passes
								// to destroyBalloon.
								destroyBalloon(bObj.transform.FindChild("Balloon").gameObject, true, _setFlg);
								_setFlg = false;
							}
						}

						// Clearing m_fMode and m_finisherFlg here lets the next finisher start
						// again from step 0.
						m_fMode = 0;
						m_finisherFlg = false;
						Singleton<SoundPlayer>.instance.playSE("Critical_Cut");
						m_lifeBar.resetFinisherLevel();
						resetGainCount();
						break;
				}

			}

			//------------------------------------------------//
			// キャラクター待機モーション
			//------------------------------------------------//
			if(! m_deadFlg)
			{
				// The idle check is skipped once the girl has died, so the death animation is not
				// replaced.
				checkIdleAnimation();
			}
		}
	}
	
	
	/// <summary>
	/// 攻撃移動
	/// </summary>
	/// <param name="toPos">Collider座標</param>
	private void attackMove( Vector3 toPos )
	{
		Vector3 _nowPos;
		_nowPos = m_girlObject.transform.localPosition;

		// targetObject(ゲームオブジェクト)の一番手前の
		// 余り使わないZ座標のみを、女の子オブジェクトの一番奥
		// のZ座標にそろえる。
		toPos.z = 0.0f;

		// Z座標をそろえたtargetObjectの座標を女の子オブジェクトに渡す。
		m_girlObject.transform.localPosition = toPos;
		// The finisher camera tracks the girl's new position so its camera work frames her.
		m_finisherCamera.transform.localPosition = toPos;

		// 移動距離が大きい時のみ 煙の演出を発動させる。
		if(Mathf.Abs(_nowPos.x - toPos.x) >= 3.0f)
		{
			// 移動演出用の煙生成
			GameObject smokeObj = new GameObject("Smoke");
			smokeObj.transform.parent				= m_smokeParent.transform;				// smokeObjの親
			// Smoke x comes from m_taraiX rather than toPos: 0.5 gives 0 and 1 gives 568 in panel
			// units.
			smokeObj.transform.localPosition		= new Vector3((m_taraiX * 1136.0f) - 568.0f, -120.0f, 0.0f);					// smokeObjのローカルポジション
			smokeObj.transform.localScale			= Vector3.one;						// smokeObjのローカルサイズ

			BSmokeObject smokeObject = smokeObj.AddComponent<BSmokeObject>();			// smokeObjにBsmokeObjectクラスをアタッチ
			smokeObject.m_sceneAtlas = m_gameAtlas;										// ゲームシーンアトラスをBSmokeObjectに引き継ぎ

			smokeObject.appSmoke();	// 演出オブジェクトの発動

			Singleton<SoundPlayer>.instance.playSE("Warp");
		}
	}


	/// <summary>
	/// 風船の出現
	/// </summary>
	private void createBalloon()
	{
		GameObject balloonObj = new GameObject("Balloon");
		balloonObj.transform.parent				= m_balloonParent.transform;					// balloonObjの親
		balloonObj.transform.localPosition		= Vector3.zero;									// balloonObjのローカルポジション
		balloonObj.transform.localRotation		= Quaternion.Euler( Vector3.zero );				// balloonObjのローカルアングル
		balloonObj.transform.localScale			= Vector3.one;									// balloonObjのローカルサイズ

		BalloonObject balloonObject = balloonObj.AddComponent<BalloonObject>();					// balloonObjにBalloonObjectクラスをアタッチ
		balloonObject.m_sceneAtlas = m_balloonAtlas;											// 風船アトラスをBalloonObjectに引き継ぎ

		int _colorType;
		// Unity's integer Random.Range excludes its max, so the colour is 0 to 3, matching the
		// four BALLOON_COLOR entries. Start x is -480 to 480, end x -320 to 319, and angle -10 to
		// 9.
		_colorType = Random.Range(0, 4);														// 風船の色を決定
		balloonObject.appBalloon(_colorType, Random.Range(-480, 481), Random.Range(-320, 320), Random.Range(-10, 10), this);	// 風船の出現
	}


	/// <summary>
	/// 風船の割る処理
	/// </summary>
	/// <param name="destroyObj">割る風船のBalloonオブジェクト</param>
	/// <param name="finisher">フィニッシャーフラグ</param>
	/// <param name="seFlg">SE発動用フラグ</param>
	private void destroyBalloon(GameObject destroyObj, bool finisher, bool seFlg)
	{
		Vector3 destroyPoint;
		// This is the Balloon child's position inside its BalloonObject, used as the origin for
		// combo and target effects.
		destroyPoint = destroyObj.transform.localPosition;

		GameObject parentObj;
		parentObj = destroyObj.transform.parent.gameObject;

		BalloonObject balloonObj;
		balloonObj = parentObj.GetComponent<BalloonObject>();

		// swellBalloon removes the collider and sets DeadFlg, so the balloon cannot be hit again
		// while it bursts.
		balloonObj.swellBalloon(seFlg);											// 割る演出の発動
		int colorType = balloonObj.ColorType;

		// The combo is added before scoring, so this pop counts toward its own bonus.
		appComboCount(destroyPoint);											// コンボの加算

		int bonus = finisher ? m_lifeBar.FinisherLevel : 1;						// 必殺技の時はlevel数、そうでない時は1をボーナス値に設定
		// Score = (1 + (int)(combo * 0.25)) * bonus. For example, combo 6 gives (1 + 1) * 1 = 2,
		// or 6 with finisher level 3.
		int _point = (1 + (int)(m_comboCnt * 0.25f)) * bonus;					// ボーナス値に応じて得点の計算式を変更
		addScorePoint(_point);

		// A finisher pop calls addTargetCount once per finisher level, with offsets 0, 0.05, 0.1
		// and so on.
		for(int i = 0; i < (finisher ? m_lifeBar.FinisherLevel : 1); i++)
		{
			// 必殺技なら、出す中心位置を少しずつずらし、得点を加算
			addTargetCount(destroyPoint, i * 0.05f, colorType);
		}
	}


	/// <summary>
	/// 桶の落下処理
	/// </summary>
	private void taraiFallFunction()
	{
		Vector3 _firstPos;
		// The start height rises 120 per m_heightPoint above 90, and x follows the tarai's
		// viewport position.
		_firstPos = new Vector3(0.0f, 90.0f + 120.0f * m_heightPoint , 0.0f);
		_firstPos.x = m_taraiX * 1136.0f - 568.0f;

		// 桶の落下演出
		fallTarai(_firstPos, new Vector3(1.5f, 1.5f, 1.0f));
		
		// ライフを減らして、死ぬかどうかチェック
		m_deadFlg = m_lifeBar.minusLife(MINUS_LIFE);	// ライフを減らす

		// minusLife decides death; the death animation uses a fixed point above centre.
		if(m_deadFlg)
		{
			Vector3 deadPoint = new Vector3(0.0f, 120.0f, 0.0f);
			deadAnimation(deadPoint, false);		// 女の子死亡モーション(カメラ小)
		}
		// Misses and escapes both clear the escape count and the combo.
		m_banishCnt = 0;	// 落とした風船のカウンタをリセット
		banishComboCount();															// コンボをリセット

		// FinisherMode is set to 0 whenever LifePoint is exactly 3 after the loss.
		if(m_lifeBar.LifePoint == 3)
		{
			m_lifeBar.FinisherMode = 0;
		}
	}
	
	
	/// <summary>
	/// 風船を落とす
	/// </summary>
	public void appBanish()
	{
		// Called by BalloonObject when a balloon rises to y 480 without being popped.
		m_banishCnt ++;
	}

}
