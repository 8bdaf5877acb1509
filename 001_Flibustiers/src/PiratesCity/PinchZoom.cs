/*
 * Zoom handler for pinch gestures. The constructor captures the camera, its starting rotation and
 * the location, then calls GetLocationValue. The interface call forwards each pinch amount to the
 * zoom routines inherited from CameraBase.
 */
namespace PiratesCity
{
    using UnityEngine;
    internal class PinchZoom : CameraBase, ICamZoomig
    {
        public PinchZoom(Camera camera, GlobalInputController inputManager, Location currentLocation)
        {
            this.camera = camera;
            cameraTransform = camera.transform;
            this.inputManager = inputManager;
            this.currentLocation = currentLocation;
            startCameraRotation = cameraTransform.rotation.eulerAngles;
            GetLocationValue();
            BoundaryChanged();
        }

        void ICamZoomig.ZoomingHandler(float zoomingValue, Vector3 center, float minHeight)
        {
            TouchHandler(zoomingValue, center, minHeight);
        }

        private void BoundaryChanged()
        {
            GetLocationValue();
        }

        private void TouchHandler(float zoomingValue, Vector3 center, float minHeight)
        {
            // A zero pinch hands control to ZoomingMinHandler with the current camera height.
            // Otherwise the amount is scaled by 1.5, so 0.4 becomes 0.6.
            if (Mathf.Approximately(zoomingValue, 0f))
            {
                ZoomingMinHandler(camera.transform.position.y, 25.0f, center, minHeight);
                return;
            }
            zoomingValue *= 1.5f;
            ZoomingByTransform(zoomingValue, center, minHeight);
        }
    }
}
