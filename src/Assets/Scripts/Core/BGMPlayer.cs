/*
 * Plays one looping clip loaded from Resources. Fades run through a small state machine that
 * update must advance each frame. playBGM(fadeTime) restarts the clip at zero or full fade volume.
 * stopBGM either switches to a fade-out or stops at once. playBGM() and pauseBGM only move between
 * PLAY and PAUSE. updateVolume writes master volume times fade volume to the source. With the
 * parameterless constructor there is no source, and playBGM(float) returns without playing.
 */
using UnityEngine;

/// <summary>
/// BGM一曲分の再生（フェードイン・フェードアウト付き）
/// SoundPlayerが曲ごとに作って持つ
/// </summary>
public class BGMPlayer {
	// 状態
	private const int STATE_NONE = 0;		// 停止中
	private const int STATE_FADE_IN = 1;	// フェードイン中
	private const int STATE_PLAY = 2;		// 再生中
	private const int STATE_FADE_OUT = 3;	// フェードアウト中
	private const int STATE_PAUSE = 4;		// 一時停止中

	private GameObject m_bgmPlayerObj;		// 再生用オブジェクト
	private AudioSource m_source;			// 再生ソース
	private int m_state = STATE_NONE;		// 状態
	private float m_fadeTime;				// フェード時間
	private float m_fadeVolume = 1.0f;		// フェード分の音量
	private float m_masterVolume = 1.0f;	// マスター音量
	private bool m_fadeOutFlg;				// 止める指示を受けたか

	#region コンストラクタ

	/// <summary>
	/// 曲なし（鳴らさない）
	/// </summary>
	public BGMPlayer() {
	}

	/// <summary>
	/// 曲のリソース名から作る
	/// </summary>
	/// <param name="resourceName">Resources内のパス</param>
	public BGMPlayer(string resourceName) {
		// A missing clip only logs a warning, and the player is still built with a null clip.
		AudioClip clip = (AudioClip)Resources.Load(resourceName);
		if (clip == null) {
			Debug.LogWarning("BGM " + resourceName + " is not found.");
		}

		m_bgmPlayerObj = new GameObject("BGMPlayer");
		// Kept across scene loads, so the object stays until destory is called.
		GameObject.DontDestroyOnLoad(m_bgmPlayerObj);
		m_source = m_bgmPlayerObj.AddComponent<AudioSource>();
		m_source.clip = clip;
		m_source.loop = true;
		// Starts silent, and playBGM sets the real volume before playing.
		m_source.volume = 0f;
	}

	#endregion

	#region ファンクション

	/// <summary>
	/// 一時停止から再開
	/// </summary>
	public void playBGM() {
		// Resumes only from PAUSE, so calling this on a stopped player does nothing.
		if (m_state != STATE_PAUSE) {
			return;
		}
		m_source.Play();
		m_state = STATE_PLAY;
	}

	/// <summary>
	/// 頭から再生（fadeTime秒でフェードイン、曲なしなら鳴らさない）
	/// </summary>
	public void playBGM(float fadeTime) {
		if (m_source == null) {
			return;
		}
		m_fadeOutFlg = false;
		m_fadeTime = fadeTime;
		if (fadeTime > 0f) {
			m_fadeVolume = 0f;
			m_state = STATE_FADE_IN;
		} else {
			m_fadeVolume = 1f;
			m_state = STATE_PLAY;
		}
		updateVolume();
		m_source.Play();
	}

	/// <summary>
	/// 一時停止
	/// </summary>
	public void pauseBGM() {
		if (m_state == STATE_NONE || m_state == STATE_PAUSE) {
			return;
		}
		m_source.Pause();
		m_state = STATE_PAUSE;
	}

	/// <summary>
	/// 停止（fadeTime秒でフェードアウト）
	/// </summary>
	public void stopBGM(float fadeTime) {
		m_fadeOutFlg = true;
		// A fade-out starts only while fading in or playing. With fadeTime 0, or from PAUSE, it
		// stops at once. From NONE only the flag changes.
		if (fadeTime > 0f && (m_state == STATE_FADE_IN || m_state == STATE_PLAY)) {
			m_fadeTime = fadeTime;
			m_state = STATE_FADE_OUT;
		} else if (m_state != STATE_NONE) {
			m_source.Stop();
			m_state = STATE_NONE;
		}
	}

	/// <summary>
	/// 止める指示を受けたか（フェードアウト中、停止済み）
	/// </summary>
	public bool hadFadeOut() {
		return m_fadeOutFlg;
	}

	/// <summary>
	/// フェードの進行（毎フレーム）
	/// </summary>
	public void update() {
		switch (m_state) {
			case STATE_FADE_IN:
				// Rises linearly: with fadeTime 2 at 60 fps each frame adds about 0.0083, reaching
				// 1 after 2 s.
				m_fadeVolume += Time.deltaTime / m_fadeTime;
				if (m_fadeVolume >= 1f) {
					m_fadeVolume = 1f;
					m_state = STATE_PLAY;
				}
				updateVolume();
				break;
			case STATE_FADE_OUT:
				// Counts down from the current fade volume. A fade-out begun at 0.5 during a
				// fade-in, with fadeTime 1, ends after about 0.5 s.
				m_fadeVolume -= Time.deltaTime / m_fadeTime;
				if (m_fadeVolume <= 0f) {
					m_fadeVolume = 0f;
					m_source.Stop();
					m_state = STATE_NONE;
				}
				updateVolume();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void destory() {
		if (m_bgmPlayerObj != null) {
			GameObject.Destroy(m_bgmPlayerObj);
		}
	}

	// 音量の反映
	private void updateVolume() {
		if (m_source != null) {
			m_source.volume = m_masterVolume * m_fadeVolume;
		}
	}

	#endregion

	#region プロパティ

	// マスター音量
	public float MasterVolume {
		get { return m_masterVolume; }
		set {
			m_masterVolume = value;
			updateVolume();
		}
	}

	#endregion
}
