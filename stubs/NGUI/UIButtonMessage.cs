// Stand-in for NGUI's UIButtonMessage (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

// On a click, sends functionName to target (this object when none is set), with this object as the argument.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
