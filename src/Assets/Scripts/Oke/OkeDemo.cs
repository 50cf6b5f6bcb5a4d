/*
 * Runs a self-playing demo of a swipe-to-chop mini game built on GameMain. Start builds the scene
 * components, and Update advances a timer once the start flag is set. That timer fires 35 one-shot
 * events which show a finger, animate a swipe and queue a swipe direction in m_demoSwipe. Update
 * then compares the queued direction with OkeObject.BlowType. A match plays a hit with animation,
 * sounds, a particle and a combo count; a mismatch calls fallTarai and cuts the count. A touch, or
 * the final event at 16 seconds, returns to the menu.
 */
using UnityEngine;

public class OkeDemo : GameMain
{
	public UIAtlas m_okeAtlas;

	private OBoxObject m_boxObject;
	private OkeObject m_okeObject;
	private SmokeObject m_smokeObject;

	private GameObject m_ptclParent;

	private OkeSwipeObject m_oSwipeObject;
	private FingerObject m_fingerObject;

	private const float SLASH01_MAX = 0.3f;
	private const float SLASH02_MAX = 0.2f;
	private const float SLASH03_MAX = 0.15f;
	private const float WAIT_MAX = 0.5f;
	private const float WAIT02_MAX = 0.3f;
	
	private const float FAILED_WAIT = 0.3f;

	private int m_darumaMode;

	private int m_chopPower = 0;

	private float m_slashCnt = 0.0f;

	private float m_demoCnt = 0.0f;
	private bool m_demoPush = false;
	/// <summary>
	/// One flag per timed event in Update's switch; a flag is set when its event fires, so each
	/// event runs only once.
	/// </summary>
	private bool[] m_demoSwitch;
	/// <summary>
	/// -1 means no swipe is queued; Update resets it to -1 after handling a queued swipe.
	/// </summary>
	private int m_demoSwipe = -1;
	/// <summary>
	/// Indexed by a BlowType value to pick the angle for swipeFinger, so only indices 0 and 1 are
	/// valid.
	/// </summary>
	private int[] m_demoSwipeAngle = new int[]{0,4};

	// Use this for initialization
	public override void Start()
	{
		// Set ahead of base.Start(), so the flag is already true while the base class initialises.
		m_demoFlg = true;
		base.Start();
		
		m_gameCountMax = 45;
		
		m_girlAnimator.playBodyAnimation("Attack_Idle");
		m_girlAnimator.playHeadAnimation("Idle");
		
		m_girlAnimator.changeBodyAnimationSpeed(1.0f);
		// Only the two attack clips run at double speed; other body clips keep speed 1.0.
		m_girlAnimator.changeBodyAnimationSpeed(2.0f,"Attack_01");
		m_girlAnimator.changeBodyAnimationSpeed(2.0f,"Attack_02");
		
		m_ptclParent = new GameObject("ParticleParent");

		GameObject target = new GameObject("OkeObject");
		
		target.transform.parent = this.gameObject.transform;
		target.transform.localPosition = Vector3.zero;
		target.transform.localRotation = Quaternion.Euler(Vector3.zero);
		target.transform.localScale = Vector3.one;
				
		// The box and oke components share the "OkeObject" GameObject, so they are positioned
		// together under this transform.
		m_boxObject = target.AddComponent<OBoxObject>();
		m_boxObject.m_sceneAtlas = m_okeAtlas;
		
		m_okeObject = target.AddComponent<OkeObject>();
		m_okeObject.m_sceneAtlas = m_okeAtlas;
				
		m_smokeObject = m_commonPanel.AddComponent<SmokeObject>();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;
		
		
		m_taraiParent = new GameObject("TaraiParent");

		m_taraiParent.transform.parent = target.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;	
		m_taraiParent.transform.localScale = Vector3.one;
		
		
		m_blackObject = target.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;
		
		
		m_oSwipeObject = m_commonPanel.AddComponent<OkeSwipeObject>();
		m_oSwipeObject.m_sceneAtlas = m_okeAtlas;

		int clothNo = m_clothManager.ClothNumber[(int)ClothManager.ClothType.TYPE_TOP];
		
		if(clothNo == 8 || clothNo == 1)
		{
			m_boxObject.BoxPosition = new Vector3(0.0f,-205.0f,0.0f);
			m_boxObject.BoxSize = new Vector3(348.0f,280.0f,1.0f);
		}
		
		m_fingerObject = m_commonPanel.AddComponent<FingerObject>();
		m_fingerObject.m_sceneAtlas = m_gameAtlas;
		
		DemoObject demoObject = m_commonPanel.AddComponent<DemoObject>();
		demoObject.m_sceneAtlas = m_gameAtlas;
		demoObject.appDemoObject();
		
		
		m_bgmName = "Daruma_BGM";
		
		
		// Size 35 matches cases 0 to 34 in Update's schedule.
		m_demoSwitch = new bool[35];
		
		for(int i = 0;i < 35;++i)
		{
			m_demoSwitch[i] = false;
		}	
		
		m_timeFlg = true;
		
		GameObject.Destroy(m_targetObject.gameObject);
	}
	
