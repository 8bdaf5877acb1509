/*
 * Keeps a camera inside a location's four-corner area while it pans and zooms, and ties its field
 * of view and tilt to its height. GetLocationValue has to run first, because it copies the
 * location corners and the CameraConfig limits into the fields that the angle, field-of-view and
 * clamping code read. A zoom goes from ZoomingByTransform to WhileZoomingCamMover. That method
 * sets the new height, refreshes field of view and rotation, and shifts the camera toward a target
 * point; then MoveCamToPointWhenZooming pulls the view back inside the area. A pan goes through
 * MoveCamToPoint, which clamps each axis, respects the static movement flags and may run
 * CorrectCurrentPosition as a second pass. All clamping compares four field-of-view points from
 * the input controller with the left and right border lines and with the top and bottom z limits.
 */
using UnityEngine;

namespace PiratesCity
{
    public class CameraBase
    {
        /// <summary>
        /// Both are assigned outside this class. SetXRotation, SetYRotation and the MoveCam methods
        /// use them without checks, while the FOV and angle getters return 0 when camera is
        /// missing.
        /// </summary>
        protected Camera camera;
        protected Transform cameraTransform;

        /// <summary>
        /// These corners are filled by GetLocationValue. The left border runs from bottomLeft to
        /// upLeft and the right border from bottomRight to upRight. The top limit is upRight.z, and
        /// the bottom limit is bottomLeft.z when checking and bottomRight.z when correcting.
        /// </summary>
        protected Vector3 bottomLeftLocationAngle;
        protected Vector3 upRightLocationAngle;
        protected Vector3 bottomRightLocationAngle;
        protected Vector3 upLeftLocationAngle;

        protected Vector3 startCameraRotation;
        /// <summary>
        /// _height is the upper clamp for zoom height. These limits stay zero until
        /// GetLocationValue fills them from CameraConfig.
        /// </summary>
        private float _height;
        private float _minFOV;
        private float _maxFOV;


        private float _minXAngle;
        private float _maxXAngle;

        private float _minYAngle;
        private float _maxYAngle;

        protected GlobalInputController inputManager;
        protected Location currentLocation;

        protected bool lockCameraMove;
        protected Vector3? _pressPosition = null;

        /// <summary>
        /// These flags are static, so every instance shares them. MoveCamToPoint and
        /// CorrectCurrentPosition skip the x or z correction when the matching flag is false; the
        /// zoom path ignores them.
        /// </summary>
        public static bool CanCamMoveLeftRight = true;
        public static bool CanCamMoveUpDown = true;

        public static float MaxHeight = 190f;

        private Vector3? bottomLeftPrevious = null;
        private Vector3? upRightPrevious = null;

        /// <summary>
        /// When set, FOV and X_Angle follow this curve over the normalized height instead of the
        /// straight CameraConfig blend; Y_Angle never uses it.
        /// </summary>
        public static AnimationCurve Curve;

