/*
 * Drives a city camera from touch and scroll-wheel input. Start subscribes to the input
 * controller's touch and wheel events and builds three helpers: a wheel zoomer, a pinch zoomer and
 * a drag mover, each bound to the same camera, input controller and location. Each touch event
 * runs MarkersHandler first to record world hit points for the fingers, then MovingHandler and
 * PinchHandler, which read those points to drag or zoom. LateUpdate settles idle zoom, keeps the
 * camera within a band above the ground under the view centre, and glides toward a target queued
 * by TakeFocusPoint. Two lock flags, the FreeFlySwipe lock and a short post-release timer decide
 * which input may act, and AdjustCamCondition reapplies field of view and rotation after position
 * changes.
 */
using System;
using UnityEngine;
using Utils;

namespace PiratesCity
{
    [RequireComponent(typeof(FreeFlySwipe))]
    public class CameraController : MonoBehaviour
    {
        [SerializeField]
        public GlobalInputController _inputManager;

        [SerializeField]
        public Location _currentLocation;

        [SerializeField]
        private Camera _camera;

        [SerializeField]
        private FreeFlySwipe _freeFlySwipe;

        [SerializeField]
        private AnimationCurve _zoomInCurve;

        [SerializeField]
        private AnimationCurve _curve;

        /// <summary>
        /// Fixed camera position used by TakeFocusOnBattleStart.
        /// </summary>
        private Vector3 _battleTargetPoint = new Vector3(20f, 60f, -118f);

        /// <summary>
        /// Gates HandleOnTouch: while false, every touch event only clears touch state. MoveToPoint
        /// and CrutchForIntro set it back to true.
        /// </summary>
        private bool _isCameraCanMove = true;

        private ICamZoomig scrollWheelZoom;

        private ICamZoomig touchPinch;

        private ICamMoving moveCamera;

        private CameraBase _cameraBase;

        /// <summary>
        /// Lock driven by LockCamera and UnLockCamera; lockCameraLocal is a second lock, and
        /// LockCameraProperties reports true while either is set.
        /// </summary>
        private bool lockCamera;

        private bool lockCameraLocal;

        private Vector3 locationCenter;

        private bool isUpDirection;

        private bool isDownPress;

        private GameObject touchPointFirst;

        private GameObject touchPointCenter;

        private GameObject touchPointSecond;

        /// <summary>
        /// World points where the first finger, the second finger and their screen midpoint hit the
        /// location collider. MarkersHandler sets them and DestroyMarkers clears all three
        /// together.
        /// </summary>
        private Vector3? _touchPointPositionFirst;

        private Vector3? _touchPointPositionSecond;

        private Vector3? _touchPointPositionCenter;

        /// <summary>
        /// Midpoint hit on the island collider, used as the pivot for pinch zoom; DestroyMarkers
        /// leaves it in place.
        /// </summary>
        private Vector3? _touchPointPositionCenterOnIsland;

        /// <summary>
        /// Parent object created on first use by CreateMarker.
        /// </summary>
        private GameObject pool;

        /// <summary>
        /// World distance between the two finger anchors when the second finger was registered;
        /// GetTouchMagnitudeDiffPoint measures a pinch against this baseline.
        /// </summary>
        private float? touchMagnitude;

        /// <summary>
        /// After a release, HandleOnTouch discards two-finger events for this many seconds.
        /// </summary>
        private const float _onTouchChangeDelayTime = 0.2f;

        /// <summary>
        /// Time.time deadline written by SetTouchTimer.
        /// </summary>
        private float _onTouchChangeTimer;

        /// <summary>
        /// Fraction of the remaining height gap that HeightHandler closes per second, before its
        /// 0.3 minimum step is applied.
        /// </summary>
        private const float _changeHeightSpeed = 3.5f;

        /// <summary>
        /// Allows HeightHandler to lower the camera. HeightHandler sets it after lifting the
        /// camera, TakeFocusPoint and TakeFocusOnBattleStart clear it, and the AutoDownCamera
        /// setter can set it either way.
        /// </summary>
        private bool _autoDownCamera;

        /// <summary>
        /// Dead band above the ground+25 ceiling that must be exceeded before descent starts.
        /// </summary>
        private const float _heightThershold = 0.5f;

