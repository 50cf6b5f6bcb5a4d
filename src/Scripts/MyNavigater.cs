/*
 * Scene loader that lives across scenes, created by Instance on first use. NextScene, BackScene
 * and ReloadScene all go through startFade, which adds a full-screen black sprite driven by a
 * FadeObject. Update loads the scene once FadeObject.WaitFlg turns true and removes the fade once
 * it turns false. While a fade runs, FadeFlg is true and new requests are ignored. A history of
 * scene names lets BackScene jump back several scenes, and a separate loading overlay can be shown
 * and hidden.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーン遷移（フェード付き、戻る用の履歴を持つ）
/// 最初に使われた時にシーンをまたいで残るオブジェクトとして作られる
/// </summary>
public class MyNavigater : MonoBehaviour
{
	// 定数
	private const float FADE_TIME = 0.3f;							// 暗転・明転の時間
	private const float FADE_WAIT = 0.1f;							// 暗転しきってから明転するまでの待ち時間
	private const int FADE_NONE = 0;								// フェードなし
	private const int FADE_OUT = 1;									// 暗転中
	private const int FADE_IN = 2;									// 明転中
	private Vector3 SCREEN_SCALE = new Vector3(1240f, 800f, 1f);	// 画面を覆う大きさ

	// 変数
	private static MyNavigater m_instance;
	private List<string> m_sceneHistory = new List<string>();		// 戻る先のシーン名（古い順）
	private string m_nextScene;										// 読み込むシーン名
	private int m_fadeMode = FADE_NONE;								// フェードの状態
	private FadeObject m_fadeObject;								// フェード
	private GameObject m_loadView;									// 読み込み中表示
	private GameObject m_loadCover;									// 読み込み中の暗幕

	//================================================
	// インスタンス（無ければ作る）
	//================================================
	public static MyNavigater Instance {
		get {
			if (m_instance == null) {
				GameObject obj = new GameObject("MyNavigater");
				DontDestroyOnLoad(obj);
				m_instance = obj.AddComponent<MyNavigater>();
			}
			return m_instance;
		}
	}

	//================================================
	// 更新処理
	//================================================
	void Update()
	{
		switch (m_fadeMode) {
			case FADE_OUT:
				// 暗転しきったらシーンを読み込む
				if (m_fadeObject.WaitFlg) {
					// The fade object survives the load because it is a child of this kept object.
					Application.LoadLevel(m_nextScene);
					m_fadeMode = FADE_IN;
				}
				break;
			case FADE_IN:
				// 明転しきったらフェード終了
				if (!m_fadeObject.WaitFlg) {
					// Clearing the fade returns to FADE_NONE, so new transitions are accepted
					// again.
					Destroy(m_fadeObject.gameObject);
					m_fadeObject = null;
					m_fadeMode = FADE_NONE;
				}
				break;
			default:
				break;
		}
	}

	#region ファンクション

	//================================================
	// 次のシーンへ（今のシーンを履歴に積む）
	//================================================
	public void NextScene(string sceneName)
	{
		if (FadeFlg) return;
		m_sceneHistory.Add(Application.loadedLevelName ?? "TitleScene");	// 直接始めたシーン（前のシーンが無い）からはタイトルへ戻る
		startFade(sceneName);
	}

	//================================================
	// 前のシーンへ戻る（0で一つ前、1で二つ前…）
	//================================================
	public void BackScene(int backNum)
	{
		if (FadeFlg) return;
		// backNum 0 targets the last entry. With history [Title, Menu, Shop] and backNum 1, index
		// is 1, so Menu loads and Menu and Shop are removed, leaving [Title].
		int index = m_sceneHistory.Count - 1 - backNum;
		// backNum must be below Count, otherwise index is negative and the list access throws.
		string sceneName = m_sceneHistory[index];
		m_sceneHistory.RemoveRange(index, m_sceneHistory.Count - index);
		startFade(sceneName);
	}

	//================================================
	// 今のシーンを読み直す
	//================================================
	public void ReloadScene()
	{
		if (FadeFlg) return;
		// Reloading adds nothing to the history.
		startFade(Application.loadedLevelName);
	}

	//================================================
	// 読み込み中表示を出す
	//================================================
	public void applyLoadView(bool coverFlg)
	{
		// Built once and reused; later calls only toggle the cover and show the view.
		if (m_loadView == null) {
			m_loadView = new GameObject("LoadView");
			m_loadView.transform.parent = gameObject.transform;
			m_loadView.transform.localPosition = Vector3.zero;
			m_loadView.transform.localScale = Vector3.one;

			// 暗幕
			m_loadCover = new GameObject("LoadCover");
			m_loadCover.transform.parent = m_loadView.transform;
			m_loadCover.transform.localPosition = Vector3.zero;
			m_loadCover.transform.localScale = SCREEN_SCALE;
			UISprite cover = m_loadCover.AddComponent<UISprite>();
			cover.spriteName = "black";
			// Cover 30000 and icon 30001 sit just below the fade sprite at 30002, so a fade covers
			// the loading view.
			cover.depth = 30000;
			cover.alpha = 0.5f;

			// 読み込み中マーク
			GameObject icon = new GameObject("LoadIcon");
			icon.transform.parent = m_loadView.transform;
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = new Vector3(64f, 64f, 1f);
			UISprite iconSprite = icon.AddComponent<UISprite>();
			iconSprite.spriteName = "loading";
			iconSprite.depth = 30001;
		}
		m_loadCover.SetActive(coverFlg);
		m_loadView.SetActive(true);
	}

	//================================================
	// 読み込み中表示を消す
	//================================================
	public void banishLoadView()
	{
		// applyLoadView must have run first, since m_loadView is created there.
		m_loadView.SetActive(false);
	}

	//================================================
	// 暗転を始めて、暗転しきったらシーンを読み込む
	//================================================
	private void startFade(string sceneName)
	{
		// Kept for Update, which loads this scene once the screen is dark.
		m_nextScene = sceneName;

		GameObject obj = new GameObject("Fade");
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = SCREEN_SCALE;
		UISprite sprite = obj.AddComponent<UISprite>();
		sprite.spriteName = "black";
		sprite.depth = 30002;
		m_fadeObject = obj.AddComponent<FadeObject>();
		m_fadeObject.startFade(FADE_TIME, FADE_WAIT);

		m_fadeMode = FADE_OUT;
	}

	#endregion

	#region プロパティ

	// フェード中フラグ
	public bool FadeFlg {
		// True while fading out and while fading in.
		get { return m_fadeMode != FADE_NONE; }
	}

	// 戻れるシーンの数（タイトル0、メニュー1、ショップ2…）
	public int ViewCnt {
		get { return m_sceneHistory.Count; }
	}

	#endregion
}
