// Stand-in for NGUI's UISpriteAnimation (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

// Flips the sprite on its object through namePrefix + "00", "01", ... at framesPerSecond.
// The atlas is blank, so the frames are not looked up there: an animation has framesPerSecond frames (a placeholder length of 1 s).
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	int mIndex = 0;
	float mDelta = 0f;
	bool mActive = true;

	void Update()
	{
		if (!mActive || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		if (rate < mDelta) {
			mDelta -= rate;
			if (++mIndex >= framesPerSecond) {
				mIndex = 0;
				mActive = loop;
			}
			if (mActive) SetFrame();
		}
	}

	// back to the first frame, playing
	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		SetFrame();
	}

	void SetFrame()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null) sprite.spriteName = namePrefix + mIndex.ToString("00");
	}
}
