/*
 * Drives an upper-eyelid slider on a head rig. Start finds two three-bone eyelid chains (right and
 * left) under the face bone, stores the right chain's rest pose, and fills in fixed offsets for
 * slider values 0 and 1. Each frame, Update puts both chains back to rest, mirroring the values
 * for the left chain. LateUpdate then adds the offset weighted by the slider unless EyeDisable has
 * been set. Here the offset arrays hold deltas directly; nothing is subtracted from the rest pose.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class EyeSlider : MonoBehaviour {

    const int EYE_BONE_NUM=3;

    readonly Vector3 REVERCE_ROT=new Vector3(1,-1,-1);
    readonly Vector3 REVERCE_POS=new Vector3(-1,1,1);
    const string PARENT_STR="Face_oya";
    /// <summary>
    /// Each name is a child of the one before it; the chain is walked in this order in Start.
    /// </summary>
    readonly ReadOnlyCollection<string> ULCHILD_STR= Array.AsReadOnly(new string[]{"Eyeline_UL","Eyeline_UL1","Eyeline_UL2"});
    readonly ReadOnlyCollection<string> URCHILD_STR= Array.AsReadOnly(new string[]{"Eyeline_UR","Eyeline_UR1","Eyeline_UR2"});
    List<Transform> m_ULBoneList=new List<Transform>();//左まぶた上
    List<Transform> m_URBoneList=new List<Transform>();//右まぶた上
    GameObject m_headObject;
    /// <summary>
    /// Deltas added on top of the rest pose: _MIN is reached at slider 0 and _MAX at slider 1. All
    /// slider-1 position deltas are zero, so only rotation changes above 0.5.
    /// </summary>
    Vector3[] EYE_UPOS_MIN;
    Vector3[] EYE_UROT_MIN;
    Vector3[] EYE_UPOS;
    Vector3[] EYE_UROT;
    Vector3[] EYE_UPOS_MAX;
    Vector3[] EYE_UROT_MAX;

	float m_param = 0.5f;
	/// <summary>
	/// While true, LateUpdate adds nothing, so the bones stay at the rest pose Update sets.
	/// </summary>
	bool m_disable = false;
	public bool EyeDisable{    set{m_disable=value;}    }

	// Use this for initialization
	void Start () {
        m_headObject  = GameObject.FindGameObjectWithTag("Girl_Head_Bone");
        Transform faceBone = m_headObject.transform.FindChild(PARENT_STR);
        Transform ulChildObj = faceBone;
        Transform urChildObj = faceBone;
        // Each lookup is done under the bone found before it, so the lists run from the outer bone
        // to the innermost one.
        for (int i = 0; i < EYE_BONE_NUM; i++) {
            ulChildObj = ulChildObj.FindChild(ULCHILD_STR[i]);
            urChildObj = urChildObj.FindChild(URCHILD_STR[i]);
            m_ULBoneList.Add(ulChildObj);
            m_URBoneList.Add(urChildObj);

        }

        EYE_UPOS = new Vector3[EYE_BONE_NUM];
        EYE_UROT = new Vector3[EYE_BONE_NUM];
        EYE_UPOS_MIN = new Vector3[EYE_BONE_NUM];
        EYE_UROT_MIN = new Vector3[EYE_BONE_NUM];
        EYE_UPOS_MAX = new Vector3[EYE_BONE_NUM];
        EYE_UROT_MAX = new Vector3[EYE_BONE_NUM];
        // Only the right chain is sampled; the left values are mirrored from these in Update and
        // in addEyeParam.
        for (int i = 0; i < EYE_BONE_NUM; i++) {
            EYE_UPOS[i] = m_URBoneList[i].localPosition;
            EYE_UROT[i] = m_URBoneList[i].localRotation.eulerAngles;
        }
        EYE_UPOS_MIN[0] = new Vector3(0, 0, 0);
        EYE_UPOS_MIN[1] = new Vector3(-87.2578f/1000.0f, 121.25419f/1000.0f, 12.951f/1000.0f);
        EYE_UPOS_MIN[2] = new Vector3(-5.8836f/1000.0f, 2.7525f/1000.0f, 8.09714f/1000.0f);
        EYE_UROT_MIN[0] = new Vector3(5.906f, 4.393f, -4.235f);
        EYE_UROT_MIN[1] = new Vector3(-5.5977f, -1.5202f, 3.381286f);
        EYE_UROT_MIN[2] = new Vector3(0.7168519f, -3.7952f, -10.98f);
        EYE_UPOS_MAX[0] = new Vector3(0, 0, 0);
        EYE_UPOS_MAX[1] = new Vector3(0, 0, 0);
        EYE_UPOS_MAX[2] = new Vector3(0, 0, 0);
        EYE_UROT_MAX[0] = new Vector3(4.898529f, -0.9961f, 6.30306f);
        EYE_UROT_MAX[1] = new Vector3(0.01569295f, -2.7678f, 1.094779f);
        EYE_UROT_MAX[2] = new Vector3(0.6339812f, 0.5437878f, 9.988402f);
		// Loaded last, after the arrays it is used with are filled.
		m_param = SaveData.loadBodySlider((int)PARTS.EYE);
	}
	// Update is called once per frame
	void Update () {
        // Resets every frame so that the += style additions in LateUpdate do not build up across
        // frames.
        for (int i = 0; i < EYE_BONE_NUM; i++) {
            m_ULBoneList[i].localPosition = Vector3.Scale(EYE_UPOS[i],REVERCE_POS);
            m_URBoneList[i].localPosition = EYE_UPOS[i];
            m_ULBoneList[i].localRotation = Quaternion.Euler(Vector3.Scale(EYE_UROT[i],REVERCE_ROT));
            m_URBoneList[i].localRotation = Quaternion.Euler(EYE_UROT[i]);
        }
	}
	void LateUpdate() {
		if(!m_disable){
	        for (int i = 0; i < EYE_BONE_NUM; i++) {
	            addEyeParam(m_ULBoneList[i],i,m_param,false);
	            addEyeParam(m_URBoneList[i],i,m_param,true);
	        }
		}
	}

	public void OnEyeSliderChange(float input){
        m_param = input;
	}

	public float SliderParam{
		get{return m_param;}
	}

    /// <summary>
    /// Adds the weighted offset to a bone already reset by Update. Example: sp = 0.75 gives par =
    /// 0.5, so half of the _MAX deltas is added; sp = 0.25 takes the else branch with par = 0.5, so
    /// half of the _MIN deltas is added. For the left side, the position x and the rotation y and z
    /// are flipped.
    /// </summary>
    void addEyeParam(Transform eyeBone,int no,float sp,bool right){
        if(sp>=0.5f && sp<=1) {
            float par =(sp-0.5f)*2;
            if(right){
                eyeBone.localPosition = eyeBone.localPosition + EYE_UPOS_MAX[no]*par;
                eyeBone.localRotation = Quaternion.Euler(eyeBone.localRotation.eulerAngles + EYE_UROT_MAX[no]*par);
            }else{
                eyeBone.localPosition = eyeBone.localPosition + Vector3.Scale(EYE_UPOS_MAX[no]*par,REVERCE_POS);
                eyeBone.localRotation = Quaternion.Euler(eyeBone.localRotation.eulerAngles + Vector3.Scale(EYE_UROT_MAX[no],REVERCE_ROT)*par);
            }
        }else{
            // par = 1 - 2*sp, which is 1 at sp = 0 and 0 at sp = 0.5. Any sp outside [0.5, 1]
            // reaches this branch.
            float par =-sp*2+1;
            if(right){
                eyeBone.localPosition = eyeBone.localPosition + EYE_UPOS_MIN[no]*par;
                eyeBone.localRotation = Quaternion.Euler(eyeBone.localRotation.eulerAngles + EYE_UROT_MIN[no]*par);
            }else{
                eyeBone.localPosition = eyeBone.localPosition + Vector3.Scale(EYE_UPOS_MIN[no]*par,REVERCE_POS);
                eyeBone.localRotation = Quaternion.Euler(eyeBone.localRotation.eulerAngles + Vector3.Scale(EYE_UROT_MIN[no],REVERCE_ROT)*par);
            }
        }
    }

    /// <summary>
    /// Applies only the rotation deltas, using the same weights as addEyeParam; positions are left
    /// alone.
    /// </summary>
    void changeEyeParam(Transform eyeBone,int no,float sp,bool right,bool under){
        if(sp>=0.5f && sp<=1) {
            float par =(sp-0.5f)*2;
                if(right){
                    eyeBone.localRotation = Quaternion.Euler(eyeBone.localRotation.eulerAngles + EYE_UROT_MAX[no]*par);
                }else{
                    eyeBone.localRotation = Quaternion.Euler(eyeBone.localRotation.eulerAngles + Vector3.Scale(EYE_UROT_MAX[no],REVERCE_ROT)*par);
                }
        }else{
            float par =-sp*2+1;
                if(right){
                    eyeBone.localRotation = Quaternion.Euler(eyeBone.localRotation.eulerAngles + EYE_UROT_MIN[no]*par);
                }else{
                    eyeBone.localRotation = Quaternion.Euler(eyeBone.localRotation.eulerAngles + Vector3.Scale(EYE_UROT_MIN[no],REVERCE_ROT)*par);
                }
        }
    }

}
