/*
 * Spawns distance signboards on a shared parent and scrolls them left, destroying each one once it
 * passes the left edge. setParent must be called before appBoard, and CornerX must be set before
 * updateBoard. Each board is a plate, one sprite per decimal digit of the distance, and a unit
 * sprite after the digits.
 */
using UnityEngine;
using System.Collections.Generic;

//	コースを流れる看板（ゴールラインの横に距離を表示）
public class BoardObject : SpriteObject {

	#region 定数
	private const float NUM_WIDTH = 28.0f;
	private const float BOARD_Y = 190.0f;
	private Vector3 BOARD_SIZE = new Vector3(200.0f, 80.0f, 1.0f);
	private Vector3 NUM_SIZE = new Vector3(28.0f, 40.0f, 1.0f);
	private Vector3 UNIT_SIZE = new Vector3(32.0f, 32.0f, 1.0f);
	#endregion

	private GameObject m_parentObject;									// 看板を置く親
	private List<GameObject> m_boardList = new List<GameObject>();		// 流れている看板
	/// <summary>
	/// Holds the half-width of the screen. It stays 0 until CornerX is set, and at 0 boards would
	/// be removed as soon as they reach x = 0.
	/// </summary>
	private float m_cornerX;											// 画面外（左端）の位置

	public void setParent(GameObject parent) {
		m_parentObject = parent;
	}

	/// <summary>
	/// Boards are added to m_boardList so that updateBoard can scroll them and remove them later.
	/// </summary>
	public void appBoard(float x, int distance) {
		GameObject boardObject = new GameObject("Board");
		boardObject.transform.parent = m_parentObject.transform;
		boardObject.transform.localPosition = new Vector3(x, BOARD_Y, 0.0f);
		boardObject.transform.localScale = Vector3.one;

		//	看板
		GameObject plateObject = new GameObject();
		createObjectSprite(plateObject, "Plate", "st01_board");
		plateObject.transform.parent = boardObject.transform;
		plateObject.transform.localPosition = Vector3.zero;
		plateObject.transform.localScale = BOARD_SIZE;

		//	距離の数字（中央揃え）
		string numStr = distance.ToString();
		// The digits are centred on the board. For example, 1000 has four characters, so startX =
		// -56 and the digits sit at -56, -28, 0 and 28.
		float startX = -(numStr.Length * NUM_WIDTH) / 2.0f;
		for (int i = 0; i < numStr.Length; i++) {
			GameObject numObject = new GameObject();
			createObjectSprite(numObject, "Num", "st01_board_num" + numStr[i]);
			numObject.transform.parent = boardObject.transform;
			numObject.transform.localPosition = new Vector3(startX + (i * NUM_WIDTH), 0.0f, 0.0f);
			numObject.transform.localScale = NUM_SIZE;
		}

		//	単位
		GameObject unitObject = new GameObject();
		createObjectSprite(unitObject, "Unit", "st01_board_m");
		unitObject.transform.parent = boardObject.transform;
		// The unit is placed one digit width after the last digit. In the 1000 example it sits at
		// x = 56, lowered by 4.
		unitObject.transform.localPosition = new Vector3(startX + (numStr.Length * NUM_WIDTH), -4.0f, 0.0f);
		unitObject.transform.localScale = UNIT_SIZE;

		m_boardList.Add(boardObject);
	}

	//	スクロール、左端を過ぎたら削除
	public void updateBoard(float speed) {
		// Each board moves by speed on every call, not by elapsed time. Boards at or beyond
		// -m_cornerX are destroyed and dropped from the list in the same pass.
		m_boardList.RemoveAll((GameObject boardObject) => {
			Vector3 pos = boardObject.transform.localPosition;
			pos.x -= speed;
			boardObject.transform.localPosition = pos;

			// The comparison uses the negated CornerX, so a CornerX of 640 removes boards at x <=
			// -640.
			if (pos.x <= -m_cornerX) {
				Destroy(boardObject);
				return true;
			}
			return false;
		});
	}

	public float CornerX {
		set { m_cornerX = value; }
	}
}
