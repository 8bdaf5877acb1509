/*
 * Awake attaches the canvas to the UI camera and can override its plane distance; nothing is
 * changed if Game.UI is still null then.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasCameraLoader : MonoBehaviour
    {
        [SerializeField] private bool _setPlaneDistance = false;
        [SerializeField] private float _planeDistance;

        private void Awake()
        {
            if (Game.UI != null)
            {
                var canvas = GetComponent<Canvas>();
                canvas.worldCamera = Game.UI.Camera;
                // When the flag is off, the canvas keeps its own plane distance.
                if (_setPlaneDistance)
                {
                    canvas.planeDistance = _planeDistance;
                }
            }
        }
    }
}
