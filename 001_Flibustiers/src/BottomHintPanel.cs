/*
 * Shows hint text pushed by the UI manager in a Text field and clears it whenever any UI action is
 * reported; both subscriptions last for the game lifetime.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using UnityEngine.UI;

public class BottomHintPanel : MonoBehaviour
{
    [SerializeField]
    private Text hintText;

    private void Start()
    {
        Game.UI.Manager.SubscribeOnUIAction(Game.Lifetime, (kind, obj) =>
        {
            ResetHint();
        });

        Game.UI.Manager.SubscribeOnHint(Game.Lifetime, ShowHint);
    }

    private void ResetHint()
    {
        hintText.text = string.Empty;
    }

    private void ShowHint(string text)
    {
        hintText.text = text;
    }
}
