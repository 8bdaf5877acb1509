/*
 * Acts as the map's camera and input hub. It turns screen or viewport points into world points by
 * raycasting the ground collider, and moves the touch camera so a chosen world point is centred.
 * Each LateUpdate compares zoom and position with the last recorded values and fires zoom, move
 * and fade signals, then a late-update signal. Awake creates every signal and must run before any
 * Subscribe call. OnDestroy ends the lifetime that owns the signals.
 */
using System;
using BitBenderGames;
using Map.Utils;
using Map.View.Components;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View {
    public class MapViewPrefab : MonoBehaviour {

        /// <summary>
        /// Length of every collider raycast here; ground farther than this along a ray counts as a
        /// miss.
        /// </summary>
        public const float RaycastDistance = 1000;

        [Header("Require")]
        [SerializeField] private Camera _camera;
        /// <summary>
        /// Extra cameras switched together with _camera by EnableCamera; null entries are skipped.
        /// </summary>
        [SerializeField] private Camera[] _cameras;
        [SerializeField] private Collider _collider;
        [SerializeField] private MobileTouchCamera _touchCamera;
        [SerializeField] private  TouchInputController _inputController;
        [SerializeField] private MobileCameraAngle _cameraAngle;
        [SerializeField] private Canvas _canvas;
        [SerializeField] private Components.MapBackgroundCellPrefab[] _backgroundCellPrefabs;

        [Header("Presets")]
        [SerializeField] private MapGroundPreset _groundPreset;
        [SerializeField] private MapSelectionPreset _selectionPreset;


        [Header("AllianceHallBonusKindMaterials")]
        public Material TroopsTrainingBonusKind;
        public Material BuildingBonusKind;
        public Material ResearchBonusKind;
        public Material MiningSpeedBonusKind;



        private Vector2 _lastCameraPosition;
        private Vector3 _lastCameraTransform;
        private float _lastCameraZoom;
        /// <summary>
        /// Time.frameCount of the last frame the position changed. A gap of more than one frame
        /// marks a new move, and a gap of exactly one frame marks its stop.
        /// </summary>
        private int _lastFrame;
        private WorldViewport _cache;
        private bool _cacheValid;

        private bool _isMoving;

        /// <summary>
        /// Created in Awake and terminated in OnDestroy; all signals and the click-handler
        /// subscription are tied to it.
        /// </summary>
        private LifetimeDefinition _lifetime;
        private Signal<Vector3> _onStartMove;
        private Signal<Vector3> _onStopMove;
        private Signal<Vector3> _onMove;
        private Signal<Vector3> _onZoom;
        private Signal<Vector3> _onClick;
        private Signal _onFadeIn;
        private Signal _onFadeOut;
        private Signal _onLateUpdate;

        private MapViewSelectComponent _selectedComponent;
        private Transform _cameraTargetTransform;

        /// <summary>
        /// Each Subscribe method forwards to a signal created in Awake, so calling one before Awake
        /// runs throws on the null field.
        /// </summary>
        public void SubscribeOnStartMove(Lifetime lifetime, Action<Vector3> listener) {
            _onStartMove.Subscribe(lifetime, listener);
        }

        public void SubscribeOnStopMove(Lifetime lifetime, Action<Vector3> listener) {
            _onStopMove.Subscribe(lifetime, listener);
        }

        public void SubscribeOnClick(Lifetime lifetime, Action<Vector3> listener) {
            _onClick.Subscribe(lifetime, listener);
        }

        public void SubscribeOnMove(Lifetime lifetime, Action<Vector3> listener) {
            _onMove.Subscribe(lifetime, listener);
        }

        public void SubscribeOnZoom(Lifetime lifetime, Action<Vector3> listener) {
            _onZoom.Subscribe(lifetime, listener);
        }

        public void SubscribeOnFadeIn(Lifetime lifetime, Action listener) {
            _onFadeIn.Subscribe(lifetime, listener);
        }

        public void SubscribeOnFadeOut(Lifetime lifetime, Action listener) {
            _onFadeOut.Subscribe(lifetime, listener);
        }

        public void SubscribeOnLateUpdate(Lifetime lifetime, Action listener) {
            _onLateUpdate.Subscribe(lifetime, listener);
        }

        public MobileTouchCamera TouchCamera => _touchCamera;
        public Canvas Canvas => _canvas;
        public Components.MapBackgroundCellPrefab[] BackgroundPrefabs => _backgroundCellPrefabs;

        /// <summary>
        /// The getter reports only the main camera, while the setter also switches every non-null
        /// entry of _cameras.
        /// </summary>
        public bool EnableCamera {
            get => _camera.enabled;
            set {
                _camera.enabled = value;

                if (_cameras != null && _cameras.Length != 0) {
                    foreach (var cam in _cameras) {
                        if (cam != null) {
                            cam.enabled = value;
                        }
                    }
                }
            }
        }

        public bool EnableCanvas {
            get => _canvas.enabled;
            set => _canvas.enabled = value;
        }

        public bool LockCamera {
            get => !_touchCamera.IsEnableInput;
            set => _touchCamera.IsEnableInput = !value;
        }

        /// <summary>
        /// Delegates to the select component added in Awake, which pulses the selection at that
        /// point for duration seconds.
        /// </summary>
        public void Select(Vector3 worldPosition, float duration = 0.2f) {
            _selectedComponent.Animate(worldPosition, duration);
        }

        public bool InViewport(Vector3 worldPosition, Camera viewCamera) {
            Vector3 viewport = viewCamera.WorldToViewportPoint(worldPosition);
            // The z > 0 test keeps out points behind the camera. Such a point can map to x and y
            // inside 0..1, yet it yields false here.
            return viewport.z > 0 && viewport.x >= 0 && viewport.x <= 1 && viewport.y >= 0 && viewport.y <= 1;
        }

        /// <summary>
        /// Marks the viewport cache stale and has the touch camera frame the point, converted by
        /// GetCameraView.
        /// </summary>
        public void MoveTo(Vector3 position) {
            _cacheValid = false;
            _touchCamera.MoveTo(GetCameraView(position), false);
        }

        public void MoveTo(Vector3 position, float time) {
            _cacheValid = false;
            _touchCamera.MoveTo(GetCameraView(position), time);
        }

        /// <summary>
        /// After the jump the angle component is updated and _lastCameraPosition is set to the new
        /// position. The next LateUpdate therefore sees no change and fires no start-move or move
        /// signal for it.
        /// </summary>
        public void MoveToImmediately(Vector3 position) {
            _cacheValid = false;
            _touchCamera.MoveTo(GetCameraView(position), true);
            _cameraAngle.Update();
            _lastCameraPosition = CameraPosition;
        }

        /// <summary>
        /// Keeps the camera's current local position, including height, and replaces x and z. In
        /// perspective, theta is the tilt away from straight down and len = height × tan(theta), so
        /// the camera is placed len units back in z. Example: a 45° pitch at height 10 gives len
        /// 10, so view.z = world.z − 10.
        /// </summary>
        public Vector3 GetCameraView(Vector3 world) {
            Vector3 view = _touchCamera.Transform.localPosition;
            if (_touchCamera.Cam.orthographic) {
                view.x = world.x;
                view.z = world.z;
            } else {
                var theta = Math.Abs(Mathf.Deg2Rad * (90 - _touchCamera.Transform.eulerAngles.x));
                var a = _touchCamera.Transform.position.y;
                var len = a * Mathf.Tan(theta);

                view.x = world.x;
                view.z = world.z - len;
            }
            return view;
        }


        #region WorldViewport

        /// <summary>
        /// Casts rays through the four viewport corners. Only when all four hit are the points
        /// cached and returned. If any ray misses, Empty is returned and nothing is cached, so the
        /// next read casts again.
        /// </summary>
        public WorldViewport WorldViewport {
            get {
                if (_cacheValid) {
                    return _cache;
                }

                Ray topLeftRay = _camera.ViewportPointToRay(new Vector3(0, 1));
                Ray topRightRay = _camera.ViewportPointToRay(new Vector3(1, 1));
                Ray bottomLeftRay = _camera.ViewportPointToRay(new Vector3(0, 0));
                Ray bottomRightRay = _camera.ViewportPointToRay(new Vector3(1, 0));

                bool topLeftHit = _collider.Raycast(topLeftRay, out RaycastHit topLeftCell, RaycastDistance);
                bool topRightHit = _collider.Raycast(topRightRay, out RaycastHit topRightCell, RaycastDistance);
                bool bottomLeftHit = _collider.Raycast(bottomLeftRay, out RaycastHit bottomLeftCell, RaycastDistance);
                bool bottomRightHit = _collider.Raycast(bottomRightRay, out RaycastHit bottomRightCell, RaycastDistance);

                if (bottomLeftHit && bottomRightHit && topLeftHit && topRightHit) {
                    _cacheValid = true;
                    return _cache = new WorldViewport {
                        TopLeft = topLeftCell.point,
                        TopRight = topRightCell.point,
                        BottomLeft = bottomLeftCell.point,
                        BottomRight = bottomRightCell.point
                    };
                }

                return WorldViewport.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Ground point under the viewport centre, or Vector3.zero on a miss, which is the same
        /// value a hit at the origin returns.
        /// </summary>
        public Vector3 CameraCenterView {
            get {
                Ray ray = _camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
                if (_collider.Raycast(ray, out RaycastHit hit, RaycastDistance)) {
                    return hit.point;
                }
                return Vector3.zero;
            }
        }

        public Transform CameraTargetTransform => _cameraTargetTransform;

        private void Awake() {
            MapShaderKeywordsUtils.Set(MapShaderKeywords.MAP_DEBUG_OFF);
            _groundPreset.Apply();
            _selectionPreset.Apply();

            _lifetime = EternalLifetime.Instance.Define(nameof(MapViewPrefab));
            _onStartMove = new Signal<Vector3>(_lifetime.Lifetime);
            _onStopMove = new Signal<Vector3>(_lifetime.Lifetime);
            _onMove = new Signal<Vector3>(_lifetime.Lifetime);
            _onZoom = new Signal<Vector3>(_lifetime.Lifetime);
            _onClick = new Signal<Vector3>(_lifetime.Lifetime);
            _onFadeIn = new Signal(_lifetime.Lifetime);
            _onFadeOut = new Signal(_lifetime.Lifetime);
            _onLateUpdate = new Signal(_lifetime.Lifetime);

            UIUtils.FindAndSet(ref _camera, gameObject);
            UIUtils.FindAndSet(ref _collider, gameObject);
            UIUtils.FindAndSet(ref _touchCamera, gameObject);
            UIUtils.FindAndSet(ref _inputController, gameObject);
            UIUtils.FindAndSet(ref _cameraAngle, gameObject);

            _selectedComponent = gameObject.AddComponent<MapViewSelectComponent>();

            // Disables the new component so its Update pushes no selection pulse until Select
            // calls Animate.
            _selectedComponent.SetMaterials();

            _cameraTargetTransform = new GameObject("CameraTarget").transform;
            // Parented without keeping world position; LateUpdate then moves it to the ground
            // point at the viewport centre every frame.
            _cameraTargetTransform.SetParent(_camera.transform, false);

            // Pairs adding and removing the click handler on the lifetime, so the handler is
            // detached when OnDestroy terminates it.
            _lifetime.Lifetime.AddBracket(
                () => {
                    _inputController.OnInputClick += InputControllerOnOnInputClick;
                },
                () => {
                    _inputController.OnInputClick -= InputControllerOnOnInputClick;
                });
        }

        private void LateUpdate() {
            _cameraTargetTransform.position = CameraCenterView;
            var currentPosition = CameraPosition;
            var currentZoom = _touchCamera.CamZoom;
            // if changed zoom
            if (Math.Abs(currentZoom - _lastCameraZoom) > 0.0001f) {
                // Reached only when zoom moved more than 0.0001 since the last recorded value; the
                // tolerance keeps float jitter from firing zoom events.
                _lastCameraZoom = currentZoom;
                _cacheValid = false;
                // The zoom event carries the camera's current world position.
                _lastCameraTransform = _touchCamera.Transform.position;
                _onZoom.Fire(_lastCameraTransform);
            }

            // if changed position
            if (currentPosition != _lastCameraPosition) {
                // if previous frame has't moved
                if (_lastFrame < Time.frameCount - 1) {
                    // Example: the camera moves at frame 40 with _lastFrame 12, and 12 < 39, so
                    // start-move fires. A move at frame 41 with _lastFrame 40 fires no new start.
                    // This signal carries the position from before this frame's change.
                    _onStartMove.Fire(new Vector3(_lastCameraPosition.x, 0, _lastCameraPosition.y));
                    _isMoving = true;
                }

                _lastFrame = Time.frameCount;
                _lastCameraPosition = currentPosition;
                _cacheValid = false;
                // Signals pack CameraPosition as (x, 0, y); see CameraPosition for how y is
                // derived.
                _onMove.Fire(new Vector3(_lastCameraPosition.x, 0, _lastCameraPosition.y));
                //fade in
                FadeIn();
            } else {
                // Only the first still frame after movement passes this check. It fires a last
                // move and the stop-move, and later still frames do nothing here.
                if (_lastFrame == Time.frameCount - 1) {
                    _cacheValid = false;
                    _onMove.Fire(new Vector3(_lastCameraPosition.x, 0, _lastCameraPosition.y));
                    _onStopMove.Fire(new Vector3(_lastCameraPosition.x, 0, _lastCameraPosition.y));
                    _isMoving = false;
                }
            }

            // Fade-out waits until no movement, drag or pinch is active; FadeOut itself fires only
            // once per fade-in.
            if (_isMoving == false && _isFadeIn == true && _touchCamera.IsDragging == false && _touchCamera.IsPinching == false) {
                //fade out
                FadeOut();
            }

            // Fired last so listeners see this frame's updated position, zoom and flags.
            _onLateUpdate.Fire();
        }

        private void OnDestroy() {
            _lifetime.Terminate();
        }

        /// <summary>
        /// The double-click and long-tap flags are ignored. Clicks that miss the ground fire
        /// nothing, and hits are flattened to y = 0.
        /// </summary>
        private void InputControllerOnOnInputClick(Vector3 clickPosition, bool isDoubleClick, bool isLongTap) {
            Ray ray = _camera.ScreenPointToRay(clickPosition);
            if (_collider.Raycast(ray, out RaycastHit hit, RaycastDistance)) {
                var p = hit.point;
                _onClick.Fire(new Vector3(p.x, 0, p.z));
            }
        }

        /// <param name="cameraPixel">Position on screen in pixel</param>
        /// <param name="worldPosition">Position on 0 Y plane</param>
        public bool TryGetWorldPositionByCameraPixel(Vector2 cameraPixel, out Vector3 worldPosition) {
            // Unlike the click handler, this returns the raw hit point with its y included; a miss
            // yields Vector3.zero and false.
            Ray ray = _camera.ScreenPointToRay(cameraPixel);
            if (_collider.Raycast(ray, out RaycastHit hit, RaycastDistance)) {
                worldPosition = hit.point;
                return true;
            }
            worldPosition = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Mirrors GetCameraView and negates z: it gives x and the negated z of the ground point
        /// the camera centres. Example: with a 45° pitch, height 10 and camera z −20, len is 10 and
        /// result.y = 20 − 10 = 10, which is ground z −10 negated.
        /// </summary>
        public Vector2 CameraPosition {
            get {
                float theta;
                Vector2 result;
                var position = _touchCamera.Transform.position;
                if (_touchCamera.Cam.orthographic) {
                    result.x = position.x;
                    result.y = -position.z;
                } else {
                    theta = Math.Abs(Mathf.Deg2Rad * (90 - _touchCamera.Transform.eulerAngles.x));
                    var a = _touchCamera.Transform.position.y;
                    var len = a * Mathf.Tan(theta);
                    result.x = position.x;
                    result.y = -position.z - len;
                }

                return result;
            }
        }

        /// <summary>
        /// Changed only by LateUpdate: true from the start-move frame until the first still frame.
        /// </summary>
        public bool IsMoving { get => _isMoving; private set => _isMoving = value; }
        public float MinZoom { get => _touchCamera.CamZoomMin; set => _touchCamera.CamZoomMin = value; }
        public float MaxZoom { get => _touchCamera.CamZoomMax; set => _touchCamera.CamZoomMax = value; }
        public float Zoom { get => _touchCamera.CamZoom; set => _touchCamera.CamZoom = value; }
        public Camera Camera => _touchCamera.Cam;

        /// <summary>
        /// Both arguments are ignored; the only effect is marking the viewport cache stale.
        /// </summary>
        public void SetCellSize(MapSize mapSize, float cellSize) {
            _cacheValid = false;
        }

        #region FadeInOut
        /// <summary>
        /// FadeIn and FadeOut fire their signals only when this flag changes, so LateUpdate calling
        /// FadeIn on every moving frame fires one fade-in.
        /// </summary>
        private bool _isFadeIn = false;
        public void FadeIn() {
            if (_isFadeIn == false) {
                _isFadeIn = true;
                _onFadeIn.Fire();
            }
        }

        public void FadeOut() {
            if (_isFadeIn == true) {
                _isFadeIn = false;
                _onFadeOut.Fire();
            }
        }
        #endregion
    }
}