        /// <summary>
        /// Set by TakeFocusPoint; LateUpdate keeps calling MoveToPoint with _targetPoint until
        /// MoveToPoint clears this flag.
        /// </summary>
        private bool _moveToPoint;

        private Vector3 _targetPoint;

        /// <summary>
        /// Overwritten in Init with 0.3% of the screen height, e.g. 3.24 for a 1080-pixel screen.
        /// </summary>
        private float threshold = 0.35f;

        public event Action STARTED
        {
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// Height of the height-map hit under the view centre. It is 0 without an input controller
        /// and -1 when the centre ray hits nothing; HeightHandler treats negative values as unknown
        /// and does nothing.
        /// </summary>
        private float Height
        {
            get
            {
                if (_inputManager == null)
                {
                    return 0f;
                }
                Vector3? centerFieldOfViewHeightMap = _inputManager.CenterFieldOfViewHeightMap;
                return (!centerFieldOfViewHeightMap.HasValue) ? (-1f) : centerFieldOfViewHeightMap.Value.y;
            }
        }

        public bool AutoDownCamera
        {
            set
            {
                _autoDownCamera = value;
            }
        }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// Reads true while either lock flag is set; writing calls LockCamera or UnLockCamera,
        /// which change only lockCamera.
        /// </summary>
        public bool LockCameraProperties
        {
            get
            {
                return lockCamera || lockCameraLocal;
            }
            set
            {
                if (value)
                {
                    LockCamera();
                }
                else
                {
                    UnLockCamera();
                }
            }
        }

        public Camera CurrentCamera
        {
            get
            {
                return _camera;
            }
        }

        /// <summary>
        /// Same 190 ceiling that SetCamNewHeight clamps to.
        /// </summary>
        public float MaxCameraHeight
        {
            get
            {
                return 190f;
            }
        }

        /// <summary>
        /// Maps this object's height 20..190 onto 0..1. For example, y = 105 gives (105 - 20) / 170
        /// = 0.5, and heights below 20 or above 190 clamp to 0 or 1.
        /// </summary>
        public float RelativeCameraHeight
        {
            get
            {
                float value = (base.transform.position.y - 20f) / (MaxCameraHeight - 20f);
                return Mathf.Clamp01(value);
            }
        }

        /// <summary>
        /// Registers this instance in CameraBase's static CameraController slot whenever it is
        /// enabled.
        /// </summary>
        private void OnEnable()
        {
            CameraBase.CameraController = this;
        }

        /// <summary>
        /// IsStarted stays false until Init has subscribed to input and built the helpers;
        /// CameraBase.Curve is assigned only after that.
        /// </summary>
        private void Start()
        {
            IsStarted = false;
            Init();
            CameraBase.Curve = _curve;
            IsStarted = true;
            OnEnableCameraStart();
        }

        /// <summary>
        /// Order per frame: idle zoom settling, then height correction, then one step of any queued
        /// glide.
        /// </summary>
        private void LateUpdate()
        {
            KeyUpHandler();
            HeightHandler();
            if (_moveToPoint && base.gameObject.activeSelf)
            {
                MoveToPoint(_targetPoint);
            }
        }

        /// <summary>
        /// Unsubscribes the two handlers Init attached, so the input controller stops calling this
        /// destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            if (_inputManager != null)
            {
                _inputManager.OnScrollWheel -= HandleOnScrollWheel;
                _inputManager.OnTouch -= HandleOnTouch;
            }
        }

