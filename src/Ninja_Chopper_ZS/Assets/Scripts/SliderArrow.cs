/*
 * Hides every arrow each frame while AllActive is off, otherwise runs ShopArrow's update, and
 * passes scroll values to the UIScrollBar on this object.
 */
using UnityEngine;

public class SliderArrow : ShopArrow {

	public override void Update () {
		// 表示中だけスクロール位置で矢印を出す
		if(AllActive)
		{
			base.Update();
		}
		else
		{
			for(int i = 0; i < m_arrowArray.Length; i++)
			{
				m_arrowArray[i].SetActive(false);
			}
		}
	}

	// スクロール位置
	public float ScrollValue {
		set { this.gameObject.GetComponent<UIScrollBar>().scrollValue = value; }
	}
}
