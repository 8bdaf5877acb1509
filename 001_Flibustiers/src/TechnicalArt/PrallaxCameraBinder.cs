/*
 * Moves and rotates a perspective camera to follow an orthographic parent camera for a parallax
 * effect. Awake records both cameras' starting positions, this camera's rotation and field of
 * view, and the parent's orthographic size. Each Update derives this camera's pose and field of
 * view only from differences against those starting values.
 */
using UnityEngine;

namespace TechnicalArt
{
    public class PrallaxCameraBinder : MonoBehaviour
    {
        #region Public Fields - Settings
        [Header("Settings")]
        [Tooltip("ParentCamera")]
        public Camera ParentCamera;
        #endregion
        #region Local Fields
        private Vector3 _startParentCameraPos;
        private Vector3 _startPos;
        private Vector3 _startRot;
        private float _fov;
        private float _startParentCameraFov;
        #endregion

        void Awake()
        {
            // ParentCamera must be assigned, and this object must have a Camera, before Awake
            // runs.
            _startParentCameraPos = ParentCamera.transform.position;
            _startPos = this.transform.position;
            _startRot = this.transform.eulerAngles;
            _startParentCameraFov = ParentCamera.GetComponent<Camera>().orthographicSize;
            _fov = GetComponent<Camera>().fieldOfView;
        }

        void Update()
        {
            var pos = this.transform.position;
            var parentPos = ParentCamera.transform.position;
            var parentFov = ParentCamera.GetComponent<Camera>().orthographicSize;
            
            // Differences are start minus current, so panning the parent +10 on x moves this
            // camera +1 on x (10% follow).
            var parentConstPosDiff = _startParentCameraPos - parentPos;
            var parentConstFovDiff = _startParentCameraFov - parentFov;

            var posX = _startPos.x - parentConstPosDiff.x * 0.1f;
            var posY = _startPos.y - parentConstPosDiff.y * 0.1f;
            // Zoom drives three outputs. For example, a parent size 2 below its start (diff +2)
            // moves z by -0.1, changes x rotation by about -1.33 degrees, and lowers the field of
            // view by 8.
            var posZ = _startPos.z - parentConstFovDiff / 20;

            var rotX = _startRot.x - parentConstFovDiff / 1.5f;
            var rotY = _startRot.y;
            var rotZ = _startRot.z;

            this.transform.position = new Vector3(posX, posY, posZ);
            this.transform.eulerAngles = new Vector3(rotX, rotY, rotZ);

            var fov = _fov - parentConstFovDiff * 4;
            GetComponent<Camera>().fieldOfView = fov;
        }
    }
}
