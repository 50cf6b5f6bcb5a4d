// Stand-in for NGUI's UIButton (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;

	// A button is enabled when its collider is (a tap cannot reach it otherwise); with no collider the value is held here.
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}
