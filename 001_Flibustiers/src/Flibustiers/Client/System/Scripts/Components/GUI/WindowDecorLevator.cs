/*
 * While enabled, publishes this object's RectTransform height as the preferredHeight of
 * Game.UI.WindowDecorLevator, and sets it back to zero when disabled.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI
{
    public class WindowDecorLevator : MonoBehaviour
    {
        private void OnEnable()
        {
            Game.UI.WindowDecorLevator.preferredHeight = GetComponent<RectTransform>().rect.height;
        }

        private void OnDisable()
        {
            Game.UI.WindowDecorLevator.preferredHeight = 0;
        }
    }
}
