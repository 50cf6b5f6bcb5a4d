/*
 * Widens or narrows both leg bones, and the matching bones of the generated character, from a
 * saved setting. Update restores the rest scales each frame so that LateUpdate's addition never
 * builds up.
 */
using UnityEngine;

public class LegSlider : MonoBehaviour {
	const float SLIDER_MAX		= 0.1f;
	const float SLIDER_MIN		= -0.1f;

	[SerializeField]
	Transform		m_LBone;
	[SerializeField]
	Transform		m_RBone;
	/*モーション更新用生成キャラ用*/
	[SerializeField]
	Transform		m_CLBone;
	[SerializeField]
	Transform		m_CRBone;

	Vector3			m_LDefault;
	Vector3			m_RDefault;

	float			m_param = 0.5f;

	// Use this for initialization
	void Start () {
		m_LDefault = m_LBone.localScale;
		m_RDefault = m_RBone.localScale;

		m_param = SaveData.loadBodySlider( (int)PARTS.LEG );
	}
	
	// Update is called once per frame
	void Update () {
		m_LBone.localScale = m_LDefault;
		m_RBone.localScale = m_RDefault;
		/*モーション更新用生成キャラ用*/
		m_CLBone.localScale = m_LDefault;
		// The generated character's legs take the rest scales cached from the main legs.
		m_CRBone.localScale = m_RDefault;
	}
	void LateUpdate () {
		// Maps 0..1 linearly onto -0.1..0.1 and adds it to X and Z only: 0.5 adds nothing and 0.75
		// adds 0.05.
		float	scaleDiff = SLIDER_MIN + ( SLIDER_MAX - SLIDER_MIN ) * m_param;
		
		m_LBone.localScale += new Vector3( scaleDiff, 0.0f, scaleDiff );
		m_RBone.localScale += new Vector3( scaleDiff, 0.0f, scaleDiff );
		/*モーション更新用生成キャラ用*/
		m_CLBone.localScale += new Vector3( scaleDiff, 0.0f, scaleDiff );
		m_CRBone.localScale += new Vector3( scaleDiff, 0.0f, scaleDiff );
	}

	void OnLegSliderChange(float input) {
		m_param = input;
	}

	public float SliderParam {
		get {
			return m_param;
		}
	}
}