        float RelativeCameraHeight
        {
            get
            {
                if (!camera)
                {
                    return 0;
                }
                // Maps height onto 0..1 across MinCamPosY to MaxCamPosY and clamps it: y 105 gives
                // (105-20)/170 = 0.5, and y 250 gives 1.
                var result = (((camera.transform.position.y - CameraConfig.MinCamPosY) / (CameraConfig.MaxCamPosY - CameraConfig.MinCamPosY)));
                return Mathf.Clamp01(result);
            }            
        }
        float FOV
        {
            get
            {
                if(Curve != null)
                {
                    var curveValue = Curve.Evaluate(RelativeCameraHeight);
                    // A curve value of 0 gives _minFOV and 1 gives _maxFOV; with 48 and 20, a
                    // value of 0.5 gives 48 - 28*0.5 = 34. With no camera the relative height is
                    // 0, so the curve is read at 0.
                    return _minFOV - (_minFOV - _maxFOV) * curveValue;
                }
                if (!camera)
                {
                    return 0;
                }
                float height = camera.transform.position.y;
                float startHeight = CameraConfig.MinCamPosY;
                float endHeight = CameraConfig.MaxCamPosY;
                float startAngle = CameraConfig.MinFOV;
                float endAngle = CameraConfig.MaxFOV;

                // This straight-line fallback is not clamped: y 20 gives 48, y 105 gives 34, y 190
                // gives 20, and heights above 190 give less than 20.
                return (height - startHeight) / (endHeight - startHeight) * (endAngle - startAngle) + startAngle;
            }
        }
        float X_Angle
        {
            get
            {
                if (Curve != null)
                {
                    var curveValue = Curve.Evaluate(RelativeCameraHeight);
                    // Same blend as FOV, but between _minXAngle and _maxXAngle: with 45 and 30, a
                    // curve value of 0.5 gives 37.5.
                    return _minXAngle - (_minXAngle - _maxXAngle) * curveValue;
                }
                if (!camera)
                {
                    return 0;
                }
                float height = camera.transform.position.y;
                float startHeight = CameraConfig.MinCamPosY;
                float endHeight = CameraConfig.MaxCamPosY;
                float startAngle = CameraConfig.MinXAngle;
                float endAngle = CameraConfig.MaxXAngle;

                // Unclamped fallback: y 20 gives 45 and y 190 gives 30.
                return (height - startHeight) / (endHeight - startHeight) * (endAngle - startAngle) + startAngle;
            }
        }
        float Y_Angle
        {
            get
            {
                if (!camera)
                {
                    return 0;
                }
                float currentXposition = camera.transform.position.x;
                float fromXPosition = bottomRightLocationAngle.x;
                float toXposition = bottomLeftLocationAngle.x;
                float fromAngle = _minYAngle;
                float toAngle = _maxYAngle;

                // Maps camera x linearly from the bottom-right corner's x, which gives _minYAngle,
                // to the bottom-left corner's x, which gives _maxYAngle, without clamping. With
                // both CameraConfig Y angles at 0, the result is 0 whenever the two corner x
                // values differ.
                return (currentXposition - fromXPosition) / (toXposition - fromXPosition) * (toAngle - fromAngle) + fromAngle;
            }
        }
        public static bool CanCamMove
        {
            // Writing sets both axis flags at once; reading is true only when both are true.
            set
            {
                CanCamMoveLeftRight = CanCamMoveUpDown = value;
            }
            get
            {
                return CanCamMoveLeftRight && CanCamMoveUpDown;
            }
        }
        public static CameraController CameraController { get; set; }

        protected void ZoomingByTransform(float zoomingFactor, Vector3 targetPoint, float minHeight)
        {
            // A positive zoomingFactor raises the camera. Here maxHeight is the lowest allowed
            // height, MinCamPosY plus minHeight.
            float currentHeight = camera.transform.position.y + zoomingFactor;
            float maxHeight = CameraConfig.MinCamPosY + minHeight;
            // This is the AutoDownCamera threshold, one unit above MinDefaultCamY plus minHeight.
            // With minHeight 0 the floor is 20 and this is 26, so a new height of 24 sets
            // AutoDownCamera true and 30 sets it false.
            float maxDefaultHeight = CameraConfig.MinDefaultCamY + minHeight + 1;

            // A step that would end below the floor is dropped rather than clamped, so the camera
            // stays where it was.
            if (currentHeight < maxHeight)
            {
                return;
            }

            currentHeight = currentHeight < maxHeight ? maxHeight : currentHeight;

            if (CameraController != null)
            {
                CameraController.AutoDownCamera = currentHeight == maxHeight || currentHeight < maxDefaultHeight;
            }

            // Caps the height at _height, which is MaxCamPosY once GetLocationValue has run;
            // before that _height is 0.
            currentHeight = currentHeight > _height ? _height : currentHeight;
            WhileZoomingCamMover(targetPoint, currentHeight);
        }

        protected void ZoomingMinHandler(float currentValue, float thresholdValue, Vector3 targetPoint, float minHeight)
        {

            // The camera rises only when currentValue is below thresholdValue. It then goes up by
            // half of PinchZoomingSpeed_IOS, 1.5 * 0.5 = 0.75 units, through ZoomingByTransform.
            if (currentValue >= thresholdValue)
            {
                return;
            }

            ZoomingByTransform(CameraConfig.PinchZoomingSpeed_IOS * 0.5f, targetPoint, minHeight);
        }

        private void CheckTouchPoint()
        {
            if (!lockCameraMove)
            {
                return;
            }
            _pressPosition = null;
            lockCameraMove = true;
        }

