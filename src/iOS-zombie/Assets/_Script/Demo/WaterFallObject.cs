/*
 * Scrolls a waterfall made of two 640-high tiles stacked at y 0 and 640 under a WaterFall holder.
 * Each updateWaterFall call moves them down at 800 units per second and lifts any tile at or below
 * -640 by 1280, so the pair stays seamless. appWaterFall must run first; until then m_waterObjects
 * is null and the update throws.
 */
using UnityEngine;

//--------------
// 滝（背景を流れ落ちる水）
//--------------

public class WaterFallObject : SpriteObject {
	
	//--------------
	// 定数
	//--------------
	
	private const int WATER_NUM = 2;			// 縦につなげる水の数
	private const float WATER_H = 640.0f;		// 水一枚の高さ
	private const float WATER_SPD = 800.0f;		// 落ちる速さ
	
	private Vector3 WATER_SIZE = new Vector3(640.0f, 640.0f, 1.0f);	// 水一枚の大きさ
	
	//--------------
	// 変数
	//--------------
	
	private GameObject[] m_waterObjects;		// 水
	
	//----------------------
	// 滝を作成する
	//----------------------
	public void appWaterFall(GameObject parent) {
		
		GameObject waterParent = new GameObject("WaterFall");
		waterParent.transform.parent = parent.transform;
		waterParent.transform.localPosition = Vector3.zero;
		waterParent.transform.localScale = Vector3.one;
		
		m_waterObjects = new GameObject[WATER_NUM];
		for(int i=0;i<WATER_NUM;i++) {
			m_waterObjects[i] = new GameObject();
			createObjectSprite(m_waterObjects[i], "Water" + (i + 1), "water", 1);
			m_waterObjects[i].transform.parent = waterParent.transform;
			// Tile i sits at y = 640 * i, so the tiles touch edge to edge.
			m_waterObjects[i].transform.localPosition = new Vector3(0.0f, WATER_H * i, 0.0f);
			m_waterObjects[i].transform.localScale = WATER_SIZE;
		}
	}
	
	//----------------------
	// 滝を流す（下に抜けたら上につなげる）
	//----------------------
	public void updateWaterFall() {
		
		foreach(GameObject obj in m_waterObjects) {
			// Scaled by deltaTime, so at 60 fps each tile moves about 13.3 units per frame.
			obj.transform.localPosition -= new Vector3(0.0f, WATER_SPD * Time.deltaTime, 0.0f);
			// Example: a tile at -650 jumps to 630, which is 640 above the other tile at -10. One
			// wrap per frame is enough while a frame moves less than 640.
			if(obj.transform.localPosition.y <= -WATER_H) {
				obj.transform.localPosition += new Vector3(0.0f, WATER_H * WATER_NUM, 0.0f);
			}
		}
	}
}
