using UnityEngine;

/// <summary>
/// オブジェクトクラス (Balloon)
/// </summary>
public class BalloonObject : SpriteObject
{
	/// <summary>
	/// Must equal the number of entries in BALLOON_COLOR, so valid cType values are 0 to 3.
	/// </summary>
	private const int TYPE_MAX				= 4;							// 風船の色の総数
	/// <summary>
	/// Must equal the lengths of PIECE_SIZE and PIECE_POSITION. The sprite names "st05_balloon_0" +
	/// (i + 1) only stay two digits while this is 9 or less.
	/// </summary>
	private const int PIECE_NUM				= 5;							// 割りたいピースの数
	
	/// <summary>
	/// 風船オブジェクト
	/// </summary>
	private GameObject				m_balloonObject;	
	
	/// <summary>
	/// 割りたいピースオブジェクト
	/// </summary>
	private GameObject[]			m_pieceObject;
	
	/// <summary>
	/// 割ったときに出すエフェクトオブジェクト
	/// </summary>
	private GameObject				m_effectObject;
	
	/// <summary>
	/// ゲームメインクラス
	/// </summary>
	private BalloonMain				m_balloonMain;

	/// <summary>
	/// デモクラス
	/// </summary>
	private BalloonDemo				m_balloonDemo;
	
	/// <summary>
	/// タイプ
	/// </summary>
	private int						m_colorType;

	/// <summary>
	/// 発生座標と終了座標の差
	/// </summary>
	private float					m_diffX;
	
	/// <summary>
	/// 死亡したかどうかのフラグ
	/// </summary>
	private bool					m_deadFlg = false;
	
	/// <summary>
	/// SE用フラグ
	/// </summary>
	private bool					m_seFlg = false;
	
	/// <summary>
	/// バルーン大きさ
	/// </summary>
	private Vector3					BALLOON_SIZE			= new Vector3(140.0f, 182.0f, 0.0f);
	
	/// <summary>
	/// エフェクト大きさ
	/// </summary>
	private Vector3					EFFECT_SIZE			= new Vector3(278.0f, 247.0f, 0.0f);
	
	/// <summary>
	/// ピース大きさ
	/// </summary>
	private Vector3[]				PIECE_SIZE = {
		new Vector3(45.0f, 76.0f, 1.0f),
		new Vector3(40.0f, 58.0f, 1.0f),
		new Vector3(51.0f, 101.0f, 1.0f),
		new Vector3(56.0f, 44.0f, 1.0f),
		new Vector3(41.0f, 65.0f, 1.0f),
	};
	
	/// <summary>
	/// エフェクト位置
	/// </summary>
	private Vector3					EFFECT_POSITION			= new Vector3(120.0f, 0.0f, 0.0f);
	
	/// <summary>
	/// ピース位置
	/// </summary>
	private Vector3[]				PIECE_POSITION =
	{
		new Vector3(-70.0f, 90.0f, 0.0f),
		new Vector3(70.0f, 90.0f, 0.0f),
		new Vector3(0.0f, 0.0f, 0.0f),
		new Vector3(-70.0f, -90.0f, 0.0f),
		new Vector3(70.0f, -90.0f, 0.0f),
	};
	
	/// <summary>
	/// タイプカラーデータ
	/// </summary>
	private Color[]					BALLOON_COLOR =
	{
		new Color(0.0f,		0.478431348f,	1.0f,			1.0f),
		new Color(0.0f,		1.0f,			0.541176498f,	1.0f),
		new Color(1.0f,		0.125490203f,	0.125490203f,	1.0f),
		new Color(1.0f,		1.0f,			0.0f,			1.0f),
	};


	/// <summary>
	/// 風船の出現
	/// </summary>
	/// <param name="cType">色の種類</param>
	/// <param name="sX">開始位置</param>
	/// <param name="eX">終了位置</param>
	/// <param name="bAngle">初期角度</param>
	/// <param name="bMain">呼び出し元</param>
	public void appBalloon( int cType, float sX, float eX, float bAngle, BalloonMain bMain )
	{
		// The demo path leaves m_balloonMain null, and banishBalloon uses that to choose whom to
		// notify.
		m_balloonMain = bMain;
		appBalloonSub( cType, sX, eX, bAngle);
	}

	/// <summary>
	/// 風船の出現
	/// </summary>
	/// <param name="cType">色の種類</param>
	/// <param name="sX">開始位置</param>
	/// <param name="eX">終了位置</param>
	/// <param name="bAngle">初期角度</param>
	/// <param name="bDemo">呼び出し元</param>
	public void appBalloonDemo( int cType, float sX, float eX, float bAngle, BalloonDemo bDemo )
	{
		m_balloonDemo = bDemo;
		appBalloonSub( cType, sX, eX, bAngle);
	}