        /// <summary>
        /// Works out a camera position from which the line from the view centre toward this object
        /// passes through point, then queues a glide there instead of jumping. It briefly moves the
        /// camera to endHeight above point and reads where the view centre lands. It then walks
        /// from that centre toward this object's position in 0.1 steps until it reaches point's
        /// height. Shifting the camera by point minus that spot puts the line through point. The
        /// camera is restored before the glide starts.
        /// </summary>
        public void TakeFocusPoint(Vector3 point, float endHeight)
        {
            if (!_inputManager || !_camera)
            {
                return;
            }
            _autoDownCamera = false;
            _freeFlySwipe.IsLocked = true;
            Vector3 startPosition = _camera.transform.position;
            Vector3 probePosition = _camera.transform.position;
            probePosition.y = endHeight + point.y;
            // Reapplies field of view and rotation for the probe height before the view centre is
            // read.
            _camera.transform.position = probePosition;
            AdjustCamCondition();
            Vector3 viewCenter = (!_inputManager.CenterFieldOfView.HasValue) ? Vector3.zero : _inputManager.CenterFieldOfView.Value;
            // Starting at y = -1 makes the loop run at least once whenever point.y is above -1.
            // The pre-decremented counter allows at most 999 steps, i.e. 99.9 units.
            Vector3 stepPoint = -Vector3.one;
            float stepDistance = 0f;
            int stepsLeft = 1000;
            while (stepPoint.y < point.y && --stepsLeft > 0)
            {
                stepDistance += 0.1f;
                stepPoint = Vector3.MoveTowards(viewCenter, base.transform.position, stepDistance);
            }
            // Example: stepPoint (4, 5, 10) and point (6, 5, 13) give an offset of (2, 0, 3),
            // which is added to the probe position.
            Vector3 pointOffset = point - stepPoint;
            Vector3 targetPoint = _camera.transform.position + pointOffset;
            // Restores the original position, so only the glide in MoveToPoint actually moves the
            // camera.
            _camera.transform.position = startPosition;
            AdjustCamCondition();
            _moveToPoint = true;
            _targetPoint = targetPoint;
        }

        public void TakeFocus(Vector3 point, float endHeight)
        {
            TakeFocusPoint(point, endHeight);
        }

        /// <summary>
        /// Also locks the swipe and drops the mover's stored press point, so a later drag starts
        /// from a fresh anchor.
        /// </summary>
        public void LockCamera()
        {
            lockCamera = true;
            if (_freeFlySwipe != null)
            {
                _freeFlySwipe.IsLocked = true;
            }
            if (moveCamera != null)
            {
                moveCamera.ResetCondition();
            }
        }

        /// <summary>
        /// Returns early unless lockCamera is set; in that case the swipe lock is left untouched.
        /// </summary>
        public void UnLockCamera()
        {
            if (!lockCamera)
            {
                return;
            }
            lockCamera = false;
            if (_freeFlySwipe != null)
            {
                _freeFlySwipe.IsLocked = false;
            }
            if (moveCamera != null)
            {
                moveCamera.ResetCondition();
            }
        }

        /// <summary>
        /// Zero or more than two touches, or _isCameraCanMove being false, clear the drag and the
        /// anchors; so do two-finger events within the post-release delay. Otherwise MarkersHandler
        /// must run first, because MovingHandler and PinchHandler read the anchors it records.
        /// </summary>
        private void HandleOnTouch(Touch[] touches)
        {
            if (touches == null || touches.Length == 0 || touches.Length > 2 || !_isCameraCanMove)
            {
                ResetTouchInfo();
            }
            else if (touches.Length > 1 && Time.time < _onTouchChangeTimer)
            {
                ResetTouchInfo();
            }
            else
            {
                MarkersHandler(touches);
                MovingHandler(touches);
                PinchHandler(touches);
            }
        }

        /// <summary>
        /// Ignored while either lock is set. The swipe is locked while the wheel zooms;
        /// KeyUpHandler unlocks it once the wheel reads zero and no finger is down.
        /// </summary>
        private void HandleOnScrollWheel(float scrollDelta, Vector3 center)
        {
            if (!lockCameraLocal && !lockCamera && scrollWheelZoom != null)
            {
                float groundHeight = Height;
                // Clamping to 0..groundHeight turns the -1 "no hit" value into 0 and leaves positive
                // heights unchanged.
                groundHeight = Mathf.Clamp(groundHeight, 0f, groundHeight);
                if (_freeFlySwipe != null && !_freeFlySwipe.IsLocked)
                {
                    _freeFlySwipe.IsLocked = true;
                }
                scrollWheelZoom.ZoomingHandler(scrollDelta, center, groundHeight);
            }
        }

        /// <summary>
        /// Clears both locks; UnLockCamera by itself handles only lockCamera.
        /// </summary>
        private void HandleOnTarget()
        {
            UnLockCamera();
            lockCameraLocal = false;
        }

