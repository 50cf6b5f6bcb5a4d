/*
 * Button for one room part. It is hidden unless that part is owned, and each press toggles whether
 * the part is placed, saves the choice, updates the room and plays a sound.
 */
using UnityEngine;

// 部屋カスタムのボタン（部屋のパーツ一つを置く・片付ける）
public class RoomButton : MonoBehaviour {
	public int m_partsNo;				// 部屋パーツの番号
	public RoomManager m_roomManager;	// 部屋のパーツを出し入れする

	// 買っていないパーツのボタンは出さない
	private void Awake() {
		gameObject.SetActive(SaveData.loadPartsFlg(RoomManager.TypeNo, m_partsNo) == 1);
	}

	// 押されたらパーツを置く・片付けて、保存する
	private void changeRoomItem() {
		// A saved 0 means not placed, so the press places it. Any other value removes it.
		bool put = (SaveData.loadRoomParts(m_partsNo) == 0);
		SaveData.saveRoomParts(m_partsNo, put ? 1 : 0);
		m_roomManager.changeActive(m_partsNo, put);
		Singleton<SoundPlayer>.instance.playSE(put ? "Select" : "Cancel");
	}

	// 中のボタンを全て押せなくする
	public void disableButton() {
		foreach(UIButton button in gameObject.GetComponentsInChildren<UIButton>()) {
			button.isEnabled = false;
		}
	}
}
