/*
 * Plays the title logo animation, then waits for a swipe to move to the menu scene. After a delay,
 * Update starts a chain of tween steps, each launched from the previous tween's finish callback,
 * ending in LogoEnd. Every step checks m_startFlg. Once SkipAnimation, triggered by a touch before
 * the end, sets that flag, pending steps do nothing and the parts snap to the transforms saved in
 * Start. On either path, the background then drifts endlessly through BackMove.
 */
using UnityEngine;

/// <summary>
/// 起動演出開始メイン処理
/// </summary>
public class TitleMain : MonoBehaviour{
	/*** 定数定義 ***/
	private const float WAIT_MAX = 1.8f;
	private const int COMMAND_NUM = 2;				// コマンド数
	
	/*** メンバ変数 ***/
	private bool m_startFlg;						// 演出開始フラグ
	private bool m_endFlg;							// 演出終了フラグ
	/// <summary>
	/// Makes sure the chain is started only once.
	/// </summary>
	private bool m_fadeFlg;							// フェード等演出準備フラグ
	public GameObject[] m_backObjects;				// 背景
	public GameObject[] m_logoObjects;				// ロゴの各部位
	public GameObject m_labelObject;				// ラベルオブジェクト
	public GameObject m_particleObject;				// 花びらオブジェクト
	/// <summary>
	/// Initial transforms captured in Start; SkipAnimation uses them to reset each part, and
	/// LogoSakura and LogoEnd use those of part 4.
	/// </summary>
	private Vector3[] m_logoPosition;					// 初期配置保存
	private Vector3[] m_logoScale;						// 初期配置保存
	private Vector3[] m_logoRotation;					// 初期配置保存
	/// <summary>
	/// Drift targets for the second background; BackMove picks among them.
	/// </summary>
	private Vector3[] BACK_POS = new Vector3[] {
		new Vector3(-99f, -55f, 0f),
		new Vector3(-99f,  55f, 0f),
		new Vector3( 99f, -55f, 0f),
		new Vector3( 99f,  55f, 0f)
	};
	private Vector3 LABEL_POS = new Vector3(240f, -256f, 0f);
	// タイトルコマンドリスト
	private int[] COMMAND_LIST = new int[]{
		//  下      左
		2, 6
	};
	private int[] NCOMMAND_LIST = new int[]{
		//  上    右
		4, 0
	};
	private float m_waitCnt;						// Updateウェイト用カウント
	/// <summary>
	/// Index into BACK_POS of the next drift target; it starts at 0, so the first target is (-99,
	/// -55).
	/// </summary>
	private int m_backPosNo;						// 前回の背景位置
	private int[] m_keyLog = new int[2];			// キーログ
	
