/*
 * Places two trees at x -440 and 440 under this component's own object. The right tree reuses the
 * same sprite with a negative x scale to mirror it.
 */
using UnityEngine;

//--------------
// 滝の両脇の木
//--------------

public class WoodObject : SpriteObject {
	
	//--------------
	// 定数
	//--------------
	
	private const float WOOD_X = 440.0f;		// 木のX値（左右対称）
	private const float WOOD_Y = 0.0f;
	
	private Vector3 WOOD_SIZE = new Vector3(256.0f, 640.0f, 1.0f);	// 木の大きさ
	
	//----------------------
	// 左の木を作成する
	//----------------------
	public void appLeftWood() {
		appWood("LeftWood", -WOOD_X, WOOD_SIZE);
	}
	
	//----------------------
	// 右の木を作成する（左右反転）
	//----------------------
	public void appRightWood() {
		// An x scale of -256 flips the sprite horizontally.
		appWood("RightWood", WOOD_X, new Vector3(-WOOD_SIZE.x, WOOD_SIZE.y, WOOD_SIZE.z));
	}
	
	//----------------------
	// 木を作成する
	//----------------------
	private void appWood(string objName, float posX, Vector3 scale) {
		GameObject obj = new GameObject();
		createObjectSprite(obj, objName, "st02_wood", 3);
		// The parent is this object, not one passed in by the caller.
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = new Vector3(posX, WOOD_Y, 0.0f);
		obj.transform.localScale = scale;
	}
}
