/*
 * Scene sprite helpers for batting plus a collision latch. HitLineObject, HomeRunObject and
 * PitcherObject each build one UISprite child with createObjectSprite, placed and sized by their
 * own constants. The home-run banner shows for about one second after activeHomeRun, and the
 * pitcher animation runs between playPitcherAnim and resetPitcherAnim. WallCollider raises a flag
 * on any collision and leaves it set until its reader clears it.
 */
using UnityEngine;

public class HitLineObject : SpriteObject
{
	private Vector3 HIT_POSITION = new Vector3(40f, -180f, 0);
	private Vector3 HIT_SIZE = new Vector3(603f, 81f, 1f);

	public void appHitLine ()
	{
		GameObject hitLine = new GameObject ();
		UISprite sprite = createObjectSprite (hitLine, "HitLine", "st03_hit");
		sprite.alpha = 0.50f;

		hitLine.transform.parent = this.gameObject.transform;
		hitLine.transform.localPosition = HIT_POSITION;
		hitLine.transform.localScale = HIT_SIZE;

		// Alpha ping-pongs between 0.5 and 1 over 0.4 s.
		TweenAlpha tween = TweenAlpha.Begin (hitLine, 0.40f, 1.0f);
		tween.style = UITweener.Style.PingPong;

	}
}

public class HomeRunObject : SpriteObject
{
	
	private GameObject m_homerunObject;
	private float      m_homerunCnt    = 0f;
	private float      HOMERUN_MAX     = 1f;
	
	private Vector3    HOMERUN_POSITION = new Vector3(0f, 264.5f, 0f);
	private Vector3    HOMERUN_SIZE     = new Vector3(852f, 107f, 0);
	
	public void appHomeRunObject() {
		
		m_homerunObject = new GameObject ();
		createObjectSprite (m_homerunObject, "HomeRun", "st03_homerun_00");
	
		
		m_homerunObject.transform.parent        = this.gameObject.transform;
		m_homerunObject.transform.localPosition = HOMERUN_POSITION;
		m_homerunObject.transform.localScale    = HOMERUN_SIZE;
		UISpriteAnimation anim = m_homerunObject.AddComponent<UISpriteAnimation>();
		anim.framesPerSecond = 15;
		anim.namePrefix = "st03_homerun_";
		anim.loop = true;
		// Hidden until activeHomeRun. Update reads m_homerunObject every frame, so
		// appHomeRunObject must run before the first Update.
		m_homerunObject.SetActive (false);
	}
	
	private void Update() {
		
		if (m_homerunObject.activeSelf) {
			m_homerunCnt += Time.deltaTime;
			// Counts active time and hides the banner after HOMERUN_MAX seconds, resetting the
			// timer for the next home run.
			if (m_homerunCnt >= HOMERUN_MAX) {
				m_homerunCnt = 0f;
				m_homerunObject.SetActive (false);
			}
		}
	}
	
	public void activeHomeRun() {
		m_homerunObject.SetActive (true);
	}

}


public class PitcherObject : SpriteObject
{
	
	private Vector3 PITCHER_POSITION = new Vector3(11.5f, 82.5f, 0);
	private Vector3 PITCHER_SIZE     = new Vector3(73f, 129f, 0);
	
	private UISpriteAnimation m_pitcherAnim;
	
	public void appPitcherObject ()
	{
		
		GameObject pitcherObject = new GameObject ();
		createObjectSprite (pitcherObject, "Pitcher", "st03_pitcher_00");
		
		pitcherObject.transform.parent = this.gameObject.transform;
		pitcherObject.transform.localPosition = PITCHER_POSITION;
		pitcherObject.transform.localScale = PITCHER_SIZE;
		
		m_pitcherAnim = pitcherObject.AddComponent<UISpriteAnimation>();
		m_pitcherAnim.framesPerSecond = 6;
		m_pitcherAnim.namePrefix = "st03_pitcher_";
		m_pitcherAnim.loop = false;
		// The animation plays once and starts disabled, so the pitcher holds still until
		// playPitcherAnim.
		m_pitcherAnim.enabled = false;
		
	}
	
	public void playPitcherAnim(){
		m_pitcherAnim.enabled = true;

	}
	public void resetPitcherAnim() {
		// Rewinds to the first frame so the next pitch replays from the start.
		m_pitcherAnim.Reset();
		m_pitcherAnim.enabled = false;
	}
}

public class WallCollider : MonoBehaviour
{
	private bool m_collisionFlg = false;
	public bool CollisionFlg
	{
		get {
				return m_collisionFlg;
		}
		set {
				m_collisionFlg = value;
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Only sets the flag; BattingMain clears it after handling the hit.
		m_collisionFlg = true;


	}
}
