public class MthChapterMgr
{
	public static MthChapterInst m_ChapterCurrent;
	public static int m_ChapterCurrentID;

	/// <summary>
	/// Makes the chapter at _Id of the chapter list the current one.
	/// </summary>
	public static void StartChapter(int _Id)
	{
		MthChapterBk.GetInstance().Start();
		m_ChapterCurrentID = _Id;
		m_ChapterCurrent = new MthChapterInst(MthChapterBk.GetInstance().m_LChapterPto[_Id]);
	}
}
