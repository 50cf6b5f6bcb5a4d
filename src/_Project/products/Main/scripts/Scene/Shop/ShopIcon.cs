/*
 * Builds a two-row grid of buyable item icons for one equipment part and runs the buy confirmation
 * for it. Start reads the name, sprite prefix, item count and prices from a manager class chosen
 * by m_partsNo. It then creates one icon per item, each with its own ShopButton, and a parent
 * object whose ShopButton receives the shared window's Yes and No buttons. Update switches on
 * m_selectFlg: it polls the icons for a tap, then polls the parent for the answer.
 * endSelectWindow, run when the closing tween ends, returns it to polling the icons.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイコン押下時の確認ウィンドウ表示を司るスクリプト.
/// ポイントショップの殆ど場合はここから呼ぶこと.
/// </summary>
public class ShopIcon : SpriteObject {
	/*** 定数定義 ***/
	private const float ICON_SIZE          = 160f;				// アイコン画像のサイズ
	/// <summary>
	/// Frame size, used for both the frame sprite and the tap collider, so the touchable area
	/// matches the drawn frame.
	/// </summary>
	private const float FRAME_W            = 186f;
	private const float FRAME_H            = 230f;
	/// <summary>
	/// Final size of the sold-out overlay.
	/// </summary>
	private const float BUY_W              = 171f;
	private const float BUY_H              = 145f;
	private const float ICON_W_SPACE       = 200f;				// アイコン間の横スペース
	private const float ICON_H_SPACE       = 250f;				// アイコン間の縦スペース
	private const float ORIGINAL_X         = -120f;
	private const float ORIGINAL_Y         = 190f;				// アイコンの原点となるY座標

	/*** メンバ変数 ***/
	private GameObject m_iconParent;			// アイコンをまとめる親GameObject
	/// <summary>
	/// Icons in item order; a position in this list is the item index used for m_priceArray, the
	/// sprite number and the saved purchase flag.
	/// </summary>
	private List<GameObject> m_iconList;		// アイコンのGameObjectリスト
	[SerializeField]
	private GameObject m_selectWindow;			// 選択確認ウィンドウ
	[SerializeField]
	private GameObject m_coverObject;			// ボタン押下後の画面暗転用インビジブルオブジェクト
	[SerializeField]
	private CommonMenu m_commonMenu;			// 共通メニュー
	[SerializeField]
	private CatObject m_catObject;				// ネコの表示を管理するオブジェクト
	[SerializeField]
	private int m_partsNo;						// 装備No
	/// <summary>
	/// True from the moment the window opens until endSelectWindow runs after the close tween, so
	/// icon taps are ignored while the window is shown or closing.
	/// </summary>
	private bool m_selectFlg;					// 選択確認ウィンドウ表示フラグ
	private string m_typeName;					// 装備の種類名
	private string m_fileName;					// 画像名に使用するファイル名
	private int m_typeMax;						// 装備の数限界数
	private int[] m_priceArray;					// 装備ごとの価格
	/// <summary>
	/// Index of the icon being bought, or -1 when none; Update opens the window only when this is
	/// not -1.
	/// </summary>
	private int m_selectNo = -1;				// 選択した要素No


	/// <summary>
	/// スタート関数
	/// </summary>
	void Start() {
		// パーツ毎の処理分岐
		switch (m_partsNo) {
			case 6:		// 部屋
				m_typeName = RoomManager.TypeName;
				m_fileName = RoomManager.FileName;
				m_typeMax = RoomManager.TypeMax;
				m_priceArray = RoomManager.PriceList().ToArray();
				break;
			case 7:		// 胴体
				// Parts 7, 8 and 9 map to body-colour slots 0, 1 and 2 through m_partsNo - 7.
				m_typeName = BodyManager.ColorTypeName[m_partsNo - 7];
				m_fileName = BodyManager.ColorFileName[m_partsNo - 7];
				m_typeMax = BodyManager.ColorTypeMax[m_partsNo - 7];
				m_priceArray = BodyManager.ColorPrice(m_partsNo - 7).ToArray();
				break;
			case 8:		// 両手
				m_typeName = BodyManager.ColorTypeName[m_partsNo - 7];
				m_fileName = BodyManager.ColorFileName[m_partsNo - 7];
				m_typeMax = BodyManager.ColorTypeMax[m_partsNo - 7];
				m_priceArray = BodyManager.ColorPrice(m_partsNo - 7).ToArray();
				break;
			case 9:		// 両足
				m_typeName = BodyManager.ColorTypeName[m_partsNo - 7];
				m_fileName = BodyManager.ColorFileName[m_partsNo - 7];
				m_typeMax = BodyManager.ColorTypeMax[m_partsNo - 7];
				m_priceArray = BodyManager.ColorPrice(m_partsNo - 7).ToArray();
				break;
			case 10:	// 野郎自慢の頭
				m_typeName = BodyManager.HairTypeName;
				m_fileName = BodyManager.HairFileName;
				m_typeMax = BodyManager.HairTypeMax;
				m_priceArray = BodyManager.HairPrice.ToArray();
				break;
			default:
				m_typeName = ClothManager.TypeName[m_partsNo];
				m_fileName = ClothManager.FileName[m_partsNo];
				m_typeMax = ClothManager.TypeMax[m_partsNo];
				m_priceArray = ClothManager.PriceList(m_partsNo).ToArray();
				break;
		}

		// 親オブジェクトを作り、アイテムごとに子を作る
		m_iconParent = new GameObject(m_typeName + "_icon");
		m_iconParent.transform.parent = this.gameObject.transform;
		m_iconParent.transform.localPosition = Vector3.zero;
		m_iconParent.transform.localScale = Vector3.one;
		m_iconParent.AddComponent<ShopButton>();
		
		m_iconList = new List<GameObject>();
		float positionY = ORIGINAL_Y;
		float spaceY = ICON_H_SPACE;
		for (int i = 0; i < m_typeMax; ++i) {
			// 選択肢アイコン生成
			GameObject iconObject = new GameObject("icon_" + (i + 1).ToString().PadLeft(2, '0'));
			iconObject.transform.parent = m_iconParent.transform;
			// Items fill columns top then bottom: i / 2 is the column and i % 2 the row. For i =
			// 3, x = -320 + 1 * 200 = -120 and y = 190 - 1 * 250 = -60.
			iconObject.transform.localPosition = new Vector3(-320f + (i / 2) * ICON_W_SPACE, positionY - (i % 2) * spaceY, 0f);
			iconObject.transform.localScale = Vector3.one;
			iconObject.AddComponent<UIDragPanelContents>();
			// The trigger collider is what makes the icon tappable; removing it is how a bought
			// item stops responding.
			BoxCollider iconCollider = iconObject.AddComponent<BoxCollider>();
			iconCollider.size = new Vector3(FRAME_W,  FRAME_H, 1f);
			iconCollider.isTrigger = true;
			UIButtonScale buttonScale = iconObject.AddComponent<UIButtonScale>();
			buttonScale.hover = Vector3.one;
			buttonScale.pressed = new Vector3(0.8f, 0.8f, 1f);
			buttonScale.duration = 0.1f;
			
			UIButtonMessage buttonMessage = iconObject.AddComponent<UIButtonMessage>();
			buttonMessage.target = iconObject;
			// The tap message goes to the icon itself, where its ShopButton is added next; Update
			// reads that component's ButtonFlg.
			buttonMessage.functionName = "onButton";
			iconObject.AddComponent<ShopButton>();
			
			GameObject objIcon = new GameObject();
			// Sprite names use the item number counted from 1 and padded to two digits, so item
			// index 0 loads the prefix plus "01".
			UISprite sprIcon = createObjectSprite(objIcon, "icon", m_fileName + (i + 1).ToString().PadLeft(2, '0'), 0);
			objIcon.transform.parent = iconObject.transform;
			objIcon.transform.localPosition = new Vector3(-2f, 24f, 0f);
			objIcon.transform.localScale = new Vector3(ICON_SIZE, ICON_SIZE, 1f);
			
			// 枠
			GameObject objFrame = new GameObject();
			UISprite sprFrame = createObjectSprite(objFrame, "frame", "icon_shop", 1);
			objFrame.transform.parent = iconObject.transform;
			objFrame.transform.localPosition = Vector3.zero;
			objFrame.transform.localScale = new Vector3(FRAME_W,  FRAME_H, 1f);
			
			// 選択枠
			GameObject objSelect = new GameObject();
			// The selection frame starts hidden; Update finds it by the name "select" to show it
			// for the chosen icon and hide it again.
			UISprite sprSelect = createObjectSprite(objSelect, "select", "sh_select", 2);
			sprSelect.transform.parent = iconObject.transform;
			objSelect.transform.localPosition = Vector3.zero;
			objSelect.transform.localScale = new Vector3(FRAME_W,  FRAME_H, 1f);
			objSelect.SetActive(false);
			
			// Sold out画像
			GameObject objSoldOut = new GameObject();
			UISprite sprSoldOut = createObjectSprite(objSoldOut, "soldout", "sh_soldout", 3);
			objSoldOut.transform.parent = iconObject.transform;
			objSoldOut.transform.localPosition = Vector3.zero;
			
			// 購入済みフラグ確認、Soldout有効化
			int checkNo = ((m_partsNo == 2 || m_partsNo >= 6) ? i : i + 1);
			if (SaveData.loadPartsFlg(m_partsNo, checkNo) == 1) {
				objSoldOut.transform.localScale = new Vector3(BUY_W, BUY_H, 1f);
				objSoldOut.SetActive(true);
				// Without its collider, an item already bought cannot be tapped again.
				Destroy(iconCollider);
			} else {
				// Not bought: the overlay starts oversized with a shrink tween to its final size,
				// then is hidden. Activating it on purchase lets that tween run.
				objSoldOut.transform.localScale = new Vector3(513f, 435f, 1f);
				TweenScale tweenScale = TweenScale.Begin(objSoldOut, 0.2f, new Vector3(BUY_W, BUY_H, 1f));
				objSoldOut.SetActive(false);
			}
		
			// 価格画像
			GameObject priceObj = new GameObject("price");
			PointSprite priceController = priceObj.AddComponent<PointSprite>();
			priceController.m_startDepth = 10;
			// The digit count sets how many places PointSprite shows and shifts the number right.
			// For a price of 1500, four digits give x = 3 * 13 * 0.8 = 31.2.
			int priceLength = m_priceArray[i].ToString().Length;
			priceController.m_placeNum = priceLength;
			priceController.m_pointNum = m_priceArray[i];
			priceController.m_sceneAtlas = m_sceneAtlas;
			priceObj.transform.parent = iconObject.transform;
			priceObj.transform.localPosition = new Vector3((priceLength - 1) * 13 * 0.8f, -83f, 0f);
			priceObj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			priceController.appSpritePoint();
			
			// pt表記
			GameObject objPrice = new GameObject();
			// The "pt" label's depth follows the digits at 10 + digit count, for example 14 for a
			// four-digit price.
			UISprite sprPrice = createObjectSprite(objPrice, "num_pt", "br_pt", priceController.m_startDepth + priceLength);
			objPrice.transform.parent = priceObj.transform;
			objPrice.transform.localPosition = new Vector3(23f, 0f, 0f);
			objPrice.transform.localScale = new Vector3(23f, 41f, 0f);
			
			m_iconList.Add(iconObject);
		}
		
		// 選択確認ウィンドウの下準備
		setSelectWindow();
	}

	/// <summary>
	/// アップデート関数
	/// </summary>
	void Update() {
		// 非選択状態ならボタン判定
		if (!m_selectFlg) {
			int count = 0;
			// count advances for every icon, hidden or not, so it stays equal to the item index.
			foreach(GameObject obj in m_iconList) {
				// 表示中のアイコンのみ判定を行う
				if (obj.activeSelf) {
					ShopButton scrollButton = obj.GetComponentInChildren<ShopButton>();
					// Any nonzero flag counts as a tap; clearing it at once means each tap is
					// handled only once.
					if (scrollButton.ButtonFlg != 0) {
						// ボタンが押された、フラグを戻し、選択UI表示
						scrollButton.ButtonFlg = 0;
						
						// お金が足りていれば購入ウィンドウを開いて購入処理
						// 足りなければポイントショップ表示してポイント購入を促す
						if (m_priceArray[count] <= NinjaPointManager.Instance.NowPoint) {
							m_selectNo = count;
							Singleton<SoundPlayer>.instance.playSE("Select");
							setSelectWindow();
						} else {
							m_commonMenu.openSelectObjectPoint();
							Singleton<SoundPlayer>.instance.playSE("Cancel");
						}
					}
				}
				++count;
			}
			
			if (m_selectNo != -1) {
				m_selectWindow.SetActive(true);
				TweenScale currentTween = m_selectWindow.GetComponent<TweenScale>();
				currentTween.eventReceiver = this.gameObject;
				// The window's buttons stay disabled until the opening tween finishes and
				// enableSelectWindow runs, so no answer is read mid-animation.
				currentTween.callWhenFinished = "enableSelectWindow";
				currentTween.Play(true);
				
				// 選択中を示すオブジェクトをアクティブに
				GameObject select = m_iconList[m_selectNo].transform.FindChild("select").gameObject;
				select.SetActive(true);
				m_coverObject.SetActive(true);
			
				m_selectFlg = true;
			}
		} else {
			// 表示状態なら、選択確認ウィンドウ判定
			ShopButton shopButton = m_iconParent.GetComponent<ShopButton>();
			// A nonzero flag means the window answered; the switch below treats 1 as Yes and 2 as
			// No.
			if (shopButton.ButtonFlg != 0) {
				// ウィンドウ閉じトゥイン
				TweenScale currentTween = m_selectWindow.GetComponent<TweenScale>();
				currentTween.Play(false);
				// When the close tween ends it calls endSelectWindow, which returns Update to icon
				// polling. The buttons are disabled right away so no second answer is read
				// meanwhile.
				currentTween.callWhenFinished = "endSelectWindow";
				
				// 選択中を示すオブジェクトを非アクティブに
				GameObject select = m_iconList[m_selectNo].transform.FindChild("select").gameObject;
				select.SetActive(false);
				disableSelectWindow();
				
				// 選択された選択肢に応じた処理
				switch (shopButton.ButtonFlg) {
					// YES
					case 1:
						// ロックを解除してアイテム購入とする
						GameObject soldObj = m_iconList[m_selectNo].transform.FindChild("soldout").gameObject;
						// Activating the overlay lets the shrink tween prepared in Start play.
						soldObj.SetActive(true);
						// Removing the button and collider makes the bought icon untappable, as
						// Start does for items already owned.
						Destroy(m_iconList[m_selectNo].GetComponentInChildren<UIButton>());
						Destroy(m_iconList[m_selectNo].GetComponentInChildren<BoxCollider>());
						
						// 購入フラグを保存
						int setNo = ((m_partsNo == 2 || m_partsNo >= 6) ? m_selectNo : m_selectNo + 1);
						SaveData.savePartsFlg(m_partsNo, setNo);
						// ポイントを消費
						NinjaPointManager.Instance.addPoint(-m_priceArray[m_selectNo], false);
						
						// ネコに変化
						m_catObject.catAnimation();
						Singleton<SoundPlayer>.instance.playSE("Shop");
						break;
					// NO
					case 2:
						Singleton<SoundPlayer>.instance.playSE("Cancel");
						break;
					default:
						break;
				}
				// フラグをリセット
				shopButton.ButtonFlg = 0;
			}
		}
	}
	
	/*** アクセスメソッド ***/
	public float IconWidthSpace { get { return ICON_W_SPACE; } }	// アイコン間のスペースを返す
	/// <summary>
	/// Equals (number of columns - 2) * 200, the width of the columns beyond the first two. For 10
	/// items, (5 - 2) * 200 = 600. For 9 items, (4 - 1) * 200 = 600 as well, since both need 5
	/// columns. With two items or fewer the result is negative.
	/// </summary>
	public float ScrollMax { get { return ( (m_typeMax / 2) - (2 - m_typeMax % 2) ) * ICON_W_SPACE; } }
	
	
	/// <summary>
	/// 選択確認ウィンドウのボタンに通知を仕掛け
	/// </summary>
	public void setSelectWindow() {
		// Called from Start and again on each affordable tap. Restores the buy and cancel sprites,
		// hides the point notice, and routes Yes to "onButton" and No to "onButtonSecond" on the
		// parent.
		GameObject yesButton = m_selectWindow.transform.FindChild("YesButton").gameObject;
		GameObject noButton = m_selectWindow.transform.FindChild("NoButton").gameObject;
		m_selectWindow.transform.FindChild("PointNotice").gameObject.SetActive(false);
		yesButton.GetComponent<UISprite>().spriteName = "sh_buy";
		noButton.GetComponent<UISprite>().spriteName = "sh_cancel";
		
		UIButtonMessage yesMessage = yesButton.GetComponent<UIButtonMessage>();
		yesMessage.target = m_iconParent;
		yesMessage.functionName = "onButton";
		
		UIButtonMessage noMessage = noButton.GetComponent<UIButtonMessage>();
		noMessage.target = m_iconParent;
		noMessage.functionName = "onButtonSecond";
	}
	
	/// <summary>
	/// 選択確認ウィンドウのボタンをアクティブに
	/// </summary>
	public void enableSelectWindow() {
		// Runs as the opening tween's finish callback.
		UIButton[] buttons = m_selectWindow.GetComponentsInChildren<UIButton>();
		foreach(UIButton btn in buttons) {
			btn.isEnabled = true;
		}
	}
	
	/// <summary>
	/// 選択確認ウィンドウのボタンを非アクティブに
	/// </summary>
	public void disableSelectWindow() {
		UIButton[] buttons = m_selectWindow.GetComponentsInChildren<UIButton>();
		foreach(UIButton btn in buttons) {
			btn.isEnabled = false;
		}
	}
	
	/// <summary>
	/// カバー関連を隠す
	/// </summary>
	public void endSelectWindow() {
		// Runs from the close tween's callback; clearing the selection here rather than when the
		// answer is read keeps icon taps ignored until the window has fully closed.
		m_coverObject.SetActive(false);
		m_selectNo = -1;
		m_selectFlg = false;
	}
	
	/// <summary>
	/// 選択確認ウィンドウ表示フラグ
	/// </summary>
	public bool SelectFlg {
		get {
			return m_selectFlg;
		}
		set {
			m_selectFlg = value;
		}
	}
}
