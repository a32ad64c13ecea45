using System.Collections.Generic;

//****************************************************************************
// The level menu's state that other screens set: the largest level count of a
// chapter, and the selected level of each level design
//****************************************************************************
public class ScMenuLevel
{
	public static int m_MaxNbLevels = 0;

	/// <summary>
	/// Kept per level design, keyed by its loader key, as the selected island is.
	/// </summary>
	static Dictionary<string, int> m_CurrentLevelPerLevelDesign = new Dictionary<string, int>();

	/// <summary>
	/// The most levels a chapter of the selected level design holds.
	/// </summary>
	public static void ComputeMaxNbLevels()
	{
		m_MaxNbLevels = 0;
		foreach (MthChapterPto aChapter in MthChapterBk.GetInstance().m_LChapterPto)
		{
			MthLevelBk aLevels = new MthLevelBk();
			aLevels.StartChapter(aChapter);
			m_MaxNbLevels = System.Math.Max(m_MaxNbLevels, aLevels.NbLevels());
		}
	}

	public static void SetCurrentLevelToCurrentLevelDesign(int _Level)
	{
		m_CurrentLevelPerLevelDesign[PrefMgr.GetSelectedLevelDesignLoaderKey()] = _Level;
	}
}
