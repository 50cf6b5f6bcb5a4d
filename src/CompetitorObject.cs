/*
 * Base class for an opponent that runs at m_runSpeed. appCompetitor creates the parent that
 * subclasses attach their sprites to and then set m_runSpeed on. Each updateCompetitor call adds
 * to the running distance and shifts the parent by the speed difference from the player.
 */
using UnityEngine;

//	ランの相手（車、ロケット）の基本クラス
//	相手は自分の速さで走り、画面上では自分との速さの差だけ前後に動く
public class CompetitorObject : SpriteObject {

	#region 定数
	private const float MOVE_SCALE = 1000.0f;		// 画面上の移動量の倍率（コースのスクロールと同じ）
	private Vector3 COMPETITOR_POS = new Vector3(0.0f, 60.0f, 0.0f);
	#endregion

	protected GameObject m_competitorParent;		// 相手の親、これのXが自分との差
	protected float m_runSpeed;						// 1フレームに走る距離

	private float m_distance;						// 走った距離

	public virtual void appCompetitor(int type) {
		m_competitorParent = new GameObject("Competitor");
		m_competitorParent.transform.parent = gameObject.transform;
		m_competitorParent.transform.localPosition = COMPETITOR_POS;
		m_competitorParent.transform.localScale = Vector3.one;
	}

	//	speedは自分（コース）の速さ、0ならコースは止まって相手だけ走っていく
	public virtual void updateCompetitor(float speed) {
		// Distance grows by m_runSpeed once per call, whatever the frame time.
		m_distance += m_runSpeed;

		Vector3 pos = m_competitorParent.transform.localPosition;
		// The screen shift uses the speed difference. With run 3.5 against speed 3.0 at 1/60 s,
		// the parent moves right by about 8.3; when speed exceeds run, it drifts left.
		pos.x += Time.deltaTime * MOVE_SCALE * (m_runSpeed - speed);
		m_competitorParent.transform.localPosition = pos;
	}

	public float Distance {
		get { return m_distance; }
	}

	public float ParentX {
		get { return m_competitorParent.transform.localPosition.x; }
	}
}
