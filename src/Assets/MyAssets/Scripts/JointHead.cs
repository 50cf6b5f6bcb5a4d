/*
 * In LateUpdate, after animation has posed the bone, copies the world position and rotation of the
 * object tagged Girl_BHead_Bone onto this object.
 */
using UnityEngine;

public class JointHead : MonoBehaviour {
	private GameObject jointHeadObject;
	
	private void Start () {
		jointHeadObject = GameObject.FindGameObjectWithTag ("Girl_BHead_Bone");
	}
	private void LateUpdate () {
		gameObject.transform.position = jointHeadObject.transform.position;
		gameObject.transform.rotation = jointHeadObject.transform.rotation;
	}
	
}
