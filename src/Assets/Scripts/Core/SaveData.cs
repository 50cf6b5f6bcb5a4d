/*
 * Stores the game's progress and settings in PlayerPrefs. Each key is a prefix followed by its
 * numbers, joined with "_", and every save method calls PlayerPrefs.Save straight away. A load
 * falls back to a fixed default when its key is absent. NowLevel and NowAction are derived from
 * the stored clear records rather than stored themselves.
 */
using UnityEngine;

/// <summary>
/// セーブデータ（PlayerPrefsに保存）
/// </summary>
public static class SaveData {
	// トレーニング数（ボーナスステージを除く）
	private const int TRAINING_MAX = 11;
	// アクション数
	private const int ACTION_MAX = 9;
	// アクションが一つ増えるレベル間隔
	private const int ACTION_LEVEL_STEP = 10;
	// トレーニングのロック解除に必要なポイント（ロック番号順）
	private static readonly int[] UNLOCK_VALUE = { 5000, 6000, 7000, 8000, 10000 };

	// キー
	private const string KEY_CLEAR_TRAINING = "ClearTraining_";		// クリアした最高難易度（トレーニング別）
	/// <summary>
	/// For example, training 3 at difficulty 2 uses the key "ReviewTraining_3_2".
	/// </summary>
	private const string KEY_REVIEW_TRAINING = "ReviewTraining_";	// 星の数（トレーニング、難易度別）
	private const string KEY_TRAINING_FIRST = "TrainingFirst_";		// 一度プレイしたか（トレーニング別）
	private const string KEY_TRAINING_RECORD = "TrainingRecord_";	// 最高記録（トレーニング別）
	private const string KEY_TRAINING_COUNT = "TrainingCount";		// クリア回数
	private const string KEY_UNLOCK_TRAINING = "UnlockTraining_";	// ロック解除済み（ロック番号別）
	private const string KEY_PARTS_FLG = "PartsFlg_";				// 購入済み（種類、番号別）
	private const string KEY_ROOM_PARTS = "RoomParts_";				// 部屋に置いているか（番号別）
	private const string KEY_CLOTH_PARTS = "ClothParts_";			// 装備中の服（部位名別）
	private const string KEY_HAIR_TYPE = "HairType";				// 髪型
	private const string KEY_BODY_COLOR = "BodyColor_";				// 色（部位別）
	private const string KEY_BODY_SLIDER = "BodySlider_";			// 体型スライダー（部位別）
	private const string KEY_CAMERA_DIST = "CameraDist";			// メニューカメラの距離
	private const string KEY_CAMERA_X = "CameraX";					// メニューカメラの位置
	private const string KEY_CAMERA_Y = "CameraY";
	private const string KEY_BGM_VOLUME = "BGMVolume";				// 音量
	private const string KEY_SE_VOLUME = "SEVolume";
	private const string KEY_VOICE_VOLUME = "VoiceVolume";
	private const string KEY_FIRST_BOOT = "FirstBoot";				// 初回起動の説明を見たか
	private const string KEY_PAT_COUNT = "PatCount";				// なでた回数

	#region トレーニング

	// クリアした最高難易度（1～、未クリアは0）
	public static int loadClearTraining(int training) {
		return PlayerPrefs.GetInt(KEY_CLEAR_TRAINING + training, 0);
	}

	public static void saveClearTraining(int training, int difficulty) {
		// The stored value is overwritten as given, so a lower difficulty replaces a higher one
		// unless the caller compares first.
		PlayerPrefs.SetInt(KEY_CLEAR_TRAINING + training, difficulty);
		PlayerPrefs.Save();
	}

	// 難易度ごとの星の数（0～3）
	public static int loadReviewTraining(int training, int difficulty) {
		return PlayerPrefs.GetInt(KEY_REVIEW_TRAINING + training + "_" + difficulty, 0);
	}

	public static void saveReviewTraining(int training, int difficulty, int review) {
		PlayerPrefs.SetInt(KEY_REVIEW_TRAINING + training + "_" + difficulty, review);
		PlayerPrefs.Save();
	}

