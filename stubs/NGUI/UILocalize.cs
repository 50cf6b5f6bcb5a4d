// Stand-in for NGUI's UILocalize (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

// Sets the label on its object to the text of key in the current language.
public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted = false;

	void OnEnable()
	{
		if (mStarted) Localize();
	}

	void Start()
	{
		mStarted = true;
		Localize();
	}

	void Localize()
	{
		UILabel lbl = GetComponent<UILabel>();
		if (lbl == null) return;
		if (string.IsNullOrEmpty(key)) key = lbl.text;
		lbl.text = Localization.instance.Get(key);
	}
}