	/// <summary>
	/// 風船の出現のサブルーチン
	/// </summary>
	/// <param name="cType">色の種類</param>
	/// <param name="sX">開始位置</param>
	/// <param name="eX">終了位置</param>
	/// <param name="bAngle">初期角度</param>
	public void appBalloonSub( int cType, float sX, float eX, float bAngle)
	{
		// 風船オブジェクトの生成
		m_balloonObject = new GameObject();
		// The balloon starts at y -480 and moveBalloon removes it at y 480, so it travels 960
		// units vertically.
		UISprite _balloonSprite = createObjectSprite(m_balloonObject, "Balloon", "st05_balloon");
		m_balloonObject.transform.parent			= gameObject.transform;				// 親の設定
		// _balloonSpriteのカラー設定
		_balloonSprite.color = BALLOON_COLOR[cType];

		// 風船の色を記録
		m_colorType = cType;
		
		// 風船オブジェクトのローカルポジションの設定
		m_balloonObject.transform.localPosition		= new Vector3(sX, -480.0f, 0.0f);
		
		// 風船オブジェクトのローカルアングルの設定
		float _balloonAngle;
		_balloonAngle = bAngle;
		m_balloonObject.transform.localRotation		= Quaternion.Euler( 0.0f, 0.0f, _balloonAngle );
		
		// 風船オブジェクトのローカルサイズの設定
		m_balloonObject.transform.localScale		= BALLOON_SIZE;

		// 風船オブジェクトの2Dコライダーの追加
		CircleCollider2D _circleCollider;
		_circleCollider = m_balloonObject.AddComponent<CircleCollider2D>();
		// The radius is in local units, so the BALLOON_SIZE scale on this transform also applies
		// to the hit area.
		_circleCollider.radius = 0.6f;
		_circleCollider.isTrigger = true;

		// 風船オブジェクトの揺れ演出の発動
		TweenRotation _balloonRotation;

		// Sways between the initial angle and that angle plus 10 degrees, 0.5 s each way, until
		// the object is destroyed.
		_balloonRotation =
			TweenRotation.Begin (m_balloonObject, 0.5f, Quaternion.Euler ( 0.0f, 0.0f, _balloonAngle + 10.0f));
		_balloonRotation.style = UITweener.Style.PingPong;

		// 風船オブジェクトの移動距離を記録しておく
		m_diffX = eX - sX;
		
		// 割りたいピースオブジェクトのインスタンス生成
		m_pieceObject = new GameObject[PIECE_NUM];
		for(int i = 0; i < PIECE_NUM; i++)
		{
			// iでスプライトネームの数値を取得して利用する
			m_pieceObject[i] = new GameObject();
			UISprite _pieceSprite = createObjectSprite(m_pieceObject[i], "Piece_" + (i + 1), "st05_balloon_0" + (i + 1));
			// _pieceSpriteのカラー設定
			_pieceSprite.color = BALLOON_COLOR[cType];

			m_pieceObject[i].transform.parent			= gameObject.transform;				// 親の設定
			m_pieceObject[i].transform.localPosition	= Vector3.zero;						// 割りたいピースオブジェクトのローカルポジション
			m_pieceObject[i].transform.localRotation	= Quaternion.Euler(0.0f, 0.0f, 0.0f);	// 割りたいピースオブジェクトのローカルアングル
			m_pieceObject[i].transform.localScale		= PIECE_SIZE[i];					// 割りたいピースオブジェクトのローカルサイズ
			// Pieces stay hidden at scale PIECE_SIZE until pieceBalloon places them around the
			// balloon's last position.
			m_pieceObject[i].SetActive(false);												// 割りたいピースオブジェクトを非選択状態にして表示しない
		}

		// 割りたいときに出すエフェクトオブジェクトのインスタンス生成
		// エフェクトのスプライトを手に入れ、α値を0にする
		m_effectObject = new GameObject();
		UISprite _effectSprite = createObjectSprite(m_effectObject, "BreakEffect", "st05_break");
		_effectSprite.alpha = 0.0f;
		m_effectObject.transform.parent				= gameObject.transform;					// 親の設定
		m_effectObject.transform.localPosition		= Vector3.zero;							// 割りたいときに出すエフェクトオブジェクトのローカルポジション
		m_effectObject.transform.localRotation		= Quaternion.Euler(0.0f, 0.0f, 0.0f);		// 割りたいときに出すエフェクトオブジェクトのローカルアングル
		// Scale and alpha both start at zero so the tweens in pieceBalloon grow and flash the
		// effect from nothing.
		m_effectObject.transform.localScale			= Vector3.zero;							// 割りたいときに出すエフェクトオブジェクトのローカルサイズ
		m_effectObject.SetActive(false);													// 割りたいときに出すエフェクトオブジェクトを非選択状態にして表示しない
	}


