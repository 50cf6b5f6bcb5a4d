/*
 * A singleton audio service. On construction it reads the saved volumes and registers each short
 * clip name against a Resources path. It then creates three GameObjects, each with an AudioSource:
 * one for one-shot SE, one for looping SE and one for voice. Clips are loaded on first play and
 * cached in their dictionary entries. Background music goes through two BGMPlayer objects, the
 * current track and the one fading out. The caller must call update() repeatedly so that both
 * players get their update call.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : Singleton<SoundPlayer> {
	private GameObject soundPlayerObj;
	private GameObject loopPlayerObj;
	private GameObject voicePlayerObj;
	private AudioSource audioSource;
	private AudioSource loopSource;
	private AudioSource voiceSource;
	/// <summary>
	/// Keyed by the short name passed to the play methods. The value holds the Resources path and,
	/// once loaded, the clip. SE, BGM and voice names share this one table.
	/// </summary>
	private Dictionary<string, AudioClipInfo> audioClips = new Dictionary<string, AudioClipInfo>();

	/// <summary>
	/// curBGMPlayer is the most recently requested track. fadeOutBGMPlayer holds the previous one
	/// while it stops, and only one previous player is kept.
	/// </summary>
	private BGMPlayer curBGMPlayer;
	private BGMPlayer fadeOutBGMPlayer;

	private float seMasterVolume = 1.0f;
	private float bgmMasterVolume = 1.0f;
	private float voiceMasterVolume = 1.0f;
	/// <summary>
	/// Applies only to loopSource, where it multiplies seMasterVolume. It starts at 1 so the loop
	/// begins at plain SE volume.
	/// </summary>
	private float distanceLoopSeVolume = 1.0f;
	private string m_bgmName = string.Empty;

	/// <summary>
	/// Registration must come before any play call, because lookups go only through audioClips. The
	/// source fields are null on a fresh instance, so each creation block runs here.
	/// </summary>
	public SoundPlayer() {
		bgmMasterVolume = SaveData.loadBGMVolume();
		seMasterVolume = SaveData.loadSEVolume();
		voiceMasterVolume = SaveData.loadVoiceVolume();

		// BGM
		addAudioClip("Sound/BGM/bgm_title", "Title_BGM");
		addAudioClip("Sound/BGM/bgm_menu", "Main_BGM");
		addAudioClip("Sound/BGM/bgm_shop", "SP_BGM");
		
		addAudioClip("Sound/BGM/bgm_milk", "Chop_BGM");
		addAudioClip("Sound/BGM/bgm_taki", "Taki_BGM");
		addAudioClip("Sound/BGM/bgm_maki", "Maki_BGM");
		addAudioClip("Sound/BGM/bgm_kuronin", "Ninja_BGM");
		addAudioClip("Sound/BGM/bgm_balloon", "Balloon_BGM");
		addAudioClip("Sound/BGM/bgm_daruma", "Daruma_BGM");
		addAudioClip("Sound/BGM/bgm_batting", "Batting_BGM");
		addAudioClip("Sound/BGM/bgm_build", "Build_BGM");
		addAudioClip("Sound/BGM/bgm_run", "Run_BGM");
		// Run02_BGM points at the same resource as Run_BGM but is a separate entry with its own
		// cached clip.
		addAudioClip("Sound/BGM/bgm_run", "Run02_BGM");
		addAudioClip("Sound/BGM/bgm_beer", "Beer_BGM");
		addAudioClip("Sound/BGM/bgm_egg", "Egg_BGM");
		addAudioClip("Sound/BGM/bgm_zombie", "Zombie_BGM");

		// SE
		addAudioClip("Sound/SE/se_op01", "Title01");
		addAudioClip("Sound/SE/se_op02", "Title02");
		addAudioClip("Sound/SE/se_op03", "Title03");
		addAudioClip("Sound/SE/se_op04", "Title04");
		addAudioClip("Sound/SE/se_ok", "Select");
		addAudioClip("Sound/SE/se_cancel", "Cancel");
		addAudioClip("Sound/SE/se_shop", "Shop");
		addAudioClip("Sound/SE/se_cloth", "Cloth");
		addAudioClip("Sound/SE/se_shot", "Shot");
		addAudioClip("Sound/SE/se_smoke", "Smoke");
		addAudioClip("Sound/SE/se_aircut", "Air_Cut");
		addAudioClip("Sound/SE/se_ccut", "Critical_Cut");
		addAudioClip("Sound/SE/se_ncut", "Ninja_Cut");
		addAudioClip("Sound/SE/se_ncut_02", "Ninja_Cut_02");
		addAudioClip("Sound/SE/se_ncut_03", "Ninja_Cut_03");
		addAudioClip("Sound/SE/se_cut", "Cut");
		addAudioClip("Sound/SE/se_flash1", "Flash");
		addAudioClip("Sound/SE/se_tarai", "Tarai_Hit");
		addAudioClip("Sound/SE/se_milk", "Milk");
		addAudioClip("Sound/SE/se_water02", "Water");
		addAudioClip("Sound/SE/se_gatan", "Gatan");
		addAudioClip("Sound/SE/se_katan", "Katan");
		addAudioClip("Sound/SE/se_door_open", "Door_Open");
		addAudioClip("Sound/SE/se_door_close", "Door_Close");
		addAudioClip("Sound/SE/se_balloon", "Balloon");
		addAudioClip("Sound/SE/se_quake", "Quake");
		addAudioClip("Sound/SE/se_daruma", "Daruma");
		addAudioClip("Sound/SE/se_daruma01", "Daruma01");
		addAudioClip("Sound/SE/se_daruma02", "Daruma02");
		addAudioClip("Sound/SE/se_truck", "Truck");
		addAudioClip("Sound/SE/se_start", "Start");
		addAudioClip("Sound/SE/se_pyun", "Pyun");
		addAudioClip("Sound/SE/se_warp", "Warp");
		addAudioClip("Sound/SE/se_click", "Click");
		addAudioClip("Sound/SE/se_levelup", "LvUp");
		addAudioClip("Sound/SE/se_down", "Down");
		addAudioClip("Sound/SE/se_down_02", "Down02");
		addAudioClip("Sound/SE/se_down_03", "Down03");
		addAudioClip("Sound/SE/se_whistle", "Whistle");
		addAudioClip("Sound/SE/se_taki", "Taki");
		addAudioClip("Sound/SE/se_forest", "Forest");
		addAudioClip("Sound/SE/se_heal", "Heal");
		addAudioClip("Sound/SE/se_bomb", "Bomb");
		addAudioClip("Sound/SE/se_fence", "Fence");
		addAudioClip("Sound/SE/se_build01", "Build01");
		addAudioClip("Sound/SE/se_build02", "Build02");
		addAudioClip("Sound/SE/se_bat", "Batting");
		addAudioClip("Sound/SE/se_foot", "Foot");
		addAudioClip("Sound/SE/se_car_idle01", "Car_Idle");
		addAudioClip("Sound/SE/se_car_run01", "Car_Run");
		addAudioClip("Sound/SE/se_rocket_01", "Rocket_Run");
		addAudioClip("Sound/SE/se_beer", "Beer");
		addAudioClip("Sound/SE/se_egg_02", "Egg");
		addAudioClip("Sound/SE/se_hiyoko", "Hiyoko");
		addAudioClip("Sound/SE/se_app_01", "App01");
		addAudioClip("Sound/SE/se_river", "River");
		addAudioClip("Sound/SE/se_zcut_01", "Zombie_Cut01");
		addAudioClip("Sound/SE/se_zcut_02", "Zombie_Cut02");
		addAudioClip("Sound/SE/se_blood", "Blood");
		addAudioClip("Sound/SE/se_hand", "Hand");
		addAudioClip("Sound/SE/se_tornado", "Tornado");
		addAudioClip("Sound/SE/se_shuriken_01", "Shuriken01");
		addAudioClip("Sound/SE/se_shuriken_02", "Shuriken02");
		addAudioClip("Sound/SE/se_pat", "Pat");
		addAudioClip("Sound/SE/se_run_up", "RunUp");
		addAudioClip("Sound/SE/se_run_down", "RunDown");
		addAudioClip("Sound/SE/se_shutter", "Shutter");
		// Voice
		addAudioClip("Sound/VOICE/vc_title1", "Title_VC01");
		addAudioClip("Sound/VOICE/vc_title2", "Title_VC02");
		addAudioClip("Sound/VOICE/vc_cat1", "Cat01");
		addAudioClip("Sound/VOICE/vc_cat2", "Cat02");
		addAudioClip("Sound/VOICE/vc_cut1", "Cut01");
		addAudioClip("Sound/VOICE/vc_cut2", "Cut02");
		addAudioClip("Sound/VOICE/vc_cut3", "Cut03");
		addAudioClip("Sound/VOICE/vc_ita", "Ita01");
		addAudioClip("Sound/VOICE/vc_ite", "Ita02");
		addAudioClip("Sound/VOICE/vc_ready", "Ready");
		addAudioClip("Sound/VOICE/vc_go1", "Go");


		// DontDestroyOnLoad keeps these source objects alive across scene loads, so sounds and
		// volumes carry over between scenes.
		if(soundPlayerObj == null) {
			soundPlayerObj = new GameObject("SoundPlayer");
			GameObject.DontDestroyOnLoad(soundPlayerObj);
			audioSource = soundPlayerObj.AddComponent<AudioSource>();
			audioSource.volume = seMasterVolume;
		}

		if(loopPlayerObj == null) {
			loopPlayerObj = new GameObject("LoopPlayer");
			GameObject.DontDestroyOnLoad(loopPlayerObj);
			loopSource = loopPlayerObj.AddComponent<AudioSource>();
			loopSource.loop = true;
			loopSource.volume = seMasterVolume;
		}
		if(voiceSource == null) {
			voicePlayerObj = new GameObject("VoicePlayer");
			GameObject.DontDestroyOnLoad(voicePlayerObj);
			voiceSource = voicePlayerObj.AddComponent<AudioSource>();
			voiceSource.volume = voiceMasterVolume;
		}



	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException on a repeated name, so every name registered in the
	/// constructor must be unique. The clip field stays null until first use.
	/// </summary>
	void addAudioClip(string fileStr, string nameStr) {
		audioClips.Add(nameStr, new AudioClipInfo(fileStr, nameStr));
	}

	/// <summary>
	/// One registered sound. The clip is filled in by the first play that loads it and is reused
	/// after that.
	/// </summary>
	private class AudioClipInfo {
		public string resourceName;
		public string name;
		public AudioClip clip;

		public AudioClipInfo(string resourceName, string name) {
			this.resourceName = resourceName;
			this.name = name;
		}
	}

	private class SEInfo {

		public int index;
		public float curTime;
		public float volume;
		public SEInfo(int index, float curTime, float volume) {
			this.index = index;
			this.curTime = curTime;
			this.volume = volume;
		}

	}



	/// <summary>
	/// Returns false only for an unregistered name. If the resource fails to load, it logs a
	/// warning and still returns true. The clip stays null, so the next call tries to load it
	/// again. PlayOneShot lets several effects overlap on the single SE source, all at
	/// audioSource.volume.
	/// </summary>
	public bool playSE(string seName) {
		if(!audioClips.ContainsKey(seName)) {
			return false;
		}

		AudioClipInfo info = audioClips[seName];
		if(info.clip == null) {
			info.clip = (AudioClip)Resources.Load(info.resourceName);
			if(info.clip == null) {
				Debug.LogWarning("SE " + seName + " is not found.");
			}
		}

		audioSource.PlayOneShot(info.clip);
		return true;

	}

	/// <summary>
	/// Uses the same lazy-load path as playSE but plays on voiceSource, so the voice master volume
	/// applies. Any registered name is accepted, including SE names.
	/// </summary>
	public bool playVoice(string voiceName) {
		if(!audioClips.ContainsKey(voiceName)) {
			return false;
		}

		AudioClipInfo info = audioClips[voiceName];
		if(info.clip == null) {
			info.clip = (AudioClip)Resources.Load(info.resourceName);
			if(info.clip == null) {
				Debug.LogWarning("Voice" + voiceName + " is not found.");
			}
		}

		voiceSource.PlayOneShot(info.clip);
		return true;

	}

	/// <summary>
	/// The distance factor is reset to 1 before starting, so a new loop always begins at the full
	/// SE master volume. There is one loop source, so starting a loop replaces whatever loop was
	/// playing.
	/// </summary>
	public bool loopSE(string seName) {
		if(!audioClips.ContainsKey(seName)) {
			return false;
		}

		AudioClipInfo info = audioClips[seName];
		if(info.clip == null) {
			info.clip = (AudioClip)Resources.Load(info.resourceName);
			if(info.clip == null) {
				Debug.LogWarning("SE " + seName + " is not found.");
			}
		}

		changeDistanceLoopSE(1.0f);
		loopSource.clip = info.clip;
		loopSource.Play();

		return true;
	}

	public void loopStop() {
		loopSource.Stop();
	}
	/// <summary>
	/// The setter pushes the value into both SE sources and keeps the distance factor on the loop.
	/// For example, master 0.5 with distance 0.4 gives a loop volume of 0.2. The value is not
	/// written back to SaveData here.
	/// </summary>
	public float SEMasterVolume {
		get {
			return seMasterVolume;
		}
		set {
			this.seMasterVolume = value;
			audioSource.volume = seMasterVolume;
			loopSource.volume = seMasterVolume * distanceLoopSeVolume;
		}
	}

	/// <summary>
	/// Only the current player receives the new volume. A player that is already fading out keeps
	/// the volume it had.
	/// </summary>
	public float BGMMasterVolume {
		get {
			return bgmMasterVolume;
		}
		set {
			this.bgmMasterVolume = value;
			if(curBGMPlayer != null) {
				curBGMPlayer.MasterVolume = bgmMasterVolume;
			}
		}
	}

	public float VoiceMasterVolume {
		get {
			return voiceMasterVolume;
		}
		set {
			this.voiceMasterVolume = value;
			voiceSource.volume = voiceMasterVolume;
		}
	}

	/// <summary>
	/// The name of the last track started with a registered name. An unknown name leaves it
	/// unchanged.
	/// </summary>
	public string BGMName
	{
		get {
			return m_bgmName;
		}
	}

	/// <summary>
	/// The order of steps matters. Any older fading player is destroyed first, then the current
	/// track starts its fade and moves into the fade slot, then the new player is created. For
	/// example, requesting A, B and then C destroys A and fades B under C. An unregistered name
	/// still creates an empty BGMPlayer, which silences the music while the previous track fades.
	/// </summary>
	public void playBGM(string bgmName, float fadeTime) {
		if (fadeOutBGMPlayer != null) {
			fadeOutBGMPlayer.destory();
		}

		if(curBGMPlayer != null) {
			curBGMPlayer.stopBGM(fadeTime);
			fadeOutBGMPlayer = curBGMPlayer;
		}

		if (!audioClips.ContainsKey(bgmName)) {
			curBGMPlayer = new BGMPlayer();
			curBGMPlayer.MasterVolume = BGMMasterVolume;
		} else {
			curBGMPlayer = new BGMPlayer(audioClips[bgmName].resourceName);
			curBGMPlayer.MasterVolume = BGMMasterVolume;
			curBGMPlayer.playBGM(fadeTime);
			m_bgmName = bgmName;
		}
	}

	/// <summary>
	/// Resumes both players after pauseBGM, skipping any player whose hadFadeOut returns true so
	/// that a track which has finished fading stays silent.
	/// </summary>
	public void playBGM() {
		if(curBGMPlayer != null && !curBGMPlayer.hadFadeOut()) {
			curBGMPlayer.playBGM();
		}
		if(fadeOutBGMPlayer != null && !fadeOutBGMPlayer.hadFadeOut()) {
			fadeOutBGMPlayer.playBGM();
		}
	}

	public void pauseBGM() {
		if(curBGMPlayer != null) {
			curBGMPlayer.pauseBGM();
		}
		if(fadeOutBGMPlayer != null) {
			fadeOutBGMPlayer.pauseBGM();
		}
	}

	/// <summary>
	/// Both references are kept after stopping. The next playBGM(name, fadeTime) destroys the
	/// fading player and replaces the current one.
	/// </summary>
	public void stopBGM(float fadeTime) {
		if(curBGMPlayer != null) {
			curBGMPlayer.stopBGM(fadeTime);
		}
		if(fadeOutBGMPlayer != null) {
			fadeOutBGMPlayer.stopBGM(fadeTime);
		}
	}

	public void update() {
		updateBGM();
	}

	/// <summary>
	/// Forwards the update to both players, which must happen repeatedly for their fades to
	/// progress.
	/// </summary>
	public void updateBGM() {
		if(curBGMPlayer != null) {
			curBGMPlayer.update();
		}
		if(fadeOutBGMPlayer != null) {
			fadeOutBGMPlayer.update();
		}
	}

	/// <summary>
	/// Stores the factor so the SEMasterVolume setter can reapply it later. For example, distance
	/// 0.5 with master 0.8 sets the loop volume to 0.4. The value is used directly as a multiplier.
	/// </summary>
	public void changeDistanceLoopSE(float distance) {
		this.distanceLoopSeVolume = distance;
		loopSource.volume = seMasterVolume * distanceLoopSeVolume;
	}




}