        private void WhileZoomingCamMover(Vector3 target, float newHeight)
        {
            if (inputManager == null || !camera)
            {
                return;
            }

            // A cursor hit on the location collider is required; without one the height is not
            // changed at all.
            if (inputManager.CurrentMousePointOnLocationCollider == null)
            {
                return;
            }
            // The height is applied and field of view and rotation are refreshed before the cursor
            // point is read again below.
            var cameraPos = camera.transform.position;
            cameraPos.y = newHeight;
            camera.transform.position = cameraPos;

            AdjustCamCondition();

            var oldPos = inputManager.CurrentMousePointOnLocationCollider;
            if (oldPos == null)
            {
                return;
            }


            // Walks from the cursor point toward the camera in 0.1 steps until the walked point
            // reaches target.y. The start value of -1 in y makes the loop run at least once for
            // targets at or above -1. The counter ends the walk after about 100 units, which is
            // the only way out when the target is higher than the camera, because MoveTowards
            // stops at the camera.
            Vector3 distance = -Vector3.one;
            float x = 0;
            int i = 1000;
            while (distance.y < target.y)
            {
                if (--i <= 0)
                {
                    break;
                }
                x += 0.1f;
                distance = Vector3.MoveTowards(oldPos.Value,
                    camera.transform.position, x);
            }

            // The camera shifts by the gap between target and the walked point. For a cursor point
            // and target both at y 0, the first 0.1 step already reaches y 0, so the shift is
            // roughly target minus the cursor point.
            Vector3 zoomOffset = target - distance;

            // With no shift there is nothing to clamp, so the border pass is skipped.
            if (zoomOffset.Equals(Vector3.zero))
            {
                return;
            }
            cameraPos = cameraTransform.position + zoomOffset;
            MoveCamToPointWhenZooming(cameraPos);

        }


        /// <summary>
        /// Move camera to target point
        /// </summary>
        /// <param name="newCameraPosition"></param>
        protected void MoveCamToPointWhenZooming(Vector3 newCameraPosition)
        {
            // Unlike MoveCamToPoint, this also needs currentLocation, ignores the static axis
            // flags and leaves the Y rotation untouched.
            if (inputManager == null || currentLocation == null)
            {
                return;
            }

            // The position is assigned before the four field-of-view points are read, so they are
            // taken with the camera at the new spot. Each point must have a value, because .Value
            // on an empty nullable throws InvalidOperationException.
            cameraTransform.position = newCameraPosition;

            Vector3 leftUp = inputManager.UpLeftFieldOfViewPoint.Value;
            Vector3 leftBot = inputManager.MinFieldOfViewPoint.Value;

            Vector3 rightUp = inputManager.MaxFieldOfViewPoint.Value;
            Vector3 rightBot = inputManager.BottomRightFieldOfViewPoint.Value;


            Vector3 correctedPos = newCameraPosition;

            // A point counts as inside horizontally when it lies right of the left border line and
            // left of the right border line, both measured at the point's own z.
            bool oneLeftPointInArea = CheckLeftUpAngle(leftUp);
            bool twoLeftPointInArea = CheckLeftBottomAngle(leftBot);
            bool oneRightPointInArea = CheckRightUpAngle(rightUp);
            bool twoRightPointInArea = CheckRightBottomAngle(rightBot);


            bool bothLeftPointIn = oneLeftPointInArea && twoLeftPointInArea;
            bool bothRightPointIn = oneRightPointInArea && twoRightPointInArea;

            // Only a one-sided overflow is corrected. When both sides stick out, the view is wider
            // than the area and x is left alone.
            if (bothLeftPointIn && !bothRightPointIn)
            {
                Vector3 firtsPoint = Vector3.zero;
                if (!oneRightPointInArea && !twoRightPointInArea)
                {
                    float first = rightUp.x - GetXOnRightBorder(rightUp.z);
                    float second = rightBot.x - GetXOnRightBorder(rightBot.z);
                    // When both right points are out, the one furthest past the border wins. If
                    // rightUp is 5 past and rightBot is 2 past, rightUp is picked and the camera
                    // moves 5 units toward -x.
                    firtsPoint = first > second ? rightUp : rightBot;
                }
                else
                {
                    firtsPoint = !oneRightPointInArea ? rightUp : rightBot;
                }
                correctedPos.x -= firtsPoint.x - GetXOnRightBorder(firtsPoint.z);
            }
            else if (!bothLeftPointIn && bothRightPointIn)
            {
                Vector3 firtsPoint = Vector3.zero;
                if (!oneLeftPointInArea && !twoLeftPointInArea)
                {
                    float first = leftUp.x - GetXOnLeftBorder(leftUp.z);
                    float second = leftBot.x - GetXOnLeftBorder(leftBot.z);

                    // A left overshoot is negative, so the smaller value marks the point furthest
                    // out, and subtracting it moves the camera toward +x.
                    firtsPoint = first < second ? leftUp : leftBot;
                }
                else
                {
                    firtsPoint = !oneLeftPointInArea ? leftUp : leftBot;
                }

                correctedPos.x -= firtsPoint.x - GetXOnLeftBorder(firtsPoint.z);
            }

            bool oneTopPointInArea = CheckTop(leftUp);
            bool twoTopPointInArea = CheckTop(rightUp);

            bool oneBottomPointInArea = CheckBottom(leftBot);
            bool twoBottomPointInArea = CheckBottom(rightBot);

            bool bottomPointsIn = oneBottomPointInArea && twoBottomPointInArea;
            bool topPointsIn = oneTopPointInArea && twoTopPointInArea;

            // Top means z above upRight.z and bottom means z below bottomLeft.z; as with x, only a
            // one-sided overflow is corrected.
            if (bottomPointsIn && !topPointsIn)
            {
                Vector3 firstPoint = Vector3.zero;

                if (!oneTopPointInArea && !twoTopPointInArea)
                {
                    firstPoint = leftUp.z > rightUp.z ? leftUp : rightUp;
                }
                else
                {
                    firstPoint = !oneTopPointInArea ? leftUp : rightUp;
                }

                // For example, leftUp.z 108 with upRight.z 100 pulls the camera back 8 units in z.
                correctedPos.z -= firstPoint.z - upRightLocationAngle.z;
            }
            else if (!bottomPointsIn && topPointsIn)
            {
                Vector3 firstPoint = Vector3.zero;

                if (!oneBottomPointInArea && !twoBottomPointInArea)
                {
                    firstPoint = leftBot.z < rightBot.z ? leftBot : rightBot;
                }
                else
                {
                    firstPoint = !oneBottomPointInArea ? leftBot : rightBot;
                }

                // The bottom gap is measured against bottomRightLocationAngle.z: a point at z -8
                // with that corner at -5 moves the camera 3 units toward +z.
                correctedPos.z -= firstPoint.z - bottomRightLocationAngle.z;
            }

            // Only the final position is written; the field-of-view points read above are not
            // refreshed after it.
            cameraTransform.position = correctedPos;
        }

