/// <summary>
/// The bracket card, drawn as a bubble; without the bubble shader it is drawn plain.
/// </summary>
public class MthCardFunc_Bracket
{
	public bool m_DisableShader = false;

	static MthCardFunc_Bracket m_Inst = null;

	public static MthCardFunc_Bracket GetInstance()
	{
		if (m_Inst == null)
		{
			m_Inst = new MthCardFunc_Bracket();
		}
		return m_Inst;
	}

	public void Start()
	{
	}
}
