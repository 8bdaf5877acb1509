/*
 * Exposes camera and view measurements for a location by combining the Location's world corner
 * points, the input controller's field-of-view points and the camera controller. Each property
 * checks its sources and returns null, false or -1 instead of throwing when one is missing, so
 * callers must handle those values.
 */
using System;
using UnityEngine;

namespace PiratesCity
{
    public class LocationViewManager:MonoBehaviour
    {
        public Location Location;
        [SerializeField]
        private GlobalInputController inputController;
        [SerializeField]
        private CoordinateConverter coordinateConverter;
        [SerializeField]
        private CameraController _cameraController;
        protected void Initialize()
        { 
            
        }
        /// <summary>
        /// Высота камеры.
        /// </summary>
        public float CameraHeight
        {
            get
            {
                // Unity's overloaded bool test also treats a destroyed controller as missing; -1
                // marks that no height is available.
                if (!_cameraController)
                {
                    return -1.0f; 
                }
                if (!_cameraController.CurrentCamera)
                {
                    return -1.0f;
                }
                return _cameraController.CurrentCamera.transform.position.y;
            }
        }

        /// <summary>
        /// Получить смещение камеры от минимальной позиции локации
        /// </summary>
        public PointF GetOffSetCameraFromLocation
        {
            // Distance on the ground plane from the location's minimum corner to the default field
            // of view's minimum corner, with world X as the first coordinate and world Z as the
            // second. For example, a view minimum of (30, y, 50) and a location minimum of (10, y,
            // 20) give (20, 30).
            get
            {
                if (Location == null || inputController == null)
                {
                    return null;
                }
                var minLocationPoint = Location.MinLocationPoint;
                if (minLocationPoint == null)
                { 
                    return null;
                }
                var minFieldOfViewDefault = inputController.MinFieldOfViewDefault;
                if (minFieldOfViewDefault == null)
                {
                    return null;
                }
                return new PointF(
                    minFieldOfViewDefault.Value.x - minLocationPoint.Value.x,
                    minFieldOfViewDefault.Value.z - minLocationPoint.Value.z);
            }
        }

        /// <summary>
        /// Получить сколько свободного места есть на локации для того чтобы подвинуть камеру.
        /// </summary>
        public PointF GetFreeLocationSpace
        {
            // Location extent minus view extent along X and Z, which is how far the camera can
            // still shift. A location spanning 100 by 80 with a view spanning 40 by 30 gives (60,
            // 50); a view wider than the location gives a negative value.
            get
            {
                if (Location == null || inputController == null)
                {
                    return null;
                }
                var maxLocationPoint = Location.MaxLocationPoint;
                var minLocationPoint = Location.MinLocationPoint;
                if (maxLocationPoint == null || minLocationPoint == null)
                {
                    // Unlike the earlier missing-reference check, missing points are logged as
                    // errors before null is returned.
                    Debug.LogError("Location value is null");
                    return null;
                }
                var locationX = maxLocationPoint.Value.x - minLocationPoint.Value.x;
                var locationY = maxLocationPoint.Value.z - minLocationPoint.Value.z;

                var maxFieldOfViewDefault = inputController.MaxFieldOfViewDefault;
                var minFieldOfViewDefault = inputController.MinFieldOfViewDefault;

                if (maxFieldOfViewDefault == null || minFieldOfViewDefault == null)
                {
                    Debug.LogError("inputController value is null");
                    return null;
                }

                var cameraX = maxFieldOfViewDefault.Value.x - minFieldOfViewDefault.Value.x;
                var cameraY = maxFieldOfViewDefault.Value.z - minFieldOfViewDefault.Value.z;


                return new PointF(
                    locationX - cameraX,
                    locationY - cameraY);
            }
        }
         

        /// <summary>
        /// Центр камеры в логических координатах.
        /// </summary>
        public PointF CenterOfScreenLogicPoint
        {
            get
            {
                if (inputController == null || coordinateConverter == null)
                {
                    return null;
                }
                var centerFieldOfView = inputController.CenterFieldOfView;
                if (centerFieldOfView == null)
                {
                    return null;
                }
                // Converts the world-space center of the field of view into the location's logic
                // coordinates through the serialized converter.
                return coordinateConverter.GameWorldPoingToLogic(centerFieldOfView.Value);
            }
        }

        /// <summary>
        /// Центральная точка области видимости камеры. Можно получить луч проходящий через данную точку, которая будет идти параллельно камере.
        /// </summary>
        public Vector3? CenterOfScreenWorldPoint
        {
            get
            {
                if (inputController == null)
                {
                    return null;
                }
                // Returns the controller's point directly, so the result is null whenever the
                // controller has none.
                return inputController.CenterFieldOfView;
            }
        }

        public bool LockCamera
        {
            get
            {
                if (_cameraController != null)
                {
                    return _cameraController.LockCameraProperties;
                }
                return false;
            }
            // Without a camera controller the value is dropped, and the getter then reports false.
            set
            {
                if (_cameraController != null)
                {
                    _cameraController.LockCameraProperties = value;
                }
            }
        }

        public bool IsCameraInMaxHeight
        {
            get
            {
                if (!_cameraController||!_cameraController.CurrentCamera)
                {
                    return false;
                }
                // True only within one unit of height 190, exclusive: y = 189.5 passes and y = 191
                // does not.
                return Math.Abs(_cameraController.CurrentCamera.transform.position.y - 190) < 1;
            }
             
        }

        public bool IsCameraInMinHeight
        {
            get
            {
                if (!_cameraController || !_cameraController.CurrentCamera)
                {
                    return false;
                } 
                // Uses the same one-unit window around height 20: y = 20.8 passes and y = 21 does
                // not.
                return  Math.Abs(_cameraController.CurrentCamera.transform.position.y - 20) < 1 ;
            }
        }
    }
}
