/*
 * While enabled, sets the camera's depth texture mode to Depth alone. The previous mode is saved
 * in OnEnable and restored in OnDisable.
 */
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components
{
    [RequireComponent(typeof(Camera))]
    public class CameraGenerateDepthTexture : MonoBehaviour
    {
        private DepthTextureMode _prevMode;

        void OnEnable()
        {
            var camera = GetComponent<Camera>();

            _prevMode = camera.depthTextureMode;
            camera.depthTextureMode = DepthTextureMode.Depth;
        }

        void OnDisable()
        {
            var camera = GetComponent<Camera>();
            camera.depthTextureMode = _prevMode;
        }
    }
}
