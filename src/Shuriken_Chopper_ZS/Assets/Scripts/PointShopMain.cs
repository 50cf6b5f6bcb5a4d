/*
 * Runs the point shop screen. Start wires each purchase button to a numbered handler and fills its
 * point and price labels from the store's market data. A button press opens a confirmation dialog
 * that shows the item's description, price and points. Update polls NinjaPointManager's started,
 * success and ended flags every frame. It uses them to show the loading view, play the cat
 * animation and close the dialog, clearing each flag once handled. A failure dialog slides in,
 * holds and slides out through a coroutine state machine driven by m_notBuyState.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;

public class PointShopMain : MonoBehaviour {
	//変数
	private Vector3 NBWindowStartPosition = new Vector3(0.0f, 540.0f, 0.0f);
    private Vector3 NBWindowEndPosition = Vector3.zero;
    /// <summary>
    /// Product IDs are looked up by button index, in Start by loop count and in openSelectObject by
    /// m_selectNo.
    /// </summary>
    private string[] m_productIds = new string[] { "jp.co.jalneto.ninjachopzs.pointspack_01",
                                                   "jp.co.jalneto.ninjachopzs.pointspack_02",
                                                   "jp.co.jalneto.ninjachopzs.pointspack_03",
                                                   "jp.co.jalneto.ninjachopzs.pointspack_04",
                                                   "jp.co.jalneto.ninjachopzs.pointspack_05"};
    /// <summary>
    /// Failure dialog state: -1 idle, 0 sliding in, 1 snap fully shown, 2 holding, 3 sliding out.
    /// openNotBuyDialog, stopNotBuyDialog and the coroutine all read and write it.
    /// </summary>
    private int m_notBuyState = -1;
    private bool m_isSoldOut = false;
    /// <summary>
    /// Index of the button last chosen in openSelectObject. buyCurrencyPack uses it to pick the
    /// pack name.
    /// </summary>
    private int m_selectNo = 0;

	[SerializeField]
	private GameObject[] m_buttonFab;
    [SerializeField]
    private CatObject m_catObject;
    [SerializeField]
    private GameObject[] m_coverCollider;
    [SerializeField]
    private GameObject m_notBuyWindow;
    [SerializeField]
    private GameObject m_selectObject;
    [SerializeField]
    private UILabel m_descLabel;
    [SerializeField]
    private UILabel m_priceLabel;
    [SerializeField]
    private UILabel m_pointLabel;
    [SerializeField]
    private GameObject m_descPlate;
    [SerializeField]
    private GameObject m_itemIcon;

	//--------------------------------
	//初期化
	//--------------------------------
	void Start () {
		//BGM再生
        SoundPlayer.instance.playBGM("Daruma_BGM", 0.5f);

		//ボタン初期化、画面動作
		int cnt = 0;
		// cnt is the button's index, so button 3 gets the handler "buyItem03Store" and the product
		// m_productIds[3].
		foreach (GameObject btObj in m_buttonFab)
		{
			//ボタン初期化
			UIButtonMessage btMessages = btObj.GetComponent<UIButtonMessage>();
			btMessages.target = gameObject;
			btMessages.functionName = "buyItem" + cnt.ToString().PadLeft(2,'0') + "Store";
			
			//テキストデータ読み込み
            PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId(m_productIds[cnt]);
            MarketItem marketItem = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
			// The market title is split on spaces, and its first word is taken as the point
			// amount.
			string[] titleParts = marketItem.MarketTitle.Split(' ');

            //ポイントラベルセット
            UILabel pLabel = btObj.transform.FindChild("point_label").GetComponent<UILabel>();
            pLabel.text = titleParts[0];
			//価格ラベルセット
			btObj.transform.FindChild("price_label").GetComponent<UILabel>().text = marketItem.MarketPriceAndCurrency;

			//ポイントラベルセット
            UILabel lbl = btObj.transform.FindChild("point_label").GetComponent<UILabel>();
            string pointText = lbl.text;
            pointText = int.Parse(pointText).ToString("N0");
            pointText = "+" + pointText + "pt";
            lbl.text = pointText;

            //ボタンアニメーション開始
            btObj.GetComponent<TweenPosition>().Play(true);

			cnt++;
		}
	}

    //--------------------------------
    //パックを購入する
    //--------------------------------
    private void buyCurrencyPack()
    {
        // Pack names are looked up by m_selectNo. A false result from buyPoint shows the failure
        // dialog, and a true result hides it at once.
        string[] setThing = new string[5]{ "point_pack_01", 
                                           "point_pack_02", 
                                           "point_pack_03", 
                                           "point_pack_04", 
                                           "point_pack_05"};
        SoundPlayer.instance.playSE("Select");
        if (NinjaPointManager.Instance.buyPoint(setThing[m_selectNo]) == false)
        {
            openNotBuyDialog();
        }
        else
        {
            stopNotBuyDialog();
        }
    }

    //--------------------------------
    //Android-IABボタン↓↓↓↓
    //--------------------------------
    private void buyItem00Store()
    {
        openSelectObject(0);
    }

    private void buyItem01Store()
    {
        openSelectObject(1);
    }

    private void buyItem02Store()
    {
        openSelectObject(2);
    }

    private void buyItem03Store()
    {
        openSelectObject(3);
    }

    private void buyItem04Store()
    {
        openSelectObject(4);
    }

    //広告削除
    private void buyItem05Store()
    {
        openSelectObject(5);
    }

    //--------------------------------
    //Android-IABボタン↑↑↑↑
    //--------------------------------

    //--------------------------------
    //購入に失敗したことを告げるダイアログを表示
    //--------------------------------
    private void openNotBuyDialog()
    {
        // When idle, this starts the coroutine at state 0. When the dialog is already shown (state
        // above 0), it returns to state 1, which snaps it fully in and restarts the 1.5 s hold.
        // While still sliding in (state 0), nothing changes.
        if (m_notBuyState < 0)
        {
            m_notBuyState = 0;
            StartCoroutine(moveNotBuyDialog());
        }
        else if (m_notBuyState > 0)
        {
            m_notBuyState = 1;
        }

        SoundPlayer.instance.playSE("Cancel");
    }

    //--------------------------------
    //ダイアログを強制的に隠す
    //--------------------------------
    private void stopNotBuyDialog()
    {
        if (m_notBuyState >= 0)
        {
            StopCoroutine(moveNotBuyDialog());
            // Setting -1 makes a running coroutine leave through its case -1 on its next frame.
            // The window is put back at its hidden position directly.
            m_notBuyState = -1;
            m_notBuyWindow.transform.localPosition = NBWindowStartPosition;
            Debug.Log("stopNotBuyDialog");
        }
    }

    //--------------------------------
    //ダイアログを動かすコルーチン
    //--------------------------------
    private IEnumerator moveNotBuyDialog()
    {
        // Timings are 0.3 s to slide in, 1.5 s to hold and 0.3 s to slide out. tNow is reset
        // whenever a timed phase begins.
        float tNow = Time.time;
        float rate = 0.0f;
        bool isEnd = false;
        while (isEnd == false)
        {
            switch (m_notBuyState)
            {
                case -1:
                    yield break;

                case 0:
                    //出現
                    rate = (Time.time - tNow) / 0.3f;
                    // Vector3.Lerp clamps rate to 1, so a frame that overshoots 0.3 s still lands
                    // exactly at the end position.
                    m_notBuyWindow.transform.localPosition = Vector3.Lerp(NBWindowStartPosition, NBWindowEndPosition, rate);
                    if (rate >= 1.0f)
                    {
                        m_notBuyState++;
                    }
                    break;

                case 1:
                    //ダイアログ表示
                    m_notBuyWindow.transform.localPosition = NBWindowEndPosition;
                    m_notBuyState++;
                    tNow = Time.time;
                    break;

                case 2:
                    //待機
                    rate = (Time.time - tNow) / 1.5f;
                    if (rate >= 1.0f)
                    {
                        tNow = Time.time;
                        m_notBuyState++;
                    }
                    break;

                case 3:
                    //消滅
                    rate = (Time.time - tNow) / 0.3f;
                    m_notBuyWindow.transform.localPosition = Vector3.Lerp(NBWindowEndPosition, NBWindowStartPosition, rate);
                    if (rate >= 1.0f)
                    {
                        // The state becomes 4, the loop ends, and the line after the loop returns
                        // it to -1 (idle) so the next failure starts a fresh slide.
                        m_notBuyState++;
                        isEnd = true;
                    }
                    break;

            }

            yield return null;
        }

        m_notBuyState = -1;
    }

    //--------------------------------
    //毎フレーム
    //--------------------------------
    private void Update()
    {
        //ＢＧＭ更新
        SoundPlayer.instance.updateBGM();

        // The flags are read every frame and cleared here once acted on, so each action runs once
        // per time the flag is raised.
        if (NinjaPointManager.Instance.IsStarted == true)
        {
            Debug.Log("StartApplyLoadView");
            MyNavigater.Instance.applyLoadView(true);
            m_coverCollider[1].SetActive(true);
            NinjaPointManager.Instance.IsStarted = false;
        }
        if (NinjaPointManager.Instance.IsSuccess == true)
        {
            m_catObject.catAnimation();
            NinjaPointManager.Instance.IsSuccess = false;
        }
        // The end flag is handled after success in the same frame. It removes the purchase cover
        // and loading view and closes the confirmation dialog whatever the outcome.
        if (NinjaPointManager.Instance.IsEnded == true)
        {
            m_coverCollider[1].SetActive(false);
            MyNavigater.Instance.banishLoadView();
            NinjaPointManager.Instance.IsEnded = false;

            //選択ダイアログを閉じる
            closeSelectObject();
        }
    }

    //--------------------------------
    //選択SE再生
    //--------------------------------
    private void selectSE()
    {
        SoundPlayer.instance.playSE("Select");
    }

    //--------------------------------
    //キャンセルSE再生
    //--------------------------------
    private void cancelSE()
    {
        SoundPlayer.instance.playSE("Cancel");
    }

    //--------------------------------
    //ショップを終了
    //--------------------------------
    private void backMenuScene()
    {
        cancelSE();

        MyNavigater.Instance.BackScene(0);
    }

	//--------------------------------
	//確認ダイアログを開く
	//--------------------------------
	//引数		ボタンナンバー
	private void openSelectObject(int no)
    {
        this.m_selectNo = no;

		//スプライト有効化
		this.m_selectObject.SetActive(true);

		//ボタンスプライトセット
		if (this.m_selectNo != 5)
		{
            // Packs map to sprite names by number, so m_selectNo 2 gives "nsh_pack03". Index 5
            // uses the no-ads sprite instead.
            this.m_itemIcon.GetComponent<UISprite>().spriteName = "nsh_pack" + (this.m_selectNo + 1).ToString().PadLeft(2, '0');
		}
		else
		{
            this.m_itemIcon.GetComponent<UISprite>().spriteName = "nsh_no_ads";
		}

		//テキストデータ読み込み
        PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId(this.m_productIds[this.m_selectNo]);
        MarketItem marketItem = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;

        //テキストセット
        this.m_descLabel.text = marketItem.MarketDescription;
		// Price and points are copied from the button labels filled in Start, so the dialog shows
		// the same formatted text, such as "+1,200pt".
		this.m_priceLabel.text = m_buttonFab[m_selectNo].transform.FindChild("price_label").GetComponent<UILabel>().text;
		this.m_pointLabel.text = m_buttonFab[m_selectNo].transform.FindChild("point_label").GetComponent<UILabel>().text;
        //説明プレート調整
        this.m_descPlate.transform.localScale = new Vector3(m_descLabel.transform.localScale.x * m_descLabel.relativeSize.x + 80.0f, 80.0f, 1.0f);

        //確認ダイアログを開く（トゥイーン再生）
        TweenScale ts = this.m_selectObject.GetComponent<TweenScale>();
        // Forward play opens the dialog. Its finish callback, enableSelectObject, turns the
        // dialog's buttons on, and until then they stay disabled by the call below.
        ts.Play(true);
		ts.eventReceiver = gameObject;
		ts.callWhenFinished = "enableSelectObject";

		//コライダー無効化
		this.m_coverCollider[0].SetActive(true);
		//ボタン無効化
		this.disableSelectObject();

        //SEセット
        SoundPlayer.instance.playSE("Select");
    }

    //--------------------------------
    //確認ダイアログを閉じる
    //--------------------------------
    private void closeSelectObject()
    {
        //確認ダイアログを閉じる（トゥイーン再生）
        TweenScale ts = this.m_selectObject.GetComponent<TweenScale>();
        // Reverse play shrinks the dialog. The callback is reassigned each time because opening
        // and closing share this one tween, and endSelectObject then hides the dialog and cover.
        ts.Play(false);
		ts.eventReceiver = gameObject;
		ts.callWhenFinished = "endSelectObject";

		this.disableSelectObject();
    }

    //--------------------------------
    //確認ダイアログを閉じる（キャンセル、SEあり）
    //--------------------------------
    private void closeSelectObjectCancel()
	{
		this.closeSelectObject();

		//キャンセルSEセット
		SoundPlayer.instance.playSE("Cancel");
    }

	//--------------------------------
	//確認ダイアログを閉じた
	//--------------------------------
	private void endSelectObject()
    {
		//コライダー有効化
        this.m_coverCollider[0].SetActive(false);
		//スプライト無効化
		this.m_selectObject.SetActive(false);
    }

	//--------------------------------
	//確認ダイアログ内のボタンを有効化
	//--------------------------------
	private void enableSelectObject()
	{
		// With no argument, GetComponentsInChildren finds buttons only on active objects. The
		// dialog is activated in openSelectObject before this runs.
		UIButton[] buttons = this.m_selectObject.GetComponentsInChildren<UIButton>();
		foreach(UIButton bt in buttons)
		{
			bt.isEnabled = true;
        }
    }

	//--------------------------------
	//確認ダイアログ内のボタンを無効化
	//--------------------------------
	private void disableSelectObject()
	{
		UIButton[] buttons = this.m_selectObject.GetComponentsInChildren<UIButton>();
		foreach(UIButton bt in buttons)
		{
			bt.isEnabled = false;
        }
    }
}
