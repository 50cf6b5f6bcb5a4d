using UnityEngine;

public class TargetRotation : MonoBehaviour {
	public Transform target;
	Vector3 targetPos;
	public float angle = 30;
	// Use this for initialization
	void Start () {
		targetPos = target.position;
		
		// ランダム角で生成
		transform.Rotate(new Vector3(0, 0, Random.Range(0, 360))); 
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 axis = transform.TransformDirection(Vector3.up);  
		transform.RotateAround(targetPos, axis, angle * Time.deltaTime);
		transform.LookAt(target.position);
	}
}
