/// <summary>
/// Push notification contract: register, read token and state, schedule local messages after
/// seconds, clear all.
/// </summary>
public interface IPushNotifications
{
	bool Inited { get; }

	void ClearAllNotifications();

	void CreateLocalNotification(string title, string message, long seconds, int kind);

	void RegisterPushNotificationsService();

	void UnRegisterPushNotificationsService();

	bool NotificationsIsEnable();

	string GetPushToken();
}
