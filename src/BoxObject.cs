/*
 * Adds one box sprite under this object using the stored position and size. Setting BoxPosition or
 * BoxSize only affects boxes created by later appBox calls; a box that already exists is not moved
 * or resized.
 */
using UnityEngine;

public class BoxObject : SpriteObject {

	private const string BOX_STR = "st01_box";

	// 瓶を置く箱の位置と大きさ
	private Vector3 m_boxPosition = new Vector3(-60.0f, -200.0f, 0.0f);
	private Vector3 m_boxSize = new Vector3(496.0f, 320.0f, 1.0f);

	public void appBox(){
		GameObject boxObject = new GameObject();
		createObjectSprite(boxObject, "Box", BOX_STR);
		boxObject.transform.parent = this.gameObject.transform;
		boxObject.transform.localPosition = m_boxPosition;
		boxObject.transform.localScale = m_boxSize;
	}

	public Vector3 BoxPosition {
		set { m_boxPosition = value; }
	}

	public Vector3 BoxSize {
		set { m_boxSize = value; }
	}
}
