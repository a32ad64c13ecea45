using System.Collections.Generic;

//****************************************************************************
// Actions run one after the other: each starts once the one before is done,
// and a done one is drawn on for as long as it still shows
//****************************************************************************
public class ActionSerie : ActionBase
{
	List<ActionBase> m_LAction = new List<ActionBase>();
	List<ActionBase> m_LShowing = new List<ActionBase>();
	int m_CurrentAction = 0;

	public void AddAction(ActionBase _Action)
	{
		m_LAction.Add(_Action);
	}

	/// <summary>
	/// The index of the action running now; the action count once all are done.
	/// </summary>
	public int GetCurrentAction()
	{
		return m_CurrentAction;
	}

	public override void StartAction()
	{
		m_CurrentAction = 0;
		if (m_LAction.Count > 0)
		{
			m_LAction[0].StartAction();
		}
	}

	/// <summary>
	/// Runs the current action and starts the next one when it is done; true while one still runs.
	/// </summary>
	public override bool DoAction()
	{
		if (m_CurrentAction < m_LAction.Count && !m_LAction[m_CurrentAction].DoAction())
		{
			m_LAction[m_CurrentAction].EndAction();
			m_LShowing.Add(m_LAction[m_CurrentAction]);
			m_CurrentAction++;
			if (m_CurrentAction < m_LAction.Count)
			{
				m_LAction[m_CurrentAction].StartAction();
			}
		}
		return m_CurrentAction < m_LAction.Count;
	}

	/// <summary>
	/// The done actions that still show, as the bands of a cinematic do until they go out, then the
	/// current one.
	/// </summary>
	public override bool OnGUI()
	{
		m_LShowing.RemoveAll(a => !a.OnGUI());
		if (m_CurrentAction >= m_LAction.Count)
		{
			return false;
		}
		m_LAction[m_CurrentAction].OnGUI();
		return true;
	}
}