        /// <summary>
        /// Skipped while any finger is down. Keeps the camera between 20 and 25 units above the
        /// ground under the view centre. Below the floor it rises by gap × 3.5 × deltaTime, at
        /// least 0.3 and at most the gap. Example: ground 10, camera at 25, deltaTime 0.02 gives
        /// gap 5, step 0.35 and new height 25.35.
        /// </summary>
        private void HeightHandler()
        {
            if (_inputManager.CurrentTouchCount > 0)
            {
                return;
            }
            float height = Height;
            if (!(height < 0f))
            {
                float max = height + 20f;
                if (_camera.transform.position.y < max)
                {
                    float gapBelow = max - _camera.transform.position.y;
                    float riseStep = gapBelow * _changeHeightSpeed * Time.deltaTime;
                    riseStep = Mathf.Clamp(riseStep, 0.3f, gapBelow);
                    Vector3 newPos = _camera.transform.position;
                    newPos.y += riseStep;
                    if (newPos.y > max)
                    {
                        newPos.y = max;
                    }
                    SetCamNewHeight(newPos);
                    AdjustCamCondition();
                    // Raising the camera enables the descent branch below, so the camera can sink
                    // back once the ground under the view drops.
                    _autoDownCamera = true;
                }
                max = height + 25f;
                // Descent needs the camera more than 0.5 above the ceiling and _autoDownCamera
                // set. It uses the same step rule and stops exactly at the ceiling.
                if (_camera.transform.position.y > max + _heightThershold && _autoDownCamera)
                {
                    float gapAbove = _camera.transform.position.y - max;
                    float descentStep = gapAbove * _changeHeightSpeed * Time.deltaTime;
                    descentStep = Mathf.Clamp(descentStep, 0.3f, gapAbove);
                    Vector3 loweredPos = _camera.transform.position;
                    loweredPos.y -= descentStep;
                    if (loweredPos.y < max)
                    {
                        loweredPos.y = max;
                    }
                    SetCamNewHeight(loweredPos);
                    AdjustCamCondition();
                }
            }
        }

        /// <summary>
        /// Clamps the height to 20..190 before placing the camera, then has FreeFlySwipe move to
        /// this object's position.
        /// </summary>
        private void SetCamNewHeight(Vector3 newPos)
        {
            newPos.y = ((newPos.y < 20f) ? 20f : newPos.y);
            newPos.y = ((newPos.y > 190f) ? 190f : newPos.y);
            _camera.transform.position = newPos;
            _freeFlySwipe.MoveCamToPoint(base.transform.position);
        }

        private void OnEnableCameraStart()
        {
        }

        /// <summary>
        /// Drops the mover's press point and clears the finger anchors.
        /// </summary>
        private void ResetTouchInfo()
        {
            if (moveCamera != null)
            {
                moveCamera.ResetCondition();
            }
            DestroyMarkers();
        }

        /// <summary>
        /// Performs one glide frame. It moves 2 × deltaTime of the remaining distance, about 3% at
        /// 60 fps, and snaps once within 0.1. The glide also ends early when
        /// FreeFlySwipe.MoveCamToPoint returns false. Either way the swipe is unlocked and touch
        /// handling is re-enabled.
        /// </summary>
        private void MoveToPoint(Vector3 point)
        {
            if (!_freeFlySwipe)
            {
                return;
            }
            _freeFlySwipe.IsLocked = true;
            // Leaves the swipe unlocked and the touch state cleared for this frame's step.
            CrutchForIntro();
            if (Vector3.Distance(base.transform.position, point) > 0.1f)
            {
                base.transform.position = Vector3.Lerp(base.transform.position, point, Time.deltaTime * 2f);
                AdjustCamCondition();
                if (!_freeFlySwipe.MoveCamToPoint(base.transform.position))
                {
                    _freeFlySwipe.IsLocked = false;
                    _moveToPoint = false;
                    _isCameraCanMove = true;
                }
            }
            else
            {
                base.transform.position = point;
                _freeFlySwipe.IsLocked = false;
                _moveToPoint = false;
                _isCameraCanMove = true;
            }
        }

        /// <summary>
        /// Unlocks the swipe, drops the press point and anchors, and re-enables touch handling.
        /// </summary>
        private void CrutchForIntro()
        {
            _freeFlySwipe.IsLocked = false;
            ResetTouchInfo();
            DestroyMarkers();
            _isCameraCanMove = true;
        }

        /// <summary>
        /// Samples _zoomInCurve at the given fraction, or returns 0 when no curve is assigned.
        /// </summary>
        private float GetSmothFactor(float currentPercent)
        {
            return (_zoomInCurve == null) ? 0f : _zoomInCurve.Evaluate(currentPercent);
        }

