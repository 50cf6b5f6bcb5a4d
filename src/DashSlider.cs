/*
 * Drives a speed gauge's fill and a blinking dash marker, using the child objects "Gauge" and
 * "Dash" that are found in Awake.
 */
using UnityEngine;

//	スピードゲージ（DashSliderプレハブに付いている）
//	子供の"Gauge"（UISprite）の長さで速さを、"Dash"でフィニッシャー後のダッシュ中を表示
public class DashSlider : MonoBehaviour {

	private UISprite m_gaugeSprite;
	private GameObject m_dashObject;

	private bool m_dashFlg = false;

	/// <summary>
	/// FindChild returns null when a child is missing, and then Awake throws.
	/// </summary>
	private void Awake () {
		m_gaugeSprite = gameObject.transform.FindChild("Gauge").gameObject.GetComponent<UISprite>();
		m_dashObject = gameObject.transform.FindChild("Dash").gameObject;
		m_dashObject.SetActive(false);
	}

	//	速さの割合（0.0 - 1.0）
	public void updateGauge(float speedScale) {
		m_gaugeSprite.fillAmount = speedScale;
	}

	//	ダッシュ中は"Dash"を点滅させる
	public void updateAnimation(bool dash) {
		// The marker only changes when the dash state flips, so calling this every frame does not
		// restart the blink tween.
		if (m_dashFlg != dash) {
			m_dashFlg = dash;
			m_dashObject.SetActive(dash);

			if (dash) {
				TweenAlpha dashAlpha = TweenAlpha.Begin(m_dashObject, 0.2f, 0.2f);
				dashAlpha.style = UITweener.Style.PingPong;
			}
		}
	}
}
