/*
 * Squashes or stretches two serialized head bones by a slider: values from 0 to 0.5 shrink scale y
 * and z by up to 0.05, and values above 0.5 shrink x by up to 0.05. Update resets both bones to
 * the scale stored in Start so that LateUpdate's additions do not build up.
 */
using UnityEngine;

public class HeadSlider : MonoBehaviour
{

    const float SLIDER_MIN = -50f / 1000;

    [SerializeField]
    private Transform m_Bone;

    [SerializeField]
    private Transform m_hBone;

    private Vector3 m_default;
    private Vector3 m_hDefault;

    float m_param = 0.5f;

    // Use this for initialization
    void Start()
    {
        m_hDefault = m_hBone.localScale;
        m_default = m_Bone.localScale;
        m_param = SaveData.loadBodySlider((int)PARTS.HEAD);

    }

    // Update is called once per frame
    void Update()
    {
        m_hBone.localScale = m_hDefault;
        m_Bone.localScale = m_default;
    }

    void LateUpdate()
    {
        if (m_param <= 0.5f && m_param >= 0)
        {
            // Example: m_param = 0.25 gives rate 0.5 and diff -0.025.
            float rate = -m_param * 2 + 1;
            float diff = SLIDER_MIN * rate;
            m_hBone.localScale += new Vector3(0, diff, diff);
            m_Bone.localScale += new Vector3(0, diff, diff);
        }
        else
        {
            // Negative m_param also lands here; it gives a negative rate and a positive diff, so x
            // grows.
            float rate = (m_param - 0.5f) * 2;
            float diff = SLIDER_MIN * rate;
            m_hBone.localScale += new Vector3(diff, 0, 0);
            m_Bone.localScale += new Vector3(diff, 0, 0);
        }
    }

    public void OnHeadSliderChange(float input)
    {
        m_param = input;
    }

    public float SliderParam { get { return m_param; } }

}
