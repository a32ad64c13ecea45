/// <summary>
/// The play scene: the level being played, its result and the touches on it.
/// </summary>
public class ScPlayBase : ScBase
{
	public static ScPlayBase m_CurrentScene;
	public static int TouchCount = 0;

	public string m_CurrentLevelStringId;
	public int m_CurrentLevelIntIdx;
	public MthLevelInst m_LvlInstance;
	public MelmezaLevelResult m_LvlResult;
}
