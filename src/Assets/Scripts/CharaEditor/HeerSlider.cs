/*
 * While enabled, this bends two pairs of bones 20 degrees about X every frame and reports a height
 * of 0.4, otherwise 0. Start records the rest rotations of the left and right bones. Update
 * restores that rest pose, then LateUpdate, which runs after animation, sets rest plus 20 degrees,
 * so the tilt never builds up from frame to frame.
 */
using UnityEngine;

public class HeerSlider : MonoBehaviour {
	//１つ上げた場合
	const float	HEER_HEIGHT		= 0.4f;
	/* 前動作用 */
	[SerializeField]
	Transform		m_LBone;
	[SerializeField]
	Transform		m_RBone;
	/*モーション更新用生成キャラ用*/
	[SerializeField]
	Transform		m_CLBone;
	[SerializeField]
	Transform		m_CRBone;
	/// <summary>
	/// The C bones are driven from these same angles, not from their own rest rotations.
	/// </summary>
	Vector3			m_LDefault;
	Vector3			m_RDefault;

	bool			m_enable;
	public bool HeerEnable
	{
		get
		{
			return m_enable;
		}
		
		set
		{
			m_enable = value;
		}
	}

	public float HeerHeight
	{
		get
		{
			return ( m_enable ? HEER_HEIGHT : 0.0f );
		}
	}

	// Use this for initialization
	void Start () {
		m_LDefault = m_LBone.localRotation.eulerAngles;
		m_RDefault = m_RBone.localRotation.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {

		if( m_enable == true ){
			/*前動作用*/
			m_LBone.localRotation = Quaternion.Euler( m_LDefault );
			m_RBone.localRotation = Quaternion.Euler( m_RDefault );
			m_CLBone.localRotation = Quaternion.Euler( m_LDefault );
			m_CRBone.localRotation = Quaternion.Euler( m_RDefault );
		}
	}
	void LateUpdate(){
		if( m_enable == true ){
			// The tilt is added to the stored rest angles, not to the current rotation.
			m_LBone.localRotation = Quaternion.Euler( m_LDefault + new Vector3( 20.0f, 0.0f, 0.0f )  );
			m_RBone.localRotation = Quaternion.Euler( m_RDefault + new Vector3( 20.0f, 0.0f, 0.0f )  );
			m_CLBone.localRotation = Quaternion.Euler( m_LDefault + new Vector3( 20.0f, 0.0f, 0.0f )  );
			m_CRBone.localRotation = Quaternion.Euler( m_RDefault + new Vector3( 20.0f, 0.0f, 0.0f )  );
		}
	}
}
