/*
 * Builds a black sprite child under this object at half opacity, stretched to 1240 by 800 and
 * hidden at first; ChopMain shows it during the finisher camera step and hides it again with
 * setActive.
 */
using UnityEngine;

public class BlackObject : SpriteObject {

	private GameObject m_blackObject;

	private void Start(){
		m_blackObject = new GameObject ();
		UISprite blackSprite = createObjectSprite (m_blackObject, "BlackBack", "black", 20000);
		blackSprite.alpha = 0.5f;
		
		m_blackObject.transform.parent = this.gameObject.transform;
		m_blackObject.transform.localPosition = Vector3.zero;
		m_blackObject.transform.localScale = new Vector3 (1240.0f, 800.0f, 1.0f);
		m_blackObject.SetActive (false);
	}

	public void setActive(bool active){
		m_blackObject.SetActive (active);
	}
}
