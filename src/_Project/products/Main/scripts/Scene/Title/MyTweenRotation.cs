using UnityEngine;

/// <summary>
/// 回転トゥイン（オイラー角のまま補間するので360度を超える回転もできる）
/// 開始時の角度からtoの角度までduration秒で回す
/// </summary>
public class MyTweenRotation : MonoBehaviour {
	/*** メンバ変数 ***/
	public Vector3 to;							// 目標角度
	public float duration = 1f;					// 時間
	public bool ignoreTimeScale = true;			// タイムスケールを無視するか
	private Vector3 m_from;						// 開始角度
	private float m_time;						// 経過時間

	/// <summary>
	/// スタート関数
	/// </summary>
	void Start() {
		m_from = transform.localRotation.eulerAngles;
	}

	/// <summary>
	/// アップデート関数
	/// </summary>
	void Update() {
		m_time += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		float rate = m_time / duration;
		if (rate >= 1f) {
			// 終了
			transform.localRotation = Quaternion.Euler(to);
			enabled = false;
		} else {
			transform.localRotation = Quaternion.Euler(Vector3.Lerp(m_from, to, rate));
		}
	}
}
