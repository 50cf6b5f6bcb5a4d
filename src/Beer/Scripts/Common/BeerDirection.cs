/*
 * Runs the stage intro camera sequence as a frame-driven state machine on the inherited m_dirMode
 * and m_dirCnt. It waits, shows the title, then pans the layers right and left across two fades,
 * jumping the layout while the screen is covered. It finishes by shrinking the zoomed scene down
 * to 1.1 and calling endFunction. Every transform change made to m_allParent is repeated on each
 * bamboo object so they stay aligned.
 */
using UnityEngine;

public class BeerDirection : GameDirection
{
	public GameObject m_allParent;
	public GameObject m_frontObject;
	public GameObject m_centerObject;
	/// <summary>
	/// Every entry receives the same position and scale as m_allParent, both at start and during
	/// the sequence.
	/// </summary>
	public GameObject[] m_bambooObjects;

	//スタート
	public override void Start()
	{
		base.Start();
		// The scene begins at double size, shifted 400 units right.
		m_allParent.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
		m_allParent.transform.localPosition = new Vector3(400.0f, 0.0f, 0.0f);
		foreach (GameObject bamboo in m_bambooObjects)
		{
			bamboo.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
			bamboo.transform.localPosition = new Vector3(400.0f, 0.0f, 0.0f);
		}
	}
	
	//アップデート
	public override void Update()
	{
		if(!m_endFlg)
		{
			switch(m_dirMode)
			{
			case 0:
				m_dirCnt += Time.deltaTime;
				// Steps 0 and 1 are pure waits of 0.6 and 2.8 seconds, measured on m_dirCnt, which
				// is reset at each transition.
				if(m_dirCnt >= 0.6f)
				{
					m_dirCnt = 0.0f;
					startMainTitle();
					m_dirMode++;
				}
				break;
				
			case 1:
				m_dirCnt += Time.deltaTime;
				if(m_dirCnt >= 2.8f)
				{
					m_dirCnt = 0.0f;
					m_fadeObject.startReturnFade(0.5f);
					m_bgmMode = 1;
					m_dirMode++;
				}
				break;
				
			case 2:
				// Steps 2 and 3 both keep panning, so motion continues while the fade closes.
				moveParent(20.0f);
				m_dirCnt += Time.deltaTime;
				if(m_dirCnt >= 2.0f)
				{
					m_fadeObject.startFade(0.5f,0.5f);
					m_dirCnt = 0.0f;
					m_dirMode++;
				}
				break;
				
			case 3:
				moveParent(20.0f);
				// The layout is moved only once the fade reports WaitFlg, so the jump to (-300,
				// -200) happens off screen.
				if(m_fadeObject.WaitFlg)
				{
					// The front and center layers go back to zero, while the parent and bamboo are
					// offset. The later pan moves them all from these starting points.
					m_allParent.transform.localPosition = new Vector3(-300.0f, -200.0f, 0.0f);
					m_frontObject.transform.localPosition = Vector3.zero;
					m_centerObject.transform.localPosition = Vector3.zero;
					foreach (GameObject bamboo in m_bambooObjects)
					{
						bamboo.transform.localPosition = new Vector3(-300.0f, -200.0f, 0.0f);
					}
					m_dirMode++;
				}
				break;
				
			case 4:
				moveParent(-20.0f);
				m_dirCnt += Time.deltaTime;
				if(m_dirCnt >= 2.5f)
				{
					m_fadeObject.startFade(0.5f,0.5f);
					m_dirCnt = 0.0f;
					m_dirMode++;
				}
				break;
				
			case 5:
				moveParent(-20.0f);
				if(m_fadeObject.WaitFlg)
				{
					m_frontObject.transform.localPosition = Vector3.zero;
					m_centerObject.transform.localPosition = Vector3.zero;
					m_allParent.transform.localPosition = Vector3.zero;
					// Zooming to 4 here lets step 6 shrink it back. At 2 units per second, going
					// from 4 to 1.1 takes about 1.45 seconds.
					m_allParent.transform.localScale = new Vector3(4.0f, 4.0f, 1.0f);
					foreach (GameObject bamboo in m_bambooObjects)
					{
						bamboo.transform.localPosition = Vector3.zero;
						bamboo.transform.localScale = new Vector3(4.0f, 4.0f, 1.0f);
					}
					m_dirMode++;
				}
				break;
				
			case 6:
				scaleParent(-2.0f);
				// The check uses only x. Per-frame steps can take the scale slightly below 1.1,
				// which endFunction then snaps back.
				if(m_allParent.transform.localScale.x <= 1.1f)
				{
					m_endFlg = true;
					endFunction();
				}
				break;
			}
		}
		// The base update runs every frame, including after the sequence has ended.
		base.Update();
	}
	
	//親を動かす
	private void moveParent(float spd)
	{
		m_allParent.transform.localPosition += new Vector3(Time.deltaTime * spd, 0.0f, 0.0f);
		m_frontObject.transform.localPosition += new Vector3(Time.deltaTime * spd, 0.0f, 0.0f);
		// The center layer moves at half speed, which gives a parallax effect against the front
		// layer and the parent.
		m_centerObject.transform.localPosition += new Vector3(Time.deltaTime * spd * 0.5f, 0.0f, 0.0f);
		foreach (GameObject bamboo in m_bambooObjects)
		{
			bamboo.transform.localPosition += new Vector3(Time.deltaTime * spd, 0.0f, 0.0f);
		}
	}
	
	private void scaleParent(float scale)
	{
		m_allParent.transform.localScale += new Vector3(Time.deltaTime * scale, Time.deltaTime * scale, 0.0f);
		foreach (GameObject bamboo in m_bambooObjects)
		{
			bamboo.transform.localScale += new Vector3(Time.deltaTime * scale, Time.deltaTime * scale, 0.0f);
		}
	}
	
	public override void endFunction()
	{
		base.endFunction();
		// These values match the step 6 end state exactly, so the scene ends at 1.1 and zero
		// offset however far the last frame overshot.
		m_allParent.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
		m_allParent.transform.localPosition = Vector3.zero;
		m_frontObject.transform.localPosition = Vector3.zero;
		m_centerObject.transform.localPosition = Vector3.zero;
		foreach (GameObject bamboo in m_bambooObjects)
		{
			bamboo.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
			bamboo.transform.localPosition = Vector3.zero;
		}
	}
}