	// Update is called once per frame
	public override void Update()
	{
		if(!MyNavigater.Instance.FadeFlg)
		{
			base.Update();
			
			// One-shot spawn of the scene pieces, cleared below so it runs on a single frame.
			if(m_startCallFlg)
			{
				m_smokeObject.appSmoke(new Vector3(-120.0f,-200.0f,0.0f));
				m_smokeObject.appSmoke(new Vector3(0.0f,-240.0f,0.0f));
				
				m_boxObject.appBox();
				
				m_okeObject.appOke(200);
				
				m_oSwipeObject.appSwipeObject();				
			
				m_startCallFlg = false;
			}
			
			
			if(TouchInput.checkTouch())
			{
				backMenu();
			}
			
			if (m_startFlg)
			{
				// Seconds since the start flag was set; every timed event compares against it.
				m_demoCnt += Time.deltaTime;
				
				for(int i = 0;i < 35;++i)
				{
					if(!m_demoSwitch[i])
					{
						switch(i)
						{
						case 0:
							// With i = 0 this fires at 4.5 s.
							if(m_demoCnt >= 4.5f + i * 0.4f)
							{
								m_fingerObject.appFinger(Vector3.zero);
								
								m_demoSwitch[i] = true;
							}
							break;
							
						case 1:
						case 4:
						case 7:
						case 10:
						case 13:
						case 16:
						case 19:
						case 22:
						case 25:
						case 28:
							// Events repeat in groups of three spaced 0.6 s apart (3 ×
							// SLASH02_MAX). For example, i = 1 fires at 5.8 s, i = 4 at 6.4 s and
							// i = 28 at 11.2 s.
							if(m_demoCnt >= 5.8f + (i - 1) * SLASH02_MAX)
							{
								m_fingerObject.swipeFinger(m_demoSwipeAngle[m_okeObject.BlowType]);
								
								m_demoSwitch[i] = true;
							}
							break;
							
						case 2:
						case 5:
						case 8:
						case 11:
						case 14:
						case 17:
						case 20:
						case 23:						
						case 26:
						case 29:
							// Queues the current BlowType, so these swipes always count as a
							// match. For example, i = 2 fires at 6.0 s and i = 29 at 11.4 s.
							if(m_demoCnt >= 6.0f + (i - 2) * SLASH02_MAX)
							{
								m_demoSwipe = m_okeObject.BlowType;
								
								m_demoSwitch[i] = true;
							}
							break;
							
						case 3:
						case 6:
						case 9:
						case 12:
						case 15:
						case 18:
						case 21:
						case 24:
						case 27:
							// Shows the finger again 0.2 s after each queued swipe; for example, i
							// = 3 fires at 6.2 s.
							if(m_demoCnt >= 6.2f + (i - 3) * SLASH02_MAX)
							{
								m_fingerObject.appFinger(Vector3.zero);
								
								
								m_demoSwitch[i] = true;
							}
							break;
							
						case 30:
							if(m_demoCnt >= 2.0f)
							{
								m_oSwipeObject.appSwipeObject();																
								
								m_demoSwitch[i] = true;
							}
							break;
							
						case 31:
							if(m_demoCnt >= 14.0f)
							{
								m_fingerObject.appFinger(Vector3.zero);
								
								m_demoSwitch[i] = true;
							}
							break;
							
						case 32:
							if(m_demoCnt >= 14.2f)
							{
								// Picks the opposite direction: BlowType 0 gives 1, and anything
								// else gives 0.
								int angle = m_okeObject.BlowType == 0 ? 1 : 0;
								
								m_fingerObject.swipeFinger(m_demoSwipeAngle[angle]);
								
								m_demoSwitch[i] = true;
							}
							break;
							
						case 33:
							if(m_demoCnt >= 14.4f)
							{
								int angle = m_okeObject.BlowType == 0 ? 1 : 0;
								// Queues that opposite direction, so the comparison below takes
								// the failure branch.
								m_demoSwipe = angle;
								
								m_demoSwitch[i] = true;
							}
							break;
							
						case 34:
							if(m_demoCnt >= 16.0f)
							{
								backMenu();
								
								m_demoSwitch[i] = true;
							}
							break;
						}
					
					}
				}	

				
				
				//更新
				if(!m_okeObject.AllBlow)
				{
					// The queued swipe is compared against BlowType as it is on this frame, and
					// only while not everything has been blown.
					if(m_demoSwipe != -1)
					{
						int type = m_okeObject.BlowType;
						
						if(m_demoSwipe == type)
						{												
							//アニメーション
							if(type == 0)
							{
								m_girlAnimator.changeBodyAnimation("Attack_01",0.1f);
							}
							else
							{
								m_girlAnimator.changeBodyAnimation("Attack_02",0.1f);
							}
							
							m_girlAnimator.changeHeadAnimation("Attack",0.1f);
							m_girlAnimator.changeHandTrailEnable(true);
							
							// Random.Range with integer bounds excludes the maximum, so this plays
							// "Cut01" or "Cut02".
							Singleton<SoundPlayer>.instance.playSE("Cut0" + Random.Range(1,3));
							
							m_okeObject.blowOke();
						
							appParticle(1.0f);
						
							Singleton<SoundPlayer>.instance.playSE("Air_Cut");
							Singleton<SoundPlayer>.instance.playSE("Daruma02");	
							
							appComboCount(new Vector3(-0.2f,-0.2f,0.0f));							
						}
						else
						{
							// The drop height grows with m_heightPoint; for example, 1.0 gives y =
							// 160.
							fallTarai(new Vector3(-80.0f,80.0f + 80.0f * m_heightPoint,0.0f), new Vector3(0.8f,0.8f,1.0f) );
							
							minusMainCount(4.0f);
							banishComboCount();
						}
						
						m_demoSwipe = -1;
					}			
				}
				else
				{
					// Once AllBlow is true, no more swipes are processed and the end flag is
					// raised.
					m_endFlg = true;
				}
			}
			
			checkIdleAnimation();
		}
	}
	
	private void appParticle(float scale)
	{
		// Loads and instantiates the hit effect prefab on each call, then parents it under the
		// shared particle parent.
		GameObject particleObj = Instantiate(Resources.Load("Effect/Eff_Hit_1s")) as GameObject;
		
		particleObj.transform.parent = m_ptclParent.transform;
		particleObj.transform.localPosition = new Vector3(-1.2f,5.8f,0.0f);
		particleObj.transform.localScale = new Vector3(scale,scale,scale);
		
		// Destroyed after the duration of the first ParticleSystem found in its children.
		Destroy(particleObj,particleObj.GetComponentInChildren<ParticleSystem>().duration);
	}
}