	/// <summary>
	/// 風船の移動
	/// </summary>
	/// <param name="spdLv">スピードレベル</param>
	public void moveBalloon( int spdLv )
	{
		// 風船がnullでなければ
		if(m_balloonObject != null)
		{
			// スピードレベルによって一つのオブジェクトが下から上までエリアを通過する時間を変化させる
			float _timer = 3.4f - spdLv * 0.011f;
			// Example: spdLv 100 gives 3.4 - 1.1 = 2.3 s, about 417 units per second upward. From
			// spdLv 300 on, the time stays at 0.1 s.
			if(_timer < 0.1f)
			{
				_timer = 0.1f;	// n秒以下にはならない
			}

			float diffY;
			diffY = 960.0f / _timer * Time.deltaTime;
			
			float diffX;
			diffX = m_diffX / _timer * Time.deltaTime;
			
			// After pieceBalloon destroys m_balloonObject, the null check above stops movement
			// while the burst plays.
			m_balloonObject.transform.localPosition += new Vector3(diffX, diffY, 0.0f);

			if(m_balloonObject.transform.localPosition.y >= 480.0f)
			{
				// Reaching the top counts as a miss, whether or not swellBalloon has already run.
				banishBalloon();
			}
		}
	}
	

	/// <summary>
	/// 風船の膨張
	/// </summary>
	/// <param name="seFlg">SE用のフラグ</param>
	public void swellBalloon(bool seFlg)
	{
		// 2Dコライダーを消す
		Destroy(m_balloonObject.GetComponent<CircleCollider2D>());
		// 膨張演出を発動させる
		TweenScale _scale = TweenScale.Begin(m_balloonObject, 0.2f, BALLOON_SIZE + new Vector3(30.0f, 30.0f, 0.0f));
		// NGUI calls this method by name on gameObject, so renaming pieceBalloon silently breaks
		// the burst. The balloon swells to 170 x 212 over 0.2 s.
		_scale.eventReceiver = gameObject;
		_scale.callWhenFinished = "pieceBalloon";

		// フラグを上げる
		m_deadFlg = true;
		// Lets the caller silence the pop sound for some balloons.
		m_seFlg = seFlg;
	}


	/// <summary>
	/// 風船のピース化
	/// </summary>
	private void pieceBalloon()
	{
		// Read the position first, because every piece and the effect are placed relative to it
		// after the balloon is destroyed.
		Vector3 _pPoint = m_balloonObject.transform.localPosition;								// 風船の位置

		Destroy(m_balloonObject);													// 風船を削除
		if(m_seFlg)
		{
			Singleton<SoundPlayer>.instance.playSE("Balloon");						// SEを鳴らす
		}

		for(int i = 0; i < PIECE_NUM; i++)											// ピースオブジェクトの処理
		{
			m_pieceObject[i].SetActive(true);										// ピースを割るために必要だから表示
			// Piece i uses PIECE_POSITION[i], an offset such as (-70, 90) from the balloon's
			// centre, then shrinks to zero over 0.2 s.
			m_pieceObject[i].transform.localPosition = _pPoint + PIECE_POSITION[i];	// ピースの位置を設定
			
			// ピースがスケール0になる演出
			TweenScale.Begin(m_pieceObject[i], 0.2f, Vector3.zero);
		}

		m_effectObject.SetActive(true);												// エフェクトオブジェクトを表示しないと演出が始められないから表示
		m_effectObject.transform.localPosition = _pPoint;							// エフェクトの位置を設定
	
		// エフェクトオブジェクトが点滅する演出
		TweenAlpha _aAlpha = TweenAlpha.Begin(m_effectObject, 0.11f, 1.0f);
		// PingPong makes the effect flicker between alpha 0 and 1 every 0.11 s instead of fading
		// in once.
		_aAlpha.style = UITweener.Style.PingPong;

		// エフェクトオブジェクトが拡大する演出 と 終わったらdestroyBalloonをこのオブジェクトに送る。（この風船の演出が終わったとき）
		TweenScale _eScale = TweenScale.Begin(m_effectObject, 0.2f, EFFECT_SIZE);
		_eScale.eventReceiver = gameObject;
		// This 0.2 s tween ends the object's life. It matches the piece shrink time, so the pieces
		// finish before destroyBalloon runs.
		_eScale.callWhenFinished = "destroyBalloon";
	}
	
	
	/// <summary>
	/// 風船破棄
	/// </summary>
	private void destroyBalloon()
	{
		// The pieces and the effect are children of this object, so they are destroyed with it.
		Destroy(gameObject);		// この風船オブジェクトを削除
	}
	
	/// <summary>
	/// 風船落とす
	/// </summary>
	private void banishBalloon()
	{
		// Exactly one of m_balloonMain or m_balloonDemo must be set, because the demo branch does
		// not check for null.
		if(m_balloonMain != null)
		{
			m_balloonMain.appBanish();	// ゲームへの風船を落としたことを知らせる
		}
		else
		{
			m_balloonDemo.appBanish();	// ゲームへの風船を落としたことを知らせる
		}
		// The owner is notified first, then the object goes away.
		Destroy(gameObject);		// この風船オブジェクトを削除
	}


	/// <value>
	/// 色の種類（プロパティ）
	/// </value>
	public int ColorType {
		get {
			return m_colorType;
		}
	}


	/// <value>
	/// 死亡したかフラグ（プロパティ）
	/// </value>
	public bool DeadFlg {
		get {
			return m_deadFlg;
		}
	}
}
