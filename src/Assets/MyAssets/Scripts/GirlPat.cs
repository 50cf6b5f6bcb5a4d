/*
 * Runs a touch-driven head-pat interaction. startPatMode interpolates a camera position, published
 * through OriginalPosition, toward a height-adjusted target, then starts a touch loop and a
 * tutorial hint. The loop raycasts touches against the head and bust colliders and drives body
 * animation speed from horizontal finger speed. On release it grades the pat by duration and peak
 * speed into a judgement number that picks a reaction animation and emotion. The shared m_isEnd
 * flag stops the loop and the hint, whether it is set by the loop itself or by endPatMode.
 */
using UnityEngine;
using System.Collections;

public class GirlPat : MonoBehaviour {
	private MenuCamera m_menuCamera;
	private GyroRotate m_gyroRotate;
	private GirlAnimator m_girlAnimator;

	private HeightSlider m_heightSlider;
	private HeerSlider m_heerSlider;

	[SerializeField]
	private Camera m_nguiCamera;
	[SerializeField]
	private BoxCollider m_headCollider;
	[SerializeField]
	private BoxCollider m_bustCollider;

	[SerializeField]
	private MenuMain m_menuMain;
	[SerializeField]
	private CommonMenu m_commonMenu;

	[SerializeField]
	private UISprite m_fingerSprite;
	[SerializeField]
	private UISprite m_arrowSprite;

	[SerializeField]
	private GameObject m_waitWindow;

	[SerializeField]
	private GirlEmotion m_girlEmotion;

	// パット位置調整
	private readonly Vector3 PAT_CAMERA_POS = new Vector3(-8f, 11.5f, -3f);

	private const float CAMERA_MOVE_SECOND = 0.5f;

	private const float TUTORIAL_LOOP_SECOND = 1f;
	private const float TUTORIAL_WAIT_SECOND = 0.5f;
	/// <summary>
	/// The finger sprite swings between x = 0 and x = 110 in the sprite's local space.
	/// </summary>
	private const float FINGER_OFFSET_X = 110f;
	private const float FINGER_DEFAULT_Y = 72f;

	// パット速度関係
	private const float PAT_SPEED_MAX = 20f;
	private const float PAT_SPEED_MIN = 0.5f;
	/// <summary>
	/// Divides the per-frame touch X delta to get animation speed, and also splits peak speed into
	/// slow (≤10) and fast at release.
	/// </summary>
	private const float PAT_SPEED_JUDG = 10f;
	/// <summary>
	/// A pat of at most 1 s counts as short, at least 8 s as long, and anything between as medium.
	/// </summary>
	private const float PAT_TIME_LOW = 1f;
	private const float PAT_TIME_HIGH = 8f;

	// SEパラメータ
	private const float PAT_SE_PARAM = 20f;

	/// <summary>
	/// After 5 consecutive still frames the speed clamp is skipped, so a zero speed reaches the
	/// animator and stops the animation.
	/// </summary>
	private const float STOP_COUNT_MAX = 5f;

	// カメラポジション
	private Vector3 m_startPosition;
	private Vector3 m_originalPosition;
	private int m_stopCount;

	/// <summary>
	/// Written after every held-touch frame, so the next frame's delta measures movement since the
	/// previous frame.
	/// </summary>
	private float m_touchX;
	/// <summary>
	/// Accumulates speed and plays the SE each time the total exceeds 20. At the minimum 0.5 that
	/// takes 41 frames; at the maximum 20 it takes 2.
	/// </summary>
	private float m_seParam;

	// モード中か終了処理中かフラグ
	private bool m_isPatMode;
	/// <summary>
	/// True from the head hit until release; the tutorial hint stops as soon as it is set.
	/// </summary>
	private bool m_isPatting;
	private bool m_isEnd;
	/// <summary>
	/// True while _patModeAfter plays the reaction.
	/// </summary>
	private bool m_isMotion;

	/// <summary>
	/// PAT_CAMERA_POS plus the height offset computed in startPatMode; both camera moves use it.
	/// </summary>
	private Vector3 m_patCameraPosition;

