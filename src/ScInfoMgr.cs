/*
 * Holds static state shared between scenes: which level to load, its level type and dragon texture
 * slots. It also builds Resources paths for dragon images. Paths combine a chapter number and a
 * level number counted from one, optionally under a half-size folder, and the Get...Tex methods
 * load them.
 */
using UnityEngine;


public class ScInfoMgr {
	
	public enum LevelType
	{
		Editor,
		Game,
		GameNoHelp
	};
	
	public static string m_LevelToLoad;
	public static LevelType m_LevelType = LevelType.Game;
	public static Texture2D[] m_ATexDragon = new Texture2D[10];
	public static string[] m_ATexDragonName = new string[10];
	
	public static void SetChapter(int ChapitreId)
	{
		// Fills all 10 names for the chapter. Chapter 0 gives "L1_01" up to "L1_010" for index 9,
		// since "_0" is prefixed even to two-digit numbers.
		for (int lEtage = 0; lEtage < m_ATexDragonName.Length; ++lEtage)
		{
			m_ATexDragonName[lEtage] = "L" + (ChapitreId + 1) + "_0" + (lEtage + 1);
		}
	}
	
	public static string GetDragonTexName(int _numChapter, int _numLevel, bool _HalfSize)
	{
		// Get level name
		string levelId = MthLevelBk.GetInstance().FindLevelId(_numLevel);
		// The level number is the bank's level index plus one.
		int levelNum = MthLevelBk.GetLevel(levelId) + 1;
		string path = "Dragons/L";
		// For half size the prefix becomes "Dragons/LDemi/L", so chapter 2, level number 2 gives
		// "Dragons/LDemi/L3_02".
		if(_HalfSize)
			path += "Demi/L";
		path = path + (_numChapter + 1) + "_0" + levelNum;
		return path;
	}
	
	public static Texture2D GetDragonTex(int _numChapter, int _numLevel, bool _HalfSize)
	{
		// Resources.Load returns null for an unknown path, and the cast passes that null through.
		return (Texture2D)Resources.Load(GetDragonTexName(_numChapter, _numLevel, _HalfSize));
	}
	
	public static string GetCurrentDragonTexName(bool _HalfSize)
	{
		// Get current chapter and level
		int currentChapter = MthChapterMgr.m_ChapterCurrentID;
		return GetDragonTexName(currentChapter, ScPlayBase.m_CurrentScene.m_CurrentLevelIntIdx, _HalfSize);
	}
	
	public static Texture2D GetCurrentDragonTex(bool _HalfSize)
	{
		return (Texture2D)Resources.Load(GetCurrentDragonTexName(_HalfSize));
	}

}
