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
		GameObject ResultObject = new GameObject();

		// 背景を生成する
		UISprite resultSprite = createObjectSprite(ResultObject, "Box", "st06_box");
		
		// 親オブジェクトを登録する
		ResultObject.transform.parent = gameObject.transform;

		// 指定の位置にセットする
		ResultObject.transform.localPosition = m_boxPos;
		ResultObject.transform.localScale = m_boxSize;
		resultSprite.alpha = 0.0f;

		TweenAlpha.Begin(ResultObject, 0.50f, 1.0f);
	}

	public Vector3 BoxPosition { set { m_boxPos = value; } }
	public Vector3 BoxSize { set { m_boxSize = value; } }
}
