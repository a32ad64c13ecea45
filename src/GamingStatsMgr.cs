/*
 * Each public method sends a fixed event name, with an optional detail, through the shared Notify
 * helper, which writes one line to the Unity debug log; callers reach the single instance through
 * GetInstance. The diploma events turn their flag into the detail master or intermediate, and the
 * rate-app event's detail is the screen name followed by the info serialized as JSON.
 */
using UnityEngine;

//****************************************************************************
// Analytics: each event it is given is logged
//****************************************************************************
public class GamingStatsMgr
{
	static GamingStatsMgr m_Inst = new GamingStatsMgr();

	public static GamingStatsMgr GetInstance()
	{
		return m_Inst;
	}

	void Notify(string _Event, string _Detail = "")
	{
		// An empty detail adds nothing, so no trailing space is logged.
		Debug.Log("Stats: " + _Event + (_Detail == "" ? "" : " " + _Detail));
	}

	public void NotifyGamePlay() { Notify("GamePlay"); }
	public void NotifyGameQuit() { Notify("GameQuit"); }
	public void NotifySelectedOption(string _Option) { Notify("SelectedOption", _Option); }
	public void NotifyLocalNotification(string _NotifId) { Notify("LocalNotification", _NotifId); }
	public void NotifyBasicDiplomaUnlocked() { Notify("BasicDiplomaUnlocked"); }
	public void NotifyMasterDiplomaUnlocked() { Notify("MasterDiplomaUnlocked"); }
	public void NotifyDiplomaRequestPressed(bool _IsMaster) { Notify("DiplomaRequestPressed", _IsMaster ? "master" : "intermediate"); }
	public void NotifyDiplomaAgeGateValidation(bool _IsMaster) { Notify("DiplomaAgeGateValidation", _IsMaster ? "master" : "intermediate"); }
	public void NotifyDiplomaFormSent(bool _IsMaster) { Notify("DiplomaFormSent", _IsMaster ? "master" : "intermediate"); }

	public void NotifyRateAppSession(RateAppMgr.RateAppInfo _Info, string _ScreenName)
	{
		Notify("RateAppSession", _ScreenName + " " + MiniJSON.Json.Serialize(_Info.ToJSON(), false));
	}
}
