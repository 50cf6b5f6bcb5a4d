/*
 * Widens the arm bones on their local Y and Z axes by an offset taken from a slider value. Base
 * scales are captured once, restored in Update, and the offset is added again in LateUpdate every
 * frame.
 */
using UnityEngine;

public class ArmSlider : MonoBehaviour {
	[SerializeField]
	private Transform m_LBone;
	[SerializeField]
	private Transform m_RBone;

	[SerializeField]
	private Transform m_CLBone;
	[SerializeField]
	private Transform m_CRBone;

	/// <summary>
	/// Offset bounds: a param of 0 maps to -0.1, a param of 1 maps to +0.1.
	/// </summary>
	private const float SLIDER_MAX = 0.1f;
	private const float SLIDER_MIN = -0.1f;

	private Vector3 m_LDefault;
	private Vector3 m_RDefault;

	private float m_param = 0.5f;

	private void Start(){
		// The scales at Start become the base that every later frame returns to.
		m_LDefault = m_LBone.localScale;
		m_RDefault = m_RBone.localScale;
		m_param = SaveData.loadBodySlider((int)PARTS.ARM);
	}

	private void Update(){
		// Resetting before LateUpdate adds the offset keeps it from accumulating frame after
		// frame.
		m_LBone.localScale = m_LDefault;
		m_RBone.localScale = m_RDefault;
		m_CLBone.localScale = m_LDefault;
		m_CRBone.localScale = m_RDefault;
	}

	private void LateUpdate(){
		// Linear map of m_param onto [SLIDER_MIN, SLIDER_MAX]; for example 0.5 gives -0.1 +
		// 0.2*0.5 = 0, which leaves the defaults unchanged.
		float scaleDiff = SLIDER_MIN+(SLIDER_MAX-SLIDER_MIN) * m_param;
		m_LBone.localScale += new Vector3(0f, scaleDiff, scaleDiff);
		m_RBone.localScale += new Vector3(0f, scaleDiff, scaleDiff);

		m_CLBone.localScale += new Vector3(0f, scaleDiff, scaleDiff);
		m_CRBone.localScale += new Vector3(0f, scaleDiff, scaleDiff);
	}

	private void OnArmSliderChange(float input){
		// Only stored here; it takes effect at the next LateUpdate.
		m_param = input;
	}

	public float SliderParam {
		get { return m_param; }
	}
}
