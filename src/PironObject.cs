/*
 * Spawns pairs of cones, one above the track at y = 130 and one below at y = -200, under a holder
 * at the given x. Holders then scroll left by speed on each call and are destroyed after passing
 * -CornerX. setParent must be called before appPiron.
 */
using UnityEngine;
using System.Collections.Generic;

//	コースを流れるピロン（コースの上下に1本ずつ）
public class PironObject : SpriteObject {

	#region 定数
	private Vector3 PIRON_SIZE = new Vector3(48.0f, 64.0f, 1.0f);
	private Vector3[] PIRON_POS = {
		new Vector3(0.0f, 130.0f, 0.0f),
		new Vector3(0.0f, -200.0f, 0.0f)
	};
	#endregion

	private GameObject m_parentObject;									// ピロンを置く親
	private List<GameObject> m_pironList = new List<GameObject>();		// 流れているピロン
	private float m_cornerX;											// 画面外（左端）の位置

	public void setParent(GameObject parent) {
		m_parentObject = parent;
	}

	/// <summary>
	/// Each holder carries both cones, so scrolling or destroying it moves or removes the pair
	/// together.
	/// </summary>
	public void appPiron(float x) {
		GameObject pironObject = new GameObject("Piron");
		pironObject.transform.parent = m_parentObject.transform;
		pironObject.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
		pironObject.transform.localScale = Vector3.one;

		for (int i = 0; i < PIRON_POS.Length; i++) {
			GameObject coneObject = new GameObject();
			createObjectSprite(coneObject, "Cone", "st01_piron");
			coneObject.transform.parent = pironObject.transform;
			coneObject.transform.localPosition = PIRON_POS[i];
			coneObject.transform.localScale = PIRON_SIZE;
		}

		m_pironList.Add(pironObject);
	}

	//	スクロール、左端を過ぎたら削除
	public void updatePiron(float speed) {
		m_pironList.RemoveAll((GameObject pironObject) => {
			Vector3 pos = pironObject.transform.localPosition;
			pos.x -= speed;
			pironObject.transform.localPosition = pos;

			// Because CornerX starts at 0, it must be set before scrolling, or holders are removed
			// as soon as they reach x = 0.
			if (pos.x <= -m_cornerX) {
				Destroy(pironObject);
				return true;
			}
			return false;
		});
	}

	public float CornerX {
		set { m_cornerX = value; }
	}
}
