/*
 * Runs a timing gauge as an arc. A thumb swings back and forth between -50 and +50 degrees on a
 * radius-320 arc whose centre is 261 units below the gauge. A target sits on a radius-310 arc at a
 * random multiple of 8 degrees. Update moves the thumb and, after startScale, grows m_targetScale,
 * which narrows the success window and reshapes two mask sprites to match. stopThumb freezes both,
 * grades the stop into ChopPower 0 to 5 and leaves a fading copy of the thumb. fadeoutChopGauge
 * fades the sprites and then destroys the gauge.
 */
using UnityEngine;

public class ChopGauge : MonoBehaviour {

	private const float TARGET_SPEED = 0.2f;
	private const float FADE_SPEED = 0.2f;
	private const float TIME_SPEED = 30.0f;
	private const float SUCCESS_ANGLE = 20.0f;
	private const float APP_SPEED = 0.1f;
	private const int JUDG_LEVEL = 5;
	private const int TARGET_POS_NUM = 4;

	private GameObject m_thumb;
	private GameObject m_target;
	private GameObject m_frame;
	private GameObject m_content;

	// 判定保存領域
	private GameObject[] m_scaleMask;
	private GameObject m_maskParent;

	/// <summary>
	/// True while the thumb is travelling toward -50 degrees, and false while it travels toward
	/// +50.
	/// </summary>
	private bool m_returnFlg = false;
	private bool m_stopFlg = false;
	private bool m_scaleFlg = false;

	private float m_thumbAngle;
	private float m_targetAngle;
	private int m_chopPower;
	private float m_targetScale; // 0.0 - 1.0
	/// <summary>
	/// A value of zero means scaleTargetPoint uses TARGET_SPEED instead.
	/// </summary>
	private float m_targetSpeed;

	// 斬撃拡大値
	private float[] JUDG_ANGLE = {
		 2.2f,
		 6.5f,
		11.0f,
		15.5f,
		20.0f
	};

	/// <summary>
	/// Sweep speed of the thumb in degrees per second; setSpeed replaces it.
	/// </summary>
	private float m_gaugeSpeed = TIME_SPEED;

	private void Awake(){
		// Each named child must exist in the prefab, or .gameObject on a null Transform throws
		// here.
		m_content = this.gameObject.transform.FindChild ("Gauge_Content").gameObject;
		m_thumb = this.gameObject.transform.FindChild ("Gauge_Thumb").gameObject;
		m_target = this.gameObject.transform.FindChild ("Gauge_Target").gameObject;
		m_frame = this.gameObject.transform.FindChild ("Gauge_Frame").gameObject;
	
		// 位置調整用のスケールを取得
		m_scaleMask = new GameObject[2];
		m_maskParent  = this.gameObject.transform.FindChild ("Gauge_TMask").gameObject;
		for (int i = 0; i < 2; i++) {
			m_scaleMask [i] = m_maskParent.transform.FindChild ("Gauge_TMask_0" + (i + 1)).gameObject;
		}
		
		// デプスの設定
		UISprite contentSprite = m_content.GetComponent<UISprite> ();
		// Each sprite takes the next value of the shared GameMain.SceneDepth and writes it back.
		// As a result content, target, thumb and frame draw in that order, above anything numbered
		// earlier.
		int contentDepth = GameMain.SceneDepth + 1;
		GameMain.SceneDepth = contentDepth;
		contentSprite.depth = contentDepth;
		
		// 的
		UISprite targetSprite = m_target.GetComponent<UISprite> ();
		int targetDepth = GameMain.SceneDepth + 1;
		GameMain.SceneDepth = targetDepth;
		targetSprite.depth = targetDepth;
		
		// サム
		UISprite thumbSprite = m_thumb.GetComponent<UISprite> ();
		int thumbDepth = GameMain.SceneDepth + 1;
		GameMain.SceneDepth = thumbDepth;
		thumbSprite.depth = thumbDepth;
		
		// フレーム
		UISprite frameSprite = m_frame.GetComponent<UISprite> ();
		int frameDepth = GameMain.SceneDepth + 1;
		GameMain.SceneDepth = frameDepth;
		frameSprite.depth = frameDepth;
	}

