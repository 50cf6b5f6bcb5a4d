// Stand-in for NGUI's UIDragPanelContents (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

// Marks an object whose drags scroll the panel above it; nothing drags here.
public class UIDragPanelContents : MonoBehaviour
{
}
