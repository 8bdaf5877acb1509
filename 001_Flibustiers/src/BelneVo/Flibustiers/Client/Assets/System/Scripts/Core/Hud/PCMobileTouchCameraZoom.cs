/*
 * On PC and WebGL builds, replaces the touch camera's zoom limits with the inspector values once
 * in Awake, then disables itself because it has no per-frame work.
 */
using BitBenderGames;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud
{
    public class PCMobileTouchCameraZoom : MonoBehaviour
    {
        [SerializeField] public MobileTouchCamera _mobileTouchCamera;
        [SerializeField] public float MinZoom = 5f;
        [SerializeField] public float MaxZoom = 12f;

        private void Awake()
        {
            if (global::Flibustiers.Client.Assets.System.Core.Game.IsPCVersion || Application.platform == RuntimePlatform.WebGLPlayer)
            {
                if (_mobileTouchCamera != null)
                {
                    _mobileTouchCamera.CamZoomMax = MaxZoom;
                    _mobileTouchCamera.CamZoomMin = MinZoom;
                }
            }
                
            // Runs on every platform, so the component never stays enabled after Awake.
            this.enabled = false;
        }
    }
}
