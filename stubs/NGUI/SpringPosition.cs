// Stand-in for NGUI's SpringPosition (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

// Moves the object toward target, quickly at first and slower as it nears, then stops there and reports.
public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;
	public bool ignoreTimeScale = false;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mThreshold = 0f;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector3 pos = worldSpace ? transform.position : transform.localPosition;
		if (mThreshold == 0f) mThreshold = (target - pos).magnitude * 0.001f;

		// exponential approach: the distance shrinks by e^(-strength) each second
		pos = Vector3.Lerp(pos, target, 1f - (float)System.Math.Exp(-strength * delta));
		bool arrived = mThreshold >= (target - pos).magnitude;
		if (arrived) pos = target;

		if (worldSpace) transform.position = pos;
		else transform.localPosition = pos;

		if (arrived) {
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) {
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// adds or reuses the spring on the object and sends it toward pos
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		if (!sp.enabled) {
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
		return sp;
	}
}
