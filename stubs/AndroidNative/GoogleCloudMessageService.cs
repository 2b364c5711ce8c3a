// Stand-in for Android Native's GoogleCloudMessageService: there is no push service offline, so registering fails and no message arrives.
using UnityEngine;

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
	public string registrationId;
	public string lastMessage;

	public void InitPushNotifications()
	{
	}

	public void RgisterDevice()
	{
		Debug.Log("GCM: no push service offline");
		dispatch("cloud_message_service_registration_failed");
	}
}
