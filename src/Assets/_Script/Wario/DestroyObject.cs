/*
 * Destroys the GameObject this component sits on when destroySelf is invoked.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
	private void destroySelf()
	{
		Destroy(this.gameObject);
	}
}
