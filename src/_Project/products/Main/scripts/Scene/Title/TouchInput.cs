/*
 * Static helpers that merge touch and mouse input. When any touch exists the touch API is used;
 * otherwise the left mouse button stands in, and finger 0 supplies the position. Swipe and
 * double-tap detection keep state in static fields between calls, so those checks must run every
 * frame, because a start point is captured only on the frame the touch begins. getDirection maps a
 * move to one of 8 sectors, or -1 for moves shorter than 50 px.
 */
using UnityEngine;

/// <summary>
/// タッチ入力の判定（タッチが無い時はマウスで代用）
/// スワイプ方向は右0から反時計回りに45度ずつ 0：右 1：右上 2：上 3：左上 4：左 5：左下 6：下 7：右下
/// </summary>
public static class TouchInput {
	// 定数
	private const float SWIPE_LENGTH = 50f;			// スワイプと判定する移動量（ピクセル）
	/// <summary>
	/// Measured with Time.time from the release of the first tap to the press of the second.
	/// </summary>
	private const float DOUBLE_TAP_TIME = 0.3f;		// ダブルタップと判定する間隔（離してから次に触るまでの秒）
	/// <summary>
	/// Example: fingers spreading from 200 to 250 px apart give 50 * 0.02 = 1.0.
	/// </summary>
	private const float PINCH_RATE = 0.02f;			// ピンチの移動量（ピクセル）に掛ける率

	// 変数
	private static Vector2 m_swipeStart;			// スワイプ開始位置
	private static Vector2 m_subSwipeStart;			// サブスワイプ開始位置（判定するたびに更新）
	private static Vector2 m_tapStart;				// タップ開始位置
	private static Vector2 m_lastTapPos;			// 前回タップした位置
	/// <summary>
	/// -1 disables the pending tap: the interval becomes Time.time + 1, which can never be 0.3 or
	/// less.
	/// </summary>
	private static float m_lastTapTime = -1f;		// 前回タップした時間
	/// <summary>
	/// Keeps the second tap's release from being stored as a new first tap, so a third quick tap
	/// does not count again.
	/// </summary>
	private static bool m_doubleTapFlg;				// ダブルタップの2回目を触っている

	#region タッチ

	/// <summary>
	/// このフレームにタッチし始めたか
	/// </summary>
	public static bool checkTouch() {
		if (Input.touchCount > 0) {
			// True when any finger began this frame, not just finger 0.
			return checkMultiTouch() != -1;
		}
		return Input.GetMouseButtonDown(0);
	}

	/// <summary>
	/// タッチし続けているか（タッチし始めたフレームを含む）
	/// </summary>
	public static bool checkTouchContinue() {
		if (Input.touchCount > 0) {
			// Only finger 0 is checked, and any phase other than Ended counts as still touching.
			return Input.GetTouch(0).phase != TouchPhase.Ended;
		}
		return Input.GetMouseButton(0);
	}

