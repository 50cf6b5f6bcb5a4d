/*
 * Removes the life bar object this component is attached to.
 */
using UnityEngine;

// Ý½°qIuWFNgO
public class LifeBarChild : MonoBehaviour 
{
	// Ý½°jü
	private void destroyLifeBar()
	{
 		// Destroys the whole GameObject, not just this component, at frame end.
 		GameObject.Destroy(this.gameObject);
	}
}
