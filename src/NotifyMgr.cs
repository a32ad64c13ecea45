/*
 * OnAfterSavePrefs logs and invokes every AfterSavePrefs subscriber, and does nothing when none
 * are subscribed.
 */
using UnityEngine;

public class NotifyMgr
{
	public static NotifyMgr Instance = new NotifyMgr();

	public delegate void AfterSavePrefsListener();
	public AfterSavePrefsListener AfterSavePrefs;
	
	public void OnAfterSavePrefs()
	{
		if (AfterSavePrefs != null)
		{
			Debug.Log("Saved Prefs");
			AfterSavePrefs();
		}
	}
}
