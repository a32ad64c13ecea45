/*
 * Checks that NotificationMgr keeps its state in NotifInfo.txt. NewSession resets the engine and
 * runs Init on the fresh instance, so anything seen after a second NewSession was loaded from
 * disk. The tests cover a round trip of a daily notification with its extra info and permission,
 * the rule that nothing is scheduled without permission, and how a one-time notification whose
 * fire date has passed is handled on load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VALROVIA;
using Xunit;

public class NotificationTests : GameTest
{
	private static NotificationMgr NewSession()
	{
		// Init has to follow Reset so that the new instance loads whatever the previous session
		// saved.
		Engine.Reset();
		NotificationMgr aMgr = NotificationMgr.Instance;
		aMgr.Init();
		return aMgr;
	}

	[Fact]
	public void ScheduledNotificationsAreSavedToNotifInfoAndReadBack()
	{
		NotificationMgr aMgr = NewSession();
		aMgr.SetNotificationPermission(NotificationMgr.NotifState.ACCEPTED);
		DateTime aFire = DateTime.Now.AddDays(1);
		aMgr.RegisterLocalNotification(NotificationMgr.CreateLocalNotification("Engaged", "Title", "Body", aFire, Notification.NotifCalendar.Day, "", false, new KeyValuePair<string, string>("k", "v")));
		aMgr.SaveData();
		Assert.True(File.Exists(Path.Combine(m_DataPath, "NotifInfo.txt")));

		aMgr = NewSession();
		Notification aNotif = Assert.Single(aMgr.GetNotificationFromID("Engaged"));
		Assert.Equal("Body", aNotif.m_Body);
		Assert.Equal(Notification.NotifCalendar.Day, aNotif.m_Frequency);
		// The dates are compared through ToString, so differences finer than ToString prints are
		// not checked.
		Assert.Equal(aFire.ToString(), aNotif.m_FireDate.ToString());
		Assert.Equal("v", aNotif.m_Info["k"]);
		Assert.Equal(NotificationMgr.NotifState.ACCEPTED, aMgr.GetPermissionState());
	}

	[Fact]
	public void WithoutPermissionNothingIsScheduled()
	{
		NotificationMgr aMgr = NewSession();
		// Permission is never granted in this session, so the registration is dropped and no
		// "Lapsed" entry exists.
		aMgr.RegisterLocalNotification(NotificationMgr.CreateLocalNotification("Lapsed", "T", "B", DateTime.Now.AddDays(7)));
		Assert.Empty(aMgr.GetNotificationFromID("Lapsed"));
	}

	[Fact]
	public void AFiredOneTimeNotificationIsDisplayedOnceAndDropped()
	{
		NotificationMgr aMgr = NewSession();
		aMgr.SetNotificationPermission(NotificationMgr.NotifState.ACCEPTED);
		// The fire date is one minute in the past. On the next load the notification is not
		// rescheduled but moved once into the displayed list, and a later refresh must not add it
		// a second time.
		aMgr.RegisterLocalNotification(NotificationMgr.CreateLocalNotification("Once", "T", "B", DateTime.Now.AddMinutes(-1)));
		aMgr.SaveData();

		aMgr = NewSession();
		Assert.Empty(aMgr.GetNotificationFromID("Once"));
		Assert.Single(aMgr.m_LDisplayedNotifications);
		aMgr.RefreshScheduledNotifications();
		Assert.Single(aMgr.m_LDisplayedNotifications);
	}
}