	private TweenPosition m_twPos;

	public bool IsPatMode {
		get { return m_isPatMode; }
	}

	public bool IsEnd {
		get { return m_isEnd; }
	}

	public bool IsMotion {
		get { return m_isMotion; }
	}

	public Vector3 PatCameraPosition {
		// Returns the constant base, not the height-adjusted m_patCameraPosition.
		get { return PAT_CAMERA_POS; }
	}

	public Vector3 MoveStartPosition {
		get { return m_startPosition; }
	}

	public Vector3 OriginalPosition {
		get { return m_originalPosition; }
	}

	private void Awake(){
		m_startPosition = Vector3.zero;
		m_originalPosition = Vector3.zero;
		m_isPatMode = false;
		m_menuCamera = this.gameObject.GetComponent<MenuCamera>();
		m_gyroRotate = this.gameObject.GetComponent<GyroRotate>();
		// The tagged object must exist at Awake, or the GetComponent call on it throws.
		GameObject girl = GameObject.FindGameObjectWithTag("Girl_M");
		m_girlAnimator = girl.GetComponent<GirlAnimator>();
		// Kept off outside the mode so raycasts cannot hit them.
		m_headCollider.enabled = false;
		m_bustCollider.enabled = false;
		m_heightSlider = girl.GetComponent<HeightSlider>();
		m_heerSlider = girl.GetComponent<HeerSlider>();
	}

	private void Start(){
		// インジケーター本体
		GameObject window = m_waitWindow.transform.FindChild("window").gameObject;
		UILabel text = m_waitWindow.transform.FindChild("text").GetComponent<UILabel>();

		// Window width is the label's scaled width plus 80 of padding; height is fixed at 80.
		window.transform.localScale = new Vector3(text.transform.localScale.x * text.relativeSize.x + 80f, 80f, 1f);

		// The tween runs 0.5 s from the window's current position to zero. It is disabled here so
		// it plays only when _patPleaseWait calls Play.
		m_twPos = TweenPosition.Begin(m_waitWindow, 0.5f, Vector3.zero);
		m_twPos.from = m_waitWindow.transform.localPosition;
		m_twPos.enabled = false;
		// Tangent 2 at the start and 0 at the end make the slide decelerate into place.
		m_twPos.animationCurve.MoveKey(0, new Keyframe(0f, 0f, 2f, 2f));
		m_twPos.animationCurve.MoveKey(1, new Keyframe(1f, 1f, 0f, 0f));

		m_waitWindow.SetActive(false);
	}

	public void startPatMode(){
		m_isEnd = false;
		m_isPatting = false;
		m_isPatMode = true;
		m_touchX = 0f;
		m_headCollider.enabled = true;
		m_bustCollider.enabled = true;
		m_startPosition = m_gyroRotate.OriginalPos;
		m_originalPosition = m_startPosition;

		// カメラが対象に対して垂直になるポジション
		float height = m_heightSlider.SliderParam + (m_heerSlider.HeerEnable ? 0.16f : 0f);
		// Centres the value on 0.5 and scales it by 2.5: slider 0.5 without heels gives 0; 0.5
		// plus the 0.16 heel term gives 0.4.
		height = (height - 0.5f) * 2.5f;
		m_patCameraPosition = PAT_CAMERA_POS + new Vector3(0f, height, 0f);

		StartCoroutine(_patStartCameraMove());
	}

	public void startPleaseWait(){
		StartCoroutine(_patPleaseWait());
	}

	/// <summary>
	/// Linear 0.5 s move. The loop ends before rate reaches 1, so the final assignment snaps
	/// exactly to the target. The touch loop starts only after the move, so touches during it are
	/// ignored.
	/// </summary>
	private IEnumerator _patStartCameraMove(){
		Vector3 endPosition = m_patCameraPosition;

		float tNow = Time.time;
		while(Time.time-tNow < CAMERA_MOVE_SECOND){
			float rate = (Time.time-tNow)/CAMERA_MOVE_SECOND;
			m_originalPosition = Vector3.Lerp(m_startPosition, endPosition, rate);
			yield return null;
		}
		m_originalPosition = endPosition;

		StartCoroutine(_patMode());
		StartCoroutine(_patTutorial());

		m_commonMenu.disableButton();
		m_commonMenu.enableBackButton();
		m_commonMenu.enableHelpButton();
	}

