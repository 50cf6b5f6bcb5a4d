/*
 * Builds the scrolling grid of dress-up icons: one row for each cloth part, each body colour part
 * and the hair part. Each row holds only the items that SaveData marks as unlocked. Every frame
 * the rows are repositioned from CustomScroll's scroll offset. Start gathers names, current
 * numbers, item counts and file prefixes from ClothManager and BodyManager into parallel lists
 * indexed by row, in the order cloth, colour, hair. For each row, m_numList maps an icon column to
 * its real item number, and m_iconXPos keeps the row's saved horizontal offset. CustomScroll
 * drives it through setScrollX, getScrollX, getScrollMax and setClothType, and setClothType
 * forwards a choice to the right manager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 着せ替え画面のアイコン制御
/// </summary>
public class CustomIcon : SpriteObject {
	// 定数
	private const float ICON_SIZE = 114.0f;		// アイコンのサイズ
	/// <summary>
	/// 114 + 22 = 136, the same slot size as CustomScroll's ICON_SPACE. Both must agree for
	/// snapping to land on icons.
	/// </summary>
	private const float ICON_SPACE = ICON_SIZE+22.0f;	// アイコンの配置間隔

	// 変数
	private int ICON_MAX;	// アイコンの数
    private GameObject[] m_iconParents;     // アイコンの親
    private GameObject[] m_panelObjects;    // パネルオブジェクト
    private GameObject[] m_arrowObjects;    // 矢印オブジェクト
    private GameObject[] m_ubArrowObjects;  // 下の矢印オブジェクト
    private List<GameObject>[] m_iconList;  // アイコンリスト
    private CustomScroll m_customScroll;    // スクロール位置
    private Vector3[] m_iconXPos;           // アイコンのX座標
    private int[] m_clothTypes;				// アイコンの種類
	private List<int>[] m_numList;			// 番号の種類
	private ClothManager m_clothManager;	// 服制御
	private BodyManager m_bodyManager;		// 身体制御

	// Use this for initialization
	void Start () {
		// This is the total row count; every per-row array below is sized by it and indexed by
		// row.
		ICON_MAX = ClothManager.PartsMax+BodyManager.ColorPartsMax+BodyManager.HairPartsMax;

		// アイコン関連の初期化
		m_iconParents = new GameObject[ICON_MAX];
		m_iconList = new List<GameObject>[ICON_MAX];
		m_panelObjects = new GameObject[ICON_MAX];
		m_iconXPos = new Vector3[ICON_MAX];
		m_clothTypes = new int[ICON_MAX];
		m_numList = new List<int>[ICON_MAX];

		// 画像
		GameObject panelParent = new GameObject("panel_parent");
		panelParent.transform.parent = gameObject.transform;
		panelParent.transform.localPosition = Vector3.zero;
		panelParent.transform.localScale = Vector3.one;

		// 各制御の参照
		m_clothManager = GameObject.FindGameObjectWithTag("Girl_M").GetComponent<ClothManager>();
		m_bodyManager = GameObject.FindGameObjectWithTag("Girl_M").GetComponent<BodyManager>();

		// 各アイコンの初期化
		// 名前の参照
		List<string> tmpNameList = new List<string>();
		// The four lists are parallel, so index i in each one describes row i. Hair contributes a
		// single entry to each list.
		tmpNameList.AddRange(ClothManager.TypeName);
		tmpNameList.AddRange(BodyManager.ColorTypeName);
		tmpNameList.Add(BodyManager.HairTypeName);
		// 現在の番号の参照
		List<int> tmpClothNoList = new List<int>();
		tmpClothNoList.AddRange(m_clothManager.ClothNumber);
		tmpClothNoList.AddRange(m_bodyManager.ColorNumber);
		tmpClothNoList.Add(m_bodyManager.HairNo);
		// 番号の種類の参照
		List<int> tmpNumTypeList = new List<int>();
		tmpNumTypeList.AddRange(ClothManager.TypeMax);
		tmpNumTypeList.AddRange(BodyManager.ColorTypeMax);
		tmpNumTypeList.Add(BodyManager.HairTypeMax);
		// ファイル名の参照
		List<string> tmpFileNameList = new List<string>();
		tmpFileNameList.AddRange(ClothManager.FileName);
		tmpFileNameList.AddRange(BodyManager.ColorFileName);
		tmpFileNameList.Add(BodyManager.HairFileName);
		
		for (int i = 0; i < ICON_MAX; ++i) {	// アイコン
			// アイコン親の初期化
			m_iconParents[i] = new GameObject(tmpNameList[i]+"_Icon");
			m_iconParents[i].transform.parent = panelParent.transform;
			// Rows stack downward one slot apart; for example, row 3 starts at y = -408.
			m_iconParents[i].transform.localPosition = new Vector3(0.0f, -ICON_SPACE*i, 0.0f);
			m_iconParents[i].transform.localScale = Vector3.one;
			// アイコン種類の参照
			m_clothTypes[i] = tmpClothNoList[i];
            // アイコン表示の初期化
			m_iconList[i] = new List<GameObject>();
			m_numList[i] = new List<int>();
			// 選択済アイコン番号の取得
			// 初期値を取得
			bool isCloth = (i != 2 && i < ClothManager.PartsMax);	// 服番号
			if (isCloth) {
				m_numList[i].Add(0);	// 無し
			}
            // The save-data category index skips RoomManager.TypeNo: rows at or after it use i+1
            // and earlier rows use i.
            int tmpRoomNo = (i>=RoomManager.TypeNo) ? i+1 : i;
			for (int j = 0; j < tmpNumTypeList[i]; ++j) {
				int tmpNum = isCloth ? j+1 : j;
				// Only items whose saved flag is non-zero become icons.
				if (SaveData.loadPartsFlg(tmpRoomNo, tmpNum) != 0) {
					// 選択フラグ
					if (m_clothTypes[i] == tmpNum) {
						// The offset for the equipped item is its column times -136, using the
						// list count before the add. This puts that icon at x = 0 under the
						// selection frame; column 2 gives -272.
						m_iconXPos[i] = new Vector3(-m_numList[i].Count*ICON_SPACE, 0.0f, 0.0f);
					}
					m_numList[i].Add(tmpNum);	// 解放済
				}
			}
			// アイコンの初期化
			for (int j = 0; j < m_numList[i].Count; ++j) {
				// 初期化
				GameObject tmpObj = new GameObject();
				string tmpStr = "noequip";
				int tmpType = m_numList[i][j];	// 番号
				// Column 0 of a cloth row uses the "noequip" sprite, and other cloth columns use
				// the prefix plus the two-digit item number (item 3 gives "03"). Body rows add 1
				// because their numbers start at 0.
				if (j != 0 && isCloth) {
					tmpStr = tmpFileNameList[i]+tmpType.ToString("00");	// 服
				} else if (!isCloth) {
					tmpStr = tmpFileNameList[i]+(tmpType+1).ToString("00");	// 肌色,髪（timの番号は1~）
				}
				// 画像指定
				createObjectSprite(tmpObj, "icon_"+(j+1).ToString("00"), tmpStr, 0);
				tmpObj.transform.parent = m_iconParents[i].transform;	// 親
				tmpObj.transform.localPosition = new Vector3(ICON_SPACE*j, 0.0f, 0.0f);	// ローカル座標
				tmpObj.transform.localScale = new Vector3(ICON_SIZE, ICON_SIZE, 1.0f);  // サイズ
                m_iconList[i].Add(tmpObj);	// リストに追加
			}

            // パネルの初期化
			m_panelObjects[i] = new GameObject();
            createObjectSprite(m_panelObjects[i], tmpNameList[i]+"_panel",
				"sh_category_"+(tmpRoomNo+1).ToString("00"));
			m_panelObjects[i].transform.parent = panelParent.transform;	// 親
			// The category panel sits one slot left of the row's first icon. It is parented to
			// panelParent, so it does not follow the row's horizontal offset.
			m_panelObjects[i].transform.localPosition = new Vector3(-ICON_SPACE, 0.0f, 0.0f);	// ローカル座標
            m_panelObjects[i].transform.localScale = new Vector3(ICON_SIZE, ICON_SIZE, 1.0f);  // サイズ
		}

		// 選択枠の作成
		GameObject selectFrame = new GameObject();
		// The frame stays at the origin and marks the slot whose icon is selected.
		createObjectSprite(selectFrame, "select_frame", "icon_dress");
		selectFrame.transform.parent = gameObject.transform;	// 親
		selectFrame.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);		// ローカル座標
		selectFrame.transform.localScale = new Vector3(ICON_SIZE, ICON_SIZE, 1.0f); // サイズ

		// スクロール位置の移動用
		m_customScroll = gameObject.GetComponent<CustomScroll>();
	}

    void Update() {
        Vector3 masterPosition = m_customScroll.MasterPosition;			// 移動量
        Vector3 masterYPosition = new Vector3(0.0f, masterPosition.y, 0.0f);
        int partsType = m_customScroll.PartsType;						// 現在のリスト種類
        for (int i = 0; i < ICON_MAX; ++i) {
			m_iconParents[i].transform.localPosition = masterYPosition+new Vector3(0.0f, -ICON_SPACE*i, 0.0f);
            // Only the row CustomScroll has settled on follows the live horizontal drag; other
            // rows show just their saved offset.
            Vector3 tmpMasterPos = new Vector3((i==partsType)?masterPosition.x:0.0f, 0.0f , 0.0f);
            int j = 0;
            foreach (GameObject obj in m_iconList[i]) {
                obj.transform.localPosition = tmpMasterPos+m_iconXPos[i]+new Vector3(ICON_SPACE*j, 0.0f, 0.0f);
                ++j;
            }
			// スクロールリセット
			Vector3 tmpIconPos = m_iconParents[i].transform.localPosition;
			// When a row drifts ICON_MAX/2 slots or more from the centre, it jumps by the full
			// stack height, which makes the vertical list an endless loop.
			if (tmpIconPos.y <= -ICON_SPACE*(ICON_MAX/2)) {
				m_iconParents[i].transform.localPosition += new Vector3(0.0f, ICON_SPACE*ICON_MAX, 0.0f);
			} else if (tmpIconPos.y >= ICON_SPACE*(ICON_MAX/2)) {
				m_iconParents[i].transform.localPosition -= new Vector3(0.0f, ICON_SPACE*ICON_MAX, 0.0f);
			}

			// フェイクアイコン表示
			float tmpUpperLimit = Mathf.Abs(m_iconParents[i].transform.localPosition.y);
            float alphaValue = tmpUpperLimit/ICON_SPACE;
            if (tmpUpperLimit < ICON_SPACE) {
                m_panelObjects[i].SetActive(true);
                m_panelObjects[i].GetComponent<UISprite>().alpha = 1.0f-alphaValue;
            } else {
                m_panelObjects[i].SetActive(false);
            }
        }
    }

    // 矢印のアクティブ
	public bool checkArrowActive(int idx) {
        int pType = m_customScroll.PartsType;
        if (idx > 2 || pType < 0) {
			return false;
        }

        float scrollValue = m_customScroll.MasterPosition.x+m_iconXPos[pType].x;
        float[] nScrollValue = {0.0f, -getScrollMax(pType)};

        if (scrollValue == nScrollValue[idx]) {
			return false;
		}
        return true;
    }

    // アイコンのスクロール位置
    public void setScrollX(float masterX, int partsType) {
        if (partsType < 0 || partsType > ICON_MAX) {
            return;
        }
        // The drag amount, truncated to an integer, is folded into the row's stored offset.
        // CustomScroll calls this just before it zeroes its own x.
        m_iconXPos[partsType].x += (int)masterX;
    }

    public float getScrollX(int partsType) {
        return m_iconXPos[partsType].x;
    }

    // アイコンのスクロール位置
    public float getScrollMax(int partsType) {
		// The maximum scroll is one slot per icon after the first; a row of 4 icons gives 408.
		return ICON_SPACE*(m_iconList[partsType].Count-1);
	}

	// 着せ替え処理
	public void setClothType(int partsType, int clothType) {
		// 着せ替え
		if(m_clothTypes[partsType] != m_numList[partsType][clothType]) {
			m_clothTypes[partsType] = m_numList[partsType][clothType];
			int beginColorNo = ClothManager.PartsMax;
			int beginHairNo = beginColorNo + BodyManager.ColorPartsMax;
			// Rows below PartsMax are cloth parts. The next ColorPartsMax rows are colour parts,
			// indexed from 0 by subtracting PartsMax. The rest is hair.
			if(partsType < beginColorNo) {
				m_clothManager.changeCloth(partsType, m_clothTypes[partsType]);
			} else if(partsType < beginHairNo) {
				m_bodyManager.changeBodyColorTexture(partsType - beginColorNo, m_clothTypes[partsType]);
			} else {
				m_bodyManager.changeHair(m_clothTypes[partsType], true);
			}
			Singleton<SoundPlayer>.instance.playSE("Cloth");
		}
	}

	// 着せ替えアイコン番号
	public int getClothType(int partsType) {
		// This returns the item number, not the column.
		return m_clothTypes[partsType];
	}
}
