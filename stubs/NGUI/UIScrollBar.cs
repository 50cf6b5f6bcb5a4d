// Stand-in for NGUI's UIScrollBar (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mSize = 1f;
	[SerializeField] float mScroll = 0f;

	// 0..1, the visible part of the content (1: all of it fits)
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }

	// 0..1, where the view is
	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
}
