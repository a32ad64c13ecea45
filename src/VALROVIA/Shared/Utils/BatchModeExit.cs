/*
 * Quits the application only when the process command line contains -executeMethod; that check
 * runs once, when the class is first initialized, and logs the command line.
 */
using System;
using UnityEngine;

namespace VALROVIA.Shared.Utils
{
	public static class BatchModeExit
	{
		private static bool shouldExit = IsRunningInBatchMode();
		
		public static bool IsRunningInBatchMode()
		{
			Debug.Log ("CommandLine: "+System.Environment.CommandLine);
			return System.Environment.CommandLine.Contains ("-executeMethod");
		}
		
		public static void quit( int ExitCode = 0 )
		{
			if (shouldExit) {
				Debug.Log ("Application.Quit");
				Application.Quit ();
			}
		}
	}

}