	private IEnumerator _patMode(){
		float patTime = 0f;
		float patSpeed = 0f;
		// -1 means no judgement; it stays -1 when endPatMode ends the loop.
		int judgNo = -1;

		// SE用
		m_seParam = 0f;

		while(!m_isEnd){
			if(TouchInput.checkTouchContinue()){
				Vector2 touchPos = TouchInput.checkTouchingPosition();
				if(!m_isPatting){
					// タッチされた場所のチェック
					if(TouchInput.checkTouch()){
						// Rays reach 20 units from the NGUI camera.
						float distance = 20f;
						Ray ray = m_nguiCamera.ScreenPointToRay(touchPos);
						RaycastHit hit = new RaycastHit();
						if(Physics.Raycast(ray, out hit, distance)){
							if(hit.collider == m_headCollider){
								m_girlAnimator.changeBodyAnimation("Nade_02", 0.2f);
								m_girlAnimator.changeHeadAnimation("Idle", 0.2f);
								// Speed 0 freezes the stroke clip, so it moves only while the
								// finger moves.
								m_girlAnimator.changeBodyAnimationSpeed(0f);
								m_isPatting = true;
							}else if(hit.collider == m_bustCollider){
								// A bust touch ends the mode at once with judgement 5, without
								// saving a pat count.
								m_isEnd = true;
								judgNo = 5;
							}
						}
					}
				}else{
					// キャラアニメーションスピード
					float spd = Mathf.Abs(touchPos.x - m_touchX)/PAT_SPEED_JUDG;

					// 止まってるかチェック
					if(spd == 0f){
						// Counts consecutive motionless frames; any movement resets the count.
						++m_stopCount;
					}else{
						m_stopCount = 0;
					}

					// 速度を固定するかとかなんとか
					if(m_stopCount < STOP_COUNT_MAX){
						// spd is the pixel delta divided by 10. A 50-pixel move gives 5, 300 is
						// clamped to 20, and 2 is raised to 0.5.
						if(spd > PAT_SPEED_MAX){
							spd = PAT_SPEED_MAX;
						}
						if(spd < PAT_SPEED_MIN){
							spd = PAT_SPEED_MIN;
						}
					}

					// パット速度を記憶
					if(spd > patSpeed){
						// Peak of the clamped speed, so at most 20.
						patSpeed = spd;
					}

					m_girlAnimator.changeBodyAnimationSpeed(spd);
					if(spd != 0f){
						// Only frames with non-zero speed count toward the duration.
						patTime += Time.deltaTime;
					}

					// SE
					m_seParam += spd;
					if(m_seParam > PAT_SE_PARAM){
						m_seParam = 0f;
						Singleton<SoundPlayer>.instance.playSE("Pat");
					}
				}
				m_touchX = touchPos.x;
			}else if(TouchInput.checkTouchEnded()){
				// A release without patting changes nothing and the loop keeps running.
				if(m_isPatting){
					m_touchX = 0f;
					m_isPatting = false;
					m_isEnd = true;

					int timeJudg = 0;
					int spdJudg = 0;

					// For example, 3 s at peak 15 gives timeJudg 1 and spdJudg 1, so judgNo is 2.
					if(patTime <= PAT_TIME_LOW){
						timeJudg = 0;
					}else if(patTime >= PAT_TIME_HIGH){
						timeJudg = 2;
					}else{
						timeJudg = 1;
					}

					if(patSpeed <= PAT_SPEED_JUDG){
						spdJudg = 0;
					}else{
						spdJudg = 1;
					}

					// 配分
					switch(timeJudg){
					// Short pats give 0 regardless of speed; medium give 1 or 2 and long give 3 or
					// 4, for slow or fast.
					case 0:
						judgNo = 0;
						break;
					case 1:
						judgNo = (spdJudg == 0) ? 1 : 2;
						break;
					case 2:
						judgNo = (spdJudg == 0) ? 3 : 4;
						break;
					}

					// 回数記録
					SaveData.savePatCount();

					Debug.Log("PatTime:" + patTime);
					Debug.Log("PatSpeed:" + patSpeed);
					Debug.Log("Judg No:" + judgNo);
				}
			}

			yield return null;
		}

		m_commonMenu.disableButton();

		// Not awaited, so the reaction plays while the menu switch below happens.
		StartCoroutine(_patModeAfter(judgNo));

		// When endPatMode ends the loop, the menu return comes from elsewhere.
		if(judgNo != -1){
			m_menuMain.backMenuSelectFromPatMode();
		}
	}

