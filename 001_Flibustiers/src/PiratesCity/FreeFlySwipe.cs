/*
 * Lets a transform keep gliding after a touch drag ends, and clamps its x/z position so that the
 * four ground points seen by the screen corners stay inside a quadrilateral read from a Location.
 * Each LateUpdate, unless locked, records the latest non-zero touch count and samples the
 * transform's position while its height is unchanged. On the frame the touches drop to zero, it
 * turns the offset from the average sample to the current position into a scaled fling target and
 * starts a coroutine that lerps toward it. Each step goes through MoveCamToPoint, which moves the
 * transform, reads the corner hits from GlobalInputController, shifts the position back inside the
 * borders and sets the Y rotation. A new touch, or setting IsLocked, stops the glide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PiratesCity
{
    /// <summary>
    /// Expects freeFlyTransform to be assigned; without it Start, LateUpdate and the zoom and angle
    /// getters return early and nothing moves.
    /// </summary>
    public class FreeFlySwipe : MonoBehaviour
    {
        #region Serialize Field

        [SerializeField] private Transform freeFlyTransform;
        [SerializeField] private GlobalInputController inputManager;
        /// <summary>
        /// Source of the four border corners; when it is null in Start the corners keep their zero
        /// defaults.
        /// </summary>
        [SerializeField] private Location currentLocation;

        /// <summary>
        /// Size of the sampling window; after each trim in PositionHandler the list holds at most
        /// movingAnalizeDepth - 1 positions.
        /// </summary>
        [SerializeField] [Range(1, 30)] private int movingAnalizeDepth = 15;

        #endregion

        #region Private Variables

        private List<Vector3> previosPositions = new List<Vector3>();

        /// <summary>
        /// Lower limit for the zoom multiplier, so high positions still get a usable fling length.
        /// </summary>
        private float treshold = 0.4f;
        /// <summary>
        /// Distance to the target under which the glide counts as arrived.
        /// </summary>
        private float movingTreshold = 0.1f;
        /// <summary>
        /// Last non-zero touch count; a non-zero value here while the live count is 0 marks the
        /// release frame.
        /// </summary>
        private int previosTouchCount;
        /// <summary>
        /// Set while a glide runs and cleared when it ends or is stopped, so StopFreeFlyCoroutine
        /// only acts during a glide.
        /// </summary>
        private Coroutine freeFlyCoroutine;
        private bool isLocked;

        /// <summary>
        /// World-space border corners, loaded in Start; left and right borders are lines between
        /// these points, while the top and bottom checks use only their z values.
        /// </summary>
        private Vector3 bottomLeft;
        private Vector3 upRight;
        private Vector3 upLeft;
        private Vector3 bottomRight;

        /// <summary>
        /// Used as a lerp fraction, so each frame covers a share of the remaining distance: at 60
        /// fps about 0.025, i.e. 2.5%.
        /// </summary>
        private float currentSpeed => 1.5f * Time.deltaTime;

        // масштабирование, чтобы одинаковое движение было в зависимости от удаленности краев
        private float zoomingFactor
        {
            // Works out 20 / height, raises it to at least 0.4, then multiplies by 10. At height
            // 10 this is 2 → 20; at height 100 it is 0.2, raised to 0.4 → 4. Lower positions
            // therefore fling further for the same drag.
            get
            {
                if (!freeFlyTransform) return 1;

                var multyFactor = 20 / freeFlyTransform.position[1];

                var normFactor = multyFactor < treshold ? treshold : multyFactor;

                return normFactor * 10;
            }
        }

        /// <summary>
        /// Limits for the Y-angle mapping; GetLocationValue sets both to 0.
        /// </summary>
        private float _minYAngle;
        private float _maxYAngle;

        #endregion

        #region Accessors

        public bool IsLocked
        {
            get => isLocked;
            // Clearing the samples keeps a glide after unlocking from using positions recorded
            // before the lock.
            set
            {
                isLocked = value;
                ResetDirectionPoints();
            }
        }

        #endregion

        #region System Events

        /// <summary>
        /// Loads the border corners before the first clamp; without a transform they are never
        /// loaded.
        /// </summary>
        void Start()
        {
            if (!freeFlyTransform) return;

            GetLocationValue();
            GetLocationValue();
        }

        void LateUpdate()
        {
            
            if (!freeFlyTransform) return;

            // Stopped on every locked frame, so a glide started just before locking ends at once.
            if (isLocked)
            {
                StopFreeFlyCoroutine();
                return;
            }
            
            FreeFlyHandlers();
        }

        private void OnDestroy()
        {
        }

        #endregion

        public void ResetDirectionPoints()
        {
            previosPositions.Clear();
        }

        /// <summary>
        /// Order matters: the touch count is recorded first, then the current position is sampled,
        /// so the release frame's fling includes the latest position.
        /// </summary>
        private void FreeFlyHandlers()
        {
            InputTouchHandler();
            PositionHandler();
            CamFreeFlyHandler();
        }

        private void InputTouchHandler()
        {
            int currentTouchCount = inputManager.CurrentTouchCount;

            if (currentTouchCount > 0)
                previosTouchCount = currentTouchCount;
        }

        /// <summary>
        /// Keeps a sliding window of positions taken at the same height, so that the drag direction
        /// is measured only while the height is unchanged.
        /// </summary>
        private void PositionHandler()
        {
            if (previosPositions.Count > 0)
            {
                // A height change, for example from zooming, discards the window and skips this
                // frame's sample, so mixed heights never enter the average.
                if (previosPositions[previosPositions.Count - 1].y != freeFlyTransform.position.y)
                {
                    ResetDirectionPoints();
                    return;
                }
            }

            previosPositions.Add(freeFlyTransform.position);
            // With depth 15, adding the 15th sample gives differ = 1 and the oldest is dropped,
            // leaving 14.
            if (previosPositions.Count >= movingAnalizeDepth)
            {
                int differ = previosPositions.Count - movingAnalizeDepth + 1;
                if (differ > 0) previosPositions.RemoveRange(0, differ);
            }
        }

        private void CamFreeFlyHandler()
        {
            // True for one frame only: it resets previosTouchCount to 0 below, and
            // InputTouchHandler only writes non-zero counts.
            if (inputManager.CurrentTouchCount == 0 && previosTouchCount != 0)
            {
                Vector3 avGapPosition = GetAverageVector(previosPositions);

                // Example: average (0,10,0), current (2,10,0), height 10 → force (2,0,0) × 20 =
                // (40,0,0), so the target lies 40 units further in x.
                var forceVector = freeFlyTransform.position - avGapPosition;

                var zoomForceVector = forceVector * zoomingFactor;

                var endPoint = freeFlyTransform.position + zoomForceVector;

                // The new coroutine handle replaces any earlier one stored here.
                freeFlyCoroutine = StartCoroutine(FreeFlyCoroutine(endPoint));

                // Resets to 0 so the release is handled once, and clears the samples so the next
                // drag starts fresh.
                previosTouchCount = inputManager.CurrentTouchCount;
                previosPositions.Clear();
            }
            else if (inputManager.CurrentTouchCount > 0)
            {
                // Any touch ends an ongoing glide, so the user can catch the moving view.
                StopFreeFlyCoroutine();
            }
        }

        private void StopFreeFlyCoroutine()
        {

            if (freeFlyCoroutine == null) return;
            // Stops every coroutine on this component, not only the glide.
            StopAllCoroutines();
            freeFlyCoroutine = null;

        }

        private IEnumerator FreeFlyCoroutine(Vector3 endPoint)
        {

            // Runs one step per frame until the transform is within movingTreshold of the target.
            while (Vector3.Distance(freeFlyTransform.position, endPoint) > movingTreshold)
            {
                // Keeps the target at the current height, so only horizontal distance counts if
                // the height changes during the glide.
                endPoint.y = freeFlyTransform.position.y;
                // Stops gliding as soon as a step had to be pushed back inside the borders, or
                // when no input controller is set.
                if (!MoveCamToPoint(Vector3.Lerp(freeFlyTransform.position, endPoint, currentSpeed))) break;

                yield return null;
            }

            freeFlyCoroutine = null;

        }

        /// <summary>
        /// Moves the transform, then corrects x and z so that the corner ground points fall back
        /// inside the borders. Returns false when any correction was made, and also without an
        /// input controller. A corner is checked against a border line at the corner's own z.
        /// </summary>
        public bool MoveCamToPoint(Vector3 point)
        {
            if (inputManager == null) return false;

            // Moved first, so the corner hits are read for the new pose when the controller's
            // camera follows this transform. The (Vector3) casts below throw if a corner ray
            // misses the location collider.
            freeFlyTransform.position = point;

            #region original state getters
            // минимальная точка видимости камеры
            Vector3 bottomLeftCorner = (Vector3)inputManager.MinFieldOfViewPoint;

            // верхняя левая точка видимости камеры
            Vector3 upLeftCorner = (Vector3)inputManager.UpLeftFieldOfViewPoint;

            // нижняя правая точка видимости камеры
            Vector3 bottomRightCorner = (Vector3)inputManager.BottomRightFieldOfViewPoint;

            // максимальная точка видимости камеры
            Vector3 upRightCorner = (Vector3)inputManager.MaxFieldOfViewPoint;

            // состояние камеры до проверки

            Vector3 currentPosition = point;

            #endregion

            #region horizontal replacing
            // проверка левого края
            bool isLeftUpAngle = CheckLeftUpAngle(upLeftCorner);
            // CheckLeftUpAngle is true when the point lies on or to the right of the left border
            // at its z, that is, inside on that side.
            bool isLeftDownAngle = CheckLeftUpAngle(bottomLeftCorner);

            // проверка правого края
            bool isRightUpAngle = CheckRightUpAngle(upRightCorner);
            bool isRightDownAngle = CheckRightUpAngle(bottomRightCorner);

            // пересечения с левой / правой границей
            bool isLeftMiss = isLeftUpAngle && isLeftDownAngle;
            // A "Miss" flag is true when both corners on that side are inside; a shift is only
            // made when exactly one side is fully inside.
            bool isRightMiss = isRightUpAngle && isRightDownAngle;

            // условие корректности результирующей операции
            bool isCorrect = true;

            // The left side is inside and the right is not. If both right corners are outside, the
            // one further past the border is used; if only one is outside, that one is used.
            if (isLeftMiss && !isRightMiss)
            {
                // нужно проверить точку, которая за правой гранью больше остальных
                Vector3 compareCorner = Vector3.zero;
                if (!isRightUpAngle && !isRightDownAngle)
                {
                    float upRightX = upRightCorner.x - GetXOnRightBorder(upRightCorner.z);
                    float bottomRightX = bottomRightCorner.x - GetXOnRightBorder(bottomRightCorner.z);

                    compareCorner = upRightX > bottomRightX ? upRightCorner : bottomRightCorner;
                }
                else
                {
                    compareCorner = isRightUpAngle ? bottomRightCorner : upRightCorner;
                }

                // проверка вылета за границу по x
                currentPosition.x -= (compareCorner.x - GetXOnRightBorder(compareCorner.z));
                // Example: right border at x = 50 for the corner's z and corner at x = 55 → x
                // decreases by 5.
                isCorrect = false;
            }
            else if (!isLeftMiss && isRightMiss)
            {
                // нужно проверить точку, которая за левой гранью меньше остальных
                Vector3 compareCorner = Vector3.zero;
                // Here, of two outside corners, the one furthest left of the border is picked.
                if (!isLeftUpAngle && !isLeftDownAngle)
                {
                    float upLeftX = upLeftCorner.x - GetXOnLeftBorder(upLeftCorner.z);
                    float bottomLeftX = bottomLeftCorner.x - GetXOnLeftBorder(bottomLeftCorner.z);

                    compareCorner = upLeftX < bottomLeftX ? upLeftCorner : bottomLeftCorner;
                }
                else
                {
                    compareCorner = isLeftUpAngle ? bottomLeftCorner : upLeftCorner;
                }


                // проверка вылета за границу по x
                currentPosition.x -= (compareCorner.x - GetXOnLeftBorder(compareCorner.z));
                // Example: left border at x = 0 and corner at x = -3 → x increases by 3.
                isCorrect = false;
            }
            #endregion

            #region vertical replacing
            // проверка нижней границы
            bool isUpRightCorner = CheckBottom(bottomRightCorner);
            // CheckBottom is true when z is at or above bottomLeft.z, and CheckTop when z is at or
            // below upRight.z, so top and bottom borders are treated as constant-z lines.
            bool isUpLeftCorner = CheckBottom(bottomLeftCorner);

            // проверка верхней границы
            bool isBottomLeftCorner = CheckTop(upRightCorner);
            bool isBottomRightCorner = CheckTop(upLeftCorner);

            // пересечения с нижней / верхней границей
            bool isUpMiss = isUpRightCorner && isUpLeftCorner;
            bool isBottomMiss = isBottomLeftCorner && isBottomRightCorner;

            // The bottom corners are inside but the top ones are not, so z is lowered by the
            // overshoot of the corner furthest above upRight.z. Example: limit 100 and corner at
            // 104 → z decreases by 4.
            if (isUpMiss && !isBottomMiss)
            {
                // нужно проверить точку, которая за верхней гранью больше остальных
                Vector3 compareCorner = Vector3.zero;
                if (!isBottomLeftCorner && !isBottomRightCorner)
                {
                    float upRightZ = upRightCorner.z - this.upRight.z;
                    float upLeftZ = upLeftCorner.z - this.upRight.z;

                    compareCorner = upRightZ > upLeftZ ? upRightCorner : upLeftCorner;
                }
                else
                {
                    compareCorner = isBottomLeftCorner ? upLeftCorner : upRightCorner;
                }

                // проверка вылета за границу по z
                currentPosition.z -= (compareCorner.z - this.upRight.z);
                isCorrect = false;
            }
            else if (!isUpMiss && isBottomMiss)
            {
                // нужно проверить точку, которая за нижней гранью меньше остальных
                Vector3 compareCorner = Vector3.zero;
                // The mirror case uses bottomRight.z as the limit. Example: limit 0 and corner at
                // -2 → z increases by 2.
                if (!isUpRightCorner && !isUpLeftCorner)
                {
                    float bottomRightZ = bottomRightCorner.z - bottomRight.z;
                    float bottomLeftZ = bottomLeftCorner.z - bottomRight.z;

                    compareCorner = bottomRightZ < bottomLeftZ ? bottomRightCorner : bottomLeftCorner;
                }
                else
                {
                    compareCorner = isUpRightCorner ? bottomLeftCorner : bottomRightCorner;
                }

                // проверка вылета за границу по z
                currentPosition.z -= (compareCorner.z - bottomRight.z);
                isCorrect = false;
            }
            #endregion

            // Applied in one assignment, after both axes have been corrected from the same corner
            // readings.
            freeFlyTransform.position = currentPosition;
            SetYRotation();

            return isCorrect;
        }

        /// <summary>
        /// Keeps the X and Z Euler angles and replaces only Y with the value mapped from the
        /// current x.
        /// </summary>
        private void SetYRotation()
        {
            Vector3 euler = freeFlyTransform.rotation.eulerAngles;

            euler.y = Y_Angle;

            freeFlyTransform.rotation = Quaternion.Euler(euler);
        }

        private float GetXOnRightBorder(float z)
        {
            return GetXOnLine(bottomRight, upRight, z);
        }
        private float GetXOnLeftBorder(float z)
        {
            return GetXOnLine(bottomLeft, upLeft, z);
        }

        private bool CheckRightUpAngle(Vector3 pos)
        {
            float compareX = GetXOnLine(bottomRight, upRight, pos.z);
            return pos.x <= compareX;
        }

        private bool CheckLeftUpAngle(Vector3 pos)
        {
            float compareX = GetXOnLine(bottomLeft, upLeft, pos.z);
            return pos.x >= compareX;
        }

        /// <summary>
        /// Linear interpolation of x along the segment by z. Example: start (0,0,0), end
        /// (10,0,100), z = 50 → 5. The two points must differ in z.
        /// </summary>
        private float GetXOnLine(Vector3 startPoint, Vector3 endPoint, float z)
        {
            float xValue = startPoint.x + (endPoint.x - startPoint.x) *
                ((z - startPoint.z) / (endPoint.z - startPoint.z));
            return xValue;
        }


        private bool CheckTop(Vector3 pos)
        {
            return pos.z <= upRight.z;
        }

        private bool CheckBottom(Vector3 pos)
        {
            return pos.z >= bottomLeft.z;
        }

        /// <summary>
        /// Copies each border corner that the location defines and leaves a missing one at
        /// Vector3.zero.
        /// </summary>
        private void GetLocationValue()
        {
            if (currentLocation == null) return;

            bottomLeft = currentLocation.BottomLeftViewPoint.HasValue ? currentLocation.BottomLeftViewPoint.Value : default;
            upLeft = currentLocation.UpLeftViewPoint.HasValue ? currentLocation.UpLeftViewPoint.Value : default;
            upRight = currentLocation.UpRightViewPoint.HasValue ? currentLocation.UpRightViewPoint.Value : default;
            bottomRight = currentLocation.BottomRightViewPoint.HasValue ? currentLocation.BottomRightViewPoint.Value : default;

            _minYAngle = 0;
            _maxYAngle = 0;
        }

        /// <summary>
        /// Maps the current x linearly from the range bottomRight.x…bottomLeft.x onto
        /// _minYAngle…_maxYAngle. With both limits at 0 the result is 0 as long as the two x values
        /// differ.
        /// </summary>
        private float Y_Angle
        {
            get
            {
                if (!freeFlyTransform) return 0;

                var currX = freeFlyTransform.position.x;

                var leftX = bottomRight.x;
                var rightX = bottomLeft.x;

                var minY = _minYAngle;
                var maxY = _maxYAngle;

                return (currX - leftX) / (rightX - leftX) * (maxY - minY) + minY;
            }
        }


        /// <summary>
        /// Component-wise mean of the collection. For an empty collection i stays 0, and the float
        /// division yields NaN components.
        /// </summary>
        public static Vector3 GetAverageVector(IEnumerable<Vector3> Vector3Collection)
        {
            var sum = Vector3.zero;
            int i = 0;
            foreach (var item in Vector3Collection)
            {
                i++;
                sum += item;

            }
            sum /= i;
            return sum;
        }
    }
}
