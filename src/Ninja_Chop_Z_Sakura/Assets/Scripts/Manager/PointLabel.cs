using UnityEngine;

/// <summary>
/// 所持ポイントを表示するラベル
/// </summary>
public class PointLabel : MonoBehaviour {

	private UILabel m_pointLabel;
	private int m_nowPoint = -1;

	private void Start() {
		m_pointLabel = gameObject.GetComponent<UILabel>();
	}

	private void Update() {
		// ポイントが変わったら表示を更新
		int point = NinjaPointManager.Instance.NowPoint;
		if(point != m_nowPoint) {
			m_nowPoint = point;
			m_pointLabel.text = point.ToString("N0") + "pt";
		}
	}
}