        /// <summary>
        /// Jumps straight to the fixed battle point without gliding. It disables auto-descent, so
        /// HeightHandler's descent branch stays off until a later rise sets it again.
        /// </summary>
        private void TakeFocusOnBattleStart()
        {
            _autoDownCamera = false;
            ResetTouchInfo();
            _camera.transform.position = _battleTargetPoint;
            AdjustCamCondition();
        }

        /// <summary>
        /// Runs every frame. When no finger is down and the wheel is idle, it ends any press,
        /// starts the touch delay and feeds a zero zoom step at the mouse point, letting the zoom
        /// settle. The wheel branch runs only when neither lock is set; the pinch branch is
        /// skipped only when both locks are set.
        /// </summary>
        private void KeyUpHandler()
        {
            if (!lockCamera && !lockCameraLocal)
            {
                if (_inputManager != null && scrollWheelZoom != null && Mathf.Approximately(_inputManager.CurrentScrollWheel, 0f) && _inputManager.CurrentTouchCount == 0)
                {
                    if (_freeFlySwipe != null && _freeFlySwipe.IsLocked)
                    {
                        _freeFlySwipe.IsLocked = false;
                    }
                    if (isDownPress)
                    {
                        moveCamera.ResetCondition();
                        SetTouchTimer();
                    }
                    isDownPress = false;
                    Vector3? currentMousePointOnHeightMap = _inputManager.CurrentMousePointOnHeightMap;
                    if (currentMousePointOnHeightMap.HasValue)
                    {
                        // Passes Height unclamped, so -1 reaches the zoomer when the view centre
                        // hits nothing; the wheel handler clamps it to 0 instead.
                        scrollWheelZoom.ZoomingHandler(0f, currentMousePointOnHeightMap.Value, Height);
                    }
                }
            }
            // Because the first block already cleared isDownPress, a press is reset and the timer
            // set at most once per frame.
            if ((!lockCamera || !lockCameraLocal) && _inputManager != null && touchPinch != null && _inputManager.CurrentTouchCount == 0)
            {
                if (isDownPress)
                {
                    moveCamera.ResetCondition();
                    SetTouchTimer();
                }
                isDownPress = false;
                Vector3? currentMousePointOnHeightMap2 = _inputManager.CurrentMousePointOnHeightMap;
                if (currentMousePointOnHeightMap2.HasValue)
                {
                    touchPinch.ZoomingHandler(0f, currentMousePointOnHeightMap2.Value, Height);
                }
            }
        }

        /// <summary>
        /// Applies the location's default camera position and Euler rotation. Does nothing without
        /// a location, its defaults or a camera.
        /// </summary>
        public void SetDefaultCamConditions()
        {
            CamDefaultTransform camDefaultTransform = null;
            if (_currentLocation != null)
            {
                camDefaultTransform = _currentLocation.CameraDefaultTransform;
            }
            if (!(_camera == null) && camDefaultTransform != null)
            {
                _camera.transform.position = camDefaultTransform.CamPosition;
                _camera.transform.rotation = Quaternion.Euler(camDefaultTransform.CamRotation);
                AdjustCamCondition();
            }
        }

        /// <summary>
        /// Needs _camera assigned, because the CameraMover constructor reads camera.transform. Only
        /// the mover is cast to CameraBase, and AdjustCamCondition works through it. Without an
        /// input controller the helpers are still built, but no events arrive.
        /// </summary>
        private void Init()
        {
            threshold = 0.3f;
            threshold = Screen.height / 100f * threshold;
            if (_inputManager != null)
            {
                _inputManager.OnTouch += HandleOnTouch;
                _inputManager.OnScrollWheel += HandleOnScrollWheel;
            }
            scrollWheelZoom = new ScrollWheelZoom(_camera, _inputManager, _currentLocation);
            touchPinch = new PinchZoom(_camera, _inputManager, _currentLocation);
            moveCamera = new CameraMover(_camera, _inputManager, _currentLocation);
            _cameraBase = (moveCamera as CameraBase);
            AdjustCamCondition();
        }

