/*
 * Slides this window between where it was placed and the centre using one NGUI position tween. The
 * window is deactivated once a close finishes.
 */
using UnityEngine;

// オプションウィンドウ（表示・非表示はトゥイーンで出し入れ）
public class OptionWindow : MonoBehaviour {

	private TweenPosition m_twPos;

	private void Awake() {
		// 置かれた位置から中央へ出てくる
		m_twPos = TweenPosition.Begin(gameObject, 0.5f, Vector3.zero);
		m_twPos.from = gameObject.transform.localPosition;
		// Disabling the tween right after Begin keeps it from playing until openWindow or
		// closeWindow is called. ignoreTimeScale lets it animate while the game is paused.
		m_twPos.enabled = false;
		m_twPos.animationCurve.MoveKey(0, new Keyframe(0.0f, 0.0f, 2.0f, 2.0f));
		m_twPos.animationCurve.MoveKey(1, new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
		m_twPos.ignoreTimeScale = true;
	}

	// ウィンドウを開く
	public void openWindow() {
		// Clearing the callback stops a close that was set earlier from firing endWindow and
		// hiding the window after it opens.
		m_twPos.callWhenFinished = null;
		m_twPos.Play(true);
	}

	// ウィンドウを閉じる（閉じ終わったら非表示）
	public void closeWindow() {
		m_twPos.eventReceiver = gameObject;
		m_twPos.callWhenFinished = "endWindow";
		m_twPos.Play(false);
	}

	private void endWindow() {
		gameObject.SetActive(false);
	}
}
