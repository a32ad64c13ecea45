/// <summary>
/// A rule of play the toolbar switches on and off.
/// </summary>
public class RlRuleBase
{
	public static bool m_ForceActivation = false;

	public string m_Name;
	public bool m_IsActive = false;

	public RlRuleBase()
	{
		m_Name = GetType().Name;
	}

	public bool IsActive()
	{
		return m_IsActive;
	}
}