        /// <summary>
        /// Reapplies field of view and X and Y rotation through the mover; does nothing before Init
        /// has run.
        /// </summary>
        private void AdjustCamCondition()
        {
            if (_cameraBase != null)
            {
                _cameraBase.SetFoV();
                _cameraBase.SetXRotation();
                _cameraBase.SetYRotation();
            }
        }

        /// <summary>
        /// Pinch amount: baseline finger distance minus the current world distance between the two
        /// fingers. For example, baseline 10 and now 8 gives 2 (fingers closer), while now 12 gives
        /// -2. Returns null until both finger anchors exist; the baseline is touchMagnitude when
        /// set, otherwise the anchors' distance.
        /// </summary>
        private float? GetTouchMagnitudeDiffPoint(Touch zero, Touch one)
        {
            if (!_touchPointPositionFirst.HasValue || !_touchPointPositionSecond.HasValue)
            {
                return null;
            }
            Vector3 firstPoint = ScreenToWorldCoordinates(zero.Position);
            Vector3 secondPoint = ScreenToWorldCoordinates(one.Position);
            float startDistance = (!touchMagnitude.HasValue) ? (_touchPointPositionFirst.Value - _touchPointPositionSecond.Value).magnitude : touchMagnitude.Value;
            return startDistance - (firstPoint - secondPoint).magnitude;
        }

        /// <summary>
        /// Returns the location-collider hit under a screen point, or Vector3.zero when there is no
        /// input controller or no hit.
        /// </summary>
        private Vector3 ScreenToWorldCoordinates(Vector3 position)
        {
            if (_inputManager == null)
            {
                return Vector3.zero;
            }
            RaycastHit? raycastHitOnLocationCollider = _inputManager.GetRaycastHitOnLocationCollider(position);
            if (!raycastHitOnLocationCollider.HasValue)
            {
                return Vector3.zero;
            }
            return raycastHitOnLocationCollider.Value.point;
        }

        /// <summary>
        /// Builds a sphere scaled to 3 at the given point, with its collider disabled so it is not
        /// hit by later raycasts. It then hands the sphere to a lazily created "Marker pool" object
        /// via AddChild.
        /// </summary>
        private GameObject CreateMarker(Vector3 locationPosition)
        {
            if (_inputManager == null)
            {
                return null;
            }
            GameObject marker = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            if (marker == null)
            {
                return null;
            }
            marker.transform.position = locationPosition;
            marker.transform.localScale = new Vector3(3f, 3f, 3f);
            SphereCollider sphereCollider = marker.GetComponent<SphereCollider>();
            if ((bool)sphereCollider)
            {
                sphereCollider.enabled = false;
            }
            if (pool == null)
            {
                pool = new GameObject("Marker pool");
            }
            pool.AddChild(marker);
            return marker;
        }

        /// <summary>
        /// Clears only the three location anchors; touchMagnitude and the island centre keep their
        /// values.
        /// </summary>
        private void DestroyMarkers()
        {
            _touchPointPositionCenter = null;
            _touchPointPositionFirst = null;
            _touchPointPositionSecond = null;
        }

        /// <summary>
        /// Records world anchors for the current touches, and clears them all while over UI. The
        /// first finger's anchor is taken once and kept. While two fingers are down and the centre
        /// or second anchor is missing, it records the second finger, the baseline distance and the
        /// midpoint hits on the location and island colliders. A missed ray returns early, so this
        /// block runs again on the next event. With one finger, the centre becomes the first anchor
        /// and the second anchor is dropped.
        /// </summary>
        private void MarkersHandler(Touch[] touches)
        {
            if (touches == null && touches.Length == 0 || GlobalInputController.IsOverUI)
            {
                DestroyMarkers();
            }
            else
            {
                if (!_touchPointPositionFirst.HasValue && touches.Length > 0 && touches[0] != null)
                {
                    _touchPointPositionFirst = ScreenToWorldCoordinates(touches[0].Position);
                }
                if ((!_touchPointPositionCenter.HasValue || !_touchPointPositionSecond.HasValue) && touches.Length > 1 && touches[1] != null)
                {
                    _touchPointPositionSecond = ScreenToWorldCoordinates(touches[1].Position);
                    float fingerDistance = Vector3.Distance(_touchPointPositionFirst.Value, _touchPointPositionSecond.Value);
                    // A second finger that lands within 1 unit of the first is replaced by the
                    // first finger's point.
                    if (fingerDistance < 1f)
                    {
                        _touchPointPositionSecond = ScreenToWorldCoordinates(touches[0].Position);
                    }
                    if (_touchPointPositionFirst.HasValue || _touchPointPositionSecond.HasValue)
                    {
                        touchMagnitude = (_touchPointPositionFirst.Value - _touchPointPositionSecond.Value).magnitude;
                    }
                    Vector3 position = touches[0].Position + (touches[1].Position - touches[0].Position) * 0.5f;
                    RaycastHit? raycastHitOnLocationCollider = _inputManager.GetRaycastHitOnLocationCollider(position);
                    if (!raycastHitOnLocationCollider.HasValue)
                    {
                        return;
                    }
                    _touchPointPositionCenter = raycastHitOnLocationCollider.Value.point;
                    raycastHitOnLocationCollider = _inputManager.GetRaycastHitOnIslandCollider(position);
                    if (!raycastHitOnLocationCollider.HasValue)
                    {
                        return;
                    }
                    _touchPointPositionCenterOnIsland = raycastHitOnLocationCollider.Value.point;
                }
                else if (touches.Length == 1)
                {
                    _touchPointPositionCenter = _touchPointPositionFirst;
                    _touchPointPositionSecond = null;
                }
            }
        }

