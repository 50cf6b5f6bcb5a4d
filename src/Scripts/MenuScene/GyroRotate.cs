/*
 * Keeps a base local position for the camera and can move both the base and the camera to a new
 * point.
 */
using UnityEngine;

// ジャイロで傾くカメラ
// 基準位置を持ち、傾きの無い時は基準位置に置く
public class GyroRotate : MonoBehaviour {
	// 基準位置
	Vector3 m_originalPos;

	public Vector3 OriginalPos {
		get { return m_originalPos; }
		set { m_originalPos = value; }
	}

	void Awake() {
		// Taken in Awake, so the base is where the object was placed in the scene.
		m_originalPos = transform.localPosition;
	}

	// 基準位置をキャラクター寄りの位置に変えて、カメラを移す
	// rate：寄せた量（0～1、大きいほど傾きを抑える）
	public void originalPosCharacter(Vector3 pos, float rate) {
		m_originalPos = pos;
		transform.localPosition = m_originalPos;
	}
}
