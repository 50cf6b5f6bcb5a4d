// Stand-in for NGUI's UIButtonMessage (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

// On its trigger (a click unless set otherwise), sends functionName to target (this object when none is set), with this object as the argument.
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (!isPressed && trigger == Trigger.OnRelease) Send();
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