        /// <summary>
        /// Zooms only with exactly two fingers, or with none when a mouse point on the location
        /// collider exists. If the camera is within 0.1 of the minimum height with the fingers
        /// spread (amount below 0), or of the maximum with them closer (amount above 0), it clears
        /// the anchors and stops. A zero amount at either limit also applies no zoom. Otherwise it
        /// zooms around the island midpoint, provided both locks are clear.
        /// </summary>
        private void PinchHandler(Touch[] touches)
        {
            if (touchPinch == null || touches == null || _inputManager == null || touches.Length == 1 || touches.Length > 2)
            {
                return;
            }
            if (touches.Length == 0)
            {
                Vector3? currentMousePointOnLocationCollider = _inputManager.CurrentMousePointOnLocationCollider;
                if (!currentMousePointOnLocationCollider.HasValue)
                {
                    return;
                }
                touchPinch.ZoomingHandler(0f, currentMousePointOnLocationCollider.Value, Height);
            }
            else
            {
                foreach (Touch touch in touches)
                {
                    if (touch == null)
                    {
                        return;
                    }
                }
                float? touchMagnitudeDiffPoint = GetTouchMagnitudeDiffPoint(touches[0], touches[1]);
                if (!touchMagnitudeDiffPoint.HasValue)
                {
                    return;
                }
                bool pastMinHeight = Math.Abs(_camera.transform.position.y - CameraConfig.MinCamPosY) < 0.1f && touchMagnitudeDiffPoint.Value < 0f;
                bool pastMaxHeight = Math.Abs(_camera.transform.position.y - CameraBase.MaxHeight) < 0.1f && touchMagnitudeDiffPoint.Value > 0f;
                if (pastMinHeight || pastMaxHeight)
                {
                    DestroyMarkers();
                    return;
                }
                bool stillAtMinHeight = Math.Abs(_camera.transform.position.y - CameraConfig.MinCamPosY) < 0.1f && touchMagnitudeDiffPoint.Value == 0f;
                bool stillAtMaxHeight = Math.Abs(_camera.transform.position.y - CameraBase.MaxHeight) < 0.1f && touchMagnitudeDiffPoint.Value == 0f;
                if (!stillAtMinHeight && !stillAtMaxHeight && !lockCameraLocal && !lockCamera && _touchPointPositionCenterOnIsland.HasValue)
                {
                    touchPinch.ZoomingHandler(touchMagnitudeDiffPoint.Value, _touchPointPositionCenterOnIsland.Value, Height);
                }
            }
        }

