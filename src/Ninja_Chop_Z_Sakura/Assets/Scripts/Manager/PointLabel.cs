/*
 * Shows the current point total from NinjaPointManager each frame, with digit grouping and a "pt"
 * suffix.
 */
using UnityEngine;

/// <summary>
/// 所持ポイントを表示するラベル
/// </summary>
public class PointLabel : MonoBehaviour {

	private UILabel m_pointLabel;

	private void Start() {
		m_pointLabel = gameObject.GetComponent<UILabel>();
	}

	private void Update() {
		m_pointLabel.text = NinjaPointManager.Instance.NowPoint.ToString("N0") + "pt";
	}
}
