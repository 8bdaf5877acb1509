/*
 * Turns Unity touch, mouse-wheel and pointer state into project events and world positions. Each
 * LateUpdate it converts the first touch's phase into OnTouch events carrying project Touch
 * arrays, raises OnScrollWheel with the height-map point under the mouse, and sends a made-up
 * Ended event when a press that was reported as begun never got an end. Raycast helpers map screen
 * points (mouse, screen centre and the four screen corners) onto the location collider, onto the
 * height-map or location layers, or onto any collider; FreeFlySwipe reads the corner points to
 * clamp its movement. The flags isOnMouseUpSend and isOverUI link the down, pressed, up and
 * mouse-up steps, so their order within a frame matters.
 */
using System;

using UnityEngine;

namespace PiratesCity
{
    public class GlobalInputController : MonoBehaviour
    {
        /// <summary>
        /// Every ray, whether from the mouse, the centre or a corner, is cast from this camera;
        /// without it the raycast helpers return null.
        /// </summary>
        [SerializeField] private Camera _currentCamera;
        /// <summary>
        /// Only this collider is tested by the location-collider raycasts, whatever else lies along
        /// the ray.
        /// </summary>
        [SerializeField] private Collider _locationCollider;
        [SerializeField] private CameraController _cameraController;

        /// <summary>
        /// Receives the touches of every reported down, pressed or up step, plus the made-up Ended
        /// event.
        /// </summary>
        public event Action<Touch[]> OnTouch;

        /// <summary>
        /// False from a reported touch start until an end has been sent; MouseUpCheckHandler uses
        /// it to send a missing end.
        /// </summary>
        private bool isOnMouseUpSend = true;

        /// <summary>
        /// Screen position of the last start or last Moved step; the pressed step compares against
        /// it, and the made-up Ended event reports it.
        /// </summary>
        private Vector3 previousPoint;
        private int clickCount;
        /// <summary>
        /// Latched by OnDownHandler when an end has already been sent, and refreshed from IsOverUI
        /// on each pressed frame; a true value suppresses pressed and up events.
        /// </summary>
        private bool isOverUI;
        public Location Location;

        /// <summary>
        /// True if any current touch's finger, or the pointer queried without an id, is reported by
        /// EventSystemWrapper as over a UI object.
        /// </summary>
        public static bool IsOverUI
        {
            get
            {
                var touches = Input.touches;
                foreach (var touch in touches)
                {
                    var isOverTouch = UnityEngine.EventSystemWrapper.IsPointerOverGameObject(touch.fingerId);
                    if (isOverTouch) return true;
                }

                return UnityEngine.EventSystemWrapper.IsPointerOverGameObject();
            }
        }

        /// <summary>
        /// Raises the event only when there are listeners, so an empty invocation list is fine.
        /// </summary>
        private void OnTouchHandler(Touch[] touches)
        {
            if (OnTouch != null) OnTouch(touches);
        }

        public event Action<float, Vector3> OnScrollWheel;

        private void OnScrollWheelHandler(float scrollValue, Vector3 center)
        {
            if (OnScrollWheel != null) OnScrollWheel(scrollValue, center);
        }

        public Camera CurrentCamera
        {
            get => _currentCamera;
        }

        public float CurrentScrollWheel
        {
            // Reads Unity's "Mouse ScrollWheel" input axis each time it is accessed; 0 means no
            // scroll this frame.
            get => Input.GetAxis("Mouse ScrollWheel");
        }

        public int CurrentTouchCount
        {
            get => Input.touchCount;
        }

