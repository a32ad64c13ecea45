/*
 * Posts exception reports as JSON to a reporting server, at most one per time window.
 * ErrorReporterInit.Init creates a single persistent runner and hands it the game-info service and
 * serializer it needs to build payloads; SendExceptionToVALROVIA forwards to that runner once it
 * exists. The runner's payload holds the game, version, user, system details, times and the log
 * text. A coroutine sends it and logs the server's answer or error. The runner registers itself as
 * the log callback when enabled, and picks a production or staging address once, when it is
 * constructed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using VALROVIA.Persistence;

namespace VALROVIA.CrashLog
{
	public class ErrorReporterInit
	{
		private static GameObject LoggingCoroutineObject;
		private static ErrorReporterRunner Runner;
		
		public static bool IsInitialized()
		{
			// Checks the object rather than Runner; Init sets both together, so either one marks
			// setup as done.
			return LoggingCoroutineObject != null;
		}
		public static void Init(IGameInfoService GameInfo, ISerializor<string> Json)
		{
			if (IsInitialized())
			{
				Debug.LogError("Already initialized remote logging.");
				return;
			}
			
			// Adding the component to a new active object runs its OnEnable at once, so the runner
			// registers its log callback here, before GameInfo and Json are assigned.
			LoggingCoroutineObject = new GameObject ("ErrorReporterCoroutineRunner", typeof (ErrorReporterRunner));
			// Keeps the runner alive across scene loads.
			UnityEngine.Object.DontDestroyOnLoad(LoggingCoroutineObject);
			Runner = LoggingCoroutineObject.GetComponent<ErrorReporterRunner>();
			Runner.GameInfo = GameInfo;
			Runner.Json = Json;
		}
		
		public static void SendExceptionToVALROVIA(string message, string stackTrace, LogType logType)
		{
			if (Runner != null)
			{
				Runner.SendExceptionToVALROVIA(message, stackTrace, logType);
			}
		}
	}
	
	internal class ErrorReporterRunner : MonoBehaviour
	{
		private float minTimeBetweenReports = 15f; // per test system only allow frequency once every this many seconds or else you might trigger spam protection blacklisting at the server.
		private float lastErrorReportedTime;
		
		private string staging_postURL = "http://reports.example/report_bug_staging";
		private string prod_postURL = "http://reports.example/report_bug";

		public ISerializor< string > Json;
		public IGameInfoService GameInfo;
		
		private string postURL;
		
		private Encoding encoding = new UTF8Encoding();
		
		public ErrorReporterRunner()
		{
			// Starting one window plus a second in the past lets the first exception go out at
			// once: with 15 the start is -16, and -16 + 15 = -1 is never above a time of 0 or
			// later.
			lastErrorReportedTime = -minTimeBetweenReports - 1f;
			// The target address is fixed per runner, from PrefMgr.IsProdVersion at construction.
			postURL = PrefMgr.IsProdVersion() ? prod_postURL : staging_postURL;
		}
		
		private void OnEnable()
		{
			RegisterErrorReporter();
		}
		
		private void OnDestroy()
		{
		}
		
		public void RegisterErrorReporter()
		{
			Debug.Log("Registering VALROVIA ErrorReporter");
			Application.RegisterLogCallback(SendExceptionToVALROVIA);
		}
		
		public void SendExceptionToVALROVIA(string condition, string stacktrace, LogType type)
		{
			if (type != LogType.Exception)
			{
				return;
			}
			
			var now = Time.realtimeSinceStartup;
			
			// After a report at 10 s, an exception at 20 s is dropped because 25 > 20, and one at
			// 26 s is sent.
			if (lastErrorReportedTime + minTimeBetweenReports > now)
			{
				return;
			}
			
			var dataString = BuildPostData(condition, stacktrace, type);
			
			// The timestamp moves only when a report is actually queued, so dropped exceptions do
			// not extend the window.
			lastErrorReportedTime = now;
			
			StartCoroutine(SendDebugToServer(dataString));
			
			// Outside the editor the exception is logged again as an error. A log callback sees
			// that entry as Error, not Exception, so it is not sent as a new report.
			if (!Application.isEditor)
			{
				SomethingReallyBadHappened(condition, stacktrace);
			}
		}
		
		private IEnumerator SendDebugToServer(string jsonString)
		{
			// An empty payload ends the coroutine without making a request.
			if (String.IsNullOrEmpty(jsonString))
				yield break;
			
			var postHeader = new Dictionary<string, string>();
			postHeader.Add("Content-Type", "text/json");
			byte[] jsonBytes = encoding.GetBytes(jsonString);
			// Content-Length is the UTF-8 byte count, not the character count, so text outside
			// ASCII is measured correctly.
			postHeader.Add("Content-Length", jsonBytes.Length.ToString());
			
			WWW www = new WWW(postURL, jsonBytes, postHeader);
			// Yielding the WWW resumes once the request completes; a non-empty error means it
			// failed, and otherwise the response body is logged.
			yield return www;
			
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.Log("Error Reporting failed: " + www.error);
			}
			else
			{
				Debug.Log("Error Reported: " + www.text);
			}
			
			yield return string.Empty;
		}
		
		public string BuildPostData(string condition, string stacktrace, LogType type)
		{
			var data = new Dictionary<string, object>();
			
			data.Add("Game", GameInfo.GetFullProductName());
			data.Add("Version", GameInfo.GetFullVersionNumber());
			data.Add("UserID", GameInfo.GetUserID());
			data.Add("SystemInfo", GetSysinfo());
			// Both times are sent as text: the local wall-clock time and the seconds since the app
			// started.
			data.Add("Now", DateTime.Now.ToString());
			data.Add("realtimeSinceStartup", Time.realtimeSinceStartup.ToString());
			data.Add("Condition", condition);
			data.Add("StackTrace", stacktrace);
			
			return Json.Serialize(data);
		}
			
		/// <summary>
		/// Values keep their types, so numbers and booleans reach the serializer as they are,
		/// except deviceType, which is sent as its name; the model and identifier come from
		/// SystemInfoUtil.
		/// </summary>
		private Dictionary<string, object> GetSysinfo()
		{
			return new Dictionary<string, object>
			{
				{ "operatingSystem", SystemInfo.operatingSystem },
				{ "processorType", SystemInfo.processorType },
				{ "processorCount", SystemInfo.processorCount },
				{ "systemMemorySize", SystemInfo.systemMemorySize },
				{ "graphicsMemorySize", SystemInfo.graphicsMemorySize },
				{ "graphicsDeviceName", SystemInfo.graphicsDeviceName },
				{ "graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor },
				{ "graphicsDeviceID", SystemInfo.graphicsDeviceID },
				{ "graphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID },
				{ "graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion },
				{ "graphicsShaderLevel", SystemInfo.graphicsShaderLevel },
				{ "graphicsPixelFillrate", SystemInfo.graphicsPixelFillrate },
				{ "supportsShadows", SystemInfo.supportsShadows },
				{ "supportsRenderTextures", SystemInfo.supportsRenderTextures },
				{ "supportsImageEffects", SystemInfo.supportsImageEffects },
				{ "supportedRenderTargetCount", SystemInfo.supportedRenderTargetCount },
				{ "deviceUniqueIdentifier", SystemInfoUtil.GetDeviceUniqueIdentifier() },
				{ "deviceModel", SystemInfoUtil.GetDeviceModel() },
				{ "deviceType", SystemInfo.deviceType.ToString() },
				{ "supportsAccelerometer", SystemInfo.supportsAccelerometer },
				{ "supportsGyroscope", SystemInfo.supportsGyroscope },
				{ "supportsLocationService", SystemInfo.supportsLocationService },
				{ "supportsVibration", SystemInfo.supportsVibration }
			};
		}
		
		private void SomethingReallyBadHappened(string condition, string stacktrace)
		{
			try
			{
				Debug.LogError(condition + " " + stacktrace);
			}
			catch (Exception)
			{
				
			}
		}
	}
	
}
