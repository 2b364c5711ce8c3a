/*
 * Loads Android local-notification templates from XML into a dictionary keyed by id, and sets up
 * Google Cloud Messaging registration. `Initialize` sets its flag only after the XML loads, so a
 * failed load is retried on the next call. `GetLocalNotification` initializes lazily and copies a
 * template with a delay measured from now. An unknown id gets a generic notification with id 0.
 * `SetDefualtNotifications` clears all scheduled notifications, then schedules the standard
 * reminders.
 */
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;
class NotificationManager
{
    public static string AndroidRegistrationID;
    public static Dictionary<string, AndroidNotificationBuilder> NotificationList = new Dictionary<string, AndroidNotificationBuilder>();
    private static bool m_initialized = false;
    public static void Initialize()
    {
        if (!m_initialized)
        {
            XmlFile xmlFile = new XmlFile("data/xml/notifications");

            if (xmlFile.status)
            {
                GCXmlNode root = xmlFile.root;
                foreach (GCXmlNode entry in root.getChildren("notification"))
                {
                    string id = entry.getAttribute("id");
                    // The template's delay is 0; the real delay is set each time a notification is
                    // built from it.
                    int droidID = GCTools.stringToInt(entry.getChild("droid_id").text);
                    AndroidNotificationBuilder notif = new AndroidNotificationBuilder(droidID, entry.getChild("title").text, entry.getChild("body").text, 0);
                    // A duplicate id makes `Add` throw ArgumentException before `m_initialized` is
                    // set.
                    NotificationList.Add(id, notif);
                }
                // The registration id may still be empty here; `OnRegstred` updates it once
                // registration completes.
                AndroidRegistrationID = SA_Singleton<GoogleCloudMessageService>.instance.registrationId;
                SA_Singleton<GoogleCloudMessageService>.instance.addEventListener("cloud_message_service_registration_failed", OnRegFailed);
                SA_Singleton<GoogleCloudMessageService>.instance.addEventListener("cloud_message_service_registration_recived", OnRegstred);
                SA_Singleton<GoogleCloudMessageService>.instance.addEventListener("cloud_message_loaded", OnMessageLoaded);
                SA_Singleton<GoogleCloudMessageService>.instance.InitPushNotifications();
                SA_Singleton<GoogleCloudMessageService>.instance.RgisterDevice();
                m_initialized = true;
            }
        }
    }

    public static AndroidNotificationBuilder GetLocalNotification(string id, DateTime time)
    {
        if (!m_initialized)
            Initialize();

        AndroidNotificationBuilder notification;

        if (NotificationList.ContainsKey(id))
        {
            // The delay is whole seconds until `time`, so seven days ahead gives 604800, and a
            // past time gives a negative value.
            notification = new AndroidNotificationBuilder(NotificationList[id].Id, NotificationList[id].Title, NotificationList[id].Message, (int)(time - DateTime.Now).TotalSeconds);
            UnityEngine.Debug.Log("Time = " + notification.Time);
        }
        else
        {
            notification = new AndroidNotificationBuilder(0, "Android Notification", "message", (int)(time - DateTime.Now).TotalSeconds);
        }
        return notification;
    }

    public static void ScheduleLocalNotification(string id, DateTime time)
    {
        AndroidNotificationBuilder notification = GetLocalNotification(id, time);
        SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(notification);
    }

    public static void CancelLocalNotification(string id)
    {
        // Only the Id is used, so the time passed is irrelevant, and an unknown id cancels id 0.
        AndroidNotificationBuilder notification = GetLocalNotification(id, DateTime.Now);
        SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification(notification.Id, true);
    }

    public static void CancelAllNotifications()
    {
        SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications();
    }

    public static void SetDefualtNotifications()
    {
        // Cancelling first keeps repeated calls from stacking duplicate reminders.
        CancelAllNotifications();
        ScheduleLocalNotification("7_days", DateTime.Now.AddDays(7));
        ScheduleLocalNotification("30_days", DateTime.Now.AddDays(30));
        Collection.ScheduleCollectionNotification();
        // The next episode's id is the template key; an id with no XML entry falls back to the
        // generic notification.
        ScheduleLocalNotification(EpisodeManager.GetNextEpisodeID(), DateTime.Now.AddDays(3));
    }
    private static void OnRegFailed()
    {
        Debug.LogWarning("GCM Registration failed :(");
    }

    private static void OnNotificationIdLoaded(int notificationid)
    {
        Debug.Log("App was laucnhed with notification id: " + notificationid);
    }

    private static void OnRegstred()
    {
        AndroidRegistrationID = SA_Singleton<GoogleCloudMessageService>.instance.registrationId;
        UnityEngine.Debug.Log("GCM REG ID: " + SA_Singleton<GoogleCloudMessageService>.instance.registrationId);
    }

    private static void OnMessageLoaded()
    {
        Debug.Log("Last GCM Message: " + SA_Singleton<GoogleCloudMessageService>.instance.lastMessage);
    }
}
