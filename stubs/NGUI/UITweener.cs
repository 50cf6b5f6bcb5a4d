// Stand-in for NGUI's UITweener (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

// Base of the tweens: moves a factor from 0 to 1 (or back) over duration, after delay, and hands the eased value to OnUpdate.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted = false;
	float mTime = 0f;           // the tween's own clock (scaled or unscaled seconds)
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f; // signed: negative plays backwards
	float mFactor = 0f;

	// change of the factor per second, with the sign of the direction
	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration) {
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mTime += delta;
		if (!mStarted) {
			mStarted = true;
			mStartTime = mTime + delay;
		}
		if (mTime < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop) {
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) {
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			// stop, unless the receiver has started this tween again
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) enabled = false;
		} else {
			Sample(mFactor, false);
		}
	}

	// applies the value for this factor through the easing method and the curve
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method) {
		case Method.EaseIn:    val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
		case Method.EaseOut:   val = Mathf.Sin(0.5f * Mathf.PI * val); break;
		case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
		case Method.BounceIn:  val = Bounce(val); break;
		case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	// rises from 0 to 1 and bounces three times before resting at 1
	static float Bounce(float x)
	{
		const float k = 7.5625f;
		const float d = 2.75f;
		if (x < 1f / d) return k * x * x;
		if (x < 2f / d) { x -= 1.5f / d; return k * x * x + 0.75f; }
		if (x < 2.5f / d) { x -= 2.25f / d; return k * x * x + 0.9375f; }
		x -= 2.625f / d;
		return k * x * x + 0.984375f;
	}

	// plays forward (to `to`) or backwards (to `from`) from where the tween is now
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	// back to the start of the current direction; the delay counts again
	public void Reset()
	{
		mStarted = false;
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// adds or reuses the tween on the object and starts it afresh
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.mAmountPerDelta);
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}