        /// <summary>
        /// Move camera to target point
        /// </summary>
        /// <param name="newCameraPosition"></param>
        protected void MoveCamToPoint(Vector3 newCameraPosition)
        {
            // This is the pan path. It uses the same per-axis clamping as the zoom version, but
            // corrects each axis only while its static flag allows, refreshes the Y rotation
            // afterwards and does not need currentLocation.
            if (inputManager == null)
            {
                return;
            }


            cameraTransform.position = newCameraPosition;

            Vector3 leftBot = inputManager.MinFieldOfViewPoint.Value;
            Vector3 leftUp = inputManager.UpLeftFieldOfViewPoint.Value;
            Vector3 rightBot = inputManager.BottomRightFieldOfViewPoint.Value;
            Vector3 rightUp = inputManager.MaxFieldOfViewPoint.Value;

            Vector3 correctedPos = newCameraPosition;

            bool oneLeftPointInArea = CheckLeftUpAngle(leftUp);
            bool twoLeftPointInArea = CheckLeftBottomAngle(leftBot);
            bool oneRightPointInArea = CheckRightUpAngle(rightUp);
            bool twoRightPointInArea = CheckRightBottomAngle(rightBot);


            bool bothLeftPointIn = oneLeftPointInArea && twoLeftPointInArea;
            bool bothRightPointIn = oneRightPointInArea && twoRightPointInArea;

            // These flags record which axes moved and decide whether a second pass is needed.
            bool correctedX = false;
            if (bothLeftPointIn && !bothRightPointIn && CanCamMoveLeftRight)
            {
                Vector3 firtsPoint = Vector3.zero;
                if (!oneRightPointInArea && !twoRightPointInArea)
                {
                    float first = rightUp.x - GetXOnRightBorder(leftUp.z);
                    float second = rightBot.x - GetXOnRightBorder(leftBot.z);
                    firtsPoint = first > second ? rightUp : rightBot;
                }
                else
                {
                    firtsPoint = !oneRightPointInArea ? rightUp : rightBot;
                }
                correctedPos.x -= firtsPoint.x - GetXOnRightBorder(firtsPoint.z);
                correctedX = true;
            }
            else if (!bothLeftPointIn && bothRightPointIn && CanCamMoveLeftRight)
            {
                Vector3 firtsPoint = Vector3.zero;
                if (!oneLeftPointInArea && !twoLeftPointInArea)
                {
                    float first = leftUp.x - GetXOnLeftBorder(leftUp.z);
                    float second = leftBot.x - GetXOnLeftBorder(leftBot.z);

                    firtsPoint = first < second ? leftUp : leftBot;
                }
                else
                {
                    firtsPoint = !oneLeftPointInArea ? leftUp : leftBot;
                }

                correctedPos.x -= firtsPoint.x - GetXOnLeftBorder(firtsPoint.z);
                correctedX = true;
            }

            // The top and bottom checks use the points read before the x correction, since they
            // are not read again here.
            bool oneBottomPointInArea = CheckBottom(rightBot);
            bool twoBottomPointInArea = CheckBottom(leftBot);

            bool oneTopPointInArea = CheckTop(rightUp);
            bool twoTopPointInArea = CheckTop(leftUp);

            bool bottomPointsIn = oneBottomPointInArea && twoBottomPointInArea;
            bool topPointsIn = oneTopPointInArea && twoTopPointInArea;

            bool correctedZ = false;

            if (bottomPointsIn && !topPointsIn && CanCamMoveUpDown)
            {
                Vector3 firstPoint = Vector3.zero;

                if (!oneTopPointInArea && !twoTopPointInArea)
                {
                    float first = rightUp.z - upRightLocationAngle.z;
                    float second = leftUp.z - upRightLocationAngle.z;
                    firstPoint = first > second ? rightUp : leftUp;
                }
                else
                {
                    firstPoint = !oneTopPointInArea ? rightUp : leftUp;
                }

                correctedPos.z -= firstPoint.z - upRightLocationAngle.z;
                correctedZ = true;
            }
            else if (!bottomPointsIn && topPointsIn && CanCamMoveUpDown)
            {
                Vector3 firstPoint = Vector3.zero;

                if (!oneBottomPointInArea && !twoBottomPointInArea)
                {
                    float first = rightBot.z - bottomRightLocationAngle.z;
                    float second = leftBot.z - bottomRightLocationAngle.z;

                    firstPoint = first < second ? rightBot : leftBot;
                }
                else
                {
                    firstPoint = !oneBottomPointInArea ? rightBot : leftBot;
                }

                correctedPos.z -= firstPoint.z - bottomRightLocationAngle.z;
                correctedZ = true;
            }

            cameraTransform.position = correctedPos;
            // SetYRotation runs after the x correction because Y_Angle depends on camera x.
            SetYRotation();

            // Once both axes have moved, the field-of-view points read earlier no longer match the
            // camera. CorrectCurrentPosition reads them again at the new position and clamps once
            // more; it never calls back here, so at most one extra pass runs.
            if (correctedX && correctedZ)
            {
                CorrectCurrentPosition(cameraTransform.position);
            }
        }


