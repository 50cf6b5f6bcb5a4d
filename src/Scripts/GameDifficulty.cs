/*
 * Static store for the selected difficulty, which is -1 until set, and its fixed maximum of 21.
 */
using UnityEngine;

public class GameDifficulty
{
	// 最大調整値
	private static int m_difficultyMax = 21;
	public static int DifficultyMax{
		get{ return m_difficultyMax; } 
	}
	
	// 現在指定されているゲーム難易度
	private static int m_difficulty = -1;
	public static int NowDifficulty{
		get{return m_difficulty; }
		set{ m_difficulty = value; }
	}
}
