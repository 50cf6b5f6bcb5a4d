// Stand-in for NGUI's UILabel (Tasharen NGUI 2.x API), written from the game's calls.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] Effect mEffectStyle = Effect.None;

	public UIFont font { get { return mFont; } set { mFont = value; } }

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	// Size of the printed text in units of the label's scale (the font size): x the widest line, y the number of lines.
	// The font is blank, so a full-width character counts 1 and any other 0.5.
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			float width = 0f;
			foreach (string line in lines) {
				float w = 0f;
				foreach (char c in line) w += (c >= '\u2E80' && (c < '\uFF61' || c > '\uFFDC')) ? 1f : 0.5f;
				width = Mathf.Max(width, w);
			}
			return new Vector2(Mathf.Max(width, 1f), lines.Length);
		}
	}
}
