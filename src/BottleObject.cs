/*
 * Builds a bottle from a bottom sprite and a top sprite that meet at y = 0, which is the cut line,
 * all under one parent. appBottle must run first. After that, alphaBottle, fallBottle,
 * cuttingBottle and destroyBottle act on the objects it created.
 */
using UnityEngine;

public class BottleObject : SpriteObject {

	private const float ALPHA_TIME = 0.5f;
	private const float FALL_TIME = 0.2f;
	private const float FALL_HEIGHT = 480.0f;
	private const string BOTTLE_STR = "st01_bottle_";

	// 斬る線(y=0)の下と上
	private Vector3 BOTTOM_POS = new Vector3(0.0f, -20.0f, 0.0f);
	private Vector3 BOTTOM_SCALE = new Vector3(72.0f, 40.0f, 1.0f);
	private Vector3 TOP_POS = new Vector3(0.0f, 45.0f, 0.0f);
	private Vector3 TOP_SCALE = new Vector3(72.0f, 90.0f, 1.0f);

	private GameObject m_bottleParent;
	private GameObject m_bottomObject;
	private GameObject m_topObject;

	// 瓶を置く
	public void appBottle(){
		m_bottleParent = new GameObject ("BottleParent");
		m_bottleParent.transform.parent = this.gameObject.transform;
		m_bottleParent.transform.localPosition = Vector3.zero;
		m_bottleParent.transform.localScale = Vector3.one;

		m_bottomObject = new GameObject();
		createObjectSprite(m_bottomObject, "BottleBottom", BOTTLE_STR + "b");
		m_bottomObject.transform.parent = m_bottleParent.transform;
		m_bottomObject.transform.localPosition = BOTTOM_POS;
		m_bottomObject.transform.localScale = BOTTOM_SCALE;

		m_topObject = new GameObject();
		createObjectSprite(m_topObject, "BottleTop", BOTTLE_STR + "t");
		m_topObject.transform.parent = m_bottleParent.transform;
		m_topObject.transform.localPosition = TOP_POS;
		m_topObject.transform.localScale = TOP_SCALE;
	}

	// 透明から出す
	public void alphaBottle(){
		foreach (UISprite sprite in m_bottleParent.GetComponentsInChildren<UISprite>()) {
			sprite.alpha = 0.0f;
			TweenAlpha.Begin(sprite.gameObject, ALPHA_TIME, 1.0f);
		}
	}

	// 斬られた上側が飛んで消える(強いほど飛ぶ)
	public void cuttingBottle(int power){
		Rigidbody2D rb = m_topObject.AddComponent<Rigidbody2D>();
		rb.mass = 1.0f;
		rb.angularDrag = 0.05f;
		rb.gravityScale = 1.0f;
		rb.fixedAngle = true;
		// Random.Range with ints excludes the maximum, so the sideways factor is -20 to 19. For
		// power = 3 the upward force is 120 and the sideways force is between -60 and 57.
		rb.AddForce(new Vector2(Random.Range(-20, 20) * power, 40 * power));

		// fixedAngle stops the physics body from rotating, so this tween alone gives the top its
		// random tilt of -80 to 79 degrees.
		TweenRotation.Begin(m_topObject, 0.5f, Quaternion.Euler(0.0f, 0.0f, Random.Range(-80, 80)));
		TweenAlpha.Begin(m_topObject, 0.8f, 0.0f);
	}

	/// <summary>
	/// Destroying the parent also removes both halves, including a cut top that has faded but still
	/// exists.
	/// </summary>
	public void destroyBottle(){
		Destroy(m_bottleParent);
	}

	// 上から箱に落ちてくる
	public void fallBottle(){
		m_bottleParent.transform.localPosition = new Vector3(0.0f, FALL_HEIGHT, 0.0f);
		TweenPosition tp = TweenPosition.Begin(m_bottleParent, FALL_TIME, Vector3.zero);
		// The start tangent of 2 and end tangent of 0 make the fall fast at first and flat as it
		// lands on the box over 0.2 s.
		tp.animationCurve.MoveKey(0, new Keyframe(0, 0, 2.0f, 2.0f));
		tp.animationCurve.MoveKey(1, new Keyframe(1, 1, 0, 0));
	}
}
