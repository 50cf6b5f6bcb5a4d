/*
 * Builds a row of five beer-bottle sprites that slide left across the screen and then break
 * according to a power value. updateBeerBottle moves the row and reports when it has crossed,
 * checkXRatio gives its position as a fraction of the travel width, and checkPower grades how near
 * the row is to x = 0. startBreak switches Update to countDestroy, which handles each bottle after
 * a staggered delay: the first power bottles are cut into a flung top and a standing bottom with
 * beer particles, and the rest are knocked away whole. Once all five are handled, checkParticle
 * makes the beer streams shrink and fall. destroyBeerBottle removes the whole row.
 */
using UnityEngine;

public class BeerBottleObject : SpriteObject
{
	private const int     BOTTLE_NUM = 5;
	private const float   DEFAULT_X  = 740f;
	private const float   DEFAULT_Y  = -40f;
	private const float   BOTTLE_DIFF_X = 60f;
	private const float   BOTTLE_DIFF_SIZE = 6f;

	private const float   POWER_MIN = 120f;
	private const float   POWER_MAX = 240f;

	private const int     FRONT_DEPTH = 10000;
	private const int     BACK_DEPTH  = 0;

	private Vector3 BOTTLE_B_SIZE = new Vector3(49f, 95f, 1f);
	private Vector3 BOTTLE_T_SIZE = new Vector3(49f, 84f, 1f);
	private Vector3 BOTTLE_M_SIZE = new Vector3(49f, 179f, 1f);

	private GameObject m_bottleParent = null;

	/// <summary>
	/// Per bottle: 0 pending, 1 cut, 2 knocked away whole. m_breakMode is 0 idle, 1 breaking and 2
	/// fading particles.
	/// </summary>
	private int[]      m_breakPattern = new int[BOTTLE_NUM];
	private float[]    m_breakCnt     = new float[BOTTLE_NUM];
	private int        m_breakMode    = 0;
	private int        m_breakPower   = 0;

	private void Update() {

		if(m_bottleParent != null) {
			
			switch(m_breakMode) {
			case 1:
				countDestroy();
				break;
			case 2:
				checkParticle();
				break;
			}

		}

	}

	public void appBeerBottle() {

		m_bottleParent = new GameObject("BottleParent");
		m_bottleParent.transform.parent        = this.gameObject.transform;
		m_bottleParent.transform.localPosition = new Vector3(DEFAULT_X, DEFAULT_Y, 0f);
		m_bottleParent.transform.localScale    = Vector3.one;

		for(int i=0; i<BOTTLE_NUM; i++) {
			GameObject bottle = new GameObject("Bottle" + (i+1));
			bottle.transform.parent        = m_bottleParent.transform;
			// Bottles are spaced 60 apart around the parent: x = -120, -60, 0, 60, 120.
			bottle.transform.localPosition = new Vector3((i -2) * BOTTLE_DIFF_X, 0f, 0f);
			bottle.transform.localScale    = Vector3.one;

			GameObject objM = new GameObject();
			createObjectSprite(objM, "Bottle_M", "st02_beer", (2+i));
			objM.transform.parent        = bottle.transform;
			// Parts shift by 6 per index: the whole sprite rises 6*(i-1), the bottom half is 6*i
			// shorter and the top half 6*i taller. Bottle i=2 is raised 6, with a bottom 83 tall
			// and a top 96 tall.
			objM.transform.localPosition = new Vector3(0f, 6f * (i-1), 0f);
			objM.transform.localScale    = BOTTLE_M_SIZE;

			GameObject objB = new GameObject();
			UISprite spriteB = createObjectSprite(objB, "Bottle_B", "st02_beer_0" + (i+1) + "b", (2+i));
			// Top pivot makes the bottom half hang down from the bottle's origin, and bottom pivot
			// below makes the top half stand up from it, so the two halves meet there.
			spriteB.pivot = UIWidget.Pivot.Top;
			spriteB.type = UISprite.Type.Sliced;
			objB.transform.parent        = bottle.transform;
			objB.transform.localPosition = Vector3.zero;
			objB.transform.localScale    = BOTTLE_B_SIZE - new Vector3(0f, 6f * i, 0f);
			objB.SetActive(false);

			GameObject objT = new GameObject();
			UISprite spriteT = createObjectSprite(objT, "Bottle_T", "st02_beer_0" + (i+1) + "t", (2+i));
			spriteT.pivot = UIWidget.Pivot.Bottom;
			spriteT.type = UISprite.Type.Sliced;
			objT.transform.parent        = bottle.transform;
			objT.transform.localPosition = Vector3.zero;
			objT.transform.localScale    = BOTTLE_T_SIZE + new Vector3(0f, 6f * i, 0f);
			objT.SetActive(false);

			GameObject splash = new GameObject();
			createObjectSprite(splash, "Splash", "splash");
			splash.transform.parent        = bottle.transform;
			splash.transform.localPosition = Vector3.zero;
			splash.transform.localScale    = Vector3.zero;
			// The splash grows from zero to 351 in 0.3 s while fading out over 0.2 s. It stays
			// hidden until appParticleEffect shows it.
			TweenScale.Begin(splash, 0.30f, new Vector3(351f, 351f, 0f));
			TweenAlpha.Begin(splash, 0.20f, 0);
			splash.SetActive(false);

			m_breakPattern[i] = 0;
			m_breakCnt[i] = 0f;
			
		}

		m_breakMode = 0;
		m_breakPower = 0;

	}

