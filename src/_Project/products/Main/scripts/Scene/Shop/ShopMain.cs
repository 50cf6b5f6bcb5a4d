/*
 * Runs the shop scene: Start plays the BGM, lets the icon panel skip dragging when its content
 * fits, and slides the point-shop button into place with an eased tween. When that tween ends,
 * standOutPointShopButton flashes and removes an overlay and then enables the common menu. Update
 * advances the BGM every frame. Category buttons show one icon group and lock their own button.
 * The point-shop button opens its scene only when the network is reachable and otherwise pauses
 * time behind a dialog.
 */
using UnityEngine;

/// <summary>
/// ポイントショップシーンのメインスクリプト
/// </summary>
public class ShopMain : MonoBehaviour {
	/*** 定数定義 ***/
	private const int  ICON_MAX             = 6;				// アイコンMax(仮)
	private const float ICON_SIZE			= 114f;				// アイコン画像のサイズ
	private const float ICON_SPACE			= 136f;				// アイコン間のスペース
	/// <summary>
	/// Target position of the point-shop button slide-in started in Start.
	/// </summary>
	private Vector3 POINT_BUTTON_POSITION = new Vector3(-498f, -118f, 0f);

	/*** メンバ変数 ***/
	public GameObject[] m_partsScrollButton;	// 項目ごとのアイコン群
	public GameObject m_scrollPanel;			// アイコンスクロールパネル
	public GameObject m_typeScrollPanel;		// アイテムタイプスクロールパネル
	public GameObject m_scrollCollider;			// アイコンイベントをつかんでいる爪コライダー
	public GameObject m_typeScrollCollider;		// アイテムタイプイベントをつかんでいる爪コライダー
	
	private UIDraggablePanel m_draggable;		// N-UI-DraggableScript
	[SerializeField]
	private CategoryIcon m_categoryIcon;		// 部位選択アイコン
	[SerializeField]
	private GameObject m_pointShopButton;		// ポイント購入ボタン
	[SerializeField]
	private GameObject m_pointShopAlpha;		// ポイント購入ボタンに対するもの
	[SerializeField]
	private CommonMenu m_commonMenu;			// 共通メニュー


	/// <summary>
	/// スタート関数
	/// </summary>
	void Start() {
		// BGM再生
		Singleton<SoundPlayer>.instance.playBGM("SP_BGM", 0.5f);
	
		// 初期設定
		m_scrollPanel.GetComponent<UIDraggablePanel>().disableDragIfFits = true;
		m_draggable = m_scrollPanel.GetComponent<UIDraggablePanel>();
		// The button moves to POINT_BUTTON_POSITION over 0.3 seconds, starting after a 0.2 second
		// delay.
		TweenPosition tween = TweenPosition.Begin(m_pointShopButton, 0.3f, POINT_BUTTON_POSITION);
		tween.delay = 0.2f;
		AnimationCurve curve = tween.animationCurve;

		// ボタンカーブ記述
		curve.MoveKey(0, new Keyframe(0f, 0f, 2f, 2f));
		curve.MoveKey(1, new Keyframe(1f, 1f, 0f, 0f));

		// トゥイーン後ならオーバーレイ枠にエフェクトを適用する
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "standOutPointShopButton";
	}

	/// <summary>
	/// アップデート関数
	/// </summary>
	void Update() {
		// BGM進行
		Singleton<SoundPlayer>.instance.updateBGM();
	}
	
	/// <summary>
	/// 効果音
	/// </summary>
	private void selectSE() {
		Singleton<SoundPlayer>.instance.playSE("Select");
	}
	
	/// <summary>
	/// 効果音
	/// </summary>
	private void cancelSE() {
		Singleton<SoundPlayer>.instance.playSE("Cancel");
	}
	
	// 以下ボタン押下後呼び出し
	private void open01Parts() { openScrollParts(0); }
	private void open02Parts() { openScrollParts(1); }
	private void open03Parts() { openScrollParts(2); }
	private void open04Parts() { openScrollParts(3); }
	private void open05Parts() { openScrollParts(4); }
	private void open06Parts() { openScrollParts(5); }
	private void open07Parts() { openScrollParts(6); }
	private void open08Parts() { openScrollParts(7); }
	private void open09Parts() { openScrollParts(8); }
	private void open10Parts() { openScrollParts(9); }
	private void open11Parts() { openScrollParts(10); }
	
	/// <summary>
	/// ポイントショップ表示判定
	/// </summary>
	private void openPointShop() {
		selectSE();
		
		string title = "";
		string message = "";
		string yes = "";
		string no = "";
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Localization localize = GameObject.FindGameObjectWithTag("Localize_Object").GetComponent<Localization>();
			title = localize.Get("Network_Title");
			message = localize.Get("Network_Message");
			yes = localize.Get("Network_Yes");
			no = localize.Get("Network_No");
			
			// ダイアログメッセージを指定、表示
			DialogManager.Instance.SetLabel(no, yes, "OK");
			// Scaled time stops while the dialog is open, and the callback sets it back to 1 for
			// any answer.
			Time.timeScale = 0f;
			DialogManager.Instance.ShowSubmitDialog(message, (res) =>
			{
				Time.timeScale = 1f;
			});
		}
		else
		{
			MyNavigater.Instance.NextScene("PointShopScene");
		}
	}
	
	private void openScrollParts(int type) {
		selectSE();
		
		// カウントを初期化してスクロールパネルを可視化
		m_draggable.ResetPosition();
		m_scrollCollider.SetActive(true);
		
		// 別アイコンが表示されていたら非アクティブにする
		foreach(GameObject obj in m_partsScrollButton) {
			obj.SetActive(false);
		}
		
		// CategoryのIndexに合ったアイコンをアクティブに
		m_partsScrollButton[type].SetActive(true);
		m_partsScrollButton[type].GetComponent<ShopIcon>().setSelectWindow();
		
		// Enabling every category button first and then disabling the chosen one keeps only the
		// open category from being pressed again.
		m_categoryIcon.enableButton();
		m_categoryIcon.disableOneButton(type);
	}
	
	/// <summary>
	/// ポイント購入ボタンを目立たせる
	/// </summary>
	private void standOutPointShopButton() {
		Singleton<SoundPlayer>.instance.playSE("Select");
		
		// The overlay fades out and grows to 342 in 0.2 seconds and is destroyed at 0.3 seconds,
		// after both tweens have finished.
		TweenAlpha.Begin(m_pointShopAlpha, 0.2f, 0f);
		TweenScale.Begin(m_pointShopAlpha, 0.2f, new Vector3(342f, 342f, 1f));
		Destroy(m_pointShopAlpha, 0.3f);
		m_commonMenu.enableButton();
	}
	
	/// <summary>
	/// ショップメニューシーンへ戻る
	/// </summary>
	private void backMenuScene() {
		cancelSE();
		MyNavigater.Instance.BackScene(0);
	}
}
