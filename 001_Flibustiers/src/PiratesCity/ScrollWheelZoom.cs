/*
 * Zoom handler for the mouse wheel, built like the pinch handler. It also records when scrolling
 * last happened, so the follow-up ZoomingMinHandler call runs only after scrolling has stopped.
 */
using UnityEngine;

namespace PiratesCity
{
    public class ScrollWheelZoom : CameraBase, ICamZoomig
    {
        private float startZoomingTime;
        private float stopZoomingTime;
		
        public ScrollWheelZoom(Camera camera, GlobalInputController inputManager, Location currentLocation)
		{
            this.camera = camera;
            cameraTransform = camera.transform;
            this.inputManager = inputManager;
            this.currentLocation = currentLocation;
			startCameraRotation = cameraTransform.rotation.eulerAngles;
			GetLocationValue();
            BoundaryChanged();
		}
		
		void ICamZoomig.ZoomingHandler(float scrollValue, Vector3 center, float minHeight)
		{
            ScrollWheelHandler(scrollValue, center, minHeight);
        }
		
		private void BoundaryChanged()
		{
			GetLocationValue();
		}

        private void ScrollWheelHandler(float scrollValue, Vector3 center, float minHeight)
        {
            // Scales wheel input, which is later negated, so a scroll of 0.1 becomes
            // ZoomingByTransform(-8).
            scrollValue *= 80f;
            if (Mathf.Approximately(scrollValue, 0f) && currentLocation != null)
            {
                stopZoomingTime = Time.time;
                // Requires more than two frame durations since the last scroll (about 0.033 s at
                // 60 fps) and skips while the left mouse button is held.
                if (stopZoomingTime - startZoomingTime > Time.deltaTime*2f)
                {
                    if (!Input.GetKey(KeyCode.Mouse0))
                    {
                        if (currentLocation.CenterLocationPoint != null)
                        {
                            ZoomingMinHandler(camera.transform.position.y, 25.0f, center, minHeight);
                        }
                    }
                }
                return;
            }
            // Also reached with a zero value when currentLocation is null, and that restarts the
            // timer.
            ZoomingByTransform(-scrollValue, center, minHeight);
            startZoomingTime = Time.time;
        }
    }
}
