using UnityEngine;

// 部屋カスタムのボタン
public class RoomButton : MonoBehaviour {
	// 中のボタンを全て押せなくする
	public void disableButton() {
		foreach(UIButton button in gameObject.GetComponentsInChildren<UIButton>()) {
			button.isEnabled = false;
		}
	}
}
