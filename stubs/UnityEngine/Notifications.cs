// Stands in for Unity's local-notification API (UnityEngine.iOS.NotificationServices): the phone keeps the scheduled
// notifications until they are cancelled; nothing is shown here. Each scheduling and each cancel is logged as "[phone] ...".
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
	public enum CalendarUnit { Day = 16 }

	public sealed class LocalNotification
	{
		public DateTime fireDate { get; set; }
		public string alertBody { get; set; }
		public CalendarUnit repeatInterval { get; set; }
	}

	public sealed class NotificationServices
	{
		static readonly List<LocalNotification> s_scheduled = new List<LocalNotification>();

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			s_scheduled.Add(notification);
			Debug.Log("[phone] notification scheduled at " + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss")
				+ (notification.repeatInterval == CalendarUnit.Day ? ", every day" : "") + ": \"" + notification.alertBody + "\"");
		}

		public static void CancelAllLocalNotifications()
		{
			Debug.Log("[phone] notifications cancelled (" + s_scheduled.Count + ")");
			s_scheduled.Clear();
		}
	}
}
