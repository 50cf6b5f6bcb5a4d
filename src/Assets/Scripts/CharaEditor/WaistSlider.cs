/*
 * Widens the waist bone along X from a saved setting while holding its child bone at the world
 * scale it had at start. Update sets the waist scale, and LateUpdate then rescales each child
 * against its current lossy scale.
 */
using UnityEngine;

public class WaistSlider : MonoBehaviour {
	const float SLIDER_MAX		= 0.15f;
	const float SLIDER_MIN		= -0.15f;

	[SerializeField]
	Transform		m_Bone;
	[SerializeField]
	Transform		m_BoneChild;

	/*モーション更新用生成キャラ用*/
	[SerializeField]
	Transform		m_CBone;
	[SerializeField]
	Transform		m_CBoneChild;

	Vector3			m_default;
	Vector3			m_cDefault;

	float			m_param = 0.5f;

	// Use this for initialization
	void Start () {
		m_default	= m_Bone.localScale;
		m_cDefault	= m_BoneChild.lossyScale;

		m_param = SaveData.loadBodySlider( (int)PARTS.WAIST );
	}
	
	// Update is called once per frame
	void Update () {
		// Maps 0..1 onto -0.15..0.15 on X, so 0.5 keeps the rest width.
		float scaleDiff = SLIDER_MIN + ( SLIDER_MAX - SLIDER_MIN ) * m_param;
		m_Bone.localScale = m_default + new Vector3( scaleDiff, 0.0f, 0.0f );
		/*モーション更新用生成キャラ用*/
		m_CBone.localScale = m_default + new Vector3( scaleDiff, 0.0f, 0.0f );

	}
	void LateUpdate () {
		Vector3 old = m_BoneChild.localScale;
		Vector3 oldLossy = m_BoneChild.lossyScale;
		// Local scale divided by the current lossy scale, times the cached lossy scale, cancels
		// the stretch inherited from the parent. For example, if lossy X is 1.2 against a cached
		// 1.0, local X is multiplied by 1/1.2.
		m_BoneChild.localScale = new Vector3( old.x / oldLossy.x * m_cDefault.x , old.y / oldLossy.y * m_cDefault.y, old.z / oldLossy.z * m_cDefault.z );
		/*モーション更新用生成キャラ用*/
		Vector3 oldC = m_CBoneChild.localScale;
		Vector3 oldCLossy = m_CBoneChild.lossyScale;
		m_CBoneChild.localScale = new Vector3( oldC.x / oldCLossy.x * m_cDefault.x , oldC.y / oldCLossy.y * m_cDefault.y, oldC.z / oldCLossy.z * m_cDefault.z );
	}

	public void OnWaistSliderChange(float input) {
		m_param = input;
	}

	public float SliderParam {
		get {
			return m_param;
		}
	}
}
