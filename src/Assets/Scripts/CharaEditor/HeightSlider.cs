/*
 * Scales a character's body, head and a counter-scaled bone from a height setting where 0.5 is
 * neutral, and copies the body changes to a second generated character. Start caches the rest
 * scales, the head position and the object's Y, and loads the saved setting. Update restores those
 * values every frame and LateUpdate then adds the offsets, so changes never accumulate between
 * frames.
 */
using UnityEngine;

public class HeightSlider : MonoBehaviour {
	const float SLIDER_MIN		= 0.094f;
	const float SLIDER_MAX		= 0.111f;

	const float PY_SLIDER		= 0.65f;
	const float PZ_SLIDER		= 0.1f;

	const float GIRL_Y			= 0.75f;

	[SerializeField]
	Transform		m_Bone;
	[SerializeField]
	Transform		m_HBone;
	[SerializeField]
	Transform		m_BHBone;
	/*モーション更新用生成キャラ用*/
	[SerializeField]
	Transform		m_CBone;
	[SerializeField]
	Transform		m_CHBone;

	Vector3			m_default;
	Vector3			m_hDefault;
	Vector3			m_hPosDefault;
	Vector3			m_bhDefault;
	float			m_defaultY;

	[SerializeField]
	HeerSlider		m_heerSlider;

	float			m_param = 0.5f;

	// Use this for initialization
	void Start () {
		m_default		= m_Bone.localScale;
		m_hPosDefault	= m_HBone.localPosition;
		m_hDefault		= m_HBone.localScale;
		m_bhDefault		= m_BHBone.localScale;
		m_defaultY		= transform.localPosition.y;

		m_param = SaveData.loadBodySlider( (int)PARTS.HEIGHT );
	}
	
	// Update is called once per frame
	void Update () {
		m_Bone.localScale = m_default;
		m_HBone.localPosition = m_hPosDefault;
		m_HBone.localScale = m_hDefault;
		m_BHBone.localScale = m_bhDefault;

		/*モーション更新用生成キャラ用*/
		m_CBone.localScale = m_default;
		m_CHBone.localScale = m_bhDefault;

		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3 ( pos.x, m_defaultY, pos.z );
	}

	void LateUpdate () {

		// Settings 0 to 0.5 shrink the body, with paramK falling from 1 to 0. For example, 0.25
		// gives paramK 0.5: that takes 0.0555 off the body scale, drops the head 0.325 and moves
		// it 0.05 back, and lowers the object 0.375 before heel height is added.
		if( m_param <= 0.5f && m_param >= 0.0f ){
			//小さくする
			float paramK = (-m_param * 2.0f + 1.0f);

			float scaleDiff = SLIDER_MAX * paramK;
			float	headYDiff = PY_SLIDER * paramK;
			float	headZDiff = PZ_SLIDER * paramK;

			m_Bone.localScale	-= new Vector3( scaleDiff, scaleDiff, scaleDiff );
			m_HBone.localPosition -= new Vector3( 0.0f, headYDiff, headZDiff );
			m_BHBone.localScale += new Vector3( scaleDiff, scaleDiff, scaleDiff );

			/*モーション更新用生成キャラ用*/
			m_CBone.localScale	-= new Vector3( scaleDiff, scaleDiff, scaleDiff );
			m_CHBone.localScale += new Vector3( scaleDiff, scaleDiff, scaleDiff );
			transform.localPosition += new Vector3( 0.0f, -paramK * GIRL_Y + m_heerSlider.HeerHeight, 0.0f);
		}
		else
		{
			// All other values land here, including any below 0. For example, 0.75 gives paramK
			// 0.5, which adds 0.047 scale and raises both the head and the object by 0.325 and
			// 0.375.
			float paramK = (m_param - 0.5f) * 2.0f;

			float	scaleDiff = SLIDER_MIN * paramK;
			float	headYDiff = PY_SLIDER * paramK;
			float	headZDiff = PZ_SLIDER * paramK;

			m_Bone.localScale	+= new Vector3( scaleDiff, scaleDiff, scaleDiff );
			m_HBone.localPosition += new Vector3( 0.0f, headYDiff, headZDiff );
			m_BHBone.localScale -= new Vector3( scaleDiff, scaleDiff, scaleDiff );

			/*モーション更新用生成キャラ用*/
			m_CBone.localScale	+= new Vector3( scaleDiff, scaleDiff, scaleDiff );
			m_CHBone.localScale -= new Vector3( scaleDiff, scaleDiff, scaleDiff );
			transform.localPosition += new Vector3( 0.0f, paramK * GIRL_Y + m_heerSlider.HeerHeight, 0.0f);
		}
	}

	public void OnHeightSliderChange(float input) {
		m_param = input;
	}

	public float SliderParam {
		get {
			return m_param;
		}
	}

	/// <summary>
	/// Baseline Y that Update restores each frame before LateUpdate adds the height and heel
	/// offsets.
	/// </summary>
	public float DefaultY {
		get {
			return m_defaultY;
		}

		set {
			m_defaultY = value;
		}
	}
}
