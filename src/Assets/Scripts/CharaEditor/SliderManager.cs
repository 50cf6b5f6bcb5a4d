/*
 * Reads the current value of each body-slider component on this object by part index. It also maps
 * an index to the name of the handler that receives slider changes.
 */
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
		case (int)PARTS.HEIGHT:
			return gameObject.GetComponent<HeightSlider>().SliderParam;
		case (int)PARTS.HEAD:
			return gameObject.GetComponent<HeadSlider>().SliderParam;
		case (int)PARTS.EYE:
			return gameObject.GetComponent<EyeSlider>().SliderParam;
		case (int)PARTS.ARM:
			return gameObject.GetComponent<ArmSlider>().SliderParam;
		case (int)PARTS.BUST:
			return gameObject.GetComponent<BustSlider>().SliderParam;
		case (int)PARTS.WAIST:
			return gameObject.GetComponent<WaistSlider>().SliderParam;
		case (int)PARTS.LEG:
			return gameObject.GetComponent<LegSlider>().SliderParam;
		default:
			// Indices with no matching part report the neutral value 0.5.
			return 0.5f;
		}
	}

	public string getSliderFunctionName( int slNo ) {
		// Indices from SLIDER_NUM upward return an empty name instead of reading past the table.
		if( slNo >= SLIDER_NUM ){
			return string.Empty;
		}

		return m_sliderFunction[ slNo ];
	}
}
