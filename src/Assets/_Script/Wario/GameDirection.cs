/*
 * Runs a stage's title intro and lets a touch cut it short. startMainTitle zooms and fades in the
 * main title sprite. NGUI tween callbacks, found by method name on this GameObject, then chain to
 * startSubTitle, which stretches in the subtitle, and then to waitAllTitle, which fades both
 * titles out after a delay. Update watches for a touch at any point, sets the end flag, clears the
 * fade overlay and hides any titles that exist.
 */
using UnityEngine;

public class GameDirection : MonoBehaviour
{
	// 定数
	private const int TITLE_WAIT_MAX = 120;					// タイトルが消えるまでのMax値
	private const float TITLE_WAIT_TIME = 6;				// タイトルが消えるまで（Max値超えた時）の時間
	
	// ゲームアトラス
	private UIAtlas 	m_gameAtlas;
	
	// 変数
	protected FadeObject m_fadeObject;							// フェード処理
	protected int m_dirMode				= 0;					// 演出モードの番号
	
	protected float m_dirCnt			= 0;					// カウント
	
	/// <summary>
	/// Awake reads this field, so it must already hold its value when the component wakes, for
	/// example from the Inspector; if it is left at -1, the sprite names come out as "st00".
	/// </summary>
	public int m_gameNo					= -1;					// ゲーム番号を知る
	
	protected bool m_endFlg				= false;				// 終了フラグ
	
	protected int m_firstMode			= 0;						// 一旦停止する位置
	
	protected int m_bgmMode				= 0;					// BGMを再生するモードを検知用
	
	#region タイトルバック用
	// タイトル名・サイズ
	private string m_mainTitleName;
	private string m_subTitleName;
	
	public Vector3 m_mainTitleScale;
	public Vector3 m_subTitleScale;
	
	// 変数
	private GameObject m_mainTitle;
	private GameObject m_subTitle;
	
	// 位置
	private Vector3 MTITLE_POS		= new Vector3( 0f, 40f, 0);
	private Vector3 STITLE_POS		= new Vector3( 0f, -60f, 0);
	
	// カラー
	private Color TR_COLOR			= new Color( 0.2f, 0.2f, 1f, 1f);
	private Color CH_COLOR			= new Color( 1.0f, 0.2f, 0.2f, 1.0f);
	#endregion
	
	
	
	#region プロパティ

	//=================================================
	// プロパティ
	//=================================================
	public string MainTitle{
		get{ return m_mainTitleName; }
	}

	// ゲームアトラス
	public UIAtlas GameAtlas{
		// This property is write-only; the titles take this atlas when they are created, so it
		// must be set before startMainTitle runs.
		set{ m_gameAtlas = value; }
	}

	// 終了フラグ
	public bool EndFlg{
		get{ return m_endFlg; }
	}
	
	// BGMモード
	public int BgmMode{
		get{ return m_bgmMode; }
		set{ m_bgmMode = value; }
	}
	
	#endregion プロパティ

	// Use this for initialization
	private void Awake () 
	{
		// A game number of 4 becomes "5", padded to "05", giving "st05_title_00"; PadLeft only
		// adds zeros, so a game number of 99 or more gives three digits.
		m_mainTitleName = "st" + (m_gameNo + 1).ToString().PadLeft(2, '0') + "_title_00";
		m_subTitleName = "st" + (m_gameNo + 1).ToString().PadLeft(2, '0') + "_title_01";
		
	}
	
	//=================================================
	// 仮想関数
	//=================================================
	
	#region ファンクション
	
	//=================================================
	// 初期化処理
	//=================================================
	public virtual void Start () 
	{
		// フェードオブジェクトの取得
		m_fadeObject = gameObject.GetComponentInChildren<FadeObject>();
	}
	
	//=================================================
	// 更新処理
	//=================================================
	public virtual void Update () 
	{
		// 入力があったら
		if(TouchInput.checkTouch())
		{
			// 終了フラグ
			m_endFlg	= true;
			
			// 暗転エフェクトを止める
			stopFadeObject();
			
			// 終了時の処理
			endFunction();
			
			// MAIN_BGMだったら音止める
			if(Singleton<SoundPlayer>.instance.BGMName == "Main_BGM" || Singleton<SoundPlayer>.instance.BGMName == "Quake")
			{
				Singleton<SoundPlayer>.instance.stopBGM(0);
			}
		}
	}
	
	//=================================================
	// 終了時処理
	//=================================================
	public virtual void endFunction()
	{
		// タイトル表示しているなら
		if(m_mainTitle!=null)
		{
			// Either title may not exist yet, because the subtitle is created only after the main
			// title's zoom finishes.
			m_mainTitle.SetActive(false);
		}
		if(m_subTitle!=null)
		{
			m_subTitle.SetActive(false);
		}
	}
	
