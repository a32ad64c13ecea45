/*
 * LogOnce and ReportOnce write a message only the first time an ID is seen during the run. They
 * track IDs in separate lists, so one ID can be both logged and reported. FailIf throws
 * InvalidOperationException when its condition holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BugFix
{
	private static List<string> m_ReportedIDs = new List<string>();

	private static List<string> m_LoggedIDs = new List<string>();

	public static void LogOnce(string _LogID, string _message)
	{
		if (!m_LoggedIDs.Contains(_LogID))
		{
			Debug.Log(_LogID + " : " + _message);
			m_LoggedIDs.Add(_LogID);
		}
	}

	public static void ReportOnce(string _ReportedID, string _message)
	{
		if (!m_ReportedIDs.Contains(_ReportedID))
		{
			Debug.LogException(new InvalidOperationException(_ReportedID + " : " + _message));
			m_ReportedIDs.Add(_ReportedID);
		}
	}

	public static void FailIf(bool _condition, string _message)
	{
		if (_condition)
		{
			throw new InvalidOperationException(_message);
		}
	}

	public static void FailIfNull(object _obj, string _message)
	{
		FailIf(_obj == null, _message);
	}
}
