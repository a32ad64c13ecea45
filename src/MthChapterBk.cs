using System.Collections.Generic;

//****************************************************************************
// The chapter list, read from the ChapterBk file of the selected level design
//****************************************************************************
public class MthChapterBk
{
	public List<MthChapterPto> m_LChapterPto = new List<MthChapterPto>();

	static MthChapterBk m_Inst = null;

	public static MthChapterBk GetInstance()
	{
		if (m_Inst == null)
		{
			m_Inst = new MthChapterBk();
		}
		return m_Inst;
	}

	/// <summary>
	/// Reads the chapter list once; ClearChapterList makes the next Start read it again.
	/// </summary>
	public void Start()
	{
		if (m_LChapterPto.Count > 0)
		{
			return;
		}
		JSONRequest aBook = new JSONRequest((Dictionary<string, object>)MiniJSON.Json.Deserialize(GameDataMgr.Instance.ReadChapterBkText()));
		foreach (object aItem in (List<object>)aBook.OptionalField("chapters", new List<object>()))
		{
			JSONRequest aChapter = new JSONRequest((Dictionary<string, object>)aItem);
			MthChapterPto aPto = new MthChapterPto();
			aPto.m_CurrentFile = aChapter.DecodeOptionalString("file", "");
			aPto.m_NbStarMax = aChapter.OptionalIntField("starMax", 0);
			aPto.m_BackgroundImage = aChapter.DecodeOptionalString("background", "");
			m_LChapterPto.Add(aPto);
		}
	}

	public void ClearChapterList()
	{
		m_LChapterPto.Clear();
	}

	public int GetNbChapter()
	{
		return m_LChapterPto.Count;
	}
}
