/*
 * Sets up the rocket competitor. After the base setup it replaces the run speed and builds two
 * children under m_competitorParent: a fire sprite offset behind and below whose scale keeps
 * wobbling, and the rocket body at the parent's origin.
 */
using UnityEngine;

//	ランの相手：ロケットガール
public class RocketObject : CompetitorObject {

	#region 定数
	private const float ROCKET_SPEED = 4.5f;
	private Vector3 ROCKET_SIZE = new Vector3(256.0f, 160.0f, 1.0f);
	private Vector3 FIRE_SIZE = new Vector3(128.0f, 64.0f, 1.0f);
	private Vector3 FIRE_POS = new Vector3(-180.0f, -20.0f, 0.0f);
	#endregion

	public override void appCompetitor(int type) {
		base.appCompetitor(type);

		// This is assigned after the base call, so it overrides any speed the base setup put in
		// m_runSpeed.
		m_runSpeed = ROCKET_SPEED;

		//	噴射の炎（ゆらゆら）
		GameObject fireObject = new GameObject();
		createObjectSprite(fireObject, "Fire", "st01_rocket_fire");
		fireObject.transform.parent = m_competitorParent.transform;
		fireObject.transform.localPosition = FIRE_POS;
		fireObject.transform.localScale = FIRE_SIZE;

		// Begin tweens from the current scale, so FIRE_SIZE must be set first. With PingPong the
		// fire swings between 128x64 and 153.6x51.2 every 0.1 s and back.
		TweenScale fireScale = TweenScale.Begin(fireObject, 0.1f, new Vector3(FIRE_SIZE.x * 1.2f, FIRE_SIZE.y * 0.8f, 1.0f));
		fireScale.style = UITweener.Style.PingPong;

		//	本体
		GameObject rocketObject = new GameObject();
		createObjectSprite(rocketObject, "Rocket", "st01_rocket");
		rocketObject.transform.parent = m_competitorParent.transform;
		rocketObject.transform.localPosition = Vector3.zero;
		rocketObject.transform.localScale = ROCKET_SIZE;
	}
}
