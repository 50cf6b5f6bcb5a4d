// Stand-in for NGUI's UIPanel (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

/// <summary>
/// This class only holds the clip range; unlike NGUI's panel, it neither draws nor clips any
/// widgets.
/// </summary>
public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	// clipping rectangle: x, y center, z, w size
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}
