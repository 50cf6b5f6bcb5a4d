/*
 * Draws a row of life-bar sprites and a finisher badge, and tracks the current and maximum life
 * counts behind them. LifeMax must be set before Initialize, which builds one hidden, fading
 * sprite per point and finds the font, light and level children of m_lifeFontObject. setDepth
 * relies on those objects, so it must come after Initialize. Update then reveals the bars one by
 * one, minusLife and plusLife fade bars out or in at the top end, and finisherActive,
 * finisherBanish and resetFinisherLevel drive the badge's level sprites and a zooming copy of it.
 */
using UnityEngine;

// °”•s
public class LifeBar : MonoBehaviour
{
	/// <summary>
	///  ‘ž”–Îd
	/// </summary>
	
	// F
	private const int MAX_LEVEL			= 3;
	
	// •
	private const float BAR_DIFF		= 28.0f;
	/// <summary>
	/// Bars are placed 28 units apart (BAR_DIFF) but scaled 30 wide, so neighbouring bars overlap
	/// by 2 units.
	/// </summary>
	private const float BAR_W			= 30.0f;
	private const float BAR_H			= 20.0f;
	// F•
	private const float APP_DIFF		= 6.0f;
	
	public UIAtlas m_gameAtlas;
	public GameObject m_lifeFontObject;
	
	private GameObject m_fontObject;			// Ã§b
	
	private GameObject m_lvObject;				// îóÒ
	private GameObject m_lightObject;			// õóÒ
	private GameObject m_cloneObject;			// Úît
	
	private BoxCollider m_collider;
	
	private int m_lifePoint;					// Ý½°I
	private int m_lifeMax;						// Ý½°Ì¾³
	
	private GameObject[] m_lifeObjects;			// °obW FÌõ
	
	/// <summary>
	/// Frame counter for the intro reveal; Update adds one per frame until every bar has been
	/// shown.
	/// </summary>
	private int m_count;						// °Ìo»J
	
	private int	m_finisherMode;
	private int	m_finisherLevel;
	
	// [ú»
	public void Initialize()
	{
		// Ý½°¶¬
		m_lifePoint		= m_lifeMax;
		// One sprite per point, so the array length is m_lifeMax; the index math in minusLife and
		// plusLife stays within that length.
		m_lifeObjects	= new GameObject[m_lifePoint];
		for(int i=0;i<m_lifePoint;i++)
		{
			// °Ìt[ð€µ
			string lifeBarName	= (string.Empty + (i+1)).PadLeft(2,'0');
			m_lifeObjects[i]	= new GameObject(lifeBarName);
			UISprite lifeBarSpr	= m_lifeObjects[i].AddComponent<UISprite>();
			lifeBarSpr.atlas	= m_gameAtlas;
			lifeBarSpr.spriteName	= "hp_bar_" + lifeBarName;
			
			m_lifeObjects[i].transform.parent		= this.gameObject.transform;
			m_lifeObjects[i].transform.localScale	= new Vector3(BAR_W,BAR_H,1);
			m_lifeObjects[i].transform.localPosition	= new Vector3(BAR_DIFF*i,0,0);
			// Rs[l¬I¹¡ÉµÄ¢é
			TweenAlpha lifeBarAlpha		= TweenAlpha.Begin(m_lifeObjects[i],0.3f,1);
			lifeBarAlpha.from			= 0;
			lifeBarAlpha.enabled		= false;
			m_lifeObjects[i].SetActive(false);
			
			// qIuWFNg[ðt
			m_lifeObjects[i].AddComponent<LifeBarChild>();
		}
		
		// I}[p[cîñXV
		m_fontObject	= m_lifeFontObject.transform.FindChild("font").gameObject;	
		m_lightObject	= m_lifeFontObject.transform.FindChild("light").gameObject;	
		m_lvObject		= m_lifeFontObject.transform.FindChild("level").gameObject;	
		m_lvObject.SetActive(false);
		
		// The finisher collider is searched under the light object, which is then hidden;
		// FinisherCollider exposes it to callers.
		m_collider		= m_lightObject.GetComponentInChildren<BoxCollider>();
		
		// I}[úÊð\¦·é
		m_lightObject.SetActive(false);
	}
	
