// Stand-in for Consolation's in-game log console: a component that keeps the log lines it is posted once
// it is in a scene.
using System.Collections.Generic;
using UnityEngine;

namespace Consolation
{
	public class ConsoleDisplay : MonoBehaviour
	{
		private static ConsoleDisplay m_Inst;
		public List<string> m_Lines = new List<string>();

		void Awake() { m_Inst = this; }

		public static bool IsInitialized() { return m_Inst != null; }

		public static void PostLog(string condition, string stackTrace, LogType type)
		{
			m_Inst.m_Lines.Add(type + ": " + condition);
		}
	}
}
