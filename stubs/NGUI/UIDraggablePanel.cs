// Stand-in for NGUI's UIDraggablePanel (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

// A scrollable panel. Nothing is drawn, so the content has no size: the panel stays where the scene put it until the game moves it.
public class UIDraggablePanel : MonoBehaviour
{
	public bool disableDragIfFits = false;

	bool mAwoken = false;
	Vector3 mStartPosition;
	Vector4 mStartClip;

	void Awake()
	{
		mAwoken = true;
		mStartPosition = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) mStartClip = panel.clipRange;
	}

	// scrolls back to the start: the panel's position and clipping as they were at first
	public void ResetPosition()
	{
		if (!mAwoken) return;
		transform.localPosition = mStartPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipRange = mStartClip;
	}
}
