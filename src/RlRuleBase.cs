/// <summary>
/// A rule of play the toolbar switches on and off.
/// </summary>
public class RlRuleBase
{
	public static bool m_ForceActivation = false;

	/// <summary>
	/// The name the levels give it: its class name less "RlRule".
	/// </summary>
	public string m_Name;
	public bool m_IsActive = false;

	public RlRuleBase()
	{
		m_Name = GetType().Name.Substring("RlRule".Length);
	}

	public bool IsActive()
	{
		return m_IsActive;
	}
}
