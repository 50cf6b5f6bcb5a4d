/*
 * Drives a slider that reshapes a character's chest by editing six-bone chains on both sides of a
 * body rig and of a matching clothing rig. Start finds the chains by tag and by bone name, records
 * the right chain's rest pose, and derives offsets from fixed target poses for slider values 0 and
 * 1. Each frame, Update puts every bone back to that rest pose, mirroring it for the left side and
 * copying it onto the clothing bones. LateUpdate then adds the offset weighted by the current
 * slider value. The reset in Update is what keeps the += steps in LateUpdate from piling up across
 * frames.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class BustSlider : MonoBehaviour {

    const int BUST_BONE_NUM=6;
    const float SLIDER_MAX = 0.6f;
    const float SLIDER_MIN = 0.5f;

    /// <summary>
    /// Multiplying Euler angles by this keeps x and flips y and z, which mirrors a right-side
    /// rotation onto the left side; REVERCE_POS below does the same for positions by flipping x.
    /// </summary>
    readonly Vector3 REVERCE_ROT=new Vector3(1,-1,-1);
    readonly Vector3 REVERCE_POS=new Vector3(-1,1,1);
    const string PARENT_STR="Spine_Dummy/Spine1/Spine2/Spine3";
    /// <summary>
    /// Each name is looked up as a child of the bone found for the name before it, so the order
    /// must follow the hierarchy; there are six entries to match BUST_BONE_NUM.
    /// </summary>
    readonly ReadOnlyCollection<string> LCHILD_STR= Array.AsReadOnly(new string[]{"Chichi_Left1","Chichi_Left2","Chichi_Left3","Chichi_Left4","Chichi_Left5","Chichi_Left5_End"});
    readonly ReadOnlyCollection<string> RCHILD_STR= Array.AsReadOnly(new string[]{"Chichi_Right1","Chichi_Right2","Chichi_Right3","Chichi_Right4","Chichi_Right5","Chichi_Right5_end"});
    List<Transform> m_LBoneList=new List<Transform>();//左バスト
    List<Transform> m_RBoneList=new List<Transform>();//右バスト
    List<Transform> m_CLBoneList=new List<Transform>();//左バスト（着せ替え用）
    List<Transform> m_CRBoneList=new List<Transform>();//右バスト（着せ替え用）
    GameObject m_bodyObject;
    GameObject m_clothObject;
    /// <summary>
    /// The _MIN and _MAX arrays hold offsets from the rest pose, not absolute values: adding a full
    /// _MIN offset gives the slider-0 pose, and adding a full _MAX offset gives the slider-1 pose.
    /// </summary>
    Vector3[] BUST_POS_MIN;
    Vector3[] BUST_ROT_MIN;
    Vector3[] BUST_SCALE_MIN;
    Vector3[] BUST_POS;
    Vector3[] BUST_ROT;
    Vector3[] BUST_SCALE;
    Vector3[] BUST_POS_MAX;
    Vector3[] BUST_ROT_MAX;
    Vector3[] BUST_SCALE_MAX;

	/// <summary>
	/// Slider value. 0.5 leaves the rest pose unchanged; it is replaced by the saved value at the
	/// end of Start.
	/// </summary>
	float m_param = 0.5f;
	/// <summary>
	/// When set, LateUpdate zeroes every bust bone instead of applying the slider.
	/// </summary>
	bool m_clothFlg=false;

	// Use this for initialization
	void Start () {
        m_bodyObject = GameObject.FindGameObjectWithTag("Girl_Body_Bone");
        Transform parentBone = m_bodyObject.transform.Find(PARENT_STR);
        Transform lChildObj = parentBone;
        Transform rChildObj = parentBone;
        // Walks down the chain one level per step, so each list ends up ordered from the root bone
        // to the tip. If a name is not found, FindChild gives null and the next lookup fails.
        for (int i = 0; i < BUST_BONE_NUM; i++) {
            lChildObj = lChildObj.FindChild(LCHILD_STR[i]);
            rChildObj = rChildObj.FindChild(RCHILD_STR[i]);
            m_LBoneList.Add(lChildObj);
            m_RBoneList.Add(rChildObj);

        }

        m_clothObject = GameObject.FindGameObjectWithTag("Girl_Cloth_Bone");
        parentBone = m_clothObject.transform.Find(PARENT_STR);
        lChildObj = parentBone;
        rChildObj = parentBone;
        for (int i = 0; i < BUST_BONE_NUM; i++) {
            lChildObj = lChildObj.FindChild(LCHILD_STR[i]);
            rChildObj = rChildObj.FindChild(RCHILD_STR[i]);
            m_CLBoneList.Add(lChildObj);
            m_CRBoneList.Add(rChildObj);

        }

        BUST_POS = new Vector3[BUST_BONE_NUM];
        BUST_ROT = new Vector3[BUST_BONE_NUM];
        BUST_SCALE = new Vector3[BUST_BONE_NUM];
        BUST_POS_MIN = new Vector3[BUST_BONE_NUM];
        BUST_ROT_MIN = new Vector3[BUST_BONE_NUM];
        BUST_SCALE_MIN = new Vector3[BUST_BONE_NUM];
        BUST_POS_MAX = new Vector3[BUST_BONE_NUM];
        BUST_ROT_MAX = new Vector3[BUST_BONE_NUM];
        BUST_SCALE_MAX = new Vector3[BUST_BONE_NUM];
        // Only the right body chain is sampled; left poses are always mirrored from these values,
        // and the clothing chains are copied from the body.
        for (int i = 0; i < BUST_BONE_NUM; i++) {
            BUST_POS[i] = m_RBoneList[i].localPosition;
            BUST_ROT[i] = m_RBoneList[i].localRotation.eulerAngles;
            BUST_SCALE[i] = m_RBoneList[i].localScale;
        }

        // Each target is written in thousandths and has the rest value subtracted to turn it into
        // an offset. For example, if the rest x of bone 0 were 0.0355, BUST_POS_MIN[0].x would be
        // 0.
        BUST_POS_MIN[0] = new Vector3(35.5f/1000.0f, 2385.286f/1000.0f, -856.882f/1000.0f)-BUST_POS[0];
        BUST_POS_MIN[1] = new Vector3(521.5027f/1000.0f, -1240.499f/1000.0f, 1255/1000.0f)-BUST_POS[1];
        BUST_POS_MIN[2] = new Vector3(210.0011f/1000.0f, -537.4995f/1000.0f, 460/1000.0f)-BUST_POS[2];
        BUST_POS_MIN[3] = new Vector3(94.50004f/1000.0f, 3.529694f/1000.0f, 404.3875f/1000.0f)-BUST_POS[3];
        BUST_POS_MIN[4] = new Vector3(64.19991f/1000.0f, 45.39863f/1000.0f, 238.844f/1000.0f)-BUST_POS[4];
        BUST_POS_MIN[5] = new Vector3(-0.2831015f/1000.0f, 49.714f/1000.0f, 110.1335f/1000.0f)-BUST_POS[5];
        BUST_ROT_MIN[0] = new Vector3(6.1775f, 2.233f, 0.4335f)-BUST_ROT[0];
        BUST_ROT_MIN[1] = new Vector3(-	0.924f, -7.8115f, 3.049f)-BUST_ROT[1];
        BUST_ROT_MIN[2] = new Vector3(-4.359f, 3.2345f, -0.8995f)-BUST_ROT[2];
        BUST_ROT_MIN[3] = new Vector3(-	2.726f, 0.1845f, 0.2415f)-BUST_ROT[3];
        BUST_ROT_MIN[4] = new Vector3(0, 0, 0)-BUST_ROT[4];
        BUST_ROT_MIN[5] = new Vector3(0, 0, 0)-BUST_ROT[5];
        BUST_SCALE_MIN[0] = new Vector3(947.5f/1000.0f,947.5f/1000.0f,997.5f/1000.0f)-BUST_SCALE[0];
        BUST_SCALE_MIN[1] = new Vector3(913/1000.0f,913/1000.0f,913/1000.0f)-BUST_SCALE[1];
        BUST_SCALE_MIN[2] = new Vector3(978.5f/1000.0f,978.5f/1000.0f,928.5f/1000.0f)-BUST_SCALE[2];
        BUST_SCALE_MIN[3] = new Vector3(932.5f/1000.0f,932.5f/1000.0f,758.5f/1000.0f)-BUST_SCALE[3];
        BUST_SCALE_MIN[4] = new Vector3(1,1,1)-BUST_SCALE[4];
        BUST_SCALE_MIN[5] = new Vector3(1,1,1)-BUST_SCALE[5];
        BUST_POS_MAX[0] = new Vector3(-74.8f/1000.0f, 2302.829f/1000.0f, -856.9056f/1000.0f)-BUST_POS[0];
        BUST_POS_MAX[1] = new Vector3(456.8022f/1000.0f, -1215.999f/1000.0f, 1365/1000.0f)-BUST_POS[1];
        BUST_POS_MAX[2] = new Vector3(214.0008f/1000.0f, -509.9996f/1000.0f, 492/1000.0f)-BUST_POS[2];
        BUST_POS_MAX[3] = new Vector3(95.12003f/1000.0f, -16.61625f/1000.0f, 385.91f/1000.0f)-BUST_POS[3];
        BUST_POS_MAX[4] = new Vector3(64.23993f/1000.0f, 45.39891f/1000.0f, 238.8752f/1000.0f)-BUST_POS[4];
        BUST_POS_MAX[5] = new Vector3(-0.2830812f/1000.0f, 49.7112f/1000.0f, 110.1068f/1000.0f)-BUST_POS[5];
        // The slider-1 rotation target is (0,0,0) for every bone, so a full offset cancels the
        // rest Euler angles.
        BUST_ROT_MAX[0] = new Vector3(0,0,0)-BUST_ROT[0];
        BUST_ROT_MAX[1] = new Vector3(0,0,0)-BUST_ROT[1];
        BUST_ROT_MAX[2] = new Vector3(0,0,0)-BUST_ROT[2];
        BUST_ROT_MAX[3] = new Vector3(0,0,0)-BUST_ROT[3];
        BUST_ROT_MAX[4] = new Vector3(0,0,0)-BUST_ROT[4];
        BUST_ROT_MAX[5] = new Vector3(0,0,0)-BUST_ROT[5];
        BUST_SCALE_MAX[0] = new Vector3(1156/1000.0f,1000.0f/1000.0f,923.2f/1000.0f)-BUST_SCALE[0];
        BUST_SCALE_MAX[1] = new Vector3(1030.6f/1000.0f,1030.6f/1000.0f,1030.6f/1000.0f)-BUST_SCALE[1];
        BUST_SCALE_MAX[2] = new Vector3(1042.6f/1000.0f,1042.6f/1000.0f,1128.4f/1000.0f)-BUST_SCALE[2];
        BUST_SCALE_MAX[3] = new Vector3(1076.2f/1000.0f,1076.2f/1000.0f,1096.6f/1000.0f)-BUST_SCALE[3];
        BUST_SCALE_MAX[4] = new Vector3(1136.2f/1000.0f,1136.2f/1000.0f,1136.2f/1000.0f)-BUST_SCALE[4];
        BUST_SCALE_MAX[5] = new Vector3(1,1,1)-BUST_SCALE[5];
		// Loaded only after all offset arrays exist, because LateUpdate reads both the arrays and
		// this value.
		m_param = SaveData.loadBodySlider((int)PARTS.BUST);
	}
	// Update is called once per frame
	void Update () {
        // Rewrites rest values every frame, so the offsets LateUpdate adds always start from the
        // same pose.
        for (int i = 0; i < BUST_BONE_NUM; i++) {
            m_LBoneList[i].localPosition = Vector3.Scale(BUST_POS[i],REVERCE_POS);
            m_LBoneList[i].localRotation = Quaternion.Euler(Vector3.Scale(BUST_ROT[i],REVERCE_ROT));
            m_LBoneList[i].localScale = BUST_SCALE[i];
            m_RBoneList[i].localPosition = BUST_POS[i];
            m_RBoneList[i].localRotation = Quaternion.Euler(BUST_ROT[i]);
            m_RBoneList[i].localScale = BUST_SCALE[i];
            // Copies the body bones set just above in the same pass, so these assignments must
            // stay after the body assignments.
            m_CLBoneList[i].localPosition = m_LBoneList[i].localPosition;
            m_CLBoneList[i].localRotation = m_LBoneList[i].localRotation;
            m_CLBoneList[i].localScale = m_LBoneList[i].localScale;
            m_CRBoneList[i].localPosition = m_RBoneList[i].localPosition;
            m_CRBoneList[i].localRotation = m_RBoneList[i].localRotation;
            m_CRBoneList[i].localScale = m_RBoneList[i].localScale;

        }
	}
	/// <summary>
	/// Applies the same offset to the body and clothing chains. Because Update left them matched,
	/// they stay matched after this.
	/// </summary>
	void LateUpdate() {
        for (int i = 0; i < BUST_BONE_NUM; i++) {
            addBustParam(m_LBoneList[i],i,m_param,false);
            addBustParam(m_RBoneList[i],i,m_param,true);
            addBustParam(m_CLBoneList[i],i,m_param,false);
            addBustParam(m_CRBoneList[i],i,m_param,true);
        }
	}

	/// <summary>
	/// Stores the value without clamping; addBustParam decides which branch a value falls into.
	/// </summary>
	public void OnBustScaleSliderChange(float input){
        m_param = input;
	}

	public float SliderParam{
		get{return m_param;}
	}

    /// <summary>
    /// Sets both chains straight to the rest pose. Each child is detached before its parent is
    /// moved and reattached afterwards, so moving bone i does not drag bone i+1 in world space; the
    /// child's own locals are then set on the next pass.
    /// </summary>
    void defaultUpdate(List<Transform> leftList,List<Transform> rightList) {

        for (int i = 0; i < BUST_BONE_NUM; i++) {
            if(i!=BUST_BONE_NUM-1){
                // The tip bone (last index) has no child in the list, so this step is skipped for
                // it.
                leftList[i+1].parent = null;
                rightList[i+1].parent = null;
            }
            leftList[i].localPosition = Vector3.Scale(BUST_POS[i],new Vector3(-1,1,1));
            leftList[i].localRotation = Quaternion.Euler(Vector3.Scale(BUST_ROT[i],new Vector3(1,-1,-1)));
            leftList[i].localScale = BUST_SCALE[i];
            rightList[i].localPosition = BUST_POS[i];
            rightList[i].localRotation = Quaternion.Euler(BUST_ROT[i]);
            rightList[i].localScale = BUST_SCALE[i];
            if(i!=BUST_BONE_NUM-1){
                leftList[i+1].parent = leftList[i];
                rightList[i+1].parent = rightList[i];
            }
        }

    }
    /// <summary>
    /// Adds the offset to whole chains using changeBustParam's scaling rather than addBustParam's.
    /// </summary>
    void changeUpdate(List<Transform> leftList,List<Transform> rightList) {

        for (int i = 0; i < BUST_BONE_NUM; i++) {
            changeBustParam(leftList[i],i,m_param,false);
            changeBustParam(rightList[i],i,m_param,true);
        }

    }

    /// <summary>
    /// Adds the slider offset to a bone that Update has already put at rest. For sp in [0.5, 1] the
    /// weight runs from 0 to 1 toward the _MAX pose. For any other sp, including values above 1,
    /// the weight grows toward the _MIN pose. The left side (right == false) gets the mirrored
    /// position and rotation offset; scale is added the same way on both sides.
    /// </summary>
    void addBustParam(Transform bustBone,int no,float sp,bool right){
		if(!m_clothFlg){
	        if(sp >= SLIDER_MIN && sp <= 1){
	            // Example: sp = 0.75 gives par = (0.75 - 0.5) * 2 = 0.5, so half of each _MAX
	            // offset is added.
	            float par =(sp-SLIDER_MIN)*2;
	            Vector3 pos=BUST_POS_MAX[no];
	            Vector3 rot=BUST_ROT_MAX[no];
	            Vector3 sca=BUST_SCALE_MAX[no];
	            if(right){
	                bustBone.localPosition += pos*par;
	                // Rotation is adjusted by adding to the bone's current Euler angles read back
	                // from its quaternion, then building a new quaternion from them.
	                bustBone.localRotation = Quaternion.Euler(bustBone.localRotation.eulerAngles+rot*par);
	            }else{
					bustBone.localPosition += Vector3.Scale(pos,REVERCE_POS)*par;
	                bustBone.localRotation = Quaternion.Euler(bustBone.localRotation.eulerAngles+Vector3.Scale(rot,REVERCE_ROT)*par);
	            }
                bustBone.localScale += sca*par;
	        }else{
	            // par = 1 - 2*sp here. For example, sp = 0 gives 1 (the full _MIN pose) and sp =
	            // 0.25 gives 0.5. For sp = 1.2 this branch gives par = -1.4.
	            float par = -sp*2+2*SLIDER_MIN;
	            Vector3 pos=BUST_POS_MIN[no];
	            Vector3 rot=BUST_ROT_MIN[no];
	            Vector3 sca=BUST_SCALE_MIN[no];
	            if(right){
	                bustBone.localPosition += pos*par;
	                bustBone.localRotation = Quaternion.Euler(bustBone.localRotation.eulerAngles+rot*par);
	            }else{
					bustBone.localPosition += Vector3.Scale(pos,REVERCE_POS)*par;
	                bustBone.localRotation = Quaternion.Euler(bustBone.localRotation.eulerAngles+Vector3.Scale(rot,REVERCE_ROT)*par);
	            }
                    bustBone.localScale += sca*par;
	        }
		}else{
			// Overwrites rather than adds, so the rest pose from Update is discarded while the
			// flag is set.
			bustBone.localPosition = Vector3.zero;
			bustBone.localRotation = Quaternion.Euler(Vector3.zero);
			bustBone.localScale = Vector3.zero;
		}
    }

    /// <summary>
    /// Works like addBustParam but with a smaller weight on each side; it is called by
    /// changeUpdate.
    /// </summary>
    void changeBustParam(Transform bustBone,int no,float sp,bool right){
		if(!m_clothFlg){
				if(sp>=SLIDER_MIN && sp<=1) {
	            // With SLIDER_MAX = 0.6, sp = 1 gives par = 0.5 * 0.6 * 2 = 0.6, so at most 60% of
	            // the _MAX offset is applied.
	            float par =(sp-SLIDER_MIN)*SLIDER_MAX*2;
	            if(right){
	                bustBone.localPosition += BUST_POS_MAX[no]*par;
	                bustBone.localRotation = Quaternion.Euler(bustBone.localRotation.eulerAngles+BUST_ROT_MAX[no]*par);
	            }else{
	                bustBone.localPosition += Vector3.Scale(BUST_POS_MAX[no],REVERCE_POS)*par;
	                bustBone.localRotation = Quaternion.Euler(bustBone.localRotation.eulerAngles+Vector3.Scale(BUST_ROT_MAX[no],REVERCE_ROT)*par);
	            }
                bustBone.localScale += BUST_SCALE_MAX[no]*par;
	        }else{
	            // par = 0.5 - sp. For example, sp = 0 gives 0.5, so half of the _MIN offset is
	            // applied; sp = 0.5 would give 0.
	            float par =-sp*SLIDER_MIN*2+SLIDER_MIN;
	            if(right){
	                bustBone.localPosition += BUST_POS_MIN[no]*par;
	                bustBone.localRotation = Quaternion.Euler(bustBone.localRotation.eulerAngles+BUST_ROT_MIN[no]*par);
	            }else{
	                bustBone.localPosition += Vector3.Scale(BUST_POS_MIN[no],REVERCE_POS)*par;
	                bustBone.localRotation = Quaternion.Euler(bustBone.localRotation.eulerAngles+Vector3.Scale(BUST_ROT_MIN[no],REVERCE_ROT)*par);
	            }
                bustBone.localScale += BUST_SCALE_MIN[no]*par;
	        }
		}else{
			bustBone.localPosition = Vector3.zero;
			bustBone.localRotation = Quaternion.Euler(Vector3.zero);
			bustBone.localScale = Vector3.zero;
		}
    }
	
	/// <summary>
	/// Read and written from outside; setting it affects every bust bone from the next LateUpdate
	/// on.
	/// </summary>
	public bool ClothFlg{    get{return m_clothFlg;}    set{m_clothFlg=value;}    }

}
