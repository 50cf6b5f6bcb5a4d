/*
 * Keeps the player's point balance in PlayerPrefs and runs point-pack purchases through Soomla.
 * Instance lazily makes a DontDestroyOnLoad object. Its Awake loads the balance and, once per app
 * run, subscribes the static store handlers and initializes the store with NinjaStoreAssets.
 * buyPoint sets the flags and calls BuyItem, and the handlers reach the manager through Instance
 * to add points or mark failure, then set IsEnded for the caller to poll together with IsSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// 忍ポイント（所持ポイント）の管理と、ポイントの購入
/// </summary>
public class NinjaPointManager : MonoBehaviour {
	//定数
	private const string KEY_NINJA_POINT = "NinjaPoint";	// 所持ポイントのセーブキー

	//変数
	private static NinjaPointManager m_instance;
	/// <summary>
	/// Static, so a recreated manager does not subscribe the handlers or initialize the store a
	/// second time.
	/// </summary>
	private static bool m_storeInitFlg = false;	// ストア初期化済みか（アプリで一度だけ）

	private int m_nowPoint;
	private bool m_isStarted = false;	// 購入処理を開始した
	private bool m_isSuccess = false;	// 購入に成功した
	private bool m_isEnded = false;		// 購入処理が終わった
	private bool m_isFailed = false;	// 購入できなかった（キャンセル・エラー）

	//--------------------------------
	//インスタンス（無ければ作る）
	//--------------------------------
	public static NinjaPointManager Instance
	{
		get
		{
			// Unity's == treats a destroyed component as null, so a destroyed manager is replaced
			// by a new one here.
			if (m_instance == null)
			{
				GameObject obj = new GameObject("NinjaPointManager");
				DontDestroyOnLoad(obj);
				m_instance = obj.AddComponent<NinjaPointManager>();
			}
			return m_instance;
		}
	}

	//--------------------------------
	//プロパティ
	//--------------------------------
	public int NowPoint
	{
		get { return m_nowPoint; }
	}

	public bool IsStarted
	{
		get { return m_isStarted; }
		set { m_isStarted = value; }
	}

	public bool IsSuccess
	{
		get { return m_isSuccess; }
		set { m_isSuccess = value; }
	}

	public bool IsEnded
	{
		get { return m_isEnded; }
		set { m_isEnded = value; }
	}

	//--------------------------------
	//初期化
	//--------------------------------
	private void Awake()
	{
		// The balance defaults to 0 when nothing has been saved yet.
		m_nowPoint = PlayerPrefs.GetInt(KEY_NINJA_POINT, 0);

		//ストア初期化
		if (!m_storeInitFlg)
		{
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
			StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
			SoomlaStore.Initialize(new NinjaStoreAssets());
			m_storeInitFlg = true;
		}
	}

	//--------------------------------
	//ポイント加算（マイナスで消費）
	//--------------------------------
	//引数	point：加算するポイント
	//		purchase：購入したポイントか
	public void addPoint(int point, bool purchase)
	{
		m_nowPoint += point;
		// The new balance is saved immediately. A negative point spends points.
		PlayerPrefs.SetInt(KEY_NINJA_POINT, m_nowPoint);
		PlayerPrefs.Save();

		if (purchase)
		{
			m_isSuccess = true;
		}
	}

	//--------------------------------
	//ポイントパックを購入する
	//--------------------------------
	//引数	itemId：パックのアイテムID
	//戻り値	購入処理を開始したか
	public bool buyPoint(string itemId)
	{
		//通信できなければ購入できない
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// Returns without setting IsStarted, so nothing waits for a store answer.
			return false;
		}

		// m_isFailed is cleared before BuyItem because a store handler can run during that call
		// and set it. The return value then shows an immediate refusal; a later answer arrives
		// only through IsEnded.
		m_isStarted = true;
		m_isFailed = false;
		StoreInventory.BuyItem(itemId);
		//ストアがその場で断った時は購入できなかった
		return !m_isFailed;
	}

	//--------------------------------
	//ストアからの通知
	//--------------------------------
	//購入完了
	private static void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
		// The cast holds for the items NinjaStoreAssets registers, since all of them are currency
		// packs.
		VirtualCurrencyPack pack = (VirtualCurrencyPack)pvi;
		// Example: buying point_pack_02 adds its 3300 points and sets IsSuccess.
		Instance.addPoint(pack.CurrencyAmount, true);
		Instance.IsEnded = true;
	}

	//購入キャンセル
	private static void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
	{
		// A cancel leaves the balance and IsSuccess unchanged.
		Instance.m_isFailed = true;
		Instance.IsEnded = true;
	}

	//ストアのエラー
	private static void onUnexpectedErrorInStore(string message)
	{
		Debug.Log("StoreError:" + message);
		Instance.m_isFailed = true;
		Instance.IsEnded = true;
	}
}