        /// <summary>
        /// This second clamping pass uses the same rules as MoveCamToPoint, but it tracks no
        /// corrections and never repeats itself.
        /// </summary>
        protected void CorrectCurrentPosition(Vector3 newCameraPosition)
        {
            if (inputManager == null)
            {
                return;
            }

            cameraTransform.position = newCameraPosition;
            Vector3 leftBot = inputManager.MinFieldOfViewPoint.Value;
            Vector3 leftUp = inputManager.UpLeftFieldOfViewPoint.Value;
            Vector3 rightBot = inputManager.BottomRightFieldOfViewPoint.Value;
            Vector3 rightUp = inputManager.MaxFieldOfViewPoint.Value;

            Vector3 correctedPos = newCameraPosition;

            bool oneLeftPointInArea = CheckLeftUpAngle(leftUp);
            bool twoLeftPointInArea = CheckLeftBottomAngle(leftBot);
            bool oneRightPointInArea = CheckRightUpAngle(rightUp);
            bool twoRightPointInArea = CheckRightBottomAngle(rightBot);

            bool bothLeftPointIn = oneLeftPointInArea && twoLeftPointInArea;
            bool bothRightPointIn = oneRightPointInArea && twoRightPointInArea;

            if (bothLeftPointIn && !bothRightPointIn && CanCamMoveLeftRight)
            {
                Vector3 firtsPoint = Vector3.zero;
                if (!oneRightPointInArea && !twoRightPointInArea)
                {
                    float first = rightUp.x - GetXOnRightBorder(leftUp.z);
                    float second = rightBot.x - GetXOnRightBorder(leftBot.z);
                    firtsPoint = first > second ? rightUp : rightBot;
                }
                else
                {
                    firtsPoint = !oneRightPointInArea ? rightUp : rightBot;
                }
                correctedPos.x -= firtsPoint.x - GetXOnRightBorder(firtsPoint.z);
            }
            else if (!bothLeftPointIn && bothRightPointIn && CanCamMoveLeftRight)
            {
                Vector3 firtsPoint = Vector3.zero;
                if (!oneLeftPointInArea && !twoLeftPointInArea)
                {
                    float first = leftUp.x - GetXOnLeftBorder(leftUp.z);
                    float second = leftBot.x - GetXOnLeftBorder(leftBot.z);

                    firtsPoint = first < second ? leftUp : leftBot;
                }
                else
                {
                    firtsPoint = !oneLeftPointInArea ? leftUp : leftBot;
                }

                correctedPos.x -= firtsPoint.x - GetXOnLeftBorder(firtsPoint.z);
            }

            bool oneBottomPointInArea = CheckBottom(rightBot);
            bool twoBottomPointInArea = CheckBottom(leftBot);

            bool oneTopPointInArea = CheckTop(rightUp);
            bool twoTopPointInArea = CheckTop(leftUp);

            bool bottomPointsIn = oneBottomPointInArea && twoBottomPointInArea;
            bool topPointsIn = oneTopPointInArea && twoTopPointInArea;

            if (bottomPointsIn && !topPointsIn && CanCamMoveUpDown)
            {
                Vector3 firstPoint = Vector3.zero;

                if (!oneTopPointInArea && !twoTopPointInArea)
                {
                    float first = rightUp.z - upRightLocationAngle.z;
                    float second = leftUp.z - upRightLocationAngle.z;
                    firstPoint = first > second ? rightUp : leftUp;
                }
                else
                {
                    firstPoint = !oneTopPointInArea ? rightUp : leftUp;
                }

                correctedPos.z -= firstPoint.z - upRightLocationAngle.z;
            }
            else if (!bottomPointsIn && topPointsIn && CanCamMoveUpDown)
            {
                Vector3 firstPoint = Vector3.zero;

                if (!oneBottomPointInArea && !twoBottomPointInArea)
                {
                    float first = rightBot.z - bottomRightLocationAngle.z;
                    float second = leftBot.z - bottomRightLocationAngle.z;

                    firstPoint = first < second ? rightBot : leftBot;
                }
                else
                {
                    firstPoint = !oneBottomPointInArea ? rightBot : leftBot;
                }

                correctedPos.z -= firstPoint.z - bottomRightLocationAngle.z;
            }

            cameraTransform.position = correctedPos;
            // The Y rotation is refreshed again for the final x.
            SetYRotation();
        }

