/*
 * Spawns line sprites on a shared parent and scrolls them left by speed on each call. setParent
 * must be called before appLaceLine, and CornerX must be set first, because a line whose x is at
 * or below -CornerX is destroyed and removed from the list in the same pass.
 */
using UnityEngine;
using System.Collections.Generic;

//	コースを流れるゴールライン（1000ごとの線）
public class LaceLineObject : SpriteObject {

	#region 定数
	private Vector3 LINE_SIZE = new Vector3(32.0f, 360.0f, 1.0f);
	private const float LINE_Y = -40.0f;
	#endregion

	private GameObject m_parentObject;									// ラインを置く親
	private List<GameObject> m_lineList = new List<GameObject>();		// 流れているライン
	private float m_cornerX;											// 画面外（左端）の位置

	public void setParent(GameObject parent) {
		m_parentObject = parent;
	}

	public void appLaceLine(float x) {
		GameObject lineObject = new GameObject();
		createObjectSprite(lineObject, "LaceLine", "st01_lace_line");
		lineObject.transform.parent = m_parentObject.transform;
		lineObject.transform.localPosition = new Vector3(x, LINE_Y, 0.0f);
		lineObject.transform.localScale = LINE_SIZE;

		m_lineList.Add(lineObject);
	}

	//	スクロール、左端を過ぎたら削除
	public void updateLaceLine(float speed) {
		m_lineList.RemoveAll((GameObject lineObject) => {
			Vector3 pos = lineObject.transform.localPosition;
			pos.x -= speed;
			lineObject.transform.localPosition = pos;

			// With CornerX still 0, lines would be removed as soon as they reach x = 0.
			if (pos.x <= -m_cornerX) {
				Destroy(lineObject);
				return true;
			}
			return false;
		});
	}

	public float CornerX {
		set { m_cornerX = value; }
	}
}