	// XV
	void Update()
	{
		// While the navigator is fading, the reveal pauses and m_count does not advance.
		if (MyNavigater.Instance.FadeFlg)
        {
            return;
        }
		// Stops once every bar has had its turn: with 3 points the limit is 6 * 3 = 18 frames.
		if (m_count >= APP_DIFF*m_lifePoint)
		{
			return;
		}
		
		for(int i=0;i<m_lifePoint;i++)
		{
			// Bar i appears on frame i * 6, so three bars start their 0.3 s fade-in on frames 0, 6
			// and 12.
			if (m_count == (i*APP_DIFF))
			{
				m_lifeObjects[i].SetActive(true);
				m_lifeObjects[i].GetComponent<TweenAlpha>().Play(true);
			}
		}
		
		m_count++;
	}
	
	// [x
	public int setDepth(int nDepth)
	{
		// Stacks depths upward from nDepth. With nDepth 10 and 3 points, the under sprite gets 11,
		// the bars 12 to 14, font 15, light 16 and level 17. The method returns 17 so the caller
		// can continue above it.
		int	lifeDepth	=	nDepth;
		// Ý½°º
		GameObject	lifeUnder	=	gameObject.transform.parent.FindChild("lifebar_under").gameObject;
		lifeUnder.GetComponent<UISprite>().depth	=	++lifeDepth;
		// Ý½°
		for (int i=0 ; i<m_lifePoint ; i++)
		{
			// Only the first m_lifePoint bars are re-layered; after damage the higher bars keep
			// their old depth.
			m_lifeObjects[i].GetComponent<UISprite>().depth	=	lifeDepth + i + 1;
		}
		
		lifeDepth	+=	m_lifePoint;
		
		m_fontObject.GetComponent<UISprite>().depth		=	++lifeDepth;	// Ã§b
		m_lightObject.GetComponent<UISprite>().depth	=	++lifeDepth;	// õóÒ
		m_lvObject.GetComponent<UISprite>().depth		=	++lifeDepth;	// îóÒ
		
		return	lifeDepth;
	}

	// ÁÁ·‚á
	public bool minusLife(int lp)
	{
		// Fades bars out from the top index down: with 5 points and lp 2, bars 4 and 3 play their
		// tween in reverse to alpha 0. Each bar is activated first, so one not yet revealed by
		// Update can still animate.
		if (m_lifePoint > 0)
		{
			for(int i=0;i<lp;i++)
			{
				int j = m_lifePoint - (i + 1);
				if (j < 0)
				{
					break;
				}
				m_lifeObjects[j].SetActive(true);
				TweenAlpha twa	= m_lifeObjects[j].GetComponent<TweenAlpha>();
				twa.enabled	= true;
				twa.Play(false);
			}
			// ª©Zªf«È¢o
			m_lifePoint -= lp;
		}
		
		// The count is not clamped: 2 points minus 3 gives -1. The result is true whenever the
		// count is at or below zero, including when nothing was left to remove.
		return m_lifePoint <= 0;
	}
	
	// ^—Í
	public bool plusLife(int lp)
	{
		// Refills bars upward from the current count and refuses when already full. With 3 of 5
		// and lp 4, bars 3 and 4 fade in, index 5 ends the loop, and 7 is clamped to 5. Returns
		// true whenever a refill was attempted.
		if (m_lifePoint < m_lifeMax)
		{
			for (int i=0 ; i<lp ; i++)
			{
				int	j	=	m_lifePoint + i;
				if (j >= m_lifeMax)
				{
					break;
				}
				
				m_lifeObjects[j].SetActive(true);
				TweenAlpha	twa	=	m_lifeObjects[j].GetComponent<TweenAlpha>();
				twa.enabled	= true;
				twa.Play(true);
			}
		
			// ª©Zªfæ³ñ
			m_lifePoint += lp;
			if (m_lifePoint > m_lifeMax)
			{
				m_lifePoint	= m_lifeMax;
			}
			return true;
		}
		return false;
	}
	