        private void SetDefaultCamPosition()
        {
            if (CameraController)
            {
                CameraController.SetDefaultCamConditions();
            }
        }

        private void AdjustCamCondition()
        {
            // In the zoom path this runs after every height change, so field of view, tilt and
            // heading match the new height and x.
            SetFoV();
            SetXRotation();
            SetYRotation();
        }
        public void SetXRotation()
        {
            // Keeps the current y and z Euler angles and replaces only x; camera must be assigned,
            // because there is no check here.
            Vector3 angle = camera.transform.rotation.eulerAngles;
            angle.x = X_Angle;
            camera.transform.rotation = Quaternion.Euler(angle);
        }

        public void SetYRotation()
        {
            // Keeps the current x and z Euler angles and replaces only y with the value mapped
            // from camera x.
            Vector3 angle = camera.transform.rotation.eulerAngles;
            angle.y = Y_Angle;
            camera.transform.rotation = Quaternion.Euler(angle);
        }

        /// <summary>
        /// The array is filled on the first SetFoV and fetched again while it is empty.
        /// GetComponentsInChildren also returns the camera on the same GameObject, so the main
        /// camera is in this array too.
        /// </summary>
        private Camera[] _cameras;
        public void SetFoV()
        {
            if (!camera)
            {
                return;
            }

            if(_cameras == null || _cameras.Length == 0)
            {
                _cameras = camera.GetComponentsInChildren<Camera>();
            }

            // The value is computed once and copied to the main camera and to every cached camera;
            // destroyed entries fail the Unity null check and are skipped.
            var fov = FOV;
            camera.fieldOfView = fov;

            if(_cameras == null || _cameras.Length == 0)
            {
                return;
            }

            foreach(var cam in _cameras)
            {
                if(!cam)
                {
                    continue;
                }
                cam.fieldOfView = fov;
            }
        }

