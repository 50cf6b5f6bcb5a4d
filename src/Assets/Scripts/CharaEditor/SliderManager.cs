using UnityEngine;

public class SliderManager : MonoBehaviour {
	const int SLIDER_NUM = 7;

	string[]	m_sliderFunction = {
		"OnHeightSliderChange" ,
		"OnHeadSliderChange",
		"OnEyeSliderChange",
		"OnArmSliderChange" ,
		"OnBustScaleSliderChange",
		"OnWaistSliderChange",
		"OnLegSliderChange"
	};

	public float getSliderValue( int slNo ) {
		switch( slNo ) {
		case 0:
			return gameObject.GetComponent<HeightSlider>().SliderParam;
		case 1:
			return gameObject.GetComponent<HeadSlider>().SliderParam;
		case 2:
			return gameObject.GetComponent<EyeSlider>().SliderParam;
		case 3:
			return gameObject.GetComponent<ArmSlider>().SliderParam;
		case 4:
			return gameObject.GetComponent<BustSlider>().SliderParam;
		case 5:
			return gameObject.GetComponent<WaistSlider>().SliderParam;
		case 6:
			return gameObject.GetComponent<LegSlider>().SliderParam;
		default:
			return 0.5f;
		}
	}

	public string getSliderFunctionName( int slNo ) {
		if( slNo >= SLIDER_NUM ){
			return string.Empty;
		}

		return m_sliderFunction[ slNo ];
	}
}