	// Út
	public void finisherActive()
	{
		// Each call below level 3 restarts the badge's scale tween and the light's colour tween,
		// plays the cut sound and raises the level by one; at level 3 only the mode is set.
		if (m_finisherLevel < MAX_LEVEL)
		{
			TweenScale ts	= m_lifeFontObject.GetComponent<TweenScale>();
			ts.enabled	= true;
			ts.Reset();
			TweenColor tc	= m_lightObject.GetComponent<TweenColor>();
			tc.enabled	= true;
			tc.Reset();
			m_lightObject.SetActive(true);
			Singleton<SoundPlayer>.instance.playSE("Cut");
			if (m_finisherLevel < MAX_LEVEL)
			{
				m_finisherLevel++;
			}
			// Level 2, for example, selects "hp_bar_00tl_02" for the light and "br_2" for the
			// level badge.
			m_lightObject.GetComponent<UISprite>().spriteName	= "hp_bar_00tl_" + m_finisherLevel.ToString().PadLeft(2,'0');
			m_lvObject.SetActive(true);
			m_lvObject.GetComponent<UISprite>().spriteName	= "br_" + m_finisherLevel;
		}
		// The mode becomes 1 on every call, whether or not the level rose.
		m_finisherMode	= 1;

	}
	
	// I}[jê
	public void finisherBanish()
	{
		// Ã§b
		m_cloneObject	= (GameObject.Instantiate(m_lifeFontObject)) as GameObject;
		m_cloneObject.transform.parent			= this.gameObject.transform.parent;
		m_cloneObject.transform.localPosition	= new Vector3(-140.0f, 0.0f, 0.0f);
		m_cloneObject.transform.localScale		= Vector3.one;
		TweenScale	cloneTs	= m_cloneObject.GetComponent<TweenScale>();
		cloneTs.enabled	= false;
		cloneTs.duration		= 0.3f;
		cloneTs.from			= Vector3.one;
		cloneTs.to				= new Vector3(5,5,1);
		cloneTs.style			= UITweener.Style.Once;
		cloneTs.eventReceiver	= gameObject;
		cloneTs.callWhenFinished	= "cloneDestroy";
		cloneTs.enabled	= true;
		cloneTs.Play(true);
		
		// qIuWFNg
		foreach (UISprite child in m_cloneObject.GetComponentsInChildren<UISprite>())
		{
			TweenAlpha.Begin(child.gameObject,0.3f,0);
		}
		
		// ÃÐõóÒ
		GameObject	lightObj	= m_cloneObject.transform.FindChild("light").gameObject;
		// Removing the copied colour tween stops it from changing the copy's light while the copy
		// fades.
		Destroy(lightObj.GetComponent<TweenColor>());
		
		Singleton<SoundPlayer>.instance.playSE("Cut");
		
		// IuWFNg
		m_lifeFontObject.transform.localScale	=	Vector3.one;
		TweenScale	fontTs	= m_lifeFontObject.GetComponent<TweenScale>();
		fontTs.enabled	= false;
		
		m_lightObject.SetActive(false);
		m_lvObject.SetActive(false);
	}
	
	// I}[OÊjü
	private void cloneDestroy()
	{
		// Called by name from the copy's TweenScale through callWhenFinished.
		Destroy(m_cloneObject);
	}
	
	// KäÌ¾³êÉ·‚
	public void resetFinisherLevel()
	{
		// The next finisherActive then shows level 1 again.
		m_finisherLevel	= 0;
	}
	
	// vpeB
	public int FinisherMode
	{
		set { m_finisherMode	= value; }
		get { return	m_finisherMode; }
	}
	public int FinisherLevel
	{
		set { m_finisherLevel	= value; }
		get { return	m_finisherLevel; }
	}
	public BoxCollider FinisherCollider
	{
		get { return	m_collider; }
	}
	public int LifePoint
	{
		set { m_lifePoint	= value; }
		get { return	m_lifePoint; }
	}
	public int LifeMax
	{
		set { m_lifeMax	= value; }
		get { return	m_lifeMax; }
	}
}
