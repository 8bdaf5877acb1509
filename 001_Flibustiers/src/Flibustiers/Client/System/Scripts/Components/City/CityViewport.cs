/*
 * Holds the camera and touch camera from the same object and turns raycast hits into city input. A
 * single hit forwards a synthetic click to the nearest IPointerClickHandler among the hit object's
 * parents. A double hit on something not clickable focuses the camera on the hit point and flips
 * zoom between near its maximum and near its minimum.
 */
using BitBenderGames;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Flibustiers.Client.System.Scripts.Components.City
{
    [RequireComponent(typeof(Camera))]
    public class CityViewport : MonoBehaviour
    {
        private Camera _camera;
        private Transform _cameraTransform;
        private MobileTouchCamera _touchCamera;

        public Camera Camera
        {
            get { return this._camera; }
        }

        public MobileTouchCamera TouchCamera
        {
            get { return this._touchCamera; }
        }

        private Transform CameraTransform
        {
            // Caches the camera transform on first access.
            get { return this._cameraTransform ?? (this._cameraTransform = this._camera.transform); }
        }

        void Awake()
        {
            this._camera = GetComponent<Camera>();
            this._touchCamera = GetComponent<MobileTouchCamera>();
        }

        public void OnRaycast2DHit(RaycastHit hit)
        {
            var collider = hit.collider;
            var pointerClick = collider.gameObject.GetComponentInParent<IPointerClickHandler>();
            if (pointerClick != null)
            {
                // The synthetic event carries no pointer position, only the current event system.
                pointerClick.OnPointerClick(new PointerEventData(EventSystem.current));
            }
        }

        public void OnRayDoubleClick(RaycastHit hit)
        {
            var collider = hit.collider;
            var pointerClick = collider.gameObject.GetComponentInParent<IPointerClickHandler>();
            if (pointerClick != null)
            {
                // Double hits on clickable objects are ignored, leaving them to the single-click
                // path.
                return;
            }

            // A FocusCameraOnItem component is required on the camera object, since it is used
            // without a null check.
            var focusCameraOnItem = this._camera.GetComponent<FocusCameraOnItem>();

            // Example: min 10, max 30 gives middle 20 and length 20; zoom 15 becomes 27, zoom 25
            // becomes 13, and exactly 20 stays 20.
            var middleZoom = (this._touchCamera.CamZoomMax + this._touchCamera.CamZoomMin) / 2;
            var zoom = this._touchCamera.CamZoom;

            var zoomLength = this._touchCamera.CamZoomMax - this._touchCamera.CamZoomMin;
            if (this._touchCamera.CamZoom < middleZoom)
            {
                zoom = (this._touchCamera.CamZoomMax - zoomLength * 0.15f);
            }
            else if (this._touchCamera.CamZoom > middleZoom)
            {
                zoom = (this._touchCamera.CamZoomMin + zoomLength * 0.15f);
            }

            focusCameraOnItem.FocusCameraOnTarget(hit.point, zoom);
        }
    }
}
