/*
 * Shows an integer as a row of digit sprites under this object. appSpritePoint must run first. It
 * builds one child sprite per place, plus one for the sign when m_markFlg is set, then fills them
 * through changePointSprite, which can later be called again to redraw a new value.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------
// 数字をスプライトで表示するクラス
//-----------------------------------------------------
public class PointSprite : SpriteObject
{
	// 定数
	private const float NUMBER_W		= 26;				// 数字の横
	private const float NUMBER_H		= 41;				// 数字の縦

	// 変数
	public int m_pointNum;								// 数字
	public int m_placeNum;								// 桁数
	public int m_startDepth;							// 指定のデプス値
	public bool m_markFlg;								// 符号をつけるか

	private List<GameObject> m_numSpriteList;			// スプライトリスト

	#region 数字の作成

	//=================================================
	// 数字用スプライト作成
	//=================================================
	public void appSpritePoint()
	{
		// スプライト作成
		m_numSpriteList = new List<GameObject>();

		// 符号ありなら+1
		if(m_markFlg)
		{
			// The sign takes its own slot, so from here on m_placeNum counts the digits plus the
			// sign.
			m_placeNum++;
		}

		for(int i=0;i<m_placeNum;i++)
		{
			GameObject numSprite = new GameObject();
			createObjectSprite(numSprite, "num_0", "br_0", m_startDepth + i);

			// 親オブジェクトの設定
			numSprite.transform.parent	= this.gameObject.transform;

			// 右の桁から左へ並べる
			numSprite.transform.localPosition = new Vector3(-NUMBER_W * i, 0, 0);

			// サイズの設定
			numSprite.transform.localScale	= new Vector3(NUMBER_W, NUMBER_H, 1);

			m_numSpriteList.Add(numSprite);
		}

		// 数字を入れる
		changePointSprite(m_pointNum);
	}

	//=================================================
	// 数字の変更
	//=================================================
	public void changePointSprite(int point)
	{
		m_pointNum = point;

		// Only the lowest digits are shown when the value is longer than m_placeNum. Example:
		// m_placeNum 4 with sign and -25 gives "0025", so slots 0 to 3 show 5, 2, 0 and minus.
		string strNo = Mathf.Abs(m_pointNum).ToString().PadLeft(m_placeNum, '0');
		for(int i=0;i<m_placeNum;i++)
		{
			// 一桁ずつの数字
			string digitName = strNo[strNo.Length - i - 1].ToString();

			// 符号つきなら一番左は符号
			if(m_markFlg && i == m_placeNum - 1)
			{
				digitName = m_pointNum >= 0 ? "plus" : "minus";
			}

			changeObjectSprite(m_numSpriteList[i], "num_" + digitName, "br_" + digitName);
		}
	}

	#endregion 数字の作成
}
