/// <summary>
/// A chapter as the ChapterBk file lists it: its level file, its most stars and its background.
/// </summary>
public class MthChapterPto
{
	public string m_CurrentFile;
	public int m_NbStarMax;
	public string m_BackgroundImage;
}
