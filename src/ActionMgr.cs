using System.Collections.Generic;

//****************************************************************************
// The actions a scene runs on each fixed step, until each is done
//****************************************************************************
public class ActionMgr
{
	List<ActionBase> m_LAction = new List<ActionBase>();

	public void Start()
	{
		m_LAction.Clear();
	}

	public void Add(ActionBase _Action)
	{
		m_LAction.Add(_Action);
	}

	public void Remove(ActionBase _Action)
	{
		m_LAction.Remove(_Action);
	}

	public void FixedUpdate()
	{
		ActionParallel.DoActions(m_LAction);
	}
}
