/*
 * Creates and drives the guide sprites for the build stage. appBuildIcon puts everything under one
 * new parent object: a pulsing touch cursor, a wide trigger frame, a left and right button that
 * each carry an arrow, and three blinking down markers. changeButtonColor later greys out one
 * side, or restores both sides, through the button and arrow arrays. Only appBuildIcon fills those
 * arrays, so it must run before changeButtonColor.
 */
using UnityEngine;

public class BuildCursorObject : SpriteObject {

	// 定数定義 //

	private const int BUTTON_NUM = 2;
	/// <summary>
	/// Number of blinking down markers laid out along the top row.
	/// </summary>
	private const int MOVE_NUM = 3;

	/// <summary>
	/// Each button sits this far left or right of centre, so the two buttons are 840 units apart.
	/// </summary>
	private const float BUTTON_DIFF = 420f;
	
	private Vector3 CURSOR_SIZE = new Vector3(160f, 160f, 1f);
	private Vector3 BUTTON_SIZE = new Vector3(128f, 128f, 1f);
	private Vector3 ARROW_SIZE = new Vector3(120f, 120f, 1f);
	private Vector3 DOWN_SIZE	= new Vector3(62f, 26f,	1f);

	/// <summary>
	/// Horizontal gap between neighbouring down markers.
	/// </summary>
	private float DOWN_DIFF = 280f;

	// 変数宣言 //

	private bool m_swipeDir;
	private bool m_touchFlg = true;

	private int m_charaPos;

	private GameObject m_touchCursor;
	private GameObject[] m_moveButton;
	private GameObject[] m_moveArrow;

	// 関数定義 //

	/// <summary>
	/// アプリ起動時アイコン作成
	/// </summary>
	public void appBuildIcon() {

		// カーソルスプライト表示用の親オブジェクト
		GameObject parent = new GameObject("CursorParent");
		// Zero position and unit scale let every local value below be read directly in this
		// object's space.
		parent.transform.parent = this.gameObject.transform;
		parent.transform.localPosition	= Vector3.zero;
		parent.transform.localScale		= Vector3.one;

		// タッチカーソル作成
		this.m_touchCursor = new GameObject();
		this.createObjectSprite(this.m_touchCursor, "TouchCursor", "ch01_cursor");
		this.m_touchCursor.transform.parent = parent.transform;
		// Puts the cursor one cursor-size right of and below the parent's origin.
		this.m_touchCursor.transform.localPosition	= new Vector3(CURSOR_SIZE.x, -CURSOR_SIZE.y, 0f);
		this.m_touchCursor.transform.localScale		= this.CURSOR_SIZE;
		// The tween starts from the current 160 scale and heads to about 106.7 (160 / 1.5).
		// PingPong makes it pulse back and forth every 0.2 s.
		TweenScale twp1	= TweenScale.Begin(this.m_touchCursor, 0.2f, this.CURSOR_SIZE / 1.5f);
		twp1.style = UITweener.Style.PingPong;

		// 判定用のフレーム作成
		GameObject frame = new GameObject("JudgFrame");
		frame.transform.parent = parent.transform;
		frame.transform.localPosition	= new Vector3(0f, -40f, 0f);
		// Nothing sets the collider's size, so this 1136 by 240 scale alone decides the trigger
		// area.
		frame.transform.localScale		= new Vector3(1136f, 240f, 0f);
		BoxCollider2D fcol = frame.AddComponent<BoxCollider2D>();
		fcol.isTrigger = true;

		// 左右ボタン配置
		this.m_moveButton	= new GameObject[BUTTON_NUM];
		this.m_moveArrow	= new GameObject[BUTTON_NUM];
		for (int i = 0; i < BUTTON_NUM; i++) {
			this.m_moveButton[i] = new GameObject();
			this.createObjectSprite(this.m_moveButton[i], "MoveButton" + i, "ch01_dodge");
			this.m_moveButton[i].transform.parent = parent.transform;
			// x = -420 + 840 * i, so i = 0 puts the button at -420 and i = 1 puts it at +420.
			this.m_moveButton[i].transform.localPosition	= new Vector3(-BUTTON_DIFF + BUTTON_DIFF * i * 2, -90f, 0f);
			this.m_moveButton[i].transform.localScale		= this.BUTTON_SIZE;
			
			BoxCollider2D col = this.m_moveButton[i].AddComponent<BoxCollider2D>();
			// A 2 by 2 local size times the 128 scale gives a 256 by 256 touch area in parent
			// units.
			col.size = new Vector2(2f, 2f);
			col.isTrigger = true;

			this.m_moveArrow[i] = new GameObject();
			UISprite arrow = this.createObjectSprite(this.m_moveArrow[i], "Arrow" + i, "ch01_arrow");
			arrow.alpha = 0.5f;
			this.m_moveArrow[i].transform.parent = parent.transform;
			this.m_moveArrow[i].transform.localPosition	= new Vector3(-BUTTON_DIFF + BUTTON_DIFF * i * 2, -90f, 0f);
			this.m_moveArrow[i].transform.localScale	= this.ARROW_SIZE;
			// i = 0 turns the arrow 180 degrees and i = 1 leaves it unrotated, so one sprite
			// points both ways.
			this.m_moveArrow[i].transform.localRotation	= Quaternion.Euler(0f, 0f, 180 - 180 * i);
			// Alpha swings between the 0.5 set above and 1 every 0.2 s.
			TweenAlpha twp2	= TweenAlpha.Begin(this.m_moveArrow[i], 0.2f, 1f);
			twp2.style = UITweener.Style.PingPong;
		}

		// 下向き方向表示
		for (int i = 0; i < MOVE_NUM; i++) {
			GameObject cursor = new GameObject();
			this.createObjectSprite(cursor, "DownCursor" + i, "ch01_down");
			cursor.transform.parent = parent.transform;
			// (i - 1) * 280 places the markers at -280, 0 and +280.
			cursor.transform.localPosition	= new Vector3((i - 1) * this.DOWN_DIFF, 180f, 0f);
			cursor.transform.localScale		= this.DOWN_SIZE;
			// A 0.1 s ping-pong to zero alpha makes each marker blink.
			TweenAlpha twp2	= TweenAlpha.Begin(cursor, 0.1f, 0f);
			twp2.style = UITweener.Style.PingPong;
		}
	}

