/*
 * Keeps one persistent push-notification manager that picks a platform provider, registers for
 * pushes and sends the device token to the server. Instance creates the object and runs Init,
 * which picks the provider. Start registers and clears local notifications, Update polls for a
 * token until one is received, and SendPushTokenToServer reports the token along with language and
 * time zone.
 */
using UnityEngine;
using System;
using UnityDebug = UnityEngine.Debug;

using BelneVo.Flibustiers.Common.Api;

using static Flibustiers.Client.Assets.System.Core.Game;

using BelneVo.Shared;

public class PushNotificationsManager : MonoBehaviour
{
    private static PushNotificationsManager _instance;
    private IPushNotifications _provider = null;
    private bool _inited = false;

    private bool _getToken = false;

	public static PushNotificationsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("PushNotificationsManager");
				_instance = go.AddComponent<PushNotificationsManager>();
				DontDestroyOnLoad(_instance.gameObject);
				_instance.Init();
			}
			if (!_instance._inited)
				_instance.Init();

			return _instance;
		}
	}

    private void Init()
    {
        if (_inited)
            return;

        // The Android provider on Android, the no-op editor provider on every other platform.
        _provider = Application.platform == RuntimePlatform.Android ? (IPushNotifications)new PushNotificationsAndroid() : new PushNotificationsEditor();
        _inited = true;
    }

    private void Start()
    {

        RegisterPushNotifications();

        ClearLocalNotifications();
    }

    /// <summary>
    /// On resume, local notifications are cleared only once the provider reports itself
    /// initialized.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            if (_provider != null && _provider.Inited)
                ClearLocalNotifications();
        }
    }

    public void RegisterPushNotifications()
    {
        _provider.RegisterPushNotificationsService();

        _getToken = true;
    }

    public void UnregisterClientForPushNotifications()
    {
        _provider.UnRegisterPushNotificationsService();
    }


    void Update()
    {
		if (_getToken && _provider!=null && _inited)
		{
			string token = _provider.GetPushToken ();

			// Polling stops after the first non-empty token is sent; an empty token keeps it
			// running every frame.
			if (!string.IsNullOrEmpty (token)) {

				SendPushTokenToServer (token);
				_getToken = false;
			}
		}
    }



    private void SendPushTokenToServer(string token)
    {
		BackOffice.PushToken = token;

        // Enum.Parse matches the system language name to LanguageKind, ignoring case, and throws
        // if no member has that name.
        LanguageKind lang = (LanguageKind)Enum.Parse(typeof(LanguageKind), Application.systemLanguage.ToString(), true);

		TimeSpan utcOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
		// Only whole hours are kept: an offset of +5:30 gives 5, and -3:30 gives -3.
		int timeZoneInGMT = utcOffset.Hours;

        Rpc.RegisterDeviceData( new DeviceData()
        {
            DeviceToken = token,
            DevicePlatform = (int)GetDevicePlatform(),
            DeviceLanguage = lang,
			TimeZone = timeZoneInGMT,
        });
    }

    private DeviceKind GetDevicePlatform()
    {
        return DeviceKind.Android;
    }

    public bool IsPushEnableInSettings()
    {
        return _provider.NotificationsIsEnable();
    }

    private void ClearLocalNotifications ()
    {
        _provider.ClearAllNotifications();
    }
}
