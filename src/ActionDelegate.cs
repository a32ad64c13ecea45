using System;

//****************************************************************************
// An action whose step is the code given to it: it runs while that code returns true
//****************************************************************************
public class ActionDelegate : ActionBase
{
	public event Func<bool> DoActionEvent;

	public override bool DoAction()
	{
		return DoActionEvent != null && DoActionEvent();
	}
}
