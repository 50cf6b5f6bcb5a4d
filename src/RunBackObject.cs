/*
 * Scrolls far-background sprites. setParent gives the parent and CornerX gives the left bound, and
 * both must be set before use. appBackObject spawns one of five types at x and tracks it in
 * m_backList. Each updateBackObject call shifts every tracked sprite left and destroys those that
 * pass the bound.
 */
using UnityEngine;
using System.Collections.Generic;

//	遠くの背景を流すクラス（木、建物、観客など5種類）
public class RunBackObject : SpriteObject {

	#region 定数
	/// <summary>
	/// BACK_SIZE and BACK_Y are indexed by the same type, so type must be 0 to 4.
	/// </summary>
	private Vector3[] BACK_SIZE = {
		new Vector3(64.0f, 128.0f, 1.0f),		// 木
		new Vector3(96.0f, 96.0f, 1.0f),		// 茂み
		new Vector3(192.0f, 160.0f, 1.0f),		// 建物（幅広）
		new Vector3(192.0f, 96.0f, 1.0f),		// 観客席（幅広）
		new Vector3(48.0f, 160.0f, 1.0f)		// 街灯
	};
	private float[] BACK_Y = {
		64.0f,
		48.0f,
		80.0f,
		48.0f,
		80.0f
	};
	#endregion

	private GameObject m_parentObject;									// 背景を置く親
	private List<GameObject> m_backList = new List<GameObject>();		// 流れている背景
	private float m_cornerX;											// 画面外（左端）の位置

	public void setParent(GameObject parent) {
		m_parentObject = parent;
	}

	public void appBackObject(float x, int type) {
		GameObject backObject = new GameObject();
		// The sprite suffix is type plus one, e.g. type 4 gives "st01_back_05".
		createObjectSprite(backObject, "Back", "st01_back_0" + (type + 1));
		backObject.transform.parent = m_parentObject.transform;
		backObject.transform.localPosition = new Vector3(x, BACK_Y[type], 0.0f);
		backObject.transform.localScale = BACK_SIZE[type];

		m_backList.Add(backObject);
	}

	//	スクロール、左端を過ぎたら削除
	public void updateBackObject(float speed) {
		// RemoveAll moves and tests each sprite in one pass, and returning true drops it from the
		// list, so a destroyed object is never touched again.
		m_backList.RemoveAll((GameObject backObject) => {
			Vector3 pos = backObject.transform.localPosition;
			pos.x -= speed;
			backObject.transform.localPosition = pos;

			// speed is applied per call, not scaled by time. Example: with cornerX 600, a sprite
			// at -598 moved by 4 reaches -602 and is destroyed.
			if (pos.x <= -m_cornerX) {
				Destroy(backObject);
				return true;
			}
			return false;
		});
	}

	public float CornerX {
		set { m_cornerX = value; }
	}
}
