// Stand-in for Android Native's AndroidNotificationManager: there is no Android here; scheduled local notifications are kept in a list, one an id.
using System.Collections.Generic;

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	public List<AndroidNotificationBuilder> notifications = new List<AndroidNotificationBuilder>();

	public void ScheduleLocalNotification(AndroidNotificationBuilder notification)
	{
		notifications.RemoveAll(n => n.Id == notification.Id);
		notifications.Add(notification);
	}

	public void CancelLocalNotification(int id, bool clearFromPrefs)
	{
		notifications.RemoveAll(n => n.Id == id);
	}

	public void CancelAllLocalNotifications()
	{
		notifications.Clear();
	}

	internal override string Describe()
	{
		return notifications.Count + " scheduled";
	}
}
