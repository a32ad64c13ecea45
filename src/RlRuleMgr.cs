/// <summary>
/// The rules of play a level allows.
/// </summary>
public class RlRuleMgr
{
	/// <summary>
	/// A rule of a level, by name: whether it is on and whether its button shows.
	/// </summary>
	public class RuleInfo
	{
		public string m_Name;
		public bool m_Enabled;
		public bool m_Visible;

		public RuleInfo(string _Name, bool _Enabled, bool _Visible)
		{
			m_Name = _Name;
			m_Enabled = _Enabled;
			m_Visible = _Visible;
		}
	}
}
