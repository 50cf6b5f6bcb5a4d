/*
 * Builds the rhythm lane under one parent. Its bar and judge line fade in over 0.3 s, and a
 * trigger collider is added for touch detection. The bar spans x from 0 to 520, and the line sits
 * at 460, so the markers travel right along the bar to meet it.
 */
using UnityEngine;

//	リズムが流れるバーと判定ライン
//	バーの周りにタッチ判定用のコライダーを置く
public class RhythmBar : SpriteObject {

	#region 定数
	private const float FADE_TIME = 0.3f;

	private Vector3 BAR_POS = new Vector3(260.0f, -180.0f, 0.0f);
	private Vector3 BAR_SIZE = new Vector3(520.0f, 48.0f, 1.0f);
	private Vector3 LINE_POS = new Vector3(460.0f, -180.0f, 0.0f);	// RhythmManagerの判定ラインと同じ
	private Vector3 LINE_SIZE = new Vector3(100.0f, 100.0f, 1.0f);
	/// <summary>
	/// The touch box is centred on the bar, so it covers x from -60 to 580 and y from -300 to -60.
	/// That is wider and taller than the bar, leaving room for imprecise taps.
	/// </summary>
	private Vector2 TOUCH_SIZE = new Vector2(640.0f, 240.0f);
	#endregion

	private GameObject m_barParent;

	public void appRhythmBar() {
		m_barParent = new GameObject("RhythmBar");
		m_barParent.transform.parent = gameObject.transform;
		m_barParent.transform.localPosition = Vector3.zero;
		m_barParent.transform.localScale = Vector3.one;

		//	バー
		GameObject barObject = new GameObject();
		UISprite barSprite = createObjectSprite(barObject, "Bar", "st01_rhythm_bar");
		barSprite.alpha = 0.0f;
		barObject.transform.parent = m_barParent.transform;
		barObject.transform.localPosition = BAR_POS;
		barObject.transform.localScale = BAR_SIZE;
		// The sprite starts at alpha 0, and the tween brings it to 1 over FADE_TIME.
		TweenAlpha.Begin(barObject, FADE_TIME, 1.0f);

		//	判定ライン
		GameObject lineObject = new GameObject();
		UISprite lineSprite = createObjectSprite(lineObject, "JudgeLine", "st01_rhythm_line");
		lineSprite.alpha = 0.0f;
		lineObject.transform.parent = m_barParent.transform;
		lineObject.transform.localPosition = LINE_POS;
		lineObject.transform.localScale = LINE_SIZE;
		TweenAlpha.Begin(lineObject, FADE_TIME, 1.0f);

		//	タッチ判定用
		GameObject touchObject = new GameObject("RhythmTouch");
		touchObject.transform.parent = m_barParent.transform;
		touchObject.transform.localPosition = BAR_POS;
		touchObject.transform.localScale = Vector3.one;

		BoxCollider2D touchCollider = touchObject.AddComponent<BoxCollider2D>();
		touchCollider.size = TOUCH_SIZE;
		// As a trigger, the collider only registers touches and never pushes other physics bodies.
		touchCollider.isTrigger = true;
	}
}
