/*
 * Creates a box sprite under this object at a configurable local position and scale, then fades it
 * from transparent to opaque over half a second. BoxPosition and BoxSize only affect boxes made by
 * later appBox calls.
 */
using UnityEngine;

/// <summary>
/// インターフェイスのイージングによるポップアニメーションクラス
/// </summary>
public class OBoxObject : SpriteObject
{
	// ポジション / スケール
	private Vector3 m_boxPos = new Vector3(60f, -180f, 0f);
	private Vector3 m_boxSize = new Vector3(348f, 226f, 1f);

	/// <summary>
	/// 表示時のアニメーションです
	/// </summary>
	public void appBox()
	{
		// ゲームオブジェクトを作ります
		GameObject boxObject = new GameObject();

		// 背景を生成する
		UISprite boxSprite = createObjectSprite(boxObject, "Box", "st06_box");
		
		// 親オブジェクトを登録する
		boxObject.transform.parent = gameObject.transform;

		// 指定の位置にセットする
		boxObject.transform.localPosition = m_boxPos;
		boxObject.transform.localScale = m_boxSize;
		// The sprite starts fully transparent so that TweenAlpha has something to fade in from.
		boxSprite.alpha = 0.0f;

		TweenAlpha.Begin(boxObject, 0.50f, 1.0f);
	}

	public Vector3 BoxPosition { set { m_boxPos = value; } }
	public Vector3 BoxSize { set { m_boxSize = value; } }
}
