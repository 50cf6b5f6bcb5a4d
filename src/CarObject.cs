/*
 * Builds a car opponent from a body sprite and two tire sprites under the parent made by the base
 * class. It spins the tires in proportion to the car's own speed on each update.
 */
using UnityEngine;

//	ランの相手：車（3種類）
public class CarObject : CompetitorObject {

	#region 定数
	private float[] CAR_SPEED = {
		3.0f,
		3.5f,
		4.0f
	};
	private Vector3 CAR_SIZE = new Vector3(256.0f, 128.0f, 1.0f);
	private Vector3 TIRE_SIZE = new Vector3(48.0f, 48.0f, 1.0f);
	private Vector3 TIRE_POS = new Vector3(80.0f, -56.0f, 0.0f);
	#endregion

	private GameObject[] m_tireObjects;

	public override void appCompetitor(int type) {
		base.appCompetitor(type);

		// type indexes CAR_SPEED and also picks the sprite st01_car_01 to 03, so only 0 to 2 are
		// valid.
		m_runSpeed = CAR_SPEED[type];

		//	車体
		GameObject bodyObject = new GameObject();
		createObjectSprite(bodyObject, "Car", "st01_car_0" + (type + 1));
		bodyObject.transform.parent = m_competitorParent.transform;
		bodyObject.transform.localPosition = Vector3.zero;
		bodyObject.transform.localScale = CAR_SIZE;

		//	タイヤ
		m_tireObjects = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			m_tireObjects[i] = new GameObject();
			createObjectSprite(m_tireObjects[i], "Tire", "st01_car_tire");
			m_tireObjects[i].transform.parent = m_competitorParent.transform;
			// The second tire mirrors the first across x, giving tires at (80, -56) and (-80,
			// -56).
			m_tireObjects[i].transform.localPosition = (i == 0) ? TIRE_POS : new Vector3(-TIRE_POS.x, TIRE_POS.y, TIRE_POS.z);
			m_tireObjects[i].transform.localScale = TIRE_SIZE;
		}
	}

	public override void updateCompetitor(float speed) {
		base.updateCompetitor(speed);

		//	タイヤの回転
		float rotVal = Time.deltaTime * 500.0f * m_runSpeed;
		foreach (GameObject tireObject in m_tireObjects) {
			tireObject.transform.Rotate(new Vector3(0.0f, 0.0f, -rotVal));
		}
	}
}
