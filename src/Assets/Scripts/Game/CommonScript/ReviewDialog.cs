using UnityEngine;

/**
 * レビュー依頼ダイアログ
 */
public class ReviewDialog
{
	// トレーニングをクリアしたか（レビュー依頼を出すきっかけ）
	public static bool clearFlg = false;
}