	// 一度プレイしたか（0：まだ、1：済み）
	public static int loadTrainingFirst(int training) {
		return PlayerPrefs.GetInt(KEY_TRAINING_FIRST + training, 0);
	}

	public static void saveFirstTraining(int training) {
		// Always stores 1, and no method here clears it again.
		PlayerPrefs.SetInt(KEY_TRAINING_FIRST + training, 1);
		PlayerPrefs.Save();
	}

	// 最高記録
	public static int loadTrainingRecord(int training) {
		return PlayerPrefs.GetInt(KEY_TRAINING_RECORD + training, 0);
	}

	public static void saveTrainingRecord(int training, int record) {
		// The record is overwritten as given, with no comparison against the stored best.
		PlayerPrefs.SetInt(KEY_TRAINING_RECORD + training, record);
		PlayerPrefs.Save();
	}

	// クリア回数
	public static int loadTrainingCount() {
		return PlayerPrefs.GetInt(KEY_TRAINING_COUNT, 0);
	}

	public static void saveTrainingCount() {
		// Reads the current count and writes it back plus one. Starting from no key, the first
		// call stores 1.
		PlayerPrefs.SetInt(KEY_TRAINING_COUNT, loadTrainingCount() + 1);
		PlayerPrefs.Save();
	}

	// ロック解除済みか
	public static bool getUnlockTraining(int lockNo) {
		// Any stored value other than 1, or no key at all, counts as locked.
		return PlayerPrefs.GetInt(KEY_UNLOCK_TRAINING + lockNo, 0) == 1;
	}

	public static void saveUnlockTraining(int lockNo) {
		PlayerPrefs.SetInt(KEY_UNLOCK_TRAINING + lockNo, 1);
		PlayerPrefs.Save();
	}

	// ロック解除に必要なポイント
	public static int getUnlockValue(int lockNo) {
		// lockNo must be 0 to 4. For example, 2 gives 7000, and 5 throws.
		return UNLOCK_VALUE[lockNo];
	}

	#endregion

	#region カスタム

	// 購入済みか（0：未購入、1：購入済み）
	// 種類 0～5：服（頭、顔、体、腕、足、靴）、6：部屋、7～9：色（肌、髪、目）、10：髪型
	public static int loadPartsFlg(int category, int part) {
		// For example, category 6 (room) part 3 uses the key "PartsFlg_6_3".
		return PlayerPrefs.GetInt(KEY_PARTS_FLG + category + "_" + part, 0);
	}

	public static void savePartsFlg(int category, int part) {
		PlayerPrefs.SetInt(KEY_PARTS_FLG + category + "_" + part, 1);
		PlayerPrefs.Save();
	}

	// 部屋に置いているか（0：置かない、1：置く。買った物は置く）
	public static int loadRoomParts(int part) {
		// With a default of 1, a part with no stored entry counts as placed.
		return PlayerPrefs.GetInt(KEY_ROOM_PARTS + part, 1);
	}

	public static void saveRoomParts(int part, int put) {
		PlayerPrefs.SetInt(KEY_ROOM_PARTS + part, put);
		PlayerPrefs.Save();
	}

	// 装備中の服（未設定は-1）
	public static int loadClothParts(string partsName) {
		// The default of -1 stands for no cloth set on that part.
		return PlayerPrefs.GetInt(KEY_CLOTH_PARTS + partsName, -1);
	}

	public static void saveClothParts(string partsName, int clothNo) {
		PlayerPrefs.SetInt(KEY_CLOTH_PARTS + partsName, clothNo);
		PlayerPrefs.Save();
	}

	// 髪型
	public static int loadHairType() {
		return PlayerPrefs.GetInt(KEY_HAIR_TYPE, 0);
	}

	public static void saveHairType(int hairType) {
		PlayerPrefs.SetInt(KEY_HAIR_TYPE, hairType);
		PlayerPrefs.Save();
	}

