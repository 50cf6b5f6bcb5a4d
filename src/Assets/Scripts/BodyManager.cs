/*
 * Shows and stores the character's look: skin, hair and eye colour textures and one of six hair
 * models, with the choices written to SaveData so they last between sessions. Awake writes default
 * save entries on first run, then restores the saved hair before the saved colours, so the hair
 * colour lands on the meshes of the hair model now shown. changeHair and changeBodyColorTexture
 * skip work when the value is unchanged, so callers force a reapply by first setting the stored
 * number to -1. Item prices are read once, lazily, from the ItemPrice sheet into static lists
 * shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BodyManager : MonoBehaviour
{
	// 色パーツは3
	private const int COLOR_PARTS_MAX = 3;
	// 髪型は1
	private static readonly int HAIR_PARTS_MAX = 1;
	// 種類数
	private static readonly int[] COLOR_TYPE_MAX = { 6, 13, 12 };
	// 種類数
	private static readonly int HAIR_TYPE_MAX = 6;
	// パーツ名（スクリプト、フラグで使用）
	private static readonly string[] COLOR_TYPE_NAME = { "skin_color", "hair_color", "eye_color" };
	// パーツ名（スクリプト、フラグで使用）
	private static readonly string HAIR_TYPE_NAME = "hair";
	// パーツ名（ファイル名で使用）
	private static readonly string[] COLOR_FILE_NAME = { "dr_skinc_", "dr_hairc_", "dr_eyec_" };
	// パーツ名（ファイル名で使用）
	private static readonly string HAIR_FILE_NAME = "dr_hair_";
	// デフォルトの種類
	private static readonly int[] COLOR_DEFAULT_TYPE = { 1, 0, 0 };
	// デフォルトの種類
	private static readonly int HAIR_DEFAULT_TYPE = 0;
	
	// 価格読み込みフラグ
	private static bool m_priceLoaded = false;
	
	// 価格（色）
	private static List<int>[] m_colorsPriceList;
	// 価格（髪型）
	private static List<int> m_hairPriceList;
	
	[SerializeField]
	private GameObject[] m_hairModel;			// 髪モデル
	[SerializeField]
	private List<SkinnedMeshRenderer> m_bodyMesh;	// 体メッシュレンダラー
	[SerializeField]
	private List<SkinnedMeshRenderer> m_headMesh;	// 頭メッシュレンダラー
	/// <summary>
	/// Filled at runtime from whichever hair model is active, so hair colour only reaches the hair
	/// that is shown.
	/// </summary>
	private List<SkinnedMeshRenderer> m_hairMesh; 	// 髪メッシュレンダラー
	[SerializeField]
	private List<SkinnedMeshRenderer> m_hairHeadMesh;	// 髪メッシュレンダラー
	[SerializeField]
	private List<SkinnedMeshRenderer> m_eyeMesh;	// 目のメッシュレンダラー
	[SerializeField]
	private Texture[] m_bodyTextures;	// 体テクスチャ
	[SerializeField]
	private Texture[] m_headTextures;	// 頭テクスチャ
	[SerializeField]
	private Texture[] m_hairTextures;	// 髪テクスチャ
	[SerializeField]
	private Texture[] m_eyeTextures;	// 目のテクスチャ
	
	private int m_hairNo;	// 髪型
	/// <summary>
	/// Indexed by colour part: 0 skin, 1 hair colour, 2 eye; -1 means nothing applied yet.
	/// </summary>
	private int[] m_colorNo = new int[COLOR_PARTS_MAX];	// 色
	
	/***************************
	 * 初期化処理
	 ***************************/
	private void Awake()
	{
		// Part flags sit in a run after the room type: for TypeNo 5, partsNo is 6, colours use
		// flags 6, 7 and 8, and hair uses 9.
		int partsNo = RoomManager.TypeNo + 1;
		// A zero flag for the skin slot is read as first run, so every default colour and hair
		// entry is written.
		if (SaveData.loadPartsFlg(partsNo, COLOR_DEFAULT_TYPE[0]) == 0)
		{	
			for (int i = 0; i < COLOR_PARTS_MAX; i++)
			{
				SaveData.savePartsFlg(partsNo + i, COLOR_DEFAULT_TYPE[i]);
				SaveData.saveBodyColor(i, COLOR_DEFAULT_TYPE[i]);
			}
			
			SaveData.savePartsFlg(partsNo + COLOR_PARTS_MAX, HAIR_DEFAULT_TYPE);
			SaveData.saveHairType(HAIR_DEFAULT_TYPE);
		}
		
		// -1 matches no hair number, so the changeHair call below cannot return early.
		m_hairNo = -1;
		m_hairMesh = new List<SkinnedMeshRenderer>();
		
		int nowHairType = SaveData.loadHairType();
		foreach(SkinnedMeshRenderer mesh in m_hairModel[nowHairType].GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			m_hairMesh.Add(mesh);
		}
		// Hair colour is not reapplied here; the colour loop below does it for the new hair
		// meshes.
		changeHair(nowHairType, false);
		
		for (int i = 0; i < COLOR_PARTS_MAX; i++)
		{
			// Reset so changeBodyColorTexture does not skip a colour equal to a leftover value.
			m_colorNo[i] = -1;
			changeBodyColorTexture(i, SaveData.loadBodyColor(i));
		}
	}
	
	/***************************
	 * 価格読み込み
	 ***************************/
	private static void loadPrice()
	{
		Entity_ItemPrice sheetObject = Resources.Load("Data/ItemPrice") as Entity_ItemPrice;
		
		m_colorsPriceList = new List<int>[COLOR_PARTS_MAX];
		// Colour and hair rows follow the cloth and room rows: with start P, skin is P..P+5, hair
		// colour P+6..P+18, eye P+19..P+30 and hair styles P+31..P+36.
		int point = ClothManager.AllMax + RoomManager.TypeMax;
		
		for (int j = 0; j < COLOR_PARTS_MAX; j++)
		{
			m_colorsPriceList[j] = new List<int>();
			for (int i = 0; i < COLOR_TYPE_MAX[j]; i++)
			{
				m_colorsPriceList[j].Add(sheetObject.param[point + i].price);
			}
			point += COLOR_TYPE_MAX[j];
		}
		
		m_hairPriceList = new List<int>();
		for (int i = 0; i < HAIR_TYPE_MAX; i++)
		{
			m_hairPriceList.Add(sheetObject.param[point + i].price);
		}
		point += HairTypeMax;
		
		m_priceLoaded = true;
	}
	/***************************
	 * 髪変更
	 * 
	 * 引数
	 * int hairNo	：髪型番号
	 * bool changecColor	：髪色変更フラグ
	 ***************************/
	public void changeHair(int hairNo, bool changecColor)
	{
		// Numbers at or above HAIR_TYPE_MAX are ignored.
		if (hairNo >= HAIR_TYPE_MAX) return;
		if (m_hairNo == hairNo) return;
		
		// Every model is hidden first so only the chosen one stays visible.
		foreach(GameObject hair in m_hairModel)
		{
			hair.SetActive(false);
		}
		m_hairModel[hairNo].SetActive(true);
		m_hairMesh.Clear();
		foreach(SkinnedMeshRenderer mesh in m_hairModel[hairNo].GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			m_hairMesh.Add(mesh);
		}
		
		m_hairNo = hairNo;
		SaveData.saveHairType(m_hairNo);
		
		if (changecColor)
		{
			// 髪色テクスチャ変更
			int colorNo = m_colorNo[1];
			// Clearing the stored number makes the same colour apply again, now on the new hair
			// model's meshes.
			m_colorNo[1] = -1;
			changeBodyColorTexture(1, colorNo);
		}
	}
	
	/***************************
	 * 色変更
	 * 
	 * 引数
	 * int bodyNo	：部位番号
	 * int colorNo	：テクスチャ番号
	 ***************************/
	public void changeBodyColorTexture(int bodyNo, int colorNo)
	{
		if (bodyNo >= COLOR_PARTS_MAX) return;
		if (m_colorNo[bodyNo] == colorNo) return;
		
		switch(bodyNo)
		{
		case 0:
			// 体のテクスチャ変更
			foreach(SkinnedMeshRenderer mesh in m_bodyMesh)
			{
				// Skin changes the body texture and every material slot of the head meshes, each
				// from its own texture array at the same index.
				mesh.material.mainTexture = m_bodyTextures[colorNo];
			}
			foreach(SkinnedMeshRenderer mesh in m_headMesh)
			{
				foreach(Material mat in mesh.materials)
				{
					mat.mainTexture = m_headTextures[colorNo];
				}
			}
			break;
		case 1:
			// 髪色テクスチャ変更
			foreach(SkinnedMeshRenderer mesh in m_hairMesh)
			{
				// Hair colour goes to both the hair model meshes and the separate hair-on-head
				// meshes.
				mesh.material.mainTexture = m_hairTextures[colorNo];
			}
			foreach(SkinnedMeshRenderer mesh in m_hairHeadMesh)
			{
				mesh.material.mainTexture = m_hairTextures[colorNo];
			}
			break;
		case 2:
			// 目の色変更
			foreach(SkinnedMeshRenderer mesh in m_eyeMesh)
			{
				mesh.material.mainTexture = m_eyeTextures[colorNo];
			}
			break;
		}
		
		// Stored and saved only after the textures are set, so a repeat call with the same number
		// becomes a no-op.
		m_colorNo[bodyNo] = colorNo;
		SaveData.saveBodyColor(bodyNo, colorNo);
	}
	
	/***************************
	 * ゲッター
	 ***************************/
	public int[] ColorNumber
	{
		get { return m_colorNo; }
	}
	
	public static List<int> ColorPrice(int no)
	{
		// Prices load on the first call of either price getter.
		if (!m_priceLoaded) loadPrice();
		return m_colorsPriceList[no];
	}
	
	public static int[] ColorTypeMax
	{
		get { return COLOR_TYPE_MAX; }
	}
	
	public static string[] ColorTypeName
	{
		get { return COLOR_TYPE_NAME; }
	}
	
	public static string[] ColorFileName
	{
		get { return COLOR_FILE_NAME; }
	}
	
	/***************************
	 * ゲッター
	 ***************************/
	public int HairNo
	{
		get { return m_hairNo; }
	}
	
	public static List<int> HairPrice
	{
		get
		{
			if (!m_priceLoaded) loadPrice();
			return m_hairPriceList;
		}
	}
	
	public static int HairTypeMax
	{
		get { return HAIR_TYPE_MAX; }
	}
	
	public static string HairTypeName
	{
		get { return HAIR_TYPE_NAME; }
	}
	
	public static string HairFileName
	{
		get { return HAIR_FILE_NAME; }
	}
	
	public static int ColorPartsMax
	{
		get { return COLOR_PARTS_MAX; }
	}
	
	public static int HairPartsMax
	{
		get { return HAIR_PARTS_MAX; }
	}
}
