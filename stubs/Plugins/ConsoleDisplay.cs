// Stand-in for Consolation's in-game log console: a component that shows the log lines it is posted once it
// is in a scene. No scene here holds one, so it is never initialized and nothing is posted to it.
using UnityEngine;

namespace Consolation
{
	public class ConsoleDisplay : MonoBehaviour
	{
		private static ConsoleDisplay m_Inst;

		void Awake() { m_Inst = this; }

		public static bool IsInitialized() { return m_Inst != null; }

		public static void PostLog(string condition, string stackTrace, LogType type)
		{
		}
	}
}
