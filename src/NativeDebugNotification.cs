/*
 * Implements the notification backend contract with calls that only write a Debug.Log line and
 * reach no platform service. The query methods return new empty lists, so callers see no scheduled
 * or received notifications.
 */
using UnityEngine;
using System.Collections.Generic;
using VALROVIA;
using VALROVIA.Store;

public class NativeDebugNotification : NativeNotification
{
public override void CancelAllNotification()
{
		Debug.Log("Notification Debug : CancelAllNotification");
}

public override bool CancelNotification(Notification _notif)
{
	// Reads _notif.m_ID, so the notification passed in must not be null; RegisterLocalNotification
	// reads it the same way.
	Debug.Log("Notification Debug : " + _notif.m_ID + " canceled");
	// Reports success for any notification, since nothing was actually scheduled to cancel.
	return(true);
}

public override void ClearNotificationsReceived()
{
	Debug.Log("Notification Debug : Clear all notifications received");
}

public override List<Notification> GetLReceivedNotifications()
{
	List<Notification> _lTemp = new List<Notification>();
	Debug.Log("Notification Debug : get notification received");
	return(_lTemp);
}

public override List<Notification> GetLScheduledNotifications()
{
	List<Notification> _lTemp = new List<Notification>();
	Debug.Log("Notification Debug : get notification scheduled");
	return(_lTemp);
}

public override void RegisterApplication()
{

	
	Debug.Log("Notification Debug : Register application");
}

public override void UnRegisterApplication()
{
	Debug.Log("Notification Debug : UnRegister application");
}

public override void RegisterLocalNotification(Notification _notif)
{
	Debug.Log("Notification Debug :\t" + _notif.m_ID + " registered");
}

public override void AskForAppRegistration()
{
	Debug.Log("Notification Debug :\tAsk for App registration");
}

}
