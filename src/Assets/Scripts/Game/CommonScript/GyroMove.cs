/*
 * Records the object's local position in Awake and puts the object back there every frame.
 */
using UnityEngine;

/**
 * ジャイロで動く背景オブジェクト
 * 有効になってから、傾きの無い時は元の位置に戻す
 */
public class GyroMove : MonoBehaviour
{
	// 元の位置
	private Vector3 m_originalPos;

	private void Awake()
	{
		m_originalPos = transform.localPosition;
	}

	private void Update()
	{
		transform.localPosition = m_originalPos;
	}
}
