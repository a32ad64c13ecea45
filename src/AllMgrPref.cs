using System;
using UnityEngine;
using VALROVIA;

/// <summary>
/// Reference to many managers.
/// </summary>
public class AllMgrPref : MonoBehaviour
{
	#region Manager References

	/// <summary>
	/// Management of the rate app pop up
	/// </summary>
	public RateAppMgr m_RAMgr;

	/// <summary>
	/// Management of the local notification (don't forget)
	/// </summary>
	public NotificationMgr m_NotMgr;

	#endregion

	#region singleton methods

	/// <summary>
	/// Initializes services. Should be done at the beginning of the game being run
	/// </summary>
	void Start()
	{
		// Rate and notification managers are hooked up before the user name is read; exit handling
		// later needs both the callbacks and the name.
		RateApp_Init();
		Notification_Init();

        if (PlPlayerMgr.m_CurrentPlayerAvatar != null)
		{
			m_CurrentUser = PlPlayerMgr.m_CurrentPlayerAvatar.m_Name;
		}
	}

	#endregion

	#region notifications

	/// <summary>
	/// Initializes local notification system (plus clears many)
	/// </summary>
	void Notification_Init()
	{
		m_NotMgr.Init();

		// On the first opening, we clear the notification system
		m_NotMgr.CancelNotification(m_NotMgr.GetNotificationFromID("Engaged"));
		m_NotMgr.CancelNotification(m_NotMgr.GetNotificationFromID("Lapsed"));

		// Link notification messages callback
		m_NotMgr.m_DNotifCallBackOnReceived.Add("Engaged", Notification_OnNotificationClicked);
		// Dictionary Add throws if the key exists, so this init must run only once per manager.
		m_NotMgr.m_DNotifCallBackOnReceived.Add("Lapsed", Notification_OnNotificationClicked);

		// Bind resume and exit methods
		m_NotMgr.m_OnGameResume += Notification_GameResumed;
		m_NotMgr.m_OnGameExit += Notification_ComputeNotification;
	}

	/// <summary>
	/// When the game is closed, computes and schedules a notification
	/// </summary>
	void Notification_ComputeNotification()
	{
		// We clear the notification system
		m_NotMgr.CancelNotification(m_NotMgr.GetNotificationFromID("Engaged"));
		m_NotMgr.CancelNotification(m_NotMgr.GetNotificationFromID("Lapsed"));

		// Recreate all available notifications
		Notification_CreateEngagedPlayerNotification();
		Notification_CreateLapsedPlayerNotification();

		// Confirmation
		m_NotMgr.SaveData();
	}

	/// <summary>
	/// When the game comes back to foreground
	/// </summary>
	void Notification_GameResumed()
	{
		// Pauses longer than 60 s start a new session, so the engaged reminder counts only the
		// levels from the current session.
		if ((System.DateTime.Now.Subtract(m_DateGamePaused).TotalSeconds > m_DelayToResetNbrLevelSolved))
		{
			m_NbrLevelSolved = 0;
		}

		// Refresh Scheduled Notifications or update if there is a new notification because we've received one since being in background
		m_NotMgr.RefreshScheduledNotifications();
		// Verify if we've received a notifications since being in background
		m_NotMgr.CheckNotificationReceived();
	}

	/// <summary>
	/// Notification was clicked
	/// </summary>
	/// <param name="_notif"></param>
	void Notification_OnNotificationClicked(Notification _notif)
	{
		GamingStatsMgr.GetInstance().NotifyLocalNotification(_notif.m_ID);
	}

	#endregion

	#region Engaged Player

	/// <summary>
	/// Creates a new notification if the player was engaged in the game
	/// </summary>
	void Notification_CreateEngagedPlayerNotification()
	{
		Notification eng = NotificationMgr.CreateLocalNotification(
			"Engaged",
			TextMgr.Get("Notification.Congrat", m_CurrentUser),
			TextMgr.Get("Notification.Engaged", m_NbrLevelSolved),
			System.DateTime.Now.AddDays(1),
			Notification.NotifCalendar.Era);

		// We set it to be canceled if the player comes back into the game:
		eng.m_CancelOnResume = true;
		// The player name is stored with the reminder so it stays tied to the profile it was made
		// for.
		eng.m_Info.Add("Player", m_CurrentUser);

		// We just create it if it hasn't been displayed yet and the player actually did something during the previous session
		// PS: There is an inner condition to prevent from being call if already called
		if (m_NotMgr.DisplayedCount(eng) == 0 && m_NbrLevelSolved > 0)
		{
			m_NotMgr.RegisterLocalNotification(eng);
		}
	}

	#endregion

	#region Lapsed Player

