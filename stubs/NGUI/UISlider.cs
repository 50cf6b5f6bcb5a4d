// Stand-in for NGUI's UISlider (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[SerializeField] float mValue = 1f;

	bool mPressed = false;

	// 0..1; a new value is sent to eventReceiver's functionName
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (val == mValue) return;
			mValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) {
				eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// NGUI's event camera is not here, so the slider takes the touch itself: a finger that comes down on its box
	// collider drags it (the bar runs along the box's width, 0 at its left end), and its object is told OnPress(true)
	// and OnPress(false) as NGUI tells the pressed object.
	void Update()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		Camera cam = null;
		for (Transform t = transform; t != null && cam == null; t = t.parent) cam = t.GetComponent<Camera>();
		if (box == null || cam == null) return;

		if (Input.GetMouseButtonDown(0)) {
			RaycastHit hit;
			mPressed = box.enabled && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider == box;
			if (!mPressed) return;
			gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		} else if (!mPressed) {
			return;
		} else if (Input.GetMouseButtonUp(0)) {
			mPressed = false;
			gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			return;
		}
		Vector3 local = transform.InverseTransformPoint(cam.ScreenToWorldPoint(Input.mousePosition));
		sliderValue = (local.x - (box.center.x - box.size.x * 0.5f)) / box.size.x;
	}
}
