// Stand-in for NGUI's Localization (Tasharen NGUI 2.x API), written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

// The texts of one language, read from Resources "Localization/<language>" (lines "key = value", "\n" for a line break).
// One instance lives across scenes; a second one destroys itself.
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;
	bool mMadeByInstance = false;

	// the living instance; one is made on a new object when the scene holds none
	public static Localization instance
	{
		get
		{
			if (mInstance == null) {
				GameObject go = new GameObject("_Localization");
				DontDestroyOnLoad(go);
				Localization loc = go.AddComponent<Localization>();
				loc.mMadeByInstance = true;
				mInstance = loc;
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance != null && mInstance != this) {
			if (!mInstance.mMadeByInstance) {
				Destroy(gameObject);
				return;
			}
			Destroy(mInstance.gameObject);
		}
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}

	// "Japanese", "English", ...; at first the system language (Japanese, else English)
	public string currentLanguage
	{
		get
		{
			if (mLanguage == null) currentLanguage = (Application.systemLanguage == SystemLanguage.Japanese) ? "Japanese" : "English";
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			mDictionary = new Dictionary<string, string>();
			TextAsset txt = Resources.Load("Localization/" + value) as TextAsset;
			if (txt == null) return;
			foreach (string raw in txt.text.Split('\n')) {
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line.StartsWith("//") || eq < 0) continue;
				mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	// the text of key in the current language; the key itself when there is none
	public string Get(string key)
	{
		string val;
		if (currentLanguage != null && mDictionary.TryGetValue(key, out val)) return val;
		return key;
	}
}