	private IEnumerator _patModeAfter(int judgNo){
		m_isMotion = true;

		int lv = SaveData.NowLevel;
		// Levels up to 25 map to 0, 26–50 map to 2, and above 50 map to 1. Level 40 therefore
		// gives 2.
		int emType = (lv<=25) ? 0 : (lv<=50) ? 2 : 1;

		switch(judgNo){
		case 0:
			// Arguments are body clip, head clip, speed, emotion type, emotion seconds and wait
			// seconds.
			yield return StartCoroutine(_patAfterAnimation("Idle", "Idle", 1f, 3, 1f, 0f));
			break;
		case 1:
			switch(emType){
			case 0:
				yield return StartCoroutine(_patAfterAnimation("Nade_04", "Idle", 0.75f, 3, 1f, 1.67505f));
				break;
			case 1:
				yield return StartCoroutine(_patAfterAnimation("Nade_04", "Nade_04", 0.75f, 4, 1f, 1.67505f));
				break;
			case 2:
				yield return StartCoroutine(_patAfterAnimation("Nade_03", "Nade_03", 1f, 1, 1f, 5f));
				break;
			}
			break;
		case 2:
			switch(emType){
			case 0:
				yield return StartCoroutine(_patAfterAnimation("Nade_04", "Idle", 0.75f, 0, 1f, 1.67505f));
				break;
			case 1:
				yield return StartCoroutine(_patAfterAnimation("Nade_04", "Ikari_02", 0.75f, 5, 1f, 1.67505f));
				break;
			case 2:
				yield return StartCoroutine(_patAfterAnimation("Ikari_03", "Ikari_01", 1f, 2, 1f, 2.333f));
				break;
			}
			break;
		case 3:
			switch(emType){
			case 0:
				yield return StartCoroutine(_patAfterAnimation("Nade_04", "Idle", 0.75f, 4, 1f, 1.67505f));
				break;
			case 1:
				yield return StartCoroutine(_patAfterAnimation("Nade_03", "Nade_03", 1f, 1, 2f, 5f));
				break;
			case 2:
				yield return StartCoroutine(_patAfterAnimation("Nade_03", "Nade_03", 1f, 1, 1f, 5f));
				break;
			}
			break;
		case 4:
			switch(emType){
			case 0:
				yield return StartCoroutine(_patAfterAnimation("Idle", "Idle", 1f, 2, 1f, 1.67505f));
				break;
			case 1:
				yield return StartCoroutine(_patAfterAnimation("Ikari_03", "Ikari_01", 1f, 2, 2f, 2.333f));
				break;
			case 2:
				yield return StartCoroutine(_patAfterAnimation("PunPun", "PunPun", 1f, 2, 3f, 3.333f));
				break;
			}
			break;
		case 5:
			switch(emType){
			case 0:
				yield return StartCoroutine(_patAfterAnimation("Idle", "Idle", 1f, 0, 1f, 0f));
				break;
			case 1:
			case 2:
				yield return StartCoroutine(_patAfterAnimation("Touch_A01", "Ikari_02", 1f, 2, 2f, 1.5f));
				break;
			}
			break;
		}

		// Runs after every branch, including -1, which matches no case.
		m_girlAnimator.changeBodyAnimationSpeed(1f);
		m_girlAnimator.changeHeadAnimationSpeed(1f);
		m_girlAnimator.changeBodyAnimation("Idle", 0.2f);
		m_girlAnimator.changeHeadAnimation("Idle", 0.2f);

		m_isMotion = false;
	}

