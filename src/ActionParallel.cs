using System.Collections.Generic;

//****************************************************************************
// Actions run together: the whole is done once each of them is
//****************************************************************************
public class ActionParallel : ActionBase
{
	List<ActionBase> m_LAction = new List<ActionBase>();
	List<ActionBase> m_LRunning = new List<ActionBase>();

	public void AddAction(ActionBase _Action)
	{
		m_LAction.Add(_Action);
	}

	public override void StartAction()
	{
		m_LRunning = new List<ActionBase>(m_LAction);
		foreach (ActionBase aAction in m_LRunning)
		{
			aAction.StartAction();
		}
	}

	/// <summary>
	/// Runs every action still running; true while one of them is.
	/// </summary>
	public override bool DoAction()
	{
		DoActions(m_LRunning);
		return m_LRunning.Count > 0;
	}

	/// <summary>
	/// Runs each action of the list once, and ends and takes out those that are done.
	/// </summary>
	public static void DoActions(List<ActionBase> _LAction)
	{
		_LAction.RemoveAll(a =>
		{
			if (a.DoAction())
			{
				return false;
			}
			a.EndAction();
			return true;
		});
	}

	public override bool OnGUI()
	{
		foreach (ActionBase aAction in m_LRunning)
		{
			aAction.OnGUI();
		}
		return m_LRunning.Count > 0;
	}
}