        public Vector3? CurrentMousePointOnLocationCollider
        {
            get
            {
                // Returns null when the mouse ray misses the location collider or the camera or
                // collider is unset.
                var hitResult = GetRaycastHitOnLocationCollider(Input.mousePosition);
                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        public Vector3? CurrentMousePointOnHeightMap
        {
            get
            {
                var hitResult = GetRaycastHitOnHeightMap(Input.mousePosition);
                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        public Vector3? CurrentMousePoint
        {
            get
            {
                var hitResult = GetRaycastHit(Input.mousePosition);
                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        public Vector3? CenterFieldOfView
        {
            get
            {
                // The centre of the screen is (width/2, height/2); for 1920×1080 that is (960,
                // 540).
                var hitResult = GetRaycastHitOnLocationCollider(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));

                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        public Vector3? CenterFieldOfViewIslandCollider
        {
            get
            {
                var hitResult =
                    GetRaycastHitOnIslandCollider(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));

                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        public Vector3? CenterFieldOfViewHeightMap
        {
            get
            {
                var hitResult = GetRaycastHitOnHeightMap(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));

                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        /// <summary>
        /// Casts the bottom-left corner ray with the field of view temporarily set to 20, then
        /// restores the previous value before returning, so the camera keeps its own setting.
        /// </summary>
        public Vector3? MinFieldOfViewDefault
        {
            get
            {
                if (_currentCamera == null) return null;

                var defaultFOV = _currentCamera.fieldOfView;

                _currentCamera.fieldOfView = 20;

                var hitResult = GetRaycastHitOnLocationCollider(Vector3.zero);

                _currentCamera.fieldOfView = defaultFOV;

                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        /// <summary>
        /// Same as MinFieldOfViewDefault but for the top-right screen corner (width, height).
        /// </summary>
        public Vector3? MaxFieldOfViewDefault
        {
            get
            {
                if (_currentCamera == null) return null;

                var defaultFOV = _currentCamera.fieldOfView;

                _currentCamera.fieldOfView = 20;

                var hitResult = GetRaycastHitOnLocationCollider(new Vector3(Screen.width, Screen.height, 0f));

                _currentCamera.fieldOfView = defaultFOV;

                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        /// <summary>
        /// Corner points in screen space: Min is (0,0) bottom-left, UpLeft is (0,height), Max is
        /// (width,height) top-right and BottomRight is (width,0), each projected onto the location
        /// collider.
        /// </summary>
        public Vector3? MinFieldOfViewPoint
        {
            get
            {
                var hitResult = GetRaycastHitOnLocationCollider(Vector3.zero);

                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        public Vector3? MaxFieldOfViewPoint
        {
            get
            {
                var hitResult = GetRaycastHitOnLocationCollider(new Vector3(Screen.width, Screen.height, 0f));

                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        public Vector3? BottomRightFieldOfViewPoint
        {
            get
            {
                var hitResult = GetRaycastHitOnLocationCollider(new Vector3(Screen.width, 0f, 0f));

                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        public Vector3? UpLeftFieldOfViewPoint
        {
            get
            {
                var hitResult = GetRaycastHitOnLocationCollider(new Vector3(0f, Screen.height, 0f));

                if (!hitResult.HasValue) return null;

                return hitResult.Value.point;
            }
        }

        /// <summary>
        /// Of the top-right and bottom-right ground hits, returns the one with the larger x and
        /// logs which was chosen; it returns null if either is missing.
        /// </summary>
        public Vector3? AbsoluteUpRightPoint
        {
            get
            {
                var mPoint = MaxFieldOfViewPoint;
                var bPoint = BottomRightFieldOfViewPoint;

                if (!mPoint.HasValue || !bPoint.HasValue) return null;

                if (mPoint.Value.x > bPoint.Value.x)
                {
                    Debug.LogFormat("<color=olive><size=15><b>{0}</b></size></color>", "up right");
                    return mPoint;
                }
                else
                {
                    Debug.LogFormat("<color=olive><size=15><b>{0}</b></size></color>", "botton right");
                    return bPoint;
                }
            }
        }

        /// <summary>
        /// Of the top-left and bottom-left ground hits, returns the one with the smaller x and logs
        /// which was chosen.
        /// </summary>
        public Vector3? AbsoluteUpLeftPoint
        {
            get
            {
                var ufPoint = UpLeftFieldOfViewPoint;
                var mPoint = MinFieldOfViewPoint;

                if (!ufPoint.HasValue || !mPoint.HasValue) return null;

                if (ufPoint.Value.x < mPoint.Value.x)
                {
                    Debug.LogFormat("<color=olive><size=15><b>{0}</b></size></color>", "up left");
                    return ufPoint;
                }
                else
                {
                    Debug.LogFormat("<color=olive><size=15><b>{0}</b></size></color>", "botton left");
                    return mPoint;
                }
            }
        }

        /// <summary>
        /// Strict interior test: a mouse on an edge, such as x = 0 or x = Screen.width, counts as
        /// outside.
        /// </summary>
        private bool IsMouseInScreen
        {
            get
            {
                Vector3 pos = Input.mousePosition;

                if (pos.x >= Screen.width || pos.y >= Screen.height
                    || pos.x <= 0 || pos.y <= 0)
                {
                    return false;
                }

                return true;
            }

        }

        #region System Events

        /// <summary>
        /// Touch events run first, then scrolling; the mouse-up check runs last so it sees whether
        /// this frame's up step already sent an end.
        /// </summary>
        void LateUpdate()
        {
            InputHandler();
            ScrollHandler();
            MouseUpCheckHandler();
        }

        #endregion
        private GameObject[] _markers;

        /// <summary>
        /// Creates four spheres scaled by 5 on first use, then moves them to whichever
        /// screen-corner ground hits exist at each call.
        /// </summary>
        private void MarkerHandler()
        {
            if (_markers == null)
            {
                _markers = new GameObject[4];

                _markers[0] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                _markers[1] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                _markers[2] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                _markers[3] = GameObject.CreatePrimitive(PrimitiveType.Sphere);

                foreach (var item in _markers)
                {
                    item.transform.localScale *= 5;
                }
            }

            if (MinFieldOfViewPoint.HasValue)
                _markers[0].transform.position = MinFieldOfViewPoint.Value;
            if (UpLeftFieldOfViewPoint.HasValue)
                _markers[1].transform.position = UpLeftFieldOfViewPoint.Value;
            if (MaxFieldOfViewPoint.HasValue)
                _markers[2].transform.position = MaxFieldOfViewPoint.Value;
            if (BottomRightFieldOfViewPoint.HasValue)
                _markers[3].transform.position = BottomRightFieldOfViewPoint.Value;


        }

        /// <summary>
        /// In the editor, draws the outline of the screen's footprint on the location collider,
        /// linking the corners bottom-left → top-left → top-right → bottom-right → bottom-left
        /// where both ends hit.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.magenta;

            if (MinFieldOfViewPoint.HasValue)
            {
                if (UpLeftFieldOfViewPoint.HasValue)
                {
                    Gizmos.DrawLine(MinFieldOfViewPoint.Value,
                        UpLeftFieldOfViewPoint.Value);
                }
            }
            if (UpLeftFieldOfViewPoint.HasValue)
            {
                if (MaxFieldOfViewPoint.HasValue)
                {
                    Gizmos.DrawLine(UpLeftFieldOfViewPoint.Value,
                        MaxFieldOfViewPoint.Value);
                }
            }

            if (MaxFieldOfViewPoint.HasValue)
            {
                if (BottomRightFieldOfViewPoint.HasValue)
                {
                    Gizmos.DrawLine(MaxFieldOfViewPoint.Value,
                        BottomRightFieldOfViewPoint.Value);
                }
            }

            if (BottomRightFieldOfViewPoint.HasValue)
            {
                if (MinFieldOfViewPoint.HasValue)
                {
                    Gizmos.DrawLine(BottomRightFieldOfViewPoint.Value,
                        MinFieldOfViewPoint.Value);
                }
            }
        }

        /// <summary>
        /// Covers presses that stop without an Ended phase being handled, so listeners always get
        /// an end for each reported start.
        /// </summary>
        private void MouseUpCheckHandler()
        {
            if (CurrentTouchCount == 0 && isOnMouseUpSend == false)
            {
                OnTouchHandler(new Touch[] { new Touch(UnityEngine.TouchPhase.Ended, previousPoint) });
                isOnMouseUpSend = true;
            }
        }

        /// <summary>
        /// Pixel tolerance per axis below which a pressed touch is reported as Stationary.
        /// </summary>
        private float threshold = 0.5f;

        private void InputHandler()
        {
            OnDownHandler();
            OnPressedHandler();
            OnUpHandler();
        }

        /// <summary>
        /// Reports a touch start when the first touch has just begun and no touch is over UI.
        /// </summary>
        private void OnDownHandler()
        {
            UnityEngine.Touch[] touches = null;
            Vector3 pos = Vector3.zero;
            bool condition = (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && !IsOverUI);
            touches = Input.touches;

            // Once an end has been sent, the over-UI latch is set, so pressed steps stay blocked
            // until OnPressedHandler refreshes it.
            isOverUI = isOverUI || isOnMouseUpSend;


            if (!condition) { return; }

            // Stored so the first pressed frame measures movement from the starting point.
            previousPoint = Input.mousePosition;
            var gestures = touches == null ? new Touch[] { new Touch(TouchPhase.Began, pos) } : FromUnityTouchToMyTouch(touches);
            OnTouchHandler(gestures);

            // Marks the start as needing an end, which OnUpHandler or MouseUpCheckHandler will
            // send.
            isOnMouseUpSend = false;
        }

        /// <summary>
        /// Reports pressed frames, where the first touch is neither beginning nor ending, as Moved
        /// or Stationary.
        /// </summary>
        private void OnPressedHandler()
        {
            UnityEngine.Touch[] touches = null;
            Vector3 pos = Vector3.zero;
            bool condition = (Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Began && Input.GetTouch(0).phase != TouchPhase.Ended);
            touches = Input.touches;

            if (condition)
            {
                // Re-evaluated on every pressed frame, so sliding onto or off UI changes whether
                // events are sent.
                isOverUI = IsOverUI;
            }


            if (!condition || isOverUI) { return; }

            pos = Input.GetTouch(0).position;

            // Compares the first touch position against previousPoint to pick the phase.
            TouchPhase state = EqualsThreshold(previousPoint, pos, threshold)
                ? TouchPhase.Stationary
                : TouchPhase.Moved;

            // Only a Moved step advances the reference point, so slow drift is still reported as
            // movement once it adds up to the threshold.
            if (state == TouchPhase.Moved) previousPoint = pos;

            var gestures = touches == null ? new Touch[] { new Touch(state, pos) } : FromUnityTouchToMyTouch(touches);
            OnTouchHandler(gestures);
        }

        /// <summary>
        /// Reports the first touch ending unless the latched over-UI flag is set.
        /// </summary>
        private void OnUpHandler()
        {
            UnityEngine.Touch[] touches = null;
            Vector3 pos = Vector3.zero;
            // Uses the latched flag rather than a fresh UI query, so an end is suppressed when the
            // press was last seen over UI.
            bool condition = (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && !isOverUI);
            touches = Input.touches;

            if (!condition) { return; }

            var gestures = touches == null ? new Touch[] { new Touch(TouchPhase.Ended, pos) } : FromUnityTouchToMyTouch(touches);
            OnTouchHandler(gestures);
            // Prevents MouseUpCheckHandler from sending a second end for the same press.
            isOnMouseUpSend = true;
        }

        /// <summary>
        /// Converts a pixel distance into a share of the screen width; for example 540 on a
        /// 1080-wide screen → 0.5.
        /// </summary>
        private float CalculateScreenShare(float distance)
        {
            return distance / Screen.width;
        }

        /// <summary>
        /// Raises the scroll event only when the mouse is inside the screen, the wheel moved, the
        /// ray hits the height-map layer and no pointer is over UI.
        /// </summary>
        private void ScrollHandler()
        {
            if (!IsMouseInScreen) return;

            float scrollDirection = CurrentScrollWheel;

            if (Mathf.Approximately(scrollDirection, 0f)) return;

            var pos = GetRaycastHitOnHeightMap(Input.mousePosition);

            if (!pos.HasValue || IsOverUI) return;

            OnScrollWheelHandler(scrollDirection, pos.Value.point);

        }

        /// <summary>
        /// Copies position, phase, finger id and position change of each Unity touch into the
        /// project's Touch type, keeping the order.
        /// </summary>
        private Touch[] FromUnityTouchToMyTouch(UnityEngine.Touch[] touches)
        {
            Touch[] myTouches = new Touch[touches.Length];
            for (int i = 0; i < touches.Length; i++)
            {
                myTouches[i] = new Touch
                {
                    Position = touches[i].position,
                    Phase = touches[i].phase,
                    TouchId = touches[i].fingerId,
                    DeltaPosition = touches[i].deltaPosition
                };
            }

            return myTouches;
        }

        /// <summary>
        /// Each of the three components must differ by strictly less than the threshold, so with
        /// the default 0 the result is always false.
        /// </summary>
        public static bool EqualsThreshold(Vector3 a, Vector3 b, float threshold = 0f)
        {
            return Math.Abs(a[0] - b[0]) < threshold &&
                   Math.Abs(a[1] - b[1]) < threshold &&
                   Math.Abs(a[2] - b[2]) < threshold;
        }

        /// <summary>
        /// Tests the ray against the location collider alone, with unlimited distance.
        /// </summary>
        public RaycastHit? GetRaycastHitOnLocationCollider(Vector3 position)
        {
            if (_currentCamera == null || _locationCollider == null) return null;

            RaycastHit hit;
            Ray ray = _currentCamera.ScreenPointToRay(position);

            if (_locationCollider.Raycast(ray, out hit, Mathf.Infinity)) return hit;

            return null;
        }

        /// <summary>
        /// Takes the first collider hit on any layer.
        /// </summary>
        public RaycastHit? GetRaycastHit(Vector3 position)
        {
            if (_currentCamera == null) return null;

            RaycastHit hit;
            Ray ray = _currentCamera.ScreenPointToRay(position);

            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) return hit;

            return null;
        }

        public RaycastHit? GetRaycastHitOnIslandCollider(Vector3 position)
        {
            if (_currentCamera == null) return null;

            RaycastHit hit;
            Ray ray = _currentCamera.ScreenPointToRay(position);

            // The bit mask 1 << layer restricts the ray to that single layer.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << InputConfig.LocationLayer)) return hit;

            return null;
        }

        public RaycastHit? GetRaycastHitOnHeightMap(Vector3 position)
        {
            if (_currentCamera == null) return null;
            RaycastHit hit;
            Ray ray = _currentCamera.ScreenPointToRay(position);
            // Same as the island raycast but restricted to the height-map layer; ScrollHandler and
            // the height-map getters rely on it.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << InputConfig.HeightMapLayer)) return hit;

            return null;
        }
    }

    /// <summary>
    /// Layer indices that are turned into raycast masks with 1 &lt;&lt; index.
    /// </summary>
    public class InputConfig
    {
        public const int HeightMapLayer = 17;
        public const int LocationLayer = 16;
        public const int DefaultLayer = 0;
    }
}
