/*
 * Keeps a level-mode run's level, life, score, combo, life gain and finisher level across a scene
 * reload. RunMain writes these on a win and sets RunLevelFlg; the next Start reads them, clears
 * the flag and sets RunInitFlg for its first Update.
 */
using UnityEngine;

public static class RunTraining {
	private static bool m_levelFlg;
	
	private static int m_level = 0;
	
	private static int m_life = 0;
	private static int m_score = 0;
	private static int m_combo = 0;
	private static int m_lifeGain = 0;
	private static int m_finisherLevel = 0;
	
	private static bool m_initFlg = false;
	
	public static int RunLevel {
		set { m_level = value; }
		get { return m_level; }
	}
	
	public static bool RunLevelFlg {
		set { m_levelFlg = value; }
		get { return m_levelFlg; }
	}
	
	public static int RunLife {
		set { m_life = value; }
		get { return m_life; }
	}
	
	public static int RunScore {
		set { m_score = value; }
		get { return m_score; }
	}
	
	public static int RunCombo {
		set { m_combo = value; }
		get { return m_combo; }
	}
	
	public static int RunLifeGain {
		set { m_lifeGain = value; }
		get { return m_lifeGain; }
	}
	
	public static int RunFinisherLevel {
		set { m_finisherLevel = value; }
		get { return m_finisherLevel; }
	}
	
	public static bool RunInitFlg {
		set { m_initFlg = value; }
		get { return m_initFlg; }
	}

	/// <summary>
	/// Called by RunMain.Start on any entry that is not a continuation, so no stale values carry
	/// over.
	/// </summary>
	public static void ResetLevel() {
		m_levelFlg = false;
		
		m_level = 0;
		
		m_life = 0;
		m_score = 0;
		m_combo = 0;
		m_lifeGain = 0;
		m_finisherLevel = 0;
		
		m_initFlg = false;
	}	
}
