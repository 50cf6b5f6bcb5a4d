/*
 * Each frame, shows or hides the two inherited arrow objects to match the scroll bar on the same
 * game object, then runs the base update.
 */
using UnityEngine;

public class ShopArrow : ArrowObject {
	private UIScrollBar m_scrollBar;

	public override void Start () {
		base.Start();
		m_scrollBar = this.gameObject.GetComponent<UIScrollBar>();
	}

	public override void Update () {
		// A bar size of exactly 1 hides both arrows. Otherwise a scroll value of 0 shows only the
		// first arrow, 1 shows only the second, and anything between shows both.
		if(m_scrollBar.barSize != 1)
		{
			if(m_scrollBar.scrollValue == 0.0f)
			{
				m_arrowArray[0].SetActive(true);
				m_arrowArray[1].SetActive(false);
			}
			else if(m_scrollBar.scrollValue == 1.0f)
			{
				m_arrowArray[0].SetActive(false);
				m_arrowArray[1].SetActive(true);
			}
			else
			{
				m_arrowArray[0].SetActive(true);
				m_arrowArray[1].SetActive(true);
			}
		}
		else
		{
			m_arrowArray[0].SetActive(false);
			m_arrowArray[1].SetActive(false);
		}

		base.Update();
	}
}
