/*
 * Moves the object's RectTransform to last among its siblings each time it is enabled, which draws
 * it above its siblings in UI order.
 */
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    [RequireComponent(typeof(RectTransform))]
    public class LastSiblingSetupper : MonoBehaviour
    {
        void OnEnable()
        {
            var rectTransform = GetComponent<RectTransform>();
            rectTransform.SetAsLastSibling();
        }
    }
}
