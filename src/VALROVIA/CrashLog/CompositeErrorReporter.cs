/*
 * Routes every Unity log message to an in-game console and forwards exceptions to two remote
 * reporters. On Start it sets up the ErrorReporterInit reporter with the static game-info and
 * serializer instances, then installs CaptureLog as the application's log callback. OnDestroy
 * removes that callback. Each forwarding call checks that its target is initialized and swallows
 * exceptions, so a failing target does not stop the others.
 */
using UnityEngine;
using System;
using UnityEngine.CrashLog;
using Consolation;
using VALROVIA.CrashLog;
using VALROVIA.Persistence;

namespace VALROVIA.CrashLog
{
	public class CompositeErrorReporter : MonoBehaviour {
		public static IGameInfoService GameInfoServiceInstance = new GameInfoService();
		public static ISerializor<string> SerializorInstance = new JsonSerializor();
		
		private bool disabled = false;
		public bool enabledInEditor = false;

		private void Start()
		{
			// Init comes first: its runner registers its own log callback when it is enabled, and
			// the registration below then replaces it with CaptureLog, because
			// Application.RegisterLogCallback holds a single handler.
			ErrorReporterInit.Init(GameInfoServiceInstance, SerializorInstance);
			RegisterErrorReporter();
		}
		
		private void OnDestroy()
		{
			if (!disabled)
			{
				UnregisterErrorReporter();
			}
		}
		
		public void RegisterErrorReporter()
		{
			Debug.Log("Registering VALROVIA Composite ErrorReporter");
			Application.RegisterLogCallback(CaptureLog);
		}

		public void UnregisterErrorReporter()
		{
			Application.RegisterLogCallback(null);
		}
		private void CaptureLog(string condition, string stacktrace, LogType type)
		{
			if (disabled) return;
			
			SendLogToConsole(condition, stacktrace, type);
			
			// The console gets every log, even in the editor; remote reports are sent from the
			// editor only when enabledInEditor is set.
			if (!enabledInEditor && Application.isEditor) return;
			
			if (type == LogType.Exception)
			{
				SendExceptionToUnity3d(condition, stacktrace, type);
				SendExceptionToVALROVIA(condition, stacktrace, type);
			}
		}
		
		private void SendExceptionToUnity3d(string condition, string stacktrace, LogType logtype)
		{
			try
			{
				if (CrashReporting.IsInitialized())
				{
					CrashReporting.PostLog(condition, stacktrace, logtype);
				}
			}
			catch (Exception)
			{
			}
		}
		
		private void SendExceptionToVALROVIA(string condition, string stacktrace, LogType logtype)
		{
			try
			{
				if (ErrorReporterInit.IsInitialized())
				{
					ErrorReporterInit.SendExceptionToVALROVIA(condition, stacktrace, logtype);
				}
			}
			catch (Exception)
			{
			}
		}
		
		private void SendLogToConsole(string condition, string stacktrace, LogType logtype)
		{
			try
			{
				if (ConsoleDisplay.IsInitialized())
				{
					ConsoleDisplay.PostLog(condition, stacktrace, logtype);
				}
			}
			catch (Exception)
			{
			}
		}
	}

}