        private float GetXOnRightBorder(float z)
        {
            return GetXOnLine(bottomRightLocationAngle, upRightLocationAngle, z);
        }

        private float GetXOnLeftBorder(float z)
        {
            return GetXOnLine(bottomLeftLocationAngle, upLeftLocationAngle, z);
        }

        private bool CheckTop(Vector3 pos)
        {
            // A point is inside when it is at or below the top limit upRight.z; CheckBottom uses
            // bottomLeft.z as the matching lower limit.
            return pos.z <= upRightLocationAngle.z;
        }

        private bool CheckBottom(Vector3 pos)
        {
            return pos.z >= bottomLeftLocationAngle.z;
        }

        private bool CheckRightUpAngle(Vector3 pos)
        {
            // Both right checks run the same test against the right border line at the point's own
            // z; the left checks mirror it with >=.
            float rightBorderX = GetXOnLine(bottomRightLocationAngle, upRightLocationAngle, pos.z);
            return pos.x <= rightBorderX;
        }

        private bool CheckRightBottomAngle(Vector3 pos)
        {
            float rightBorderX = GetXOnLine(bottomRightLocationAngle, upRightLocationAngle, pos.z);
            return pos.x <= rightBorderX;
        }


        private bool CheckLeftUpAngle(Vector3 pos)
        {
            float leftBorderX = GetXOnLine(bottomLeftLocationAngle, upLeftLocationAngle, pos.z);
            return pos.x >= leftBorderX;
        }

        private bool CheckLeftBottomAngle(Vector3 pos)
        {
            float leftBorderX = GetXOnLine(bottomLeftLocationAngle, upLeftLocationAngle, pos.z);
            return pos.x >= leftBorderX;
        }

        private float GetXOnLine(Vector3 startPoint, Vector3 endPoint, float z)
        {
            // Interpolates x along a border line by z: start (0,0,0), end (10,0,100) and z 50 give
            // 5. A z outside the two corners extends the line, and the corners need different z.
            float aAngle = startPoint.x + (endPoint.x - startPoint.x) *
                ((z - startPoint.z) / (endPoint.z - startPoint.z));

            return aAngle;
        }

        protected void GetLocationValue()
        {
            // Must run after currentLocation is set and before any zoom, pan or angle use, since
            // those read these fields. A missing corner becomes Vector3.zero.
            if (currentLocation == null)
            {
                return;
            }

            bottomLeftLocationAngle = this.currentLocation.BottomLeftViewPoint != null ? this.currentLocation.BottomLeftViewPoint.Value : Vector3.zero;
            bottomRightLocationAngle = this.currentLocation.BottomRightViewPoint != null ? this.currentLocation.BottomRightViewPoint.Value : Vector3.zero;
            upRightLocationAngle = this.currentLocation.UpRightViewPoint != null ? this.currentLocation.UpRightViewPoint.Value : Vector3.zero;
            upLeftLocationAngle = this.currentLocation.UpLeftViewPoint != null ? this.currentLocation.UpLeftViewPoint.Value : Vector3.zero;

            this._height = CameraConfig.MaxCamPosY;
            this._minFOV = CameraConfig.MinFOV;
            this._maxFOV = CameraConfig.MaxFOV;

            this._minXAngle = CameraConfig.MinXAngle;
            this._maxXAngle = CameraConfig.MaxXAngle;

            // _minYAngle takes MaxYAngle and _maxYAngle takes MinYAngle, so at the bottom-right
            // corner's x, Y_Angle equals CameraConfig.MaxYAngle.
            this._minYAngle = CameraConfig.MaxYAngle;
            this._maxYAngle = CameraConfig.MinYAngle;
        }
    }
}
