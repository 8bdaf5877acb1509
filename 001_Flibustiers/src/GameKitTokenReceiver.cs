/*
 * Sets up a persistent GameObject that takes a Game Center identity string, passes it to
 * GameCenterService.CreateRequest and then to the callback given to Init, and destroys itself
 * afterwards.
 */
using System;
using System.Collections;

using Flibustiers.Client.System.Scripts.GameCenter;

using UnityEngine;

public class GameKitTokenReceiver : MonoBehaviour
{
    private static GameKitTokenReceiver _instance;
    private Action<string> onReceiveCallback;

    /// <summary>
    /// Each call creates another receiver object and replaces _instance with it.
    /// </summary>
    public static void Init(Action<string> callback)
    {
        GameObject receiverObject = new GameObject("GameKitTokenReceiver", typeof(GameKitTokenReceiver));
        DontDestroyOnLoad(receiverObject);
        _instance = receiverObject.GetComponent<GameKitTokenReceiver>();
        _instance.onReceiveCallback = callback;
    }

    private void Start()
    {
        this.StartCoroutine(this.WaitAndAsk());
    }

    private IEnumerator WaitAndAsk()
    {
        yield return new WaitForSeconds(0.5f);
    }

    private void ReceiveToken(string message)
    {
        // CreateRequest runs first, so the callback can already read the new RegistrationRequest.
        GameCenterService.Instance.CreateRequest(message);
        if (this.onReceiveCallback != null)
        {
            this.onReceiveCallback(message);
        }

        Destroy(this.gameObject);
    }
}
