/*
 * Sends exception logs as JSON posts to Unity's crash log service for one project. CrashReporting
 * is a static front: Init creates one hidden runner object holding the project, user and version,
 * later PostLog calls are forwarded to it, and calls made before Init are dropped. The runner
 * builds a payload with device details read when the component is created. It posts the payload
 * with WWW and waits in a coroutine to log the result, with a cap on posts per session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using VALROVIA.Persistence;

namespace UnityEngine.CrashLog
{

	public static class CrashReporting
	{
		private static GameObject LoggingCoroutineObject;
		private static LoggingCoroutineRunner Runner;

		public static bool IsInitialized()
		{
			return Runner != null;
		}

		public static void SetUserId(string UserId)
		{
			if (IsInitialized())
			{
				Runner.UserId = UserId;
			}
			else
			{
				Debug.LogError("Couldn't set UserID as CrashReporting isn't initialized");
			}
		}

		public static void Init(string projectId, string version = "", string userId = "")
		{
			// A second Init only logs an error; the first project, version and user ID stay in
			// place.
			if (LoggingCoroutineObject != null)
			{
				Debug.LogError("Already initialized remote logging.");
				return;
			}

			Debug.Log("Initializing Unity crash reporter.");

			LoggingCoroutineObject = new GameObject ("LoggingCoroutineRunner", typeof (LoggingCoroutineRunner));
			// HideAndDontSave keeps the runner out of the hierarchy and out of saved scenes, and
			// it is not destroyed when a new scene loads.
			LoggingCoroutineObject.hideFlags = HideFlags.HideAndDontSave;
			Runner = LoggingCoroutineObject.GetComponent<LoggingCoroutineRunner>();
			Runner.ProjectId = projectId;
			Runner.UserId = userId;
			Runner.Version = version;
		}

		public static void PostLog(string message, string stackTrace, LogType logType)
		{
			if (Runner != null)
			{
				Runner.PostLog(message, stackTrace, logType);
			}
		}

	}

	internal class LoggingCoroutineRunner : MonoBehaviour
	{

		// General info about this session
		public string ProjectId = string.Empty;
		public string UserId = string.Empty;
		public string Version = string.Empty;

		// Device info
		private readonly string m_DeviceType = SystemInfo.deviceType.ToString();
		private readonly string m_OperatingSystem = SystemInfo.operatingSystem;
		private readonly string m_DeviceModel = SystemInfo.deviceModel;
		private readonly string m_GfxDeviceId = SystemInfo.graphicsDeviceID.ToString();

		private const string url = "https://perf-events.cloud.unity3d.com/api/projects/{0}/crash_log";

		private const int maxMessages = 100; // Only log 100 messages per session, to avoid hammering the server.
		private int messages;

		private int Counter; // Used as a primitive index in the server

		private WWW LoggingWWW;
		private ISerializor<string> Json = new JsonSerializor();

		private bool LoggingAllowed
		{
			get { return messages < maxMessages; }
		}

		public void PostLog(string message, string stackTrace, LogType logType)
		{
			// Only log exceptions
			if (logType == LogType.Exception && LoggingAllowed)
			{
				var header = new Dictionary<string, string>();
				header.Add("Content-Type", "application/json");

				var data = new Dictionary<string, object>();
				data.Add("user_id", UserId);
				data.Add("message", message);
				data.Add("stack_trace", stackTrace);
				data.Add("log_level", logType.ToString());
				data.Add("operating_system", m_OperatingSystem);
				data.Add("device_model", m_DeviceModel);
				data.Add("device_type", m_DeviceType);
				data.Add("graphics_device", m_GfxDeviceId);
				data.Add("version", Version);
				// Pre-increment numbers the posts from 1 within this runner: the first post sends
				// "1", the second "2".
				data.Add("counter", string.Empty + ++Counter);

				byte[] rawData = Encoding.UTF8.GetBytes(Json.Serialize(data));

				// LoggingWWW keeps only the newest request; each coroutine holds its own reference
				// to its request.
				LoggingWWW = new WWW(string.Format(url, ProjectId), rawData, header);
				StartCoroutine(CheckForLoggingResponse(LoggingWWW));

				// The count rises only for posts actually sent: with maxMessages 100, posts 1 to
				// 100 go out and the 101st exception is ignored.
				messages++;
			}
		}

		/// <summary>
		/// Just outputs the given logging WWW to the log, once its own request is done.
		/// </summary>
		/// <returns>The for logging response.</returns>
		private IEnumerator CheckForLoggingResponse(WWW www)
		{
			// Yielding a WWW resumes the coroutine once the request finishes; error then holds any
			// failure text.
			yield return www;

			if (www.isDone)
			{
				Debug.Log(www.error);
			}
		}
	}

}
