/*
 * Shows or hides nine room item objects from saved flags at Start. Their prices are loaded on
 * demand from a resource table into a static list that every instance shares.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomManager : MonoBehaviour {
	private const int TYPE_MAX = 9;
	private const string TYPE_NAME = "room";
	private const string FILE_NAME = "rm_goods_";
	private const int TYPE_NO = 6;

	private static bool m_priceLoaded;
	private static List<int> m_priceList;

	public GameObject[] m_roomItems;

	private void Start(){
		for(int i=0; i<TYPE_MAX; ++i){
			bool shown = false;
			// An item is shown only when both saved flags equal 1; m_roomItems needs at least nine
			// entries.
			if(SaveData.loadPartsFlg(TYPE_NO, i) == 1 && SaveData.loadRoomParts(i) == 1){
				shown = true;
			}
			m_roomItems[i].SetActive(shown);
		}
	}

	private static void loadPrice(){
		Entity_ItemPrice param = Resources.Load("Data/ItemPrice") as Entity_ItemPrice;
		m_priceList = new List<int>();

		// Room prices follow the first ClothManager.AllMax rows of the table, so i = 0 reads row
		// AllMax.
		int offset = ClothManager.AllMax;
		for(int i=0; i<TYPE_MAX; ++i){
			m_priceList.Add(param.param[offset+i].price);
		}
		m_priceLoaded = true;
	}

	public void changeActive(int partsNo, bool active){
		m_roomItems[partsNo].SetActive(active);
	}

	// クラス外から先に呼び出し用
	public static List<int> PriceList(){
		// The first call loads the list; later calls return that same list.
		if(!m_priceLoaded){
			loadPrice();
		}
		return m_priceList;
	}

	public static int TypeMax {
		get { return TYPE_MAX; }
	}

	public static string TypeName {
		get { return TYPE_NAME; }
	}

	public static string FileName {
		get { return FILE_NAME; }
	}

	public static int TypeNo {
		get { return TYPE_NO; }
	}
}
