/*
 * Builds and updates a row of digit sprites for one number, with index 0 as the ones digit placed
 * rightmost. appSpriteCombo creates the first row. changePlaceNum adds or removes one highest
 * sprite, and changeComboSprite swaps only the sprites whose digit changed and repositions the
 * row. m_numList runs parallel to m_numSpriteList and records the digit each sprite shows.
 * resetColorAnimation replays the flash on glowing rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboSprite : SpriteObject
{
	// 定数
	private const float NUMBER_W		= 80;				// 数字の横
	private const float NUMBER_H		= 126;				// 数字の縦
	
	// 変数
	public int m_pointNum;								// 数字
	public int m_placeNum;								// 桁数
	/// <summary>
	/// The depth is advanced once for each created digit sprite.
	/// </summary>
	public int m_startDepth;							// 指定のデプス値
	/// <summary>
	/// When set, the highest slot holds a plus or minus sprite instead of a digit.
	/// </summary>
	public bool m_markFlg;
	public bool m_lightFlg;
	
	/// <summary>
	/// Index i holds the 10^i digit, so the last entry is the highest place.
	/// </summary>
	private List<GameObject> m_numSpriteList;			// スプライトリスト
	private List<int> m_numList;
	
	//=================================================
	// コンボ数用スプライト作成
	//=================================================
	public void appSpriteCombo()
	{
		// If the number has more digits than m_placeNum, this returns before creating either list.
		int nPoint = Mathf.Abs(m_pointNum);
		if(nPoint.ToString().Length > m_placeNum)
		{
			return;
		}
		
		// スプライト作成
		m_numSpriteList = new List<GameObject>();
		
		// 作った数字を知る
		m_numList = new List<int>();
		
		// 符号ありなら+1
		if(m_markFlg)
		{
			// The extra slot is padded with 0, and addNumberSprite turns it into the sign sprite.
			m_placeNum++;
		}
		
		// Example: 0 padded to 2 places gives "00", and i = 0 reads the last character, the ones
		// digit.
		string strNo = nPoint.ToString().PadLeft(m_placeNum, '0');
		for(int i=0;i<m_placeNum;i++)
		{
			// 一桁ずつの数字
			int digit = (int)char.GetNumericValue(strNo[strNo.Length - i - 1]);
		
			// 数字調整
			addNumberSprite(i, digit);
		}
	}
	
	//=================================================
	// チェンジコンボ用スプライト作成
	//=================================================
	public void changeComboSprite(int point)
	{
		bool changeMark = false;
		// The sign sprite is redrawn only when the sign flips between calls.
		if((m_pointNum >= 0 && point < 0) || (m_pointNum < 0 && point >= 0))	// 符号が変わるか確認
		{
			changeMark = true;
		}
		
		m_pointNum = point;
		
		// If the number is longer than m_placeNum, only the lowest m_placeNum digits are read.
		// Example: 123 with 2 places shows 23, which is why ComboCount calls changePlaceNum first.
		string strNo = Mathf.Abs(m_pointNum).ToString().PadLeft(m_placeNum, '0');
		// The x position is m_placeNum*20 − 80*i. With 2 places that gives 40 and −40; with 3
		// places it gives 60, −20 and −100.
		for(int i=0;i<m_placeNum;i++)
		{
			// 一桁ずつの数字
			int digit = (int)char.GetNumericValue(strNo[strNo.Length - i - 1]);
			string digitName = digit.ToString();
			bool markPlace = false;
			
			// 符号つきなら
			if(m_markFlg && changeMark && i == m_placeNum - 1)
			{
				digitName = m_pointNum >= 0 ? "plus" : "minus";
				markPlace = true;
			}
			
			// 数字チェック
			GameObject numSprite = m_numSpriteList[i];
			// The sprite is swapped only when the stored digit differs or the slot is the sign
			// slot.
			if(m_numList[i] != digit || markPlace)
			{	
				string lightStr = "br_" + digitName + (m_lightFlg ? "l" : "c");  
			
				changeObjectSprite(numSprite, "number_" + digitName, lightStr );
				m_numList[i] = digit;
			}
			
			// スプライトの位置調整
			numSprite.transform.localPosition = new Vector3(m_placeNum * 20   - NUMBER_W * i , 0, 0);
		}
	}
	
	//=================================================
	// 数字の桁数が変わるとき用
	//=================================================
	public void changePlaceNum(int nPlace)
	{
		// Growing adds a single 0 sprite at the new highest index, and shrinking removes the last
		// sprite. Only one place changes per call, whatever the difference in nPlace.
		if(nPlace > m_placeNum)
		{
			m_placeNum = nPlace;
			addNumberSprite(m_placeNum - 1, 0);
		}
		else if(nPlace < m_placeNum)
		{
			m_placeNum = nPlace;
			deleteNumberSprite();
		}
	}
	
	//=================================================
	// 数字追加
	//=================================================
	public void addNumberSprite(int idx, int digit)
	{
		// 指定のスプライト検索
		string digitName = digit.ToString();
		// The highest slot of a signed row gets the sign sprite.
		if(m_markFlg && idx == m_placeNum - 1)
		{
			digitName = m_pointNum >= 0 ? "plus" : "minus";
		}
			
		// Glowing digits are 120 by 189; plain digits are 80 by 126.
		float nw = NUMBER_W * (m_lightFlg ? 1.5f : 1.0f);
		float nh = NUMBER_H * (m_lightFlg ? 1.5f : 1.0f);
		
		// スプライト作成
		GameObject numSprite = new GameObject();
		string lightStr = "br_" + digitName + (m_lightFlg ? "l" : "c");  
		UISprite sprite = createObjectSprite(numSprite, "number_" + digitName, lightStr, m_startDepth);
		
		// 親オブジェクトの設定
		numSprite.transform.parent	= this.gameObject.transform;

		// スプライトの位置調整
		numSprite.transform.localPosition = new Vector3(m_placeNum * 20  - NUMBER_W * idx , 0, 0);
		
		// サイズの設定
		numSprite.transform.localScale	= new Vector3(nw, nh, 1);
				
		// 綺麗なパターンだったら白くして点滅
		if(m_lightFlg)
		{
			sprite.color = new Color(1.0f, 1.0f, 1.0f);
			// Glowing digits start white and tween to black over 0.5 s; resetColorAnimation
			// replays this tween.
			TweenColor.Begin(numSprite, 0.5f, new Color(0, 0, 0));
		}
		
		// デプス値加算
		m_startDepth++;
		
		// 追加
		m_numSpriteList.Add(numSprite);
		// 桁数区別用
		m_numList.Add(digit);

	}
	
	//=================================================
	// 数字削除
	//=================================================
	public void deleteNumberSprite()
	{
		// 数字リストの削除を先に行う
		int nCnt = m_numList.Count;
		// The highest place is removed from both lists and its sprite is destroyed. An empty list
		// is left unchanged.
		if(nCnt != 0)
		{
			m_numList.RemoveAt(nCnt - 1);
			Destroy(m_numSpriteList[nCnt - 1]);
			m_numSpriteList.RemoveAt(nCnt - 1);
		}
	}
	
	
	//=================================================
	// オブジェクトを削除
	//=================================================
	private void deleteChangeSprite()
	{
		// Destroys the whole row object, not just one digit.
		Destroy(this.gameObject);
	}
	
	//=================================================
	// 光っとくやつ
	//=================================================
	public void resetColorAnimation()
	{
		// Each sprite needs a TweenColor, which addNumberSprite adds only when m_lightFlg is set;
		// ComboCount calls this only on its glowing row.
		foreach(GameObject numObj in m_numSpriteList)
		{
			TweenColor tween = numObj.GetComponent<TweenColor>();
			
			tween.enabled = true;
			tween.Reset();
			tween.Play(true);
		}
	}
	
	#region プロパティ
	//=================================================
	// プロパティ
	//=================================================
	
	// 数字の横
	public float NumberWidth{
		get{ return NUMBER_W; }
	}
	
	#endregion プロパティ
}