	public bool updateBeerBottle(float moveSpd) {

		if (m_bottleParent != null) {
			Vector3 p = m_bottleParent.transform.localPosition;
			// Moves 180 * moveSpd left and 20 * moveSpd down per second. Starting at x = 740, it
			// reports done once x reaches -740, a travel of 1480.
			p.x -= Time.deltaTime * 180f * moveSpd;
			p.y -= Time.deltaTime * 20f * moveSpd;
			m_bottleParent.transform.localPosition = p;
			
			if(p.x <= -740) {
				return true;
			}
		}

		return false;
	}

	public Vector3 BottlePosition
	{
		get {

			if ( m_bottleParent != null ) {

				return m_bottleParent.transform.localPosition;
			}

			return Vector3.zero;
		}
	}

	public float checkXRatio() {
	
		if(m_bottleParent != null) {
			// Dividing by the 1480 travel gives 0.5 at the start, 0 at center and -0.5 at the end.
			return m_bottleParent.transform.localPosition.x / 1480.0f;
		}
		return 0.0f;
	}

	/// <summary>
	/// Five bands widen by 30 around x = 0: |x| &lt; 30 gives 5, &lt; 60 gives 4, down to &lt; 150
	/// giving 1, and anything else 0. The bounds are strict, so x = -45 gives 4 and x = 30 gives 4.
	/// </summary>
	public int checkPower() {
		float x = m_bottleParent.transform.localPosition.x;
		for(int i=0; i<5; i++) {
			if(x < ( 30 + i * 30)  && x > (-30 - i * 30)) {
				return 5 - i;
			}
		}

		return 0;
	}

	/// <summary>
	/// Power is how many bottles, counted from index 0, get cut; 5 cuts them all.
	/// </summary>
	public void startBreak(int power) {


		m_breakPower = power;

		m_breakMode = 1;
	}

	/// <summary>
	/// Adds gravity-driven 2D physics with a fixed angle and a random push right (120 to 240) and
	/// up (80). Rotation is tweened to 250 degrees over 0.5 s while it fades over 1 s. Every sprite
	/// under the object is lifted to FRONT_DEPTH + 1 so it draws in front.
	/// </summary>
	private void setForce(GameObject obj) {
		
		Rigidbody2D rigid = obj.AddComponent<Rigidbody2D>();
		rigid.mass = 1f;
		rigid.angularDrag = 0.05f;
		rigid.gravityScale = 1f;
		rigid.fixedAngle = true;
		TweenRotation.Begin(obj, 0.50f, Quaternion.Euler(0,0,250));
		TweenAlpha.Begin(obj, 1f, 0);
		rigid.AddForce(new Vector2(UnityEngine.Random.Range(POWER_MIN, POWER_MAX), 80));
		
		//Front
		UISprite [] sprList = obj.GetComponentsInChildren<UISprite>();
		foreach(UISprite spr in sprList) {
			spr.depth = FRONT_DEPTH + 1;
		}
		


	}

