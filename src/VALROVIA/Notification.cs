/*
 * Describes local notifications and manages their schedule. Notification is a JSON-serializable
 * record with an ID, text, fire date, repeat unit and extra info. NotificationMgr is a
 * scene-persistent singleton that hands platform work to a NativeNotification and keeps scheduled,
 * received and displayed lists. It saves these lists to NotifInfo.txt in the persistent data
 * folder. Init must run first: it sets the file path and the native manager, loads saved state,
 * reconciles past-due notifications and dispatches received ones. Callbacks are looked up by
 * notification ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VALROVIA
{
  public class Notification : JSONInter<Notification>
  {
    #region PublicVariables
    /// <summary>
    /// Repeat unit of a notification. Era counts as "fires once": it has no length in
    /// SecondFromCalendarUnit, and RefreshScheduledNotifications removes Era notifications once
    /// they are past due.
    /// </summary>
    public enum NotifCalendar
    {
      Era,
      Year,
      Month,
      Day,
      Hour,
      Minute,
      Second,
      Week,
      Weekday,
      WeekdayOrdinal,
      Quarter
    }
    public string m_ID = "ID";
    public string m_Title = "Title";
    public string m_Body = "Body";
    public bool m_HasAction = false;
    public string m_Action = "action";
    public System.DateTime m_FireDate = System.DateTime.Now;
    public NotifCalendar m_Frequency;
    public IDictionary m_Info = new Dictionary<string, object>();
    public bool m_CancelOnResume = false;
    #endregion

    #region Accessors
    public override string ToString()
    {
      string res = string.Empty;
      res += "ID\t: " + m_ID + "\n";
      res += "Title\t: " + m_Title + "\n";
      res += "Body\t: " + m_Body + "\n";
      res += "HasAction\t: " + m_HasAction.ToString() + "\n";
      res += "Action\t: " + m_Action + "\n";
      res += "FireDate\t: " + m_FireDate.ToString() + "\n";
      res += "Frequency\t: " + m_Frequency.ToString() + "\n";
      res += "Info\t: \n";
      // Every key of m_Info is read as a string, so a non-string key would throw here.
      foreach (string aKey in m_Info.Keys)
      {
        res += "\t" + aKey + " : " + m_Info[aKey].ToString() + "\n";
      }
      return res;
    }
    #endregion

    #region JSon
    /// <summary>
    /// Returns a new Notification and leaves this instance unchanged. The fallback values match the
    /// field initializers.
    /// </summary>
    public Notification Deserialize(Dictionary<string, object> _data)
    {
      JSONRequest request = new JSONRequest(_data);
      Notification res = new Notification();
      res.m_ID = request.DecodeOptionalString("m_ID", "ID");
      res.m_Title = request.DecodeOptionalString("m_Title", "Title");
      res.m_Body = request.DecodeOptionalString("m_Body", "Body");
      res.m_HasAction = request.DecodeOptionalBool("m_HasAction", false);
      res.m_Action = request.DecodeOptionalString("m_Action", "action");
      // The fire date is read through a DateTime extension that pairs with the ToJson call in
      // GenerateDico.
      res.m_FireDate = res.m_FireDate.DecodeJson((Dictionary<string, object>)request.OptionalField("m_FireDate", null));
      res.m_Frequency = request.DecodeOptionalEnum<NotifCalendar>("m_Frequency", NotifCalendar.Era);
      res.m_Info = (Dictionary<string, object>)request.OptionalField("m_Info", null);
      res.m_CancelOnResume = request.DecodeOptionalBool("m_CancelOnResume", false);
      return res;
    }

    /// <summary>
    /// The keys here must match those read in Deserialize, and the frequency is stored by enum
    /// name.
    /// </summary>
    public Dictionary<string, object> GenerateDico()
    {
      Dictionary<string, object> res = new Dictionary<string, object>
			{
				{ "m_ID", m_ID},
				{ "m_Title", m_Title },
				{ "m_Body", m_Body },
				{ "m_HasAction", m_HasAction },
				{ "m_Action", m_Action },
				{ "m_Frequency", m_Frequency.ToString() },
				{ "m_FireDate", m_FireDate.ToJson() }, 
				{ "m_Info", (Dictionary<string, object>)m_Info},
        {"m_CancelOnResume",m_CancelOnResume}
			};
      return res;
    }
    public string Serialize()
    {
      return MiniJSON.Json.Serialize(this.GenerateDico(), true);
    }
    #endregion
  }
  #region ScriptAttachements
  public class NotificationMgr : MonoBehaviour, JSONInter<NotificationMgr>
  {
    #region PublicVariables
    public enum NotifState
    {
      ACCEPTED,
      DENIED,
      NONE
    }
    /// <summary>
    /// Notifications handed to the native manager and not yet cancelled.
    /// </summary>
    public List<Notification> m_LScheduledNotifications = new List<Notification>();

    public List<Notification> m_LReceivedNotifications = new List<Notification>();

    /// <summary>
    /// One entry per estimated firing of a scheduled notification, filled in by
    /// RefreshScheduledNotifications.
    /// </summary>
    public List<Notification> m_LDisplayedNotifications = new List<Notification>();

    public System.Action m_OnGameExit;
    public System.Action m_OnGameResume;
    #endregion

    #region PrivateVariables
    NativeNotification m_NativeMgr;
    NotifState m_NotificationAllowed = NotifState.NONE;

    string m_FilePath = string.Empty;
    #endregion

    #region Callback
    /// <summary>
    /// One callback per notification ID, run by CheckNotificationReceived for each received
    /// notification with that ID.
    /// </summary>
    public Dictionary<string, System.Action<Notification>> m_DNotifCallBackOnReceived
      = new Dictionary<string, System.Action<Notification>>();
    /// <summary>
    /// One callback per notification ID, run by RefreshScheduledNotifications when new displays of
    /// that ID are counted.
    /// </summary>
    public Dictionary<string, System.Action<Notification>> m_DNotifCallBackDisplayed
      = new Dictionary<string, System.Action<Notification>>();
    #endregion

    #region Singleton
    static NotificationMgr m_Instance = null;
    /// <summary>
    /// Creates the manager from the "NotificationMgr" prefab in Resources if no instance has woken
    /// yet.
    /// </summary>
    public static NotificationMgr Instance
    {
      get
      {
        if (m_Instance == null)
        {
          GameObject aInstance = (GameObject)Instantiate(Resources.Load("NotificationMgr"));
          m_Instance = aInstance.GetComponent<NotificationMgr>();
        }
        return m_Instance;
      }
    }
    #endregion

    #region VirtualFunctions
    void Awake()
    {
      DontDestroyOnLoad(this.gameObject);
      if (m_Instance == null)
      {
        m_Instance = this;
      }
    }
    void OnApplicationPause(bool _pause)
    {

      // Unity passes true when the app goes to the background and false when it returns.
      if (_pause)
      { //Game Exit
        if (m_OnGameExit != null)
        {
          m_OnGameExit();
        }
      }
      else
      { //Game Resume 

        if (m_OnGameResume != null)
        {
          m_OnGameResume();
        }
      } //end resume
    }
    #endregion

    /// <summary>
    /// Returns every notification in the given list with that ID, because several entries can share
    /// one ID.
    /// </summary>
    List<Notification> GetNotificationFromID_LL(string _ID, List<Notification> _lNotif)
    {
      List<Notification> res = new List<Notification>();

      for (int i = 0; i < _lNotif.Count; i++)
      {
        if (_lNotif[i].m_ID == _ID)
        {
          res.Add(_lNotif[i]);
        }
      }
      return res;
    }
    #region Init
    /// <summary>
    /// Init the notification Mgr and the native mgr
    /// </summary>
    public void Init()
    {
      m_FilePath = Application.persistentDataPath + "/NotifInfo.txt";
      if (m_NativeMgr == null)
      {
        // Falls back to NativeDebugNotification when no native manager has been assigned.
        m_NativeMgr = new NativeDebugNotification();
      }
      m_NativeMgr.m_NotifMgr = this;
      // State is loaded before refreshing and checking, so those steps work on the saved lists.
      LoadData();
      RefreshScheduledNotifications();
      CheckNotificationReceived();
    }
    public NotifState GetPermissionState()
    {
      return m_NotificationAllowed;
    }
    public void SetNotificationPermission(NotifState _state)
    {
      m_NotificationAllowed = _state;
    }

    #endregion
    #region trivialMethods
    public void LoadData()
    {

      if (System.IO.File.Exists(m_FilePath))
      {
        // Deserialize replaces the three lists and the permission state. A missing file, or
        // content that does not parse, keeps the current state.
        Dictionary<string, object> data = (Dictionary<string, object>)(MiniJSON.Json.Deserialize(System.IO.File.ReadAllText(m_FilePath)));
        if (data != null)
        {
          this.Deserialize(data);
        }
      }
    }
    public void SaveData()
    {
      // Writes the whole manager state; the path is only set by Init.
      System.IO.File.WriteAllText(m_FilePath, Serialize());
    }

    public List<Notification> GetNotificationFromID(string _ID)
    {
      return GetNotificationFromID_LL(_ID, m_LScheduledNotifications);
    }
    #endregion

    #region RegisterNotification

    /// <summary>
    /// Dropped without notice unless permission is ACCEPTED; otherwise it is scheduled natively and
    /// tracked.
    /// </summary>
    public void RegisterLocalNotification(Notification _notif)
    {
      if (m_NotificationAllowed == NotifState.ACCEPTED)
      {
        m_NativeMgr.RegisterLocalNotification(_notif);
        m_LScheduledNotifications.Add(_notif);
      }
    }

    /// <summary>
    /// Creates the local notification.
    /// </summary>
    public static Notification CreateLocalNotification(string _id,
                                                       string _title,
                                                       string _body,
                                                       System.DateTime _firedate,
                                                       Notification.NotifCalendar _freq = Notification.NotifCalendar.Era,
                                                       string _action = "",
                                                       bool _hasaction = false,
                                                       params KeyValuePair<string, string>[] _info)
    {

      Notification notif = new Notification();
      notif.m_ID = _id;
      notif.m_Title = _title;
      notif.m_Body = _body;
      notif.m_FireDate = _firedate;
      notif.m_Frequency = _freq;
      notif.m_HasAction = _hasaction;
      notif.m_Action = _action;
      //User Info
      for (int i = 0; i < _info.Length; i++)
      {
        // A key repeated in _info makes Dictionary.Add throw.
        notif.m_Info.Add(_info[i].Key, _info[i].Value);
      }

      return notif;
    }
    #endregion

    #region RemoveNotification
    public void CancelAllNotifications()
    {
      m_NativeMgr.CancelAllNotification();
      m_LScheduledNotifications.Clear();
    }

    public void CancelNotification(Notification _notif)
    {
      m_NativeMgr.CancelNotification(_notif);
      // Removed from the tracked list by reference.
      m_LScheduledNotifications.Remove(_notif);
    }
    public void CancelNotification(List<Notification> _lnotif)
    {
      for (int i = 0; i < _lnotif.Count; i++)
      {
        CancelNotification(_lnotif[i]);
      }
    }
    #endregion

    #region AppNotif

    public void RegisterAppForNotification()
    {
      m_NativeMgr.RegisterApplication();
    }
    public void UnRegisterAppForNotification()
    {
      m_NativeMgr.UnRegisterApplication();
    }

    #endregion

    #region Manage Data
    public void CheckNotificationReceived()
    {
      List<Notification> aReceivedNotif = new List<Notification>();
      // Copies the native list before the callbacks run, because it is cleared afterwards.
      aReceivedNotif.AddRange(m_NativeMgr.GetLReceivedNotifications());
      for (int i = 0; i < aReceivedNotif.Count; i++)
      {
        if (m_DNotifCallBackOnReceived.ContainsKey(aReceivedNotif[i].m_ID))
        {
          m_DNotifCallBackOnReceived[aReceivedNotif[i].m_ID](aReceivedNotif[i]);
        }
      }
      // Received notifications are handled once: the native list is cleared and the state is
      // saved.
      ClearNotificationsReceived();
      SaveData();
    }
    public void RefreshScheduledNotifications()
    {
      List<Notification> aToDelete = new List<Notification>();
      for (int i = 0; i < m_LScheduledNotifications.Count; i++)
      {
        // Only past-due notifications are reconciled; future ones are kept unless they are marked
        // m_CancelOnResume.
        if (m_LScheduledNotifications[i].m_FireDate < System.DateTime.Now)
        {
          int aNb = DisplayedCount(m_LScheduledNotifications[i]);
          List<Notification> aLDisplayedByApp = GetNotificationFromID_LL(m_LScheduledNotifications[i].m_ID, m_LDisplayedNotifications);
          // Only new firings are recorded. For example, an hourly notification due 3.5 hours ago
          // counts 3; with 1 already recorded, 2 copies are added and the displayed callback runs
          // once.
          if (aNb > aLDisplayedByApp.Count)
          {
            for (int j = 0; j < aNb - aLDisplayedByApp.Count; j++)
            {
              m_LDisplayedNotifications.Add(m_LScheduledNotifications[i]);
            }
            if (m_DNotifCallBackDisplayed.ContainsKey(m_LScheduledNotifications[i].m_ID))
            {
              m_DNotifCallBackDisplayed[m_LScheduledNotifications[i].m_ID](m_LScheduledNotifications[i]);
            }
          }
          // A one-time (Era) notification is dropped once past due, while a repeating one stays
          // scheduled.
          if (m_LScheduledNotifications[i].m_Frequency == Notification.NotifCalendar.Era)
          { //One Time Call
            aToDelete.Add(m_LScheduledNotifications[i]);
          }
        }
        else if (m_LScheduledNotifications[i].m_CancelOnResume)
        {
          aToDelete.Add(m_LScheduledNotifications[i]);
        }
      }
      //DeleteDeprecated
      for (int i = 0; i < aToDelete.Count; i++)
      {
        CancelNotification(aToDelete[i]);
      }
      aToDelete.Clear();
    }


    public void ClearDisplayedNotifs()
    {
      m_LDisplayedNotifications.Clear();
    }
    public void ClearNotificationsReceived()
    {
      m_NativeMgr.ClearNotificationsReceived();
    }
    #endregion
    #region resetData
    /// <summary>
    /// Resets The Data.
    /// </summary>
    public void ResetAllData()
    {
      CancelAllNotifications();
      ClearNotificationsReceived();
      ClearDisplayedNotifs();
      SaveData();
    }
    #endregion
    #region DateManager
    /// <summary>
    /// Estimates how many times a notification has fired so far: 0 before its date, 1 for units
    /// without a fixed length, and otherwise elapsed time divided by the unit, rounded down.
    /// </summary>
    public int DisplayedCount(Notification _notif)
    {
      if (_notif.m_FireDate > System.DateTime.Now)
      {
        return 0;
      }
      System.TimeSpan aTimeSpan = System.DateTime.Now.Subtract(_notif.m_FireDate);
      float aSecond = SecondFromCalendarUnit(_notif.m_Frequency);
      //If no defined->display only once
      if (aSecond == -1)
      {
        // Units without a fixed length count as fired only once.
        return 1;
      }

      // For example, Day frequency with 2.5 days elapsed gives 216000 / 86400 = 2.5, so 2. A
      // repeating notification that is past due by less than one unit counts 0.
      return Mathf.FloorToInt((float)(aTimeSpan.TotalSeconds / aSecond));
    }

    #endregion

    #region Util
    public override string ToString()
    {
      string sRes = string.Empty;
      sRes += "Notifications Allowed : " + m_NotificationAllowed + "\n";
      sRes += "Notifications Scheduled: \n";
      for (int i = 0; i < m_LScheduledNotifications.Count; i++)
      {
        sRes += m_LScheduledNotifications[i].ToString() + "\n\n";
      }
      sRes += "Notifications Received: \n";
      for (int i = 0; i < m_LReceivedNotifications.Count; i++)
      {
        sRes += m_LReceivedNotifications[i].ToString() + "\n\n";
      }
      sRes += "Notifications Displayed: \n";
      for (int i = 0; i < m_LDisplayedNotifications.Count; i++)
      {
        sRes += m_LDisplayedNotifications[i].ToString() + "\n\n";
      }

      return sRes;
    }
    /// <summary>
    /// Asks for app registration.
    /// </summary>
    public void AskForAppRegistration()
    {
      // Asks only while the player has neither accepted nor denied.
      if (m_NotificationAllowed == NotifState.NONE)
        m_NativeMgr.AskForAppRegistration();
    }


    #endregion
    #region Json
    public NotificationMgr Deserialize(Dictionary<string, object> _data)
    {
      JSONRequest request = new JSONRequest(_data);
      // The scheduled list is stored under "m_LNOtifications", the same key GenerateDico writes.
      this.m_LScheduledNotifications = request.DecodeListType<Notification>("m_LNOtifications", new Notification());
      this.m_LReceivedNotifications = request.DecodeListType<Notification>("m_LReceivedNotifications", new Notification());
      this.m_LDisplayedNotifications = request.DecodeListType<Notification>("m_LDisplayedNotifications", new Notification());
      this.m_NotificationAllowed = request.OptionnalEnumField<NotifState>("m_NotificationAllowed", NotifState.NONE);
      return this;
    }

    public Dictionary<string, object> GenerateDico()
    {
      Dictionary<string, object> res = new Dictionary<string, object>
			{
				{ "m_LNOtifications", JSONRequest.TransformLDico<Notification>(m_LScheduledNotifications) },
				{ "m_LReceivedNotifications", JSONRequest.TransformLDico<Notification>(m_LReceivedNotifications) },
				{ "m_LDisplayedNotifications", JSONRequest.TransformLDico<Notification>(m_LDisplayedNotifications) },
				{ "m_NotificationAllowed", m_NotificationAllowed.ToString() },
			};
      return res;
    }
    public string Serialize()
    {
      return MiniJSON.Json.Serialize(this.GenerateDico(), true);
    }


    #region CalendarUnits
    /// <summary>
    /// Fixed lengths in seconds: Month is 28 days (2419200) and Year is 12 such months (29030400).
    /// Era, Weekday, WeekdayOrdinal and Quarter return -1.
    /// </summary>
    int SecondFromCalendarUnit(Notification.NotifCalendar _unit)
    {
      int res = -1;
      switch (_unit)
      {
        case Notification.NotifCalendar.Second:
          res = 1;
          break;
        case Notification.NotifCalendar.Minute:
          res = 60;
          break;
        case Notification.NotifCalendar.Hour:
          res = 3600;
          break;
        case Notification.NotifCalendar.Day:
          res = 86400;
          break;
        case Notification.NotifCalendar.Week:
          res = 604800;
          break;
        case Notification.NotifCalendar.Month:
          res = 2419200;
          break;
        case Notification.NotifCalendar.Year:
          res = 29030400;
          break;
      }
      return res;
    }
    #endregion
    #endregion
  }


  #endregion
}