	/// <summary>
	/// ボタンの色変更
	/// </summary>
	public void changeButtonColor(int movePos) {

		// 左から文字盤押した時
		if (movePos == -1) {
			// For -1, the left button is greyed and its arrow is hidden. The arrow's tween is
			// disabled, so it cannot bring the alpha back until a 0 call. Values other than -1, 0
			// and 1 change nothing.
			this.m_moveButton[0].GetComponent<UISprite>().color = Color.gray;
			this.m_moveArrow[0].GetComponent<UISprite>().alpha = 0f;
			TweenAlpha taw = this.m_moveArrow[0].GetComponent<TweenAlpha>();
			taw.enabled = false;
		}
		// 通常時
		else if (movePos == 0) {
			// For 0, both sides are restored. Alpha is not set directly; re-enabling, resetting
			// and replaying each arrow tween lets the tween drive the alpha again.
			this.m_moveButton[0].GetComponent<UISprite>().color = Color.white;
			TweenAlpha taw = this.m_moveArrow[0].GetComponent<TweenAlpha>();
			taw.enabled = true;
			taw.Reset();
			taw.Play(true);
			
			this.m_moveButton[1].GetComponent<UISprite>().color = Color.white;
			TweenAlpha taw2 = this.m_moveArrow[1].GetComponent<TweenAlpha>();
			taw2.enabled = true;
			taw2.Reset();
			taw2.Play(true);
		}
		// 右から文字盤押した時
		else if (movePos == 1) {
			// Mirror of the -1 case for the right button and arrow.
			this.m_moveButton[1].GetComponent<UISprite>().color = Color.gray;
			this.m_moveArrow[1].GetComponent<UISprite>().alpha = 0f;
			TweenAlpha taw = this.m_moveArrow[1].GetComponent<TweenAlpha>();
			taw.enabled = false;
		}

	}
}
