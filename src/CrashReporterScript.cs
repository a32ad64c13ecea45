/*
 * On start, sets up crash reporting with the serialized app ID, the full build version and a fixed
 * user ID, and logs the version and user ID.
 */
using UnityEngine;
using UnityEngine.CrashLog;

public class CrashReporterScript : MonoBehaviour
{
	[SerializeField] private string appID;
	
	// Use this for initialization
	void Start ()
	{
		var version = GetVersion();
		var userId = "Ignored";
		Debug.Log("VERSION: " + version + " userId: " + userId);
		CrashReporting.Init(appID, version, userId);
	}
	
	private string GetVersion()
	{
		return BuildEnv.instance.GetFullVersionNumber();
	}
}
