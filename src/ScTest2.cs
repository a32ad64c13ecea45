using UnityEngine;

//****************************************************************************
// The recorded-solution tester: after a chapter's win screen it goes on with
// the first level of the next chapter
//****************************************************************************
public class ScTest2
{
	public static void Next()
	{
		ScMenuChap_DB2.StartChapter_LL(MthChapterMgr.m_ChapterCurrentID + 1);
		ScInfoMgr.m_LevelToLoad = MthLevelBk.GetSubLevelFilename(0, 0);
		Application.LoadLevel("MathPlay");
	}
}
