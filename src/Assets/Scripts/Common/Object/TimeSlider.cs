using UnityEngine;

public class TimeSlider : MonoBehaviour
{
	//--- private ------------------------------
	
	/// <summary>
	/// 10秒で100%になる速さ
	/// </summary>
	private const float TIME_SPD = 0.01f;
	
	/// <summary>
	/// 初期化しただろうか
	/// </summary>
	private bool m_initFlg = false;
	
	/// <summary>
	/// スライダー
	/// </summary>
	private UISlider m_slider;

	//--- method -------------------------------
	
	/// <summary>
	/// 位置初期設定
	/// </summary>
	private void Awake()
	{
		m_slider = gameObject.GetComponent<UISlider>();
		m_slider.sliderValue = 0f;
	}

	/// <summary>
	/// スライダー
	/// </summary>
	private void Update()
	{
		if( MyNavigater.Instance.FadeFlg == false ){
			if( m_initFlg == false ){
				m_slider.sliderValue += TIME_SPD;
				if( m_slider.sliderValue >= 1f ){
					m_initFlg = true;
					Destroy( this );
				}
			}
		}
	}
}