	private void appParticleEffect(GameObject parentObj) {
		GameObject ptcle = Instantiate(Resources.Load ("Effect/Eff_Beer_03")) as GameObject;
		ptcle.name = "BeerParticle";
		
		ptcle.transform.parent = parentObj.transform ;
		ptcle.transform.localPosition = Vector3.zero;
		ptcle.transform.localScale = Vector3.one;
		// Render queue 3500 draws the particles after the standard transparent queue (3000).
		ptcle.renderer.material.renderQueue = 3500;
		parentObj.transform.FindChild("Splash").gameObject.SetActive(true);


	}

	/// <summary>
	/// Bottle i is handled once its timer passes 0.2 + 0.04i s, so bottle 4 goes at 0.36 s. Bottles
	/// are read by child index, which matches their creation order. breakTotal counts only bottles
	/// already handled before this frame, so mode 2 starts one frame after the last bottle goes.
	/// </summary>
	public void countDestroy() {

		int breakTotal = 0;


		for (int i=0; i<BOTTLE_NUM; i++) {

			GameObject bottle = m_bottleParent.transform.GetChild(i).gameObject;

			if(m_breakPattern[i] == 0) {
				m_breakCnt[i] += Time.deltaTime;
				if(m_breakCnt[i] >= 0.2f + 0.04f * i) {
					if(m_breakPower > i) {
						foreach(GameObject part in Utility.GetChildren(bottle, true)) {
							switch(part.name) {
							case "Bottle_M":
								part.SetActive(false);
								break;
							case "Bottle_T":
								part.SetActive(true);
								setForce(part);
								break;
							case "Bottle_B":
								part.SetActive(true);
								break;
							}
						}
						appParticleEffect(bottle);
						m_breakPattern[i] = 1;

						// The cut sound plays once per break, with the first bottle: Critical_Cut
						// when all five are cut, Ninja_Cut otherwise.
						if(i == 0) {
							if(m_breakPower == BOTTLE_NUM) {
								Singleton<SoundPlayer>.instance.playSE("Critical_Cut");
							}else{
								Singleton<SoundPlayer>.instance.playSE("Ninja_Cut");
							}
						}
						Singleton<SoundPlayer>.instance.playSE("Beer");
					}else{
						setForce(bottle);
						m_breakPattern[i] = 2;
					}
				}
			}else{
				breakTotal++;
			}


		}

		if(breakTotal >= BOTTLE_NUM) {
			m_breakMode = 2;
		}


	}

	/// <summary>
	/// After 0.6 s of playback, each cut bottle's beer particles lose 0.25 s of lifetime and gain
	/// 30 gravity per second, stopping once lifetime drops below 0.1.
	/// </summary>
	private void checkParticle() {

		for (int i=0; i<BOTTLE_NUM; i++) {
			if(m_breakPattern[i] == 1) {
				GameObject bottle = m_bottleParent.transform.GetChild(i).gameObject;
				GameObject beerPtcleObj = bottle.transform.FindChild("BeerParticle").gameObject;
				ParticleSystem ptcle = beerPtcleObj.particleSystem;

				if(ptcle.isPlaying && ptcle.time >= 0.6f &&
				   ptcle.startLifetime >= 0.10f) {
					ptcle.startLifetime -= Time.deltaTime * 0.25f;
					ptcle.gravityModifier += Time.deltaTime * 30;
				}
			}
		}

	}

	public void destroyBeerBottle() {
		Destroy(m_bottleParent);
	}




}
