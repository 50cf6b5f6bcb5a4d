/*
 * Controls a time bar. appTimeSlider fills the bar and fades its sprites in, updateGauge sets the
 * remaining fraction, and fadeOutSlider fades the sprites out and destroys the bar once the fade
 * ends.
 */
using UnityEngine;

public class BuildTimeSlider : MonoBehaviour {

	// 定数定義 //

	private const float FADE_TIME = 0.2f;

	// 変数宣言 //

	private UISlider m_slider;

	private UISprite[] m_sprites;

	// 関数定義 //

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {

		this.m_slider = this.gameObject.GetComponent<UISlider>();
		// The sprites are gathered once here. Only sprites on objects active at Awake are
		// included, and a sprite on the root itself counts too.
		this.m_sprites = this.gameObject.GetComponentsInChildren<UISprite>();
	}

	/// <summary>
	/// 制限時間スライダー表示
	/// </summary>
	public void appTimeSlider() {

		this.m_slider.sliderValue = 1f;

		foreach (UISprite spr in this.m_sprites) {
			spr.alpha = 0f;
			TweenAlpha.Begin(spr.gameObject, FADE_TIME, 1f);
		}
	}

	/// <summary>
	/// 残り時間の更新
	/// </summary>
	public void updateGauge(float value) {

		this.m_slider.sliderValue = value;
	}

	/// <summary>
	/// フェードアウトして消える
	/// </summary>
	public void fadeOutSlider() {

		foreach (UISprite spr in this.m_sprites) {
			TweenAlpha.Begin(spr.gameObject, FADE_TIME, 0f);
		}
		// Destruction waits for FADE_TIME so that the fade-out can finish first.
		GameObject.Destroy(this.gameObject, FADE_TIME);
	}
}
