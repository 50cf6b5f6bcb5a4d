/*
 * Makes a character's eyes and eye highlights shift toward the main camera while gaze is on. Start
 * finds two eye bones under Face_oya/Eye_oya and four highlight bones directly under Face_oya, and
 * records their rest positions and rotations. Each frame, Update resets these bones and turns the
 * direction from the camera to the eye parent into two values clamped to [-1, 1]. LateUpdate uses
 * those two values to scale fixed shifts. When gaze is off, both methods do nothing, and the bones
 * are left as they were.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class GazeSlider : MonoBehaviour {

    const string PARENT_STR="Face_oya";
    const string EYE_STR="Eye_oya";
    readonly ReadOnlyCollection<string> EYE_CHILD_STR= Array.AsReadOnly(new string[]{"Eye_L","Eye_R"});
    readonly ReadOnlyCollection<string> LIGHT_CHILD_STR = Array.AsReadOnly(new string[]{"Eye_Highlight_L1","Eye_Highlight_L2","Eye_Highlight_R1","Eye_Highlight_R2"});

    // 移動量上限値
    const float EYE_POS_X_DIFF = 50f / 1000;//  50
    const float EYE_POS_Y_DIFF = 50f / 1000;//  50
    const float EYE_POS_Z_DIFF = 0f / 1000;//  0
    const float EYE_ROT_X_DIFF = 1.5f;//  1.5
    const float EYE_ROT_Y_DIFF = 7f;//  7
    const float EYE_ROT_Z_DIFF = 0.5f;//  0.5
    const float LIGHT_POS_Y_DIFF = 40f / 1000;//  40
    const float LIGHT_POS_Z_DIFF = 40f / 1000;//  40

    GameObject m_headObject;
    Transform m_eyeParent;
    List<Transform> m_eyeBoneList;
    List<Transform> m_lightBoneList;
    Vector3[] EYE_ROT_DEFAULT;
    Vector3[] EYE_POS_DEFAULT;
    Vector3[] LIGHT_POS_DEFAULT;
    /// <summary>
    /// Horizontal and vertical gaze values in [-1, 1], computed in Update and used in LateUpdate of
    /// the same frame.
    /// </summary>
    float m_paramX;
    float m_paramY;
    /// <summary>
    /// False until gazeEnable or changeGazeEnable sets it, so gaze stays off by default.
    /// </summary>
    bool m_gazeFlg;
	public bool GazeFlg{get{return m_gazeFlg;}}

	public void gazeEnable(bool enable){
		m_gazeFlg=enable;
	}

	public void changeGazeEnable(){
		gazeEnable(!m_gazeFlg);
	}

	// Use this for initialization
	void Start () {

        m_headObject = GameObject.FindGameObjectWithTag("Girl_Head_Bone");
        Transform faceBone = m_headObject.transform.FindChild(PARENT_STR);
        m_eyeParent = faceBone.FindChild(EYE_STR);
        m_eyeBoneList = new List<Transform>();
        for (int i = 0; i < EYE_CHILD_STR.Count; i++) {
            m_eyeBoneList.Add(m_eyeParent.FindChild(EYE_CHILD_STR[i]));
        }
        m_lightBoneList = new List<Transform>();
        // Highlight order matters: LateUpdate treats indexes 0 and 1 as one pair and 2 and 3 as
        // the other.
        for (int i = 0; i < LIGHT_CHILD_STR.Count; i++) {
            m_lightBoneList.Add(faceBone.FindChild(LIGHT_CHILD_STR[i]));
        }

        EYE_ROT_DEFAULT = new Vector3[EYE_CHILD_STR.Count];
        EYE_POS_DEFAULT = new Vector3[EYE_CHILD_STR.Count];
        LIGHT_POS_DEFAULT = new Vector3[LIGHT_CHILD_STR.Count];
        for(int i=0;i<EYE_CHILD_STR.Count;i++){
            EYE_POS_DEFAULT[i] = m_eyeBoneList[i].localPosition;
            EYE_ROT_DEFAULT[i] = m_eyeBoneList[i].localRotation.eulerAngles;
        }
        for(int i=0;i<LIGHT_CHILD_STR.Count;i++){
            LIGHT_POS_DEFAULT[i] = m_lightBoneList[i].localPosition;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Resets to rest first so that the additions in LateUpdate start from the same pose every
        // frame.
        if (m_gazeFlg)
        {
            int cnt = 0;
            foreach (Transform eye in m_eyeBoneList)
            {
                eye.localPosition = EYE_POS_DEFAULT[cnt];
                eye.localRotation = Quaternion.Euler(EYE_ROT_DEFAULT[cnt]);
                cnt++;
            }
            for (int i = 0; i < m_lightBoneList.Count; i++)
            {
                m_lightBoneList[i].localPosition = LIGHT_POS_DEFAULT[i];
            }

            // The direction points from the camera toward the eyes; Camera.main must exist, or
            // this line fails.
            Vector3 lookDirection = m_eyeParent.position - Camera.main.transform.position;
            Quaternion lookRotation = Quaternion.LookRotation(lookDirection);

            // Uses the raw quaternion y component, which for a pure turn of θ about the vertical
            // axis is sin(θ/2). Example: θ = 20° gives about 0.174, so m_paramX is about 0.58; it
            // reaches 1 at about 35°.
            m_paramX = lookRotation.y / 0.3f;

            // The sign is inverted, so the vertical value moves against the quaternion's x
            // component.
            m_paramY = lookRotation.x / -0.3f;


            if (m_paramX > 1)
            {
                m_paramX = 1;
            }
            else if (m_paramX < -1)
            {
                m_paramX = -1;
            }

            if (m_paramY > 1)
            {
                m_paramY = 1;
            }
            else if (m_paramY < -1)
            {
                m_paramY = -1;
            }
        }
	}

    void LateUpdate()
    {
        if (m_gazeFlg)
        {
            foreach (Transform eye in m_eyeBoneList)
            {
                eye.localPosition += new Vector3(EYE_POS_X_DIFF, 0, 0) * m_paramX;
                // eulerAngles is the world-space rotation, unlike the local position changed just
                // above.
                eye.eulerAngles += new Vector3(-EYE_ROT_X_DIFF, EYE_ROT_Y_DIFF, -EYE_ROT_Z_DIFF) * m_paramX;
            }
            // Only one highlight pair moves per frame. Either way its z grows by 0.04 times
            // |m_paramX|, because a negative value is subtracted here and a positive value is
            // added below.
            if (m_paramX < 0)
            {
                m_lightBoneList[0].localPosition -= new Vector3(0, 0, LIGHT_POS_Z_DIFF) * m_paramX;
                m_lightBoneList[1].localPosition -= new Vector3(0, 0, LIGHT_POS_Z_DIFF) * m_paramX;
            }
            else
            {
                m_lightBoneList[2].localPosition += new Vector3(0, 0, LIGHT_POS_Z_DIFF) * m_paramX;
                m_lightBoneList[3].localPosition += new Vector3(0, 0, LIGHT_POS_Z_DIFF) * m_paramX;
            }

            foreach (Transform eye in m_eyeBoneList)
            {
                eye.localPosition -= new Vector3(0, EYE_POS_Y_DIFF, 0) * m_paramY;
            }
            foreach (Transform light in m_lightBoneList)
            {
                light.localPosition -= new Vector3(0, LIGHT_POS_Y_DIFF, 0) * m_paramY;
            }
        }
    }

}