	//=================================================
	// タイトル表示
	//=================================================
	protected void startMainTitle()
	{
		m_mainTitle = new GameObject("MainTitle");
		UISprite mainTitle = m_mainTitle.AddComponent<UISprite>();
		mainTitle.depth = 1;
		mainTitle.atlas = m_gameAtlas;
		mainTitle.spriteName = m_mainTitleName;
		mainTitle.alpha = 0;
		
		// 親オブジェクトの設定
		m_mainTitle.transform.parent	= this.gameObject.transform;
		// ローカル座標の設定
		m_mainTitle.transform.localPosition = MTITLE_POS;
		// サイズの設定
		m_mainTitle.transform.localScale	= m_mainTitleScale * 5;
		
		// アニメ類
		TweenAlpha ta = TweenAlpha.Begin(m_mainTitle, 0.3f, 1);
		ta.from = 0f;
		// A slope of 2 at the start and 0 at the end makes the tween move fast at first and settle
		// gently.
		ta.animationCurve.MoveKey(0, new Keyframe (0f, 0f, 2f, 2f));
		ta.animationCurve.MoveKey(1, new Keyframe (1f, 1f, 0f, 0f));
		
		TweenScale ts = TweenScale.Begin(m_mainTitle, 0.3f, m_mainTitleScale);
		ts.eventReceiver = this.gameObject;
		// NGUI calls this method by name when the zoom ends, so renaming startSubTitle breaks the
		// chain without any error.
		ts.callWhenFinished = "startSubTitle";
		ts.animationCurve.MoveKey(0, new Keyframe (0f, 0f, 2f, 2f));
		ts.animationCurve.MoveKey(1, new Keyframe (1f, 1f, 0f, 0f));
	}
	
	//=================================================
	// サブタイトル表示
	//=================================================
	private void startSubTitle()
	{
		m_subTitle = new GameObject("SubTitle");
		UISprite subTitle = m_subTitle.AddComponent<UISprite>();
		subTitle.depth = 2;
		subTitle.atlas = m_gameAtlas;
		subTitle.spriteName = m_subTitleName;
		
		// 親オブジェクトの設定
		m_subTitle.transform.parent	= this.gameObject.transform;
		
		// ローカル座標の設定
		m_subTitle.transform.localPosition = STITLE_POS;

		// サイズの設定
		m_subTitle.transform.localScale	= m_subTitleScale;
		
		// アニメ類
		TweenAlpha ta = TweenAlpha.Begin(m_subTitle, 0.6f, 0f);
		// The fade from 1 to 0 is set up now but disabled below, so it is held until waitAllTitle
		// plays it.
		ta.from = 1f;
		ta.animationCurve.MoveKey(0, new Keyframe (0f, 0f, 2f, 2f));
		ta.animationCurve.MoveKey(1, new Keyframe (1f, 1f, 0f, 0f));
		ta.eventReceiver = this.gameObject;
		ta.enabled = false;
		
		TweenScale ts = TweenScale.Begin(m_subTitle, 0.6f, m_subTitleScale);
		// The width grows from 0 to full while the height stays fixed, so the subtitle stretches
		// in sideways over 0.6 s.
		ts.from = new Vector3( 0f, m_subTitleScale.y, 1f );
		ts.animationCurve.MoveKey(0, new Keyframe (0f, 0f, 2f, 2f));
		ts.animationCurve.MoveKey(1, new Keyframe (1f, 1f, 0f, 0f));
		ts.eventReceiver = this.gameObject;
		ts.callWhenFinished = "waitAllTitle";
		
		
		// 表示SE
		Singleton<SoundPlayer>.instance.playSE("Select");
		
		// 表示した時にBGM止める
		Singleton<SoundPlayer>.instance.stopBGM(0);
	}
	
	//=================================================
	// 暗転エフェクト止める
	//=================================================
	private void stopFadeObject()
	{
		if(m_fadeObject != null)
		{
			UISprite fade = m_fadeObject.GetComponent<UISprite>();
			// Hiding the overlay and destroying its TweenAlpha stops the running fade from
			// bringing the alpha back.
			fade.alpha = 0;
			
			TweenAlpha ta = m_fadeObject.GetComponent<TweenAlpha>();
			if(ta != null)
			{
				Destroy(ta);
			}
		}
	}
	
	//=================================================
	// メインタイトル、サブタイトルの表示時間
	//=================================================
	private void waitAllTitle()
	{
		// Playing the main title's 0-to-1 fade-in in reverse fades it out, while the subtitle's
		// prepared 1-to-0 fade runs forward; both wait TITLE_WAIT_TIME seconds first.
		TweenAlpha ta = m_mainTitle.GetComponent<TweenAlpha>();
		ta.delay = TITLE_WAIT_TIME;
		ta.Play(false);
		TweenAlpha ta2 = m_subTitle.GetComponent<TweenAlpha>();
		ta2.delay = TITLE_WAIT_TIME;
		ta2.Play(true);
	}
	
	#endregion ファンクション
}