	/// <summary>
	/// このフレームに指を離したか
	/// </summary>
	public static bool checkTouchEnded() {
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch(i).phase == TouchPhase.Ended) {
					return true;
				}
			}
			return false;
		}
		return Input.GetMouseButtonUp(0);
	}

	/// <summary>
	/// タッチし始めた位置（スクリーン座標、タッチし始めたフレーム以外は原点）
	/// </summary>
	public static Vector2 checkTouchPosition() {
		// The position comes from finger 0 even when a later finger is the one that began.
		if (!checkTouch()) {
			return Vector2.zero;
		}
		return checkTouchingPosition();
	}

	/// <summary>
	/// タッチし続けている位置（スクリーン座標）
	/// </summary>
	public static Vector2 checkTouchingPosition() {
		if (Input.touchCount > 0) {
			return Input.GetTouch(0).position;
		}
		return Input.mousePosition;
	}

	/// <summary>
	/// タッチしている指の数
	/// </summary>
	public static int checkTouchNum() {
		if (Input.touchCount > 0) {
			return Input.touchCount;
		}
		return Input.GetMouseButton(0) ? 1 : 0;
	}

	/// <summary>
	/// このフレームにタッチし始めた指の番号（無ければ-1）
	/// </summary>
	public static int checkMultiTouch() {
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch(i).phase == TouchPhase.Began) {
					return i;
				}
			}
			return -1;
		}
		return Input.GetMouseButtonDown(0) ? 0 : -1;
	}

	/// <summary>
	/// 指の番号のタッチ位置（スクリーン座標）
	/// </summary>
	public static Vector2 checkMultiTouchPosition(int touchNo) {
		if (Input.touchCount > 0) {
			// In touch mode touchNo must be below Input.touchCount. In mouse mode it is ignored.
			return Input.GetTouch(touchNo).position;
		}
		return Input.mousePosition;
	}

	/// <summary>
	/// ダブルタップしたか（動かさずに離したタップのすぐ後に、同じ辺りをタッチした時）
	/// </summary>
	public static bool checkDoubleTap() {
		// Read before the branches so that a release is judged at the lift-off position.
		Vector2 pos = checkTouchingPosition();
		if (checkTouchEnded()) {
			// 動かさずに離したらタップとして覚えておく（ダブルタップの2回目は除く）
			if (!m_doubleTapFlg && getDirection(pos - m_tapStart) == -1) {
				m_lastTapTime = Time.time;
				m_lastTapPos = pos;
			} else {
				m_lastTapTime = -1f;
			}
			m_doubleTapFlg = false;
			return false;
		}
		if (!checkTouch()) {
			return false;
		}
		m_tapStart = pos;
		// Example: a release at 1.00 s and a press at 1.20 s within 50 px of it gives an interval
		// of 0.2, so this is a double tap.
		float interval = Time.time - m_lastTapTime;
		if (interval > 0f && interval <= DOUBLE_TAP_TIME && getDirection(pos - m_lastTapPos) == -1) {
			m_lastTapTime = -1f;
			m_doubleTapFlg = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// ピンチイン・アウト（2本の指の間隔がこのフレームに広がった分、縮んだらマイナス）
	/// </summary>
	public static float checkPinchInOut() {
		if (Input.touchCount < 2) {
			return 0f;
		}
		Touch touch0 = Input.GetTouch(0);
		Touch touch1 = Input.GetTouch(1);
		if (touch0.phase != TouchPhase.Moved && touch1.phase != TouchPhase.Moved) {
			return 0f;
		}
		float nowDist = Vector2.Distance(touch0.position, touch1.position);
		// The previous positions are rebuilt by subtracting each finger's deltaPosition.
		float prevDist = Vector2.Distance(touch0.position - touch0.deltaPosition, touch1.position - touch1.deltaPosition);
		return (nowDist - prevDist) * PINCH_RATE;
	}

	#endregion

	#region スワイプ

	/// <summary>
	/// スワイプ方向（指を離した時に判定、スワイプでなければ-1）
	/// </summary>
	public static int checkSwipeDirection() {
		if (checkTouch()) {
			// Captured only on the frame the touch begins; if this method is skipped that frame,
			// the old start is used.
			m_swipeStart = checkTouchPosition();
		}
		if (!checkTouchEnded()) {
			return -1;
		}
		return getDirection(checkTouchingPosition() - m_swipeStart);
	}

	/// <summary>
	/// 動かしている途中のスワイプ方向（一定量動くたびに判定、無ければ-1）
	/// </summary>
	public static int checkSwipeSubDirection() {
		if (checkTouch()) {
			m_subSwipeStart = checkTouchPosition();
			return -1;
		}
		// With the mouse, GetMouseButton is false on the release frame but checkTouchEnded is
		// true, so that frame is still judged.
		if (!checkTouchContinue() && !checkTouchEnded()) {
			return -1;
		}
		Vector2 nowPos = checkTouchingPosition();
		int dir = getDirection(nowPos - m_subSwipeStart);
		if (dir != -1) {
			// The start moves only when a direction is found, so small moves add up and every
			// further 50 px reports again.
			m_subSwipeStart = nowPos;
		}
		return dir;
	}

	// 移動量から方向を求める（スワイプと言えるほど動いていなければ-1）
	private static int getDirection(Vector2 move) {
		// Compares squared lengths to avoid a square root.
		if (move.x * move.x + move.y * move.y < SWIPE_LENGTH * SWIPE_LENGTH) {
			return -1;
		}
		float angle = Mathf.Atan2(move.y, move.x) * Mathf.Rad2Deg;
		if (angle < 0f) {
			angle += 360f;
		}
		// Example: (100, 100) is 45°, which gives 1 (up-right). (100, -10) is about 354°, which
		// rounds to 8, and % 8 makes it 0 (right).
		return Mathf.RoundToInt(angle / 45f) % 8;
	}

	#endregion
}
