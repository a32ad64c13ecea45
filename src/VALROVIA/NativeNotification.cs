/*
 * Abstract contract for a platform notification backend: scheduling, cancelling and listing local
 * notifications, reading and clearing received ones, and registering the app; m_NotifMgr holds a
 * public NotificationMgr reference.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VALROVIA
{
	public abstract class NativeNotification
    {
        public NotificationMgr m_NotifMgr;

        public abstract bool CancelNotification(Notification _notif);
        public abstract void CancelAllNotification();
        public abstract List<Notification> GetLScheduledNotifications();
        public abstract List<Notification> GetLReceivedNotifications();
        public abstract void RegisterLocalNotification(Notification _notif);
        public abstract void RegisterApplication();
        public abstract void UnRegisterApplication();
        public abstract void ClearNotificationsReceived();
        public abstract void AskForAppRegistration();
    }
}
