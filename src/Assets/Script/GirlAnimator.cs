/*
 * Controls a girl model's body Animation on this object, the head Animation on the child "Head",
 * and two hand-trail children, which Awake finds before any call. Every body play records the last
 * clip name per layer in m_bodyName. BodyTime, the layer-synced switch and the per-layer playing
 * check all read those names. Stopping disables an Animation component, freezing the pose where it
 * is, and restarting enables it again.
 */
using UnityEngine;

/// <summary>
/// 女の子モデルのアニメーション管理
/// 体のAnimation（自分）と頭のAnimation（子の頭モデル）、手の軌跡をまとめて扱う
/// </summary>
public class GirlAnimator : MonoBehaviour {
	#region const
	// 頭モデルのオブジェクト名
	private const string HEAD_NAME = "Head";
	// 手の軌跡のオブジェクト名（右手、左手）
	private static readonly string[] HAND_TRAIL_NAME = { "HandTrail_R", "HandTrail_L" };
	// 体アニメーションのレイヤー数（0：全身、1：上半身）
	private const int LAYER_MAX = 2;
	#endregion

	private Animation m_bodyAnimation;		// 体アニメーション
	private Animation m_headAnimation;		// 頭アニメーション
	private GameObject[] m_handTrail;		// 手の軌跡

	// レイヤーごとに最後に再生した体アニメーション名
	private string[] m_bodyName = new string[LAYER_MAX];

	// 体アニメーションが停止中か
	private bool m_bodyStopFlg;

	#region property
	// レイヤーごとの体アニメーションの再生位置（1.0で1回分）
	public float[] BodyTime {
		get {
			// A layer with no recorded clip reports 0.
			float[] time = new float[LAYER_MAX];
			for (int i = 0; i < LAYER_MAX; i++) {
				if (m_bodyName[i] != null) {
					time[i] = m_bodyAnimation[m_bodyName[i]].normalizedTime;
				}
			}
			return time;
		}
	}

	// 体アニメーションが停止中か
	public bool StopFlg {
		get { return m_bodyStopFlg; }
	}
	#endregion

	private void Awake() {
		m_bodyAnimation = gameObject.GetComponent<Animation>();
		// Awake needs the Head child and both trail children. If any of them is missing, a null
		// reference is thrown here.
		m_headAnimation = transform.FindChild(HEAD_NAME).GetComponent<Animation>();

		m_handTrail = new GameObject[HAND_TRAIL_NAME.Length];
		for (int i = 0; i < HAND_TRAIL_NAME.Length; i++) {
			m_handTrail[i] = transform.FindChild(HAND_TRAIL_NAME[i]).gameObject;
		}
	}

	#region body
	// 体アニメーションを最初から再生
	public void playBodyAnimation(string name) {
		playBodyAnimation(name, 0);
	}

	// 体アニメーションをレイヤー指定で最初から再生（同じレイヤーの他のアニメーションは止まる）
	public void playBodyAnimation(string name, int layer) {
		AnimationState state = m_bodyAnimation[name];
		state.layer = layer;
		// Rewinding before Play restarts the clip from its start even if it is already running.
		state.time = 0f;
		m_bodyAnimation.Play(name);
		// The layer must be 0 or 1, since m_bodyName has two slots and any other index throws.
		m_bodyName[layer] = name;
	}

	// 体アニメーションをクロスフェードで切り替え
	public void changeBodyAnimation(string name, float fade) {
		AnimationState state = m_bodyAnimation[name];
		// The clip is rewound only when it is not already playing, so a crossfade to the current
		// clip carries on without a jump.
		if (!m_bodyAnimation.IsPlaying(name)) {
			state.time = 0f;
		}
		state.layer = 0;
		m_bodyAnimation.CrossFade(name, fade);
		m_bodyName[0] = name;
	}

	// レイヤーのアニメーションを、下のレイヤーの再生位置に合わせて切り替え
	public void changeBodyAnimationToLayerSync(string name, float fade, int layer) {
		AnimationState state = m_bodyAnimation[name];
		if (m_bodyName[0] != null) {
			// Starts the new clip at the same point of its cycle as the layer-0 clip. For example,
			// 0.4 through a run makes the upper-body clip begin at 0.4. If nothing has played on
			// layer 0, the clip keeps its own time.
			state.normalizedTime = m_bodyAnimation[m_bodyName[0]].normalizedTime;
		}
		state.layer = layer;
		m_bodyAnimation.CrossFade(name, fade);
		m_bodyName[layer] = name;
	}

	// 体アニメーション全ての速度を変更
	public void changeBodyAnimationSpeed(float speed) {
		// Changes the speed of every body state, including clips that are not playing.
		foreach (AnimationState state in m_bodyAnimation) {
			state.speed = speed;
		}
	}

	// 指定した体アニメーションの速度を変更
	public void changeBodyAnimationSpeed(float speed, string name) {
		m_bodyAnimation[name].speed = speed;
	}

	// 体アニメーションが再生中か
	public bool checkBodyAnimationIsPlaying(string name) {
		return m_bodyAnimation.IsPlaying(name);
	}

	// 指定レイヤーで最後に再生したのがこのアニメーションで、再生中か
	public bool checkBodyAnimationIsPlaying(string name, int layer) {
		// Both conditions must hold. A clip that is playing but was last started on another layer
		// gives false.
		return m_bodyName[layer] == name && m_bodyAnimation.IsPlaying(name);
	}

	// 体アニメーションを一時停止（その場で止める）
	public void stopBodyAnimation() {
		// Only the body is frozen, and StopFlg reports this state. The head keeps playing unless
		// it is stopped separately.
		m_bodyAnimation.enabled = false;
		m_bodyStopFlg = true;
	}

	// 体アニメーションの一時停止を解除
	public void restartBodyAnimation() {
		m_bodyAnimation.enabled = true;
		m_bodyStopFlg = false;
	}
	#endregion

	#region head
	// 頭アニメーションを最初から再生
	public void playHeadAnimation(string name) {
		m_headAnimation[name].time = 0f;
		m_headAnimation.Play(name);
	}

	// 頭アニメーションをクロスフェードで切り替え
	public void changeHeadAnimation(string name, float fade) {
		if (!m_headAnimation.IsPlaying(name)) {
			m_headAnimation[name].time = 0f;
		}
		m_headAnimation.CrossFade(name, fade);
	}

	// 頭アニメーション全ての速度を変更
	public void changeHeadAnimationSpeed(float speed) {
		foreach (AnimationState state in m_headAnimation) {
			state.speed = speed;
		}
	}

	// 頭アニメーションを一時停止
	public void stopHeadAnimation() {
		// This does not change StopFlg, which tracks the body only.
		m_headAnimation.enabled = false;
	}

	// 頭アニメーションの一時停止を解除
	public void restartHeadAnimation() {
		m_headAnimation.enabled = true;
	}
	#endregion

	#region all
	// 体と頭を一時停止
	public void stopAnimation() {
		stopBodyAnimation();
		stopHeadAnimation();
	}

	// 体と頭の一時停止を解除
	public void restartAnimation() {
		restartBodyAnimation();
		restartHeadAnimation();
	}

	// 手の軌跡の表示切り替え
	public void changeHandTrailEnable(bool enable) {
		foreach (GameObject trail in m_handTrail) {
			trail.SetActive(enable);
		}
	}
	#endregion
}
