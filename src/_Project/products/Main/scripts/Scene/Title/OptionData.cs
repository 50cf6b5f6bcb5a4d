using UnityEngine;

/// <summary>
/// オプション設定
/// </summary>
public class OptionData {
	// フレームレート（最初のシーンでApplication.targetFrameRateに設定する）
	private int m_fpsValue = 60;

	#region プロパティ

	// フレームレート
	public int FpsValue {
		get { return m_fpsValue; }
	}

	#endregion
}
