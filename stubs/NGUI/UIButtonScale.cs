// Stand-in for NGUI's UIButtonScale (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

// Scales for hover and press; nothing hovers or presses here (taps arrive as clicks), so it only holds its settings.
public class UIButtonScale : MonoBehaviour
{
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
}
