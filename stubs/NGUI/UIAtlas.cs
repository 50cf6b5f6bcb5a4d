// Stand-in for NGUI's UIAtlas (Tasharen NGUI 2.x API), written from the game's calls. Blank: nothing is drawn.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
