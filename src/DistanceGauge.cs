/*
 * Draws a distance bar with a goal mark and two icons, the player's above the bar and the rival's
 * below it. appGauge builds everything and then pops the whole gauge in from scale 0. updateGauge
 * then places each icon from a progress ratio.
 */
using UnityEngine;

//	ゴールまでの距離ゲージ（自分と相手のアイコン）
public class DistanceGauge : SpriteObject {

	#region 定数
	private const float GAUGE_WIDTH = 400.0f;
	private Vector3 GAUGE_POS = new Vector3(60.0f, 250.0f, 0.0f);
	/// <summary>
	/// The bar is 420 wide, but icons only travel 400, from -200 to +200, so the bar extends 10
	/// past each end.
	/// </summary>
	private Vector3 BAR_SIZE = new Vector3(420.0f, 16.0f, 1.0f);
	private Vector3 GOAL_SIZE = new Vector3(40.0f, 48.0f, 1.0f);
	private Vector3 ICON_SIZE = new Vector3(48.0f, 48.0f, 1.0f);
	private const float GIRL_Y = 28.0f;
	private const float RIVAL_Y = -28.0f;
	#endregion

	private GameObject m_gaugeParent;
	private GameObject m_girlIcon;
	private GameObject m_rivalIcon;

	public void appGauge() {
		m_gaugeParent = new GameObject("DistanceGauge");
		m_gaugeParent.transform.parent = gameObject.transform;
		m_gaugeParent.transform.localPosition = GAUGE_POS;
		m_gaugeParent.transform.localScale = Vector3.one;

		//	ゲージ
		GameObject barObject = new GameObject();
		createObjectSprite(barObject, "Bar", "st01_gauge_bar");
		barObject.transform.parent = m_gaugeParent.transform;
		barObject.transform.localPosition = Vector3.zero;
		barObject.transform.localScale = BAR_SIZE;

		//	ゴール
		GameObject goalObject = new GameObject();
		createObjectSprite(goalObject, "Goal", "st01_gauge_goal");
		goalObject.transform.parent = m_gaugeParent.transform;
		goalObject.transform.localPosition = new Vector3(GAUGE_WIDTH / 2.0f, 0.0f, 0.0f);
		goalObject.transform.localScale = GOAL_SIZE;

		//	相手
		m_rivalIcon = new GameObject();
		createObjectSprite(m_rivalIcon, "Rival", "st01_gauge_rival");
		m_rivalIcon.transform.parent = m_gaugeParent.transform;
		m_rivalIcon.transform.localPosition = new Vector3(-GAUGE_WIDTH / 2.0f, RIVAL_Y, 0.0f);
		m_rivalIcon.transform.localScale = ICON_SIZE;

		//	自分
		m_girlIcon = new GameObject();
		createObjectSprite(m_girlIcon, "Girl", "st01_gauge_girl");
		m_girlIcon.transform.parent = m_gaugeParent.transform;
		m_girlIcon.transform.localPosition = new Vector3(-GAUGE_WIDTH / 2.0f, GIRL_Y, 0.0f);
		m_girlIcon.transform.localScale = ICON_SIZE;

		// Children are built at full size, and then only the parent is scaled from 0 to 1 over 0.2
		// s.
		m_gaugeParent.transform.localScale = Vector3.zero;
		TweenScale.Begin(m_gaugeParent, 0.2f, Vector3.one);
	}

	//	距離の割合（0.0 - 1.0）でアイコンを動かす
	public void updateGauge(float distance, float rivalDistance) {
		m_girlIcon.transform.localPosition = new Vector3(gaugeX(distance), GIRL_Y, 0.0f);
		m_rivalIcon.transform.localPosition = new Vector3(gaugeX(rivalDistance), RIVAL_Y, 0.0f);
	}

	//	ゴールを過ぎたらゴールで止める
	private float gaugeX(float rate) {
		// Maps a ratio to x. For example, 0.25 gives -200 + 100 = -100. Values above 1 are clamped
		// to 1 and stay at the goal (x = 200), and negative values stay at -200.
		return -GAUGE_WIDTH / 2.0f + Mathf.Clamp01(rate) * GAUGE_WIDTH;
	}
}