	public void setTargetPoint(bool demo){
		// Random.Range with ints excludes its max, so targetPoint is -4 to 4 and the angle is -32
		// to 32 in steps of 8; demo mode always uses 0.
		int targetPoint = (demo) ? 0 : Random.Range (-TARGET_POS_NUM, TARGET_POS_NUM + 1);
		m_targetAngle = targetPoint * 8.0f;
		// The added 90 degrees makes angle 0 point straight up. For 8 degrees, the point is at 98
		// degrees: x is about -43.1 and y is about 307 - 261 = 46.0, so positive angles lie to the
		// left.
		float targetRad = Mathf.Deg2Rad * (m_targetAngle + 90.0f);

		m_target.transform.localPosition = new Vector3 (Mathf.Cos (targetRad) * 310.0f, Mathf.Sin (targetRad) * 310.0f - 261.0f, 3.0f);
		m_target.transform.localRotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, m_targetAngle));

		m_maskParent.transform.localPosition = new Vector3 (Mathf.Cos (targetRad) * 310.0f, Mathf.Sin (targetRad) * 310.0f - 261.0f, 0.0f);
		m_maskParent.transform.localRotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, m_targetAngle));
		
		// Slides the whole gauge to y = 200; appChopGauge spawns it at y = 400.
		TweenPosition.Begin (this.gameObject, APP_SPEED, new Vector3 (0.0f, 200.0f, 0.0f));
	}

	public void thumbMove(){
		// At 60 frames per second and the base speed of 30, each step is 0.5 degrees, so one sweep
		// of 100 degrees takes about 3.3 seconds.
		float thumbStep = Time.deltaTime * m_gaugeSpeed;

		if(m_returnFlg){
			m_thumbAngle -= thumbStep;
			if(m_thumbAngle <= -50.0f){
				m_thumbAngle = -50.0f;
				m_returnFlg = false;
			}
		}else{
			m_thumbAngle += thumbStep;
			if(m_thumbAngle >= 50.0f){
				m_thumbAngle = 50.0f;
				m_returnFlg = true;
			}
		}

		float thumbRad = Mathf.Deg2Rad * (m_thumbAngle + 90.0f);
		m_thumb.transform.localPosition = new Vector3 (Mathf.Cos (thumbRad) * 320.0f, Mathf.Sin (thumbRad) * 320.0f - 261.0f ,0.0f);
	}

	public void thumbStopTrail(){
		// Does anything only after stopThumb has set m_stopFlg. The copy fades out and grows by 80
		// over 0.4 seconds, and the copy itself receives destroyLifeBar when the fade ends.
		if (m_stopFlg) {
			GameObject thumb;
			thumb = (GameObject)GameObject.Instantiate (m_thumb);
			thumb.transform.parent = this.gameObject.transform;
			thumb.transform.localPosition = m_thumb.transform.localPosition;
			thumb.transform.localScale = m_thumb.transform.localScale;
			thumb.AddComponent<LifeBarChild>();
		
			TweenAlpha tAlpha = TweenAlpha.Begin(thumb,0.4f,0.0f);
			tAlpha.eventReceiver = thumb;
			tAlpha.callWhenFinished = "destroyLifeBar";

			TweenScale.Begin(thumb,0.4f,	thumb.transform.localScale + new Vector3(80.0f,80.0f,0.0f));

		}
	}

	public void stopThumb(){
		if (!m_stopFlg) {
			m_stopFlg = true;
			// 判定
			if (m_thumbAngle <= (SUCCESS_ANGLE - 14.0f * m_targetScale + m_targetAngle) && m_thumbAngle >= (-SUCCESS_ANGLE + 14.0f * m_targetScale + m_targetAngle)) {
					for (int i = 0; i < JUDG_LEVEL; i++) {
						if (m_thumbAngle <= (JUDG_ANGLE [i] + m_targetAngle) && m_thumbAngle >= (-JUDG_ANGLE [i] + m_targetAngle)) {
							m_chopPower = JUDG_LEVEL - i;
							break;
						} else if (i == (JUDG_LEVEL - 1)) {
							m_chopPower = 0;
						}
					}
			} else {
				m_chopPower = 0;
			}	
			thumbStopTrail ();
			
			float thumbRad = Mathf.Deg2Rad * (m_thumbAngle + 90.0f);
			m_thumb.transform.localPosition = new Vector3 (Mathf.Cos (thumbRad) * 320.0f, Mathf.Sin (thumbRad) * 320.0f - 261.0f ,0.0f);
		}
	}
	
	// 判定位置
	private void scaleTargetPoint(){
		if (m_scaleFlg) {
			
			if(m_targetScale < 1.0f){
				m_targetScale += Time.deltaTime * ((m_targetSpeed == 0.0f) ? TARGET_SPEED : m_targetSpeed);
			}else{
				m_targetScale = 1.0f;
			}
			
			for(int i=0; i < 2; i++){
				Vector3 localPos = m_scaleMask[i].transform.localPosition;
				Vector3 localAngle = m_scaleMask[i].transform.localRotation.eulerAngles;
				Vector3 localSc = m_scaleMask[i].transform.localScale;
				
				// At scale 0.5, each mask sits at y -5.5 and is 70 wide. It is rotated ∓13
				// degrees, matching the outer window edges that stopThumb tests.
				localPos.y = -11.0f + 11.0f * m_targetScale;
				localSc.x = m_targetScale * 140.0f;
				
				localAngle.z = (SUCCESS_ANGLE - 14.0f * m_targetScale) * ((i == 0) ? -1.0f : 1.0f);
				
				m_scaleMask[i].transform.localPosition = localPos;
				m_scaleMask[i].transform.localScale = localSc;
				m_scaleMask[i].transform.localRotation = Quaternion.Euler(localAngle);
			}
		}
	}

	private void Update(){
		if (!m_stopFlg) {
			thumbMove ();
			
			scaleTargetPoint ();
		}
	}
	public int ChopPower {
		get {
			return m_chopPower;
		}
	}
	public void fadeoutChopGauge(){
		TweenAlpha.Begin (m_frame, FADE_SPEED, 0.0f);
		TweenAlpha.Begin (m_thumb, FADE_SPEED, 0.0f);
		TweenAlpha.Begin (m_target, FADE_SPEED, 0.0f);
		// All four fades last the same time, so only the content tween carries the destroy
		// callback.
		TweenAlpha newTween = TweenAlpha.Begin (m_content, FADE_SPEED, 0.0f);
		newTween.eventReceiver = this.gameObject;
		newTween.callWhenFinished = "destroyChopGauge";
	}

	private void destroyChopGauge(){
		GameObject.Destroy(this.gameObject);
	}

	public void setSpeed(int gaugeLv){
		// For example, gaugeLv 10 gives 50 degrees per second.
		m_gaugeSpeed = TIME_SPEED + (gaugeLv * 2);
	}

	public void setScaleSpeed(float speed){
		// For example, 10 becomes 0.1 per second, so the window needs 10 seconds to narrow fully.
		m_targetSpeed = speed * 0.01f;
	}

	public void startScale(){
		if (!m_scaleFlg) {
			m_scaleFlg = true;
		}
	}
	public float TargetAngle {
		get {
			return m_targetAngle;
		}
	}
	public float ThumbAngle {
		get {
			return m_thumbAngle;
		}
		set {
			m_thumbAngle = value;
		}
	}

	public void resetScale(){
		m_targetScale = 0.0f;
	}
	public void resetPosition(){
		// Puts the thumb back at the centre, moving toward +50.
		m_thumbAngle = 0.0f;
		m_returnFlg = false;
	}
	
}