	private void Awake() {
		// 最初のシーンで親オブジェクトのオプションを呼ぶ
		Application.targetFrameRate = Singleton<OptionData>.instance.FpsValue;
		
		// 最初のシーンでしか反応させない
		switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				Screen.orientation = ScreenOrientation.AutoRotation;
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				
				Input.gyro.enabled = true;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// スタート関数
	/// </summary>
	void Start() {
		m_backObjects[0].SetActive(true);
	
		// 初期配置確認
		m_logoPosition = new Vector3[m_logoObjects.Length];
		m_logoScale = new Vector3[m_logoObjects.Length];
		m_logoRotation = new Vector3[m_logoObjects.Length];
				
		for (int i = 0; i < m_logoObjects.Length; ++i) {
			m_logoPosition[i] = m_logoObjects[i].transform.localPosition;
			m_logoScale[i] = m_logoObjects[i].transform.localScale;
			m_logoRotation[i] = m_logoObjects[i].transform.localRotation.eulerAngles;
		}
	
		// ラベルの明滅
		m_labelObject.GetComponent<UISprite>().alpha = 0f;
		TweenAlpha tween = TweenAlpha.Begin(m_labelObject, 0.5f, 1f);
		tween.style = UITweener.Style.PingPong;
		m_labelObject.transform.localPosition = LABEL_POS;
		
		// 起動演出用のBGM再生
		Singleton<SoundPlayer>.instance.playBGM("Quake", 0f);
	}

	/// <summary>
	/// アップデート関数
	/// </summary>
	void Update() {
		// Input and the start delay both pause while the navigator is fading.
		if (!MyNavigater.Instance.FadeFlg) {
			// 起動アニメーション開始
			if (!m_fadeFlg) {
				m_waitCnt += Time.deltaTime;
				if (m_waitCnt >= WAIT_MAX) {
					LogoBlackNinja();
					
					m_fadeFlg = true;
				}
			}
			
			// 上下スワイプを確認する
			int swipe = TouchInput.checkSwipeDirection();

			// タッチ終了時の入力判定
			if (TouchInput.checkTouchEnded()) {
				// A touch before the animation ends skips it, even before the chain has begun. The
				// LogoBlackNinja call that follows after the delay then does nothing, because
				// m_startFlg is already set.
				if (m_startFlg) {
					// アニメ終了後に入力を有効化
					if (!m_endFlg && swipe == -1) {
						Singleton<SoundPlayer>.instance.playSE("Select");
						// 次のシーンへ切り替え
						MyNavigater.Instance.NextScene("MenuScene");
						m_endFlg = true;
					}
				} else {
					SkipAnimation();
				}
			}
		}

		// BGM進行
		Singleton<SoundPlayer>.instance.updateBGM();
	}
	
	private void LogoBlackNinja() {
		// ブレてる黒忍者
		if (!m_startFlg) {
			m_logoObjects[0].SetActive(true);
			// The black logo starts at 3408 x 1920 and shrinks to 994 x 560 over 0.5 seconds, then
			// calls LogoColorNinja.
			m_logoObjects[0].transform.localScale = new Vector3(3408f, 1920f, 1f);

			TweenScale tween = TweenScale.Begin(m_logoObjects[0], 0.5f, new Vector3(994f, 560f, 0f));
			
			tween.method = UITweener.Method.EaseIn;
			tween.eventReceiver = this.gameObject;
			tween.callWhenFinished = "LogoColorNinja";
		}
	}
	
	private void LogoColorNinja() {
		// 忍者絵フェードイン
		if (!m_startFlg) {
			Singleton<SoundPlayer>.instance.stopBGM(0f);
			Singleton<SoundPlayer>.instance.playSE("Title01");
			
			m_logoObjects[1].SetActive(true);
			m_logoObjects[1].GetComponent<UISprite>().alpha = 0f;
			// The colour logo fades in after 0.4 seconds while the black one fades out after 0.5
			// seconds; the end of the black fade calls LogoNinjaChop.
			TweenAlpha tween = TweenAlpha.Begin(m_logoObjects[1], 0.5f, 1f);
			tween.delay = 0.4f;
			tween.method = UITweener.Method.EaseIn;
			
			TweenAlpha bTween = TweenAlpha.Begin(m_logoObjects[0], 0.5f, 0f);
			bTween.delay = 0.5f;
			bTween.method = UITweener.Method.EaseIn;

			bTween.eventReceiver = this.gameObject;
			bTween.callWhenFinished = "LogoNinjaChop";
		}
	}
	
	private void LogoNinjaChop() {
		// NINJAがザクッっと切れ込む
		if (!m_startFlg) {
			m_logoObjects[2].SetActive(true);
			// Slides in from x = 1000 to x = -90 in 0.2 seconds, then calls LogoZ.
			m_logoObjects[2].transform.localPosition = new Vector3(1000f, 96f, 0f);

			TweenPosition tween = TweenPosition.Begin(m_logoObjects[2], 0.2f, new Vector3(-90f, 96f, 0f));
			
			tween.method = UITweener.Method.EaseIn;
			tween.eventReceiver = this.gameObject;
			tween.callWhenFinished = "LogoZ";
			
			Singleton<SoundPlayer>.instance.playSE("Title02");
		}
	}
	
	private void LogoZ() {
		// 10がザクッっとする
		if (!m_startFlg) {
			m_logoObjects[3].SetActive(true);
			m_logoObjects[3].transform.localPosition = new Vector3(1000f, 96f, 0f);

			TweenPosition tween = TweenPosition.Begin(m_logoObjects[3], 0.2f, new Vector3(400f, 110f, 0f));
			tween.method = UITweener.Method.EaseIn;

			tween.eventReceiver = this.gameObject;
			tween.callWhenFinished = "LogoBound";
		}
	}
	
	private void LogoBound() {
		// 斬った瞬間の跳ね
		Singleton<SoundPlayer>.instance.playSE("Title03");
		
		if (!m_startFlg) {
			// 10反動
			TweenPosition tween = m_logoObjects[3].GetComponent<TweenPosition>();
			// Reuses the TweenPosition that LogoZ left on part 3, with its event receiver still
			// set. Disabling, resetting and re-enabling it restarts it from (400, 110) to 640
			// units left, at (-240, 110), and then calls LogoBoundReturn.
			tween.enabled = false;
			tween.duration = 0.2f;
			tween.delay = 0f;
			tween.from = m_logoObjects[3].transform.localPosition;
			tween.to = tween.from - new Vector3(640f, 0f, 0f);
			tween.Reset();
			tween.enabled = true;
			tween.callWhenFinished = "LogoBoundReturn";

			// NINJA反動
			TweenScale stween = TweenScale.Begin(m_logoObjects[2], 0.2f, new Vector3(0f, 307f, 1f));
			stween.method = UITweener.Method.EaseIn;
			
			TweenPosition ptween = m_logoObjects[2].GetComponent<TweenPosition>();
			ptween.enabled = false;
			ptween.duration = 0.2f;
			ptween.delay = 0f;
			ptween.from = m_logoObjects[2].transform.localPosition;
			ptween.to = ptween.from - new Vector3(320f, 0f, 0f);
			// Clearing the callback stops this reused tween from calling LogoZ again, which
			// LogoNinjaChop had set on it.
			ptween.callWhenFinished = string.Empty;
			ptween.Reset();
			ptween.enabled = true;
		}
	}
	
	private void LogoBoundReturn() {
		// もどします
		if (!m_startFlg) {
			// Play(false) runs each tween back toward its from value, undoing the bounce; only
			// part 3's return continues the chain, to BackChange.
			TweenPosition tween = m_logoObjects[3].GetComponent<TweenPosition>();
			tween.method = UITweener.Method.EaseOut;
			tween.callWhenFinished = "BackChange";
			tween.Play(false);

			TweenScale stween = m_logoObjects[2].GetComponent<TweenScale>();
			stween.method = UITweener.Method.EaseOut;
			stween.Play(false);
			
			TweenPosition ptween = m_logoObjects[2].GetComponent<TweenPosition>();
			ptween.method = UITweener.Method.EaseOut;
			ptween.Play(false);
		}
	}
	
	private void BackChange() {
		// 背景切り替え
		if (!m_startFlg) {
			m_backObjects[1].SetActive(true);
			UISprite bBack = m_backObjects[1].GetComponent<UISprite>();
			bBack.alpha = 0f;
			// The second background fades in over 0.3 seconds; then the particles start and
			// LogoSakura runs.
			TweenAlpha tween = TweenAlpha.Begin(m_backObjects[1], 0.3f, 1f);
			tween.eventReceiver = this.gameObject;
			tween.callWhenFinished = "StartParticle";
		}
	}
	
	private void StartParticle() {
		// 花びら落ち
		if (!m_startFlg) {
			m_particleObject.particleSystem.Play();
			LogoSakura();
		}
	}
	
	private void LogoSakura() {
		// 花びらバーンッ
		if (!m_startFlg) {
			m_logoObjects[4].SetActive(true);
			m_logoObjects[4].transform.localPosition = new Vector3(800f, 310f, 0f);
			// Part 4 starts off to the upper right, rotated -2400 degrees. A spring pulls it back
			// to its saved position, and the spring's end calls LogoEnd.
			m_logoObjects[4].transform.localRotation = Quaternion.Euler( new Vector3(0f, 0f, -2400f) );
			
			// if you want tween to, from initially plus self position
			MyTweenRotation tween = m_logoObjects[4].AddComponent<MyTweenRotation>();
			tween.to = new Vector3(0f, 0f, 0f + 360f);
			tween.ignoreTimeScale = false;
			tween.duration = 0.7f;
			
			SpringPosition spring = SpringPosition.Begin(m_logoObjects[4], m_logoPosition[4], 8f);
			spring.eventReceiver = this.gameObject;
			spring.callWhenFinished = "LogoEnd";
		}
		Singleton<SoundPlayer>.instance.playSE("Warp");
	}
	
	/// <summary>
	/// 背景オブジェクトの移動
	/// </summary>
	private void BackMove() {
		// First called from LogoEnd or SkipAnimation, then from its own tween's finish, so the
		// drift loops forever. The first call creates a 20-second TweenPosition if none exists;
		// later calls restart it from the current position.
		TweenPosition tween = m_backObjects[1].GetComponent<TweenPosition>();
		
		// ビミョーに動くアレ
		if (tween != null) {
			tween.from = m_backObjects[1].transform.localPosition;
			tween.to = BACK_POS[m_backPosNo];
			tween.enabled = true;
			tween.Reset();
			tween.Play(true);
			tween.Reset();
			tween.enabled = true;
		} else {
			tween = TweenPosition.Begin(m_backObjects[1], 20f, BACK_POS[m_backPosNo]);
		}

		// 移動位置をランダム設定。同じ場合は再選択する
		for (int i = 0; i < 1; ) {
			int newPosNo = UnityEngine.Random.Range(0, 4);
			if (newPosNo != m_backPosNo) {
				m_backPosNo = newPosNo;
				i++;
			}
		}
			
		// トゥイン終了時に再度移動メソッドを実行
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "BackMove";
	}
	
	private void LogoEnd() {
		// アニメーション終了
		if (!m_startFlg) {
			// Puts part 4 back to the rotation saved in Start once the spin ends.
			m_logoObjects[4].transform.localRotation = Quaternion.Euler(m_logoRotation[4]);
			m_backObjects[0].SetActive(false);
			m_labelObject.SetActive(true);
			m_startFlg = true;
			
			Singleton<SoundPlayer>.instance.playVoice("Title_VC01");
			Singleton<SoundPlayer>.instance.playBGM("Title_BGM", 0.5f);
			BackMove();
		}
	}
	
	private void SkipAnimation() {
		// アニメーション中断
		m_backObjects[0].SetActive(false);
		m_backObjects[1].SetActive(true);
		for (int i = 0; i < m_logoObjects.Length; ++i) {
			defaultAll(m_logoObjects[i], m_logoPosition[i], m_logoScale[i], m_logoRotation[i]);
		}
		// defaultAll sets every alpha to 1, so the black logo is hidden again here to match the
		// animation's end.
		m_logoObjects[0].GetComponent<UISprite>().alpha = 0f;
		m_logoObjects[1].GetComponent<UISprite>().alpha = 1f;
		m_labelObject.SetActive(true);
		m_particleObject.particleSystem.Play();
		m_startFlg = true;

		Singleton<SoundPlayer>.instance.playVoice("Title_VC01");
		Singleton<SoundPlayer>.instance.playBGM("Title_BGM", 0.5f);
		BackMove();
	}
	
	/// <summary>
	/// 全トゥイン解除、初期化
	/// </summary>
	/// <param name="target">アニメ中のロゴオブジェクト</param>
	/// <param name="defPos">デフォルト座標</param>
	/// <param name="defScale">デフォルトスケール</param>
	/// <param name="defRot">デフォルト回転角</param>
	private void defaultAll(GameObject target, Vector3 defPos, Vector3 defScale, Vector3 defRot) {
		// オブジェクトに定義されているトゥインを全て解除し初期値に戻す
		TweenPosition tweenP = target.GetComponent<TweenPosition>();
		TweenAlpha tweenA = target.GetComponent<TweenAlpha>();
		TweenScale tweenS = target.GetComponent<TweenScale>();
		SpringPosition tweenSpring = target.GetComponent<SpringPosition>();
		// Destroying the tween components stops any running animation, and its finish callback can
		// no longer fire.
		if (tweenP) Destroy(tweenP);
		if (tweenA) Destroy(tweenA);
		if (tweenS) Destroy(tweenS);
		if (tweenSpring) Destroy(tweenSpring);
		target.transform.localPosition = defPos;
		target.transform.localScale = defScale;
		target.transform.localRotation = Quaternion.Euler(defRot);
		target.GetComponent<UISprite>().alpha = 1f;
		target.SetActive(true);
	}
}
