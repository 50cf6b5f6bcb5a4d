/*
 * Shows, records and saves the girl's outfit across six equipment slots (head, face, body, arm,
 * leg, shoes), and switches the milk or blood overlay meshes and their textures. Awake finds the
 * scene objects by tag and reads each slot's saved number, falling back to DEFAULT_TYPE. It then
 * calls changeCloth for every slot, which turns on one prefab and stores the choice back through
 * SaveData. The static price table is built on first use from a flat resource sheet cut into
 * per-slot lists by TYPE_MAX.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothManager : MonoBehaviour
{
	// 装備部位は6
	private const int PARTS_MAX = 6;
	// ミルク表現用部位は1
	private const int MILK_MAX = 1;
	// 各部位の種類数
	private static readonly int[] TYPE_MAX = { 14, 8, 24, 5, 17, 22 };
	// 各部位パーツ名（スクリプト、フラグで使用）
	private static readonly string[] TYPE_NAME = { "head", "face", "body", "arm", "leg", "shoes" };
	// 各部位パーツ名（ファイル名で使用）
	private static readonly string[] FILE_NAME = { "dr_head_", "dr_face_", "dr_cloth_", "dr_glove_", "dr_sox_", "dr_shoes_" };
	// 各部位のデフォルトの種類
	private static readonly int[] DEFAULT_TYPE = { 0, 0, 0, 1, 1, 1 };
	// 各部位の番号（TYPE_NAMEの順）
	public enum ClothType { TYPE_HEAD, TYPE_FACE, TYPE_TOP, TYPE_ARM, TYPE_LEG, TYPE_SHOES }
	// 箱の大きさを変える体装備の番号
	public const int CLOTH_RIKO = 13;
	public const int CLOTH_RIN = 22;
	
	// 価格読み込みフラグ
	private static bool m_priceLoaded = false;
	
	// 価格
	private static List<int>[] m_priceList;
	
	private GameObject m_girlObject;	// アニメータコントローラー取得用
	private GameObject m_clothObject;	// 装備部位親オブジェクト
	private GameObject m_clothHeadObject;	// 顔装備部位親オブジェクト
	private GameObject m_milkCloth;	// ミルク装備部位オブジェクト
	private GameObject m_milkClothHead;	// 顔ミルク装備部位オブジェクト
	[SerializeField]
	private GameObject[] m_headCloth;	// 頭装備オブジェクト
	[SerializeField]
	private GameObject[] m_faceCloth;	// 顔装備オブジェクト
	[SerializeField]
	private GameObject[] m_bodyCloth;	// 体装備オブジェクト
	[SerializeField]
	private GameObject[] m_armCloth;	// 腕装備オブジェクト
	[SerializeField]
	private GameObject[] m_legCloth;	// 足装備オブジェクト
	[SerializeField]
	private GameObject[] m_shoesCloth;	// 靴装備オブジェクト
	
	private string[] m_partsNameList = { "cloth_head", "cloth_face", "cloth_body", "cloth_arm", "cloth_leg", "cloth_shoes" };	// オブジェクトの名前リスト
	private int[] m_clothNo = new int[PARTS_MAX];	// 装備番号
	
	/***************************
	 * 初期化処理
	 ***************************/
	private void Awake()
	{
		// Every tag lookup must find an object, since the fields are used without null checks
		// below.
		m_girlObject = GameObject.FindGameObjectWithTag("Girl_M");
		m_clothObject = GameObject.FindGameObjectWithTag("Girl_Cloth");
		m_clothHeadObject = GameObject.FindGameObjectWithTag("Girl_Cloth_Head");
		m_milkCloth = GameObject.FindGameObjectWithTag("Girl_Milk");
		m_milkClothHead = GameObject.FindGameObjectWithTag("Girl_Milk_Head");
		
		// The overlays start hidden; only changeMilkActive shows them.
		m_milkCloth.SetActive(false);
		m_milkClothHead.SetActive(false);
		
		// ロード
		if (SaveData.loadPartsFlg(3, DEFAULT_TYPE[3]) == 0)
		{
			SaveData.savePartsFlg(1, DEFAULT_TYPE[1]);
			SaveData.savePartsFlg(2, DEFAULT_TYPE[2]);
			SaveData.savePartsFlg(3, DEFAULT_TYPE[3]);
			SaveData.savePartsFlg(4, DEFAULT_TYPE[4]);
			SaveData.savePartsFlg(5, DEFAULT_TYPE[5]);
		}
		
		for (int i = 0; i < PARTS_MAX; i++)
		{
			int partsNo = SaveData.loadClothParts(m_partsNameList[i]);
			// -1 from loadClothParts means no saved entry for that slot name, so the slot takes
			// its default, e.g. arm gets 1.
			if (partsNo != -1)
			{
				m_clothNo[i] = partsNo;
			}
			else
			{
				m_clothNo[i] = DEFAULT_TYPE[i];
			}
		}
		
		// 装備初期化
		initCloth();
	}
	
	/***************************
	 * 価格読み込み
	 ***************************/
	private static void loadPrice()
	{
		// Rows are laid out slot after slot: head 0–13, face 14–21, body 22–45, arm 46–50, leg
		// 51–67, shoes 68–89.
		Entity_ItemPrice sheetObject = Resources.Load("Data/ItemPrice") as Entity_ItemPrice;
		
		m_priceList = new List<int>[PARTS_MAX];
		
		int point = 0;
		
		for (int j = 0; j < PARTS_MAX; j++)
		{
			m_priceList[j] = new List<int>();
			for (int i = 0; i < TYPE_MAX[j]; i++)
			{
				m_priceList[j].Add(sheetObject.param[point + i].price);
			}
			// Advancing by the slot's count moves point to the next slot's first row, e.g. 14
			// after head and 22 after face.
			point += TYPE_MAX[j];
		}
		
		m_priceLoaded = true;
	}
	
	/***************************
	 * 装備初期化
	 ***************************/
	private void initCloth()
	{
		GirlAnimator girlAnimator = m_girlObject.GetComponent<GirlAnimator>();
		
		GameObject head = m_clothObject.transform.FindChild(m_partsNameList[0]).gameObject;
		GameObject body = m_clothObject.transform.FindChild(m_partsNameList[2]).gameObject;
		GameObject arm = m_clothObject.transform.FindChild(m_partsNameList[3]).gameObject;
		GameObject leg = m_clothObject.transform.FindChild(m_partsNameList[4]).gameObject;
		GameObject shoes = m_clothObject.transform.FindChild(m_partsNameList[5]).gameObject;
		
		// Runs in slot order, so each call also saves the value it just loaded.
		for (int i = 0; i < PARTS_MAX; i++)
		{
			changeCloth(i, m_clothNo[i]);
		}
	}
	
	/***************************
	 * 装備変更
	 * 
	 * 引数
	 * int partsNo	：部位番号
	 * int clothNo	：装備番号
	 ***************************/
	public void changeCloth(int partsNo, int clothNo)
	{
		// partsNo must be 0–5, because m_clothNo is indexed after the switch whatever case ran.
		switch(partsNo)
		{
		case 0:
			foreach(GameObject asset in m_headCloth)
			{
				asset.SetActive(false);
			}
			// For the slots that use this pattern, number 0 means nothing worn and n shows array
			// element n-1.
			if (clothNo != 0) m_headCloth[clothNo - 1].SetActive(true);
			break;
			
		case 1:
			foreach(GameObject asset in m_faceCloth)
			{
				asset.SetActive(false);
			}
			if (clothNo != 0) m_faceCloth[clothNo - 1].SetActive(true);
			break;
			
		case 2:
			foreach(GameObject asset in m_bodyCloth)
			{
				asset.SetActive(false);
			}
			// Body has no empty option, so clothNo indexes the array directly and some body piece
			// is always shown.
			m_bodyCloth[clothNo].SetActive(true);
			
			BustSlider bustSlider = m_girlObject.GetComponent<BustSlider>();
			// The bust slider's flag is set only for body number CLOTH_RIN (22) and cleared for
			// any other.
			bustSlider.ClothFlg = (clothNo == CLOTH_RIN);
			break;
			
		case 3:
			foreach(GameObject asset in m_armCloth)
			{
				asset.SetActive(false);
			}
			if (clothNo != 0) m_armCloth[clothNo - 1].SetActive(true);
			break;
			
		case 4:
			foreach(GameObject asset in m_legCloth)
			{
				asset.SetActive(false);
			}
			if (clothNo != 0) m_legCloth[clothNo - 1].SetActive(true);
			break;
			
		case 5:
			foreach(GameObject asset in m_shoesCloth)
			{
				asset.SetActive(false);
			}
			if (clothNo != 0) m_shoesCloth[clothNo - 1].SetActive(true);
			
			HeerSlider heerSlider = m_girlObject.GetComponent<HeerSlider>();
			// Shoe numbers 11, 12, 13 and 22 turn the heel slider on, and any other number turns
			// it off.
			if (clothNo == 11 || clothNo == 12 || clothNo == 13 || clothNo == 22)
			{
				heerSlider.HeerEnable = true;
			}
			else
			{
				heerSlider.HeerEnable = false;
			}
			break;
			
		default:
			break;
		}
		
		// Kept in memory and saved together, so ClothNumber and the save agree after each change.
		m_clothNo[partsNo] = clothNo;
		SaveData.saveClothParts(m_partsNameList[partsNo], clothNo);
	}
	
	/***************************
	 * ミルク表現用切り替え
	 ***************************/
	public void changeMilkActive(bool active)
	{
		m_milkCloth.SetActive(active);
		m_milkClothHead.SetActive(active);
	}
	
	/***************************
	 * 血・ミルク表現変更
	 ***************************/
	public void changeMilkMaterial(bool blood)
	{
		// Both child names must exist under the milk object, or gameObject is read from a null
		// transform.
		GameObject bodyAsset = m_milkCloth.transform.FindChild("body_milk1").gameObject;
		GameObject hairAsset = m_milkCloth.transform.FindChild("front_hair_milk").gameObject;
		
		// true loads the blood textures and false loads the milk textures, for the same body, hair
		// and face meshes.
		if (blood)
		{
			// 体
			foreach(SkinnedMeshRenderer mesh in bodyAsset.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				mesh.material.mainTexture = Resources.Load("Texture/body_blood") as Texture;
			}
			// 髪
			foreach(SkinnedMeshRenderer mesh in hairAsset.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				mesh.material.mainTexture = Resources.Load("Texture/head_blood") as Texture;
			}
			// 顔
			foreach(SkinnedMeshRenderer mesh in m_milkClothHead.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				mesh.material.mainTexture = Resources.Load("Texture/face_blood") as Texture;
			}
		}
		else
		{
			// 体
			foreach(SkinnedMeshRenderer mesh in bodyAsset.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				mesh.material.mainTexture = Resources.Load("Texture/body_milk") as Texture;
			}
			// 髪
			foreach(SkinnedMeshRenderer mesh in hairAsset.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				mesh.material.mainTexture = Resources.Load("Texture/head_milk") as Texture;
			}
			// 顔
			foreach(SkinnedMeshRenderer mesh in m_milkClothHead.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				mesh.material.mainTexture = Resources.Load("Texture/face_milk") as Texture;
			}
			
		}
	}
	
	/***************************
	 * ゲッター
	 ***************************/
	public int[] ClothNumber
	{
		// Returns the live array rather than a copy, so writes by a caller change this manager's
		// state but are not saved.
		get { return m_clothNo; }
	}
	
	public static List<int> PriceList(int pNo)
	{
		// Loads lazily, so the first call from any instance builds the table for all.
		if (!m_priceLoaded) loadPrice();
		return m_priceList[pNo];
	}
	
	public static int PartsMax
	{
		get { return PARTS_MAX; }
	}
	
	public static int[] TypeMax
	{
		get { return TYPE_MAX; }
	}
	
	public static string[] TypeName
	{
		get { return TYPE_NAME; }
	}
	
	public static string[] FileName
	{
		get { return FILE_NAME; }
	}
	
	/// <summary>
	/// Sums TYPE_MAX each time it is read: 14+8+24+5+17+22 = 90.
	/// </summary>
	public static int AllMax
	{
		get
		{
			int total = 0;
			for (int j = 0; j < PARTS_MAX; j++)
			{
				total += TYPE_MAX[j];
			}
			return total;
		}
	}
}