	// 色（0：肌、1：髪、2：目）
	public static int loadBodyColor(int bodyNo) {
		return PlayerPrefs.GetInt(KEY_BODY_COLOR + bodyNo, 0);
	}

	public static void saveBodyColor(int bodyNo, int colorNo) {
		PlayerPrefs.SetInt(KEY_BODY_COLOR + bodyNo, colorNo);
		PlayerPrefs.Save();
	}

	// 体型スライダー（0～1、真ん中の0.5が標準）
	public static float loadBodySlider(int part) {
		// With no key, the slider sits at the middle value 0.5.
		return PlayerPrefs.GetFloat(KEY_BODY_SLIDER + part, 0.5f);
	}

	public static void saveBodySlider(int part, float value) {
		PlayerPrefs.SetFloat(KEY_BODY_SLIDER + part, value);
		PlayerPrefs.Save();
	}

	#endregion

	#region メニュー

	// メニューカメラ
	public static float loadCameraDist() {
		// All three camera values default to 0 when nothing has been saved.
		return PlayerPrefs.GetFloat(KEY_CAMERA_DIST, 0f);
	}

	public static float loadCameraX() {
		return PlayerPrefs.GetFloat(KEY_CAMERA_X, 0f);
	}

	public static float loadCameraY() {
		return PlayerPrefs.GetFloat(KEY_CAMERA_Y, 0f);
	}

	public static void saveCameraDist(float dist) {
		PlayerPrefs.SetFloat(KEY_CAMERA_DIST, dist);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Only x and y are stored, and the z of the position is dropped.
	/// </summary>
	public static void saveCameraPosition(Vector3 position) {
		PlayerPrefs.SetFloat(KEY_CAMERA_X, position.x);
		PlayerPrefs.SetFloat(KEY_CAMERA_Y, position.y);
		PlayerPrefs.Save();
	}

	// 初回起動の説明を見たか
	public static bool loadFirstBoot() {
		return PlayerPrefs.GetInt(KEY_FIRST_BOOT, 0) == 1;
	}

	public static void saveFirstBoot() {
		PlayerPrefs.SetInt(KEY_FIRST_BOOT, 1);
		PlayerPrefs.Save();
	}

	// なでた回数
	public static void savePatCount() {
		// Increments the stored count by one, starting from 0. No method here reads the count
		// back.
		PlayerPrefs.SetInt(KEY_PAT_COUNT, PlayerPrefs.GetInt(KEY_PAT_COUNT, 0) + 1);
		PlayerPrefs.Save();
	}

	#endregion

	#region 音量

	public static float loadBGMVolume() {
		// Each volume defaults to 1, and no method here saves a volume.
		return PlayerPrefs.GetFloat(KEY_BGM_VOLUME, 1f);
	}

	public static float loadSEVolume() {
		return PlayerPrefs.GetFloat(KEY_SE_VOLUME, 1f);
	}

	public static float loadVoiceVolume() {
		return PlayerPrefs.GetFloat(KEY_VOICE_VOLUME, 1f);
	}

	#endregion

	#region プロパティ

	// レベル（0～、全トレーニングのクリア難易度の合計）
	public static int NowLevel {
		get {
			int level = 0;
			// Sums the highest cleared difficulty of trainings 0 to 10. Clearing difficulty 3 in
			// two trainings and 1 in another gives a level of 7.
			for (int i = 0; i < TRAINING_MAX; i++) {
				level += loadClearTraining(i);
			}
			return level;
		}
	}

	// 使えるアクション数（最初は1つ、レベルが上がると増える）
	public static int NowAction {
		// Uses integer division, so a level of 0 to 9 gives 1 action, 25 gives 3, and 80 gives 9.
		// A level of 95 would give 10, but it is capped at 9.
		get { return Mathf.Min(1 + NowLevel / ACTION_LEVEL_STEP, ACTION_MAX); }
	}

	// アクション数
	public static int ActionMax {
		get { return ACTION_MAX; }
	}

	#endregion
}
