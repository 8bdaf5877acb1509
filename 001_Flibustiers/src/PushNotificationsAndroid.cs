/*
 * Push-notification provider that passes each call to a Java notification manager class, as static
 * calls made through a lazily created AndroidJavaObject.
 */
using UnityEngine;

public class PushNotificationsAndroid : IPushNotifications
{
	private AndroidJavaObject inst;

	private string androidClassName = "com.dorbero.piratesails.NotificationManager";

	public PushNotificationsAndroid ()
	{

	}

	/// <summary>
	/// Inited becomes true only after notifManager has been read once, because that getter creates
	/// the Java object.
	/// </summary>
	public bool Inited {
		get {
			return inst != null;
		}
	}

	/// <summary>
	/// Creates the Java object on first access and reuses it after that.
	/// </summary>
	private AndroidJavaObject notifManager
	{
		get
		{
			if (inst == null) 
			{
				inst = new AndroidJavaObject (androidClassName);
			}
			return inst;
		}
	}

	private string androidProjectId 
	{
		get 
		{
			return "<GCM_SENDER_ID>";
		}
	}

	public void ClearAllNotifications()
	{
		notifManager.CallStatic ("removeLocalNotifications");
	}

	public void CreateLocalNotification(string title, string message, long seconds, int kind)
	{

	}

	public void RegisterPushNotificationsService()
	{
		notifManager.CallStatic("init");
	}

	public void UnRegisterPushNotificationsService()
	{
		
	}

	public bool NotificationsIsEnable()
	{
		return notifManager.CallStatic<bool>("isNotificationEnabled");
	}

	public string GetPushToken()
	{
		return notifManager.CallStatic<string>("getToken");		
	}
}