	private IEnumerator _patAfterAnimation(string bodyAnimName, string faceAnimName, float animSpeed, int emType, float emSecond, float waitSecond){
		m_girlAnimator.changeBodyAnimationSpeed(animSpeed);
		m_girlAnimator.changeHeadAnimationSpeed(animSpeed);
		m_girlAnimator.changeBodyAnimation(bodyAnimName, 0.2f);
		m_girlAnimator.changeHeadAnimation(faceAnimName, 0.2f);
		if(emType != -1){
			m_girlEmotion.playEmotion(emType, emSecond, false);
		}
		// The caller's yield holds the reset to idle until this wait ends.
		yield return new WaitForSeconds(waitSecond);
	}

	private IEnumerator _patTutorial(){
		m_fingerSprite.gameObject.SetActive(true);
		m_arrowSprite.gameObject.SetActive(true);

		m_fingerSprite.alpha = 0f;
		m_arrowSprite.alpha = 0f;

		yield return new WaitForSeconds(TUTORIAL_WAIT_SECOND);

		// Runs until patting starts or the mode ends, checked both per cycle and per frame.
		while(!m_isPatting && !m_isEnd){
			float tNow = Time.time;
			while(Time.time-tNow < TUTORIAL_LOOP_SECOND){
				if(m_isPatting || m_isEnd){
					break;
				}
				float rate = (Time.time-tNow)/TUTORIAL_LOOP_SECOND;
				// A triangle wave over each 1 s cycle: rate 0.25 gives 0.5, and the finger then
				// sits at x = 55.
				float loopRate = 1f - Mathf.Abs(rate-0.5f)*2f;
				m_arrowSprite.alpha = loopRate;
				// The finger fades in during the first cycle only; after that its alpha is held at
				// 1.
				if(m_fingerSprite.alpha < 1f){
					m_fingerSprite.alpha = rate;
				}
				m_fingerSprite.transform.localPosition = new Vector3(loopRate*FINGER_OFFSET_X, FINGER_DEFAULT_Y, 0f);
				yield return null;
			}
			m_fingerSprite.alpha = 1f;
			yield return null;
		}

		m_fingerSprite.gameObject.SetActive(false);
		m_arrowSprite.gameObject.SetActive(false);
	}

	public void endPatMode(){
		// Stops the touch loop and the tutorial on their next frame.
		m_isEnd = true;
		m_headCollider.enabled = false;
		m_bustCollider.enabled = false;
		StartCoroutine(_patEndCameraMove());
	}

	private IEnumerator _patEndCameraMove(){
		Vector3 startPosition = m_patCameraPosition;
		Vector3 endPosition = m_startPosition;

		float tNow = Time.time;
		while(Time.time-tNow < CAMERA_MOVE_SECOND){
			float rate = (Time.time-tNow)/CAMERA_MOVE_SECOND;
			m_originalPosition = Vector3.Lerp(startPosition, endPosition, rate);
			yield return null;
		}
		m_originalPosition = endPosition;
		// Cleared only after the return move, so IsPatMode stays true during it.
		m_isPatMode = false;
	}

	private IEnumerator _patPleaseWait(){
		m_waitWindow.SetActive(true);
		m_twPos.Play(true);

		float tNow = Time.time;
		while(Time.time-tNow < TUTORIAL_LOOP_SECOND){
			yield return null;
		}

		// The reverse play and the following 0.5 s wait match the tween's 0.5 s duration before
		// the window is hidden.
		m_twPos.Play(false);

		tNow = Time.time;
		while(Time.time-tNow < CAMERA_MOVE_SECOND){
			yield return null;
		}

		m_waitWindow.SetActive(false);

		m_menuMain.backMenuSelectFromPatMode();
		m_commonMenu.enableButton();
	}
}
