/*
 * Builds a pool of 5 by 3 milk sprites when the object starts and replays a random burst of them
 * in appMilk. Start makes each sprite a child of a new MilkParent object, invisible and at zero
 * scale, with a scale tween and a fade component, and then deactivates it. appMilk(power) turns on
 * the first power rows and gives each sprite a random variant, grid spot and delay before
 * replaying both animations. Each finished scale tween calls playMilkSE.
 */
using UnityEngine;

public class MilkObject : SpriteObject {

	private const int MILK_NUM = 3;
	private const int POWER_MAX = 5;
	private const string MILK_STR = "st01_milk_sp";

	private GameObject m_milkParent;
	private GameObject[,] m_milkObject;

	private Vector3[] MILK_SCALE = {
		new Vector3(369.0f, 423.0f, 1.0f),
		new Vector3(337.0f, 238.0f, 1.0f),
		new Vector3(349.0f, 382.0f, 1.0f)
	};

	private void Start(){
		m_milkParent = new GameObject ("MilkParent");
		m_milkParent.transform.parent = this.gameObject.transform;
		m_milkParent.transform.localPosition = Vector3.zero;
		m_milkParent.transform.localScale = Vector3.one;

		m_milkObject = new GameObject[POWER_MAX,MILK_NUM];
		for (int i = 0; i < POWER_MAX; i++) {
			for(int j = 0; j < MILK_NUM; j++){
				m_milkObject[i,j] = new GameObject();
				
				// Names run Milk1 to Milk15 as i * 3 + j + 1; the last argument is 15000 + i * j,
				// so i = 2, j = 2 gives 15004.
				UISprite Sprite = createObjectSprite(m_milkObject[i,j],"Milk" + ((i*MILK_NUM)+(j+1)), MILK_STR + j.ToString().PadLeft(2,'0'),15000+(i*j));
				m_milkObject[i,j].transform.parent = m_milkParent.transform;
				m_milkObject[i,j].transform.localPosition = Vector3.zero;
				m_milkObject[i,j].transform.localScale = Vector3.zero;
				
				Sprite.alpha = 0.0f;
				
				// The tween is made here so that appMilk can find it later with GetComponent and
				// reuse it.
				TweenScale begScale = TweenScale.Begin(m_milkObject[i,j],0.1f,MILK_SCALE[j]);
				begScale.eventReceiver = this.gameObject;
				begScale.callWhenFinished = "playMilkSE";

				// Fades from 0 to 0.8 and later back to 0, with 0.3 seconds before the fade-out.
				NewSpriteAlpha sAlpha = m_milkObject[i,j].AddComponent<NewSpriteAlpha>();
				sAlpha.m_startBefore = 0.0f;
				sAlpha.m_endBefore = 0.8f;
				sAlpha.m_startAfter = 0.8f;
				sAlpha.m_endAfter = 0.0f;
				sAlpha.m_delayAfter = 0.3f;
				
				m_milkObject[i,j].SetActive(false);
			}
		}
	}

	public void appMilk(int power){
		// power must be at most POWER_MAX (5) or the array index fails; zero or less shows
		// nothing.
		for (int i = 0; i < power; i++) {
			for(int j = 0; j < MILK_NUM; j++){
				m_milkObject [i,j].SetActive(true);
				
				// One random index picks both the sprite variant and its matching size from
				// MILK_SCALE.
				int rand = Random.Range (0, MILK_NUM);
				
				UISprite sprite = m_milkObject[i,j].GetComponent<UISprite>();
				sprite.spriteName = MILK_STR + rand.ToString().PadLeft(2,'0');
				
				// The integer Random.Range leaves out its upper bound, so x is -300 to 400 and y
				// is -100 to 100, both in steps of 100.
				m_milkObject[i,j].transform.localPosition = new Vector3((-400 + (Random.Range (1, 9) * 100)),(-200 + (Random.Range (1, 4) * 100)), 0.0f);
				m_milkObject[i,j].transform.localScale = Vector3.zero;
				sprite.alpha = 0.0f;
				
				// Gives 0.3, 0.4 or 0.5 seconds, shared by the scale tween and the fade-in so they
				// start together.
				float delay = (Random.Range (3, 6)) / 10.0f; 
				
				// 表示
				TweenScale tScale = m_milkObject[i,j].GetComponent<TweenScale>();
				tScale.delay = delay;
				tScale.from = Vector3.zero;
				tScale.to = MILK_SCALE[rand];
				tScale.Reset();
				tScale.Play(true);
				
				NewSpriteAlpha nSprite = m_milkObject[i,j].GetComponent<NewSpriteAlpha>();
				nSprite.m_delayBefore = delay;
				nSprite.startAlphaAnimation(sprite);
			}
		}
	}

	private void playMilkSE(){
		Singleton<SoundPlayer>.instance.playSE ("Milk");
	}
}
