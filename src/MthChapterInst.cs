/// <summary>
/// The chapter being played.
/// </summary>
public class MthChapterInst
{
	public MthChapterPto m_Pto;

	public MthChapterInst(MthChapterPto _Pto)
	{
		m_Pto = _Pto;
	}
}
