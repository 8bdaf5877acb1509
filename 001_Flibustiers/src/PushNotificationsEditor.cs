/*
 * Push provider that does nothing. It reports itself initialized, reports notifications as
 * disabled and returns an empty push token, so the manager never sends a token.
 */
using UnityEngine;

using UnityDebug = UnityEngine.Debug;

public class PushNotificationsEditor : IPushNotifications
{

	public PushNotificationsEditor()
	{
		
	}

	public bool Inited
	{
		get { 
			return true;
		}
	}

	public void ClearAllNotifications()
	{
	}

	public void CreateLocalNotification(string title, string message, long seconds, int kind)
	{
	}

	public void RegisterPushNotificationsService()
	{
	}

	public void UnRegisterPushNotificationsService()
	{
	}

	public  bool NotificationsIsEnable()
	{
		return false;
	}

	public  string GetPushToken()
	{
		return string.Empty;
	}

}