        /// <summary>
        /// World point the drag follows. For one finger it is the finger's hit; for two fingers it
        /// is the midpoint's hit, provided both fingers' own rays also hit. Returns null for null
        /// input, more than two touches, a null touch or any miss.
        /// </summary>
        private Vector3? GetTouchPoint(Touch[] touches)
        {
            if (touches == null || touches.Length > 2 || _inputManager == null)
            {
                return null;
            }
            if (touches.Length == 1 && touches[0] != null)
            {
                RaycastHit? raycastHitOnLocationCollider = _inputManager.GetRaycastHitOnLocationCollider(touches[0].Position);
                if (!raycastHitOnLocationCollider.HasValue)
                {
                    return null;
                }
                return raycastHitOnLocationCollider.Value.point;
            }
            if (touches.Length == 2 && touches[0] != null && touches[1] != null)
            {
                RaycastHit? raycastHitOnLocationCollider2 = _inputManager.GetRaycastHitOnLocationCollider(touches[0].Position);
                if (!raycastHitOnLocationCollider2.HasValue)
                {
                    return null;
                }
                raycastHitOnLocationCollider2 = _inputManager.GetRaycastHitOnLocationCollider(touches[1].Position);
                if (!raycastHitOnLocationCollider2.HasValue)
                {
                    return null;
                }
                Vector3 position = touches[0].Position + (touches[1].Position - touches[0].Position) * 0.5f;
                raycastHitOnLocationCollider2 = _inputManager.GetRaycastHitOnLocationCollider(position);
                if (!raycastHitOnLocationCollider2.HasValue)
                {
                    return null;
                }
                return raycastHitOnLocationCollider2.Value.point;
            }
            return null;
        }

        /// <summary>
        /// Checks phases across all touches in priority order: any Ended releases, else any Moved
        /// drags from the centre anchor to the current point, else any Began starts a press. A null
        /// touch aborts, and Moved or Began do nothing without both a current point and a centre
        /// anchor.
        /// </summary>
        private void MovingHandler(Touch[] touches)
        {
            if (touches != null && touches.Length <= 2 && _inputManager != null)
            {
                foreach (Touch touch in touches)
                {
                    if (touch == null)
                    {
                        return;
                    }
                }
                foreach (Touch touch2 in touches)
                {
                    if (touch2.Phase == TouchPhase.Ended)
                    {
                        HandleOnMouseUp(touches);
                        return;
                    }
                }
                foreach (Touch touch3 in touches)
                {
                    if (touch3.Phase == TouchPhase.Moved)
                    {
                        Vector3? touchPoint = GetTouchPoint(touches);
                        if (!touchPoint.HasValue || !_touchPointPositionCenter.HasValue)
                        {
                            return;
                        }
                        HandleOnMousePressed(_touchPointPositionCenter.Value, touchPoint.Value);
                        return;
                    }
                }
                foreach (Touch touch4 in touches)
                {
                    if (touch4.Phase == TouchPhase.Began)
                    {
                        Vector3? touchPoint2 = GetTouchPoint(touches);
                        if (!touchPoint2.HasValue || !_touchPointPositionCenter.HasValue)
                        {
                            return;
                        }
                        HandleOnMouseDown(_touchPointPositionCenter.Value, touchPoint2.Value);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Marks a press and reseeds the mover, whose first MovingHandler call after a reset only
        /// stores targetPoint as the press point.
        /// </summary>
        private void HandleOnMouseDown(Vector3 targetPoint, Vector3 currentPoint)
        {
            if (!(moveCamera == null))
            {
                isDownPress = true;
                moveCamera.ResetCondition();
                moveCamera.MovingHandler(targetPoint, currentPoint);
            }
        }

        /// <summary>
        /// Drags only after a press has begun and while neither lock is set; otherwise it clears
        /// the anchors.
        /// </summary>
        private void HandleOnMousePressed(Vector3 targetPoint, Vector3 currentPoint)
        {
            if (moveCamera == null || !isDownPress || lockCameraLocal || lockCamera)
            {
                DestroyMarkers();
            }
            else
            {
                moveCamera.MovingHandler(targetPoint, currentPoint);
            }
        }

        /// <summary>
        /// Both branches drop the drag and the anchors and start the post-release delay.
        /// isDownPress is cleared here only when no touches are passed; otherwise KeyUpHandler
        /// clears it once no finger is down.
        /// </summary>
        private void HandleOnMouseUp(Touch[] touches = null)
        {
            if (touches == null || touches.Length == 0)
            {
                isDownPress = false;
                ResetTouchInfo();
                SetTouchTimer();
            }
            else
            {
                ResetTouchInfo();
                SetTouchTimer();
            }
        }

        private void SetTouchTimer()
        {
            _onTouchChangeTimer = Time.time + _onTouchChangeDelayTime;
        }
    }
}