	/// <summary>
	/// Creates a new notification if the player has forgotten the game
	/// </summary>
	void Notification_CreateLapsedPlayerNotification()
	{
		int chapter = 0;
		int level = 0;
		PlPlayerMgr.m_CurrentPlayer.GetProgression(out chapter, out level);

		// Don't notify
		// - if player is at the beginning of the game
		// - or if player has reached chapter 10
		bool destroy = ((chapter == 0) && (level == 0));
		// Chapter 10 is taken as the end of progression, and 0/0 as not started, so neither player
		// gets a lapsed reminder.
		destroy |= (chapter == 10);

		if (destroy == false)
		{
			Notification lapsed = NotificationMgr.CreateLocalNotification(
				"Lapsed",
				TextMgr.Get("Notification.Congrat", m_CurrentUser),
				TextMgr.Get("Notification.Lapsed", level + 1, chapter + 1),
				System.DateTime.Now.AddDays(7),
				Notification.NotifCalendar.Month);

			// We set it to be canceled if the player comes back into the game:
			lapsed.m_CancelOnResume = true;
			lapsed.m_Info.Add("Player", m_CurrentUser);

			// We recreate the notification
			m_NotMgr.RegisterLocalNotification(lapsed);
		}
	}

	public static void Notification_ResetPlayerData()
	{
        // This is static and reads the current avatar without a null check, so it needs an avatar
        // to be selected.
        m_CurrentUser = PlPlayerMgr.m_CurrentPlayerAvatar.m_Name;
		m_NbrLevelSolved = 0;
        NotificationMgr.Instance.ResetAllData();
	}

	public static void Notification_GameStart()
	{
        // Switching profile clears the session count and the saved notification data, so one
        // child's reminders don't carry over to another.
        if (m_CurrentUser != PlPlayerMgr.m_CurrentPlayerAvatar.m_Name)
		{
			Notification_ResetPlayerData();
		}
	}

	#endregion

	#region RateApp

	/// <summary>
	/// Initializes rateapp system
	/// </summary>
	void RateApp_Init()
	{
		m_RAMgr.m_GameVersion = PrefMgr.GetFullVersionNumber();

		// Link events
		m_RAMgr.m_OnPopupAppears += () => { MouseUtil.m_InputBlocked = true; };
		m_RAMgr.m_OnPopupDisappears += () => { MouseUtil.m_InputBlocked = false; };
		// Events for analytics and verification purposes
		m_RAMgr.m_OnPopupDisappears += RateApp_SendRateAppAnalytics;
		m_RAMgr.m_DisplayAllowed += RateApp_RateCondition;
	}

	/// <summary>
	/// Condition to request the popup
	/// </summary>
	/// <param name="_info"></param>
	/// <returns></returns>
	bool RateApp_RateCondition(RateAppMgr.RateAppInfo _info)
	{
		// We don't want to display it if CHAPTER03 hasn't been finished
		if (PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(2).IsLocked())
		{
			return false;
		}

		// Warning! We are on chapter ... (not ended), increment count
		m_CountChapterDone++;

		if (_info != null)
		{
			// Check the previous answer
			if (_info.m_RateAct == RateAppMgr.RateAction.FORGET_ME || _info.m_RateAct == RateAppMgr.RateAction.LOVE_IT || _info.m_RateAct == RateAppMgr.RateAction.NEED_WORKS)
			{
				return false;
			}

			// Times to show the pop up again
			if ((m_CountChapterDone % 3 != 0))
			{
				return false;
			}

			int HoursToWait = 20;
			// At least 20 hours must pass since the last prompt; with no earlier info the prompt
			// is always allowed.
			if (System.DateTime.Now.Subtract(_info.m_DateTime).TotalHours < HoursToWait)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Send analytics results
	/// </summary>
	void RateApp_SendRateAppAnalytics()
	{
		// Chapter id is zero-based; id 2 gives "Chapter03".
		string ScreenName = string.Format("Chapter{0:00}", (MthChapterMgr.m_ChapterCurrentID + 1));
		GamingStatsMgr.GetInstance().NotifyRateAppSession(m_RAMgr.m_CurrentInfo, ScreenName);
	}

	#endregion

	#region evt

	void OnApplicationPause(bool _pause)
	{
		if (_pause)
		{
			m_DateGamePaused = System.DateTime.Now;
		}
	}

	#endregion

	#region private & static

	private DateTime m_DateGamePaused = DateTime.Now;

	/// <summary>
	/// Current user name (for the notification system)
	/// </summary>
	private static string m_CurrentUser = string.Empty;
	
	/// <summary>
	/// Number of chapters done
	/// </summary>
	private int m_CountChapterDone = 0;

	/// <summary>
	/// Number of levels solved in current session
	/// </summary>
	public static int m_NbrLevelSolved = 0;

	/// <summary>
	/// Delay to reset <see cref="m_NbrLevelSolved"/> (in seconds)
	/// </summary>
    private double m_DelayToResetNbrLevelSolved = 60;

	#endregion
}
