/*
 * Shows one blood splash for each cut zombie, placed left to right from the first zombie's
 * position. Every splash is a sprite under a shared "Bloods" child of this object. Each one grows
 * in after a delay that increases with its index, fades out over its last 0.4 seconds, and is
 * destroyed after one second.
 */
using UnityEngine;

//血しぶき

public class BloodObject : SpriteObject {

	private const float BLOOD_X = -78.0f;		//ゾンビの座標に合わせる
	private const float BLOOD_Y = 40.0f;

	private const float ZOMBIE_W = 72.0f;		//ゾンビの標準の幅
	private const float ZOMBIE_DIFF_W = 2.0f;	//ゾンビの幅の補正値

	private const float BLOOD_SIZE = 180.0f;	//血しぶきの大きさ

	private const float BLOOD_DELAY = 0.02f;	//ゾンビを切るときのディレイ
	private const float BLOOD_TIME = 1.0f;		//消えるまでの時間

	private GameObject m_bloodParent;

	//---------------------------------------------------------------
	//　血しぶき表示（切ったゾンビの数だけ）
	//---------------------------------------------------------------
	public void appBlood(int power){

		// The parent is created on the first call and reused afterwards. A power of zero or less
		// creates only the parent.
		if(m_bloodParent == null){
			m_bloodParent = new GameObject("Bloods");
			m_bloodParent.transform.parent = this.gameObject.transform;
			m_bloodParent.transform.localPosition = Vector3.zero;
			m_bloodParent.transform.localScale = Vector3.one;
		}

		float posX = BLOOD_X;
		for(int i=0 ; i<power ; i++){
			GameObject blood = new GameObject();
			createObjectSprite(blood,"Blood"+(i+1),"st06_blood",7);
			blood.transform.parent = m_bloodParent.transform;
			blood.transform.localPosition = new Vector3(posX,BLOOD_Y,0.0f);
			blood.transform.localScale = Vector3.zero;
			blood.transform.localRotation = Quaternion.Euler(0.0f,0.0f,Random.Range(0,360));

			//うしろから順に飛び散る
			TweenScale ts = TweenScale.Begin(blood,0.2f,new Vector3(BLOOD_SIZE,BLOOD_SIZE,1.0f));
			// Each splash starts 0.02 s after the one before it, so five splashes begin at 0,
			// 0.02, 0.04, 0.06 and 0.08 s.
			ts.delay = BLOOD_DELAY*i;
			TweenAlpha ta = TweenAlpha.Begin(blood,0.4f,0.0f);
			// The fade starts at 0.6 s and ends at 1.0 s, the moment Destroy removes the object.
			ta.delay = BLOOD_TIME-0.4f;

			Destroy(blood,BLOOD_TIME);

			// The gap shrinks by 1.5 units per splash. It is 54 after the first and 52.5 after the
			// second, so with a power of 3 the x positions are -78, -24 and 28.5.
			posX += (ZOMBIE_W - ZOMBIE_DIFF_W*i)*0.75f;
		}
	}
}
