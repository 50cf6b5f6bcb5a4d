/*
 * Builds a row of dust puffs under this object that keep swelling and fading. appDustObject
 * creates one holder and five sprites, and each sprite runs its own pair of looping scale and
 * alpha tweens.
 */
using UnityEngine;

public class DustObject : SpriteObject {

	// 定数定義 //

	private const int DUST_NUM = 5;

	private const float DUST_X = 230f;
	private const float DUST_Y = -160f;

	private Vector3 DUST_SIZE	= new Vector3(256f, 128f, 1f);

	// 関数定義 //

	/// <summary>
	/// 建物の根元に土煙を出し続ける
	/// </summary>
	public void appDustObject() {

		// 土煙の親オブジェクト
		GameObject parent = new GameObject("DustParent");
		parent.transform.parent = this.gameObject.transform;
		parent.transform.localPosition = Vector3.zero;
		parent.transform.localScale = Vector3.one;

		for (int i = 0; i < DUST_NUM; i++) {
			GameObject dustObj = new GameObject();
			UISprite dust = this.createObjectSprite(dustObj, "Dust" + i, "ch01_dust", 5);
			dust.alpha = 0.8f;
			dustObj.transform.parent = parent.transform;
			// DUST_NUM / 2 is integer division and equals 2, so i - 2 runs from -2 to 2. That
			// places the puffs at x = -460, -230, 0, 230 and 460, centred on the holder.
			dustObj.transform.localPosition = new Vector3(DUST_X * (i - (DUST_NUM / 2)), DUST_Y, 0f);
			dustObj.transform.localScale = this.DUST_SIZE;

			// 膨らんでは薄くなるのを繰り返す
			TweenScale tws = TweenScale.Begin(dustObj, 0.8f, this.DUST_SIZE * 1.3f);
			tws.style = UITweener.Style.PingPong;
			// The delay grows by 0.15 s per puff, so they pulse one after another instead of all
			// at once.
			tws.delay = 0.15f * i;

			TweenAlpha twa = TweenAlpha.Begin(dustObj, 0.8f, 0.3f);
			twa.style = UITweener.Style.PingPong;
			twa.delay = 0.15f * i;
		}
	}
}
