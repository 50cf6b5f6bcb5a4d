// Stand-in for NGUI's UIButton (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// A button is enabled when it has a collider and the collider is enabled (a tap cannot reach it otherwise).
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}
