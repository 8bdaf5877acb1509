using System;
using System.Linq;
using UnityEngine;
using Size = Map.Utils.MapSize;
#if GO_CORE_DEBUG

#endif

namespace PiratesCity
{
    [Serializable]
    [ExecuteInEditMode]
    public class Location : MonoBehaviour, IDisposable 
    {
        public Vector3 locationViewPosition;
        public Vector3 locationViewRotation;
        private static readonly PointF LTPoint = new PointF(0f, 0f);
        private static readonly PointF RBPoint = new PointF(0f, 0f);
        private static readonly PointF MXPoint = new PointF(0f, 0f);
        private static readonly PointF MYPoint = new PointF(0f, 0f);
        [SerializeField] private CamDefaultTransform _cameraDefaultTransform;
        [SerializeField] private Vector3 locationStartPoint;
        [SerializeField] private float wholeLocationRotation;
        [SerializeField] private CameraController _cameraController;
        [SerializeField] private LocationViewOffSet _locationViewOffSet;
        [SerializeField] private GameObject _cameraGameObject;
        [SerializeField] private Camera _camera;
        [SerializeField] private LocationBounds _locationBounds;

        [Space, Header("Links from location managers and logics")] [SerializeField]
        private Transform _cameraShotPosition;

        private Transform _cameraTransform;
        private bool _cameraChanged;
        private GameObject _poolGameObject;
        private Vector2 _pivot;
        private Transform _view;
        private bool _selected;
        private float _cellSize = 1f;
        private bool _active = true;
        private Vector3 bottomLeftIslandPoint;
        private Vector3 upRightIslandPoint;
        private CoordinateConverter _converter;

        public Camera Camera
        {
            get { return _camera; }
        }

        public bool CameraChanged
        {
            get { return _cameraChanged; }
        }

        public CameraController CurrentCameraController
        {
            get { return _cameraController; }
        }

        public CamDefaultTransform CameraDefaultTransform
        {
            get { return _cameraDefaultTransform; }
        }

        public Transform CameraShotPosition
        {
            get { return _cameraShotPosition; }
        }

        public bool Selected
        {
            get { return _selected; }
            private set
            {
                _selected = value;
                Visible = true;
            }
        }

        public bool Initialized { get; private set; }

        public Point Position { get; private set; }

        public bool Visible
        {
            get { return _cameraGameObject.activeSelf; }
            set { _cameraGameObject.SetActive(value); }
        }

        public Vector3? MinLocationPoint
        {
            get
            {
                if (null == _converter)
                    return null;
                LTPoint.SetTo(0, 0);
                return _converter.LogicToGameWorldPoint(LTPoint);
            }
        }

        public Vector3? MaxLocationPoint
        {
            get
            {
                if (null == _converter)
                    return null;
                RBPoint.SetTo(_locationBounds.width, _locationBounds.height);
                return _converter.LogicToGameWorldPoint(RBPoint);
            }
        }

        public Vector3? MaxXLocationPoint
        {
            get
            {
                if (null == _converter)
                    return null;
                MXPoint.SetTo(_locationBounds.width, 0);
                return _converter.LogicToGameWorldPoint(MXPoint);
            }
        }

        public Vector3? MaxYLocationPoint
        {
            get
            {
                if (null == _converter)
                    return null;
                MYPoint.SetTo(0, _locationBounds.height);
                return _converter.LogicToGameWorldPoint(MYPoint);
            }
        }

        public Vector3? BottomLeftPoint
        {
            get
            {
                var maxLocationPoint = MaxLocationPoint;
                var maxXLocationPoint = MaxXLocationPoint;
                if (null == maxXLocationPoint || null == maxLocationPoint)
                    return null;
                return new Vector3(maxXLocationPoint.Value.x, maxLocationPoint.Value.y, maxLocationPoint.Value.z);
            }
        }

        public Vector3? UpRightPoint
        {
            get
            {
                var minLocationPoint = MinLocationPoint;
                var maxYLocationPoint = MaxYLocationPoint;
                if (null == maxYLocationPoint || null == minLocationPoint)
                    return null;
                return new Vector3(maxYLocationPoint.Value.x, minLocationPoint.Value.y, minLocationPoint.Value.z);
            }
        }

        public Vector3? UpLeftPoint
        {
            get
            {
                if (null == BottomLeftPoint || null == UpRightPoint)
                    return null;
                return new Vector3(BottomLeftPoint.Value.x, BottomLeftPoint.Value.y, UpRightPoint.Value.z);
            }
        }

        public Vector3? BottomRightPoint
        {
            get
            {
                if (null == UpRightPoint || null == BottomLeftPoint)
                    return null;
                return new Vector3(UpRightPoint.Value.x, UpRightPoint.Value.y, BottomLeftPoint.Value.z);
            }
        }

        public Vector3? BottomLeftViewPoint
        {
            get
            {
                if (null == BottomLeftPoint)
                    return null;
                return (BottomLeftPoint + _locationViewOffSet.BottomLeft);
            }
        }

        public Vector3? UpRightViewPoint
        {
            get
            {
                if (null == UpRightPoint)
                    return null;
                return (UpRightPoint + _locationViewOffSet.UpRight);
            }
        }

        public Vector3? UpLeftViewPoint
        {
            get
            {
                if (null == UpLeftPoint)
                    return null;
                return (UpLeftPoint + _locationViewOffSet.UpLeft);
            }
        }

        public Vector3? BottomRightViewPoint
        {
            get
            {
                if (null == BottomRightPoint)
                    return null;
                return (BottomRightPoint + _locationViewOffSet.BottomRight);
            }
        }


        public Vector3? CenterLocationPoint
        {
            get
            {
                if (null == MinLocationPoint || null == MaxLocationPoint)
                    return null;


                var left = MinLocationPoint.Value;

                var right = MaxLocationPoint.Value;
                return new Vector3(
                    left.x + (right.x - left.x) / 2,
                    left.y,
                    left.z + (right.z - left.z) / 2);
            }
        }

        public Size Size { get; private set; }

        private void Awake()
        {
            Size = new Size(_locationBounds.width, _locationBounds.height);
            Position = new Point(0, 0);
            _converter = new CoordinateConverter(locationStartPoint, 10f, wholeLocationRotation);
            _converter.Indentity(locationStartPoint, _cellSize, wholeLocationRotation);
        }

        public void Dispose()
        {
            Visible = true;
            Initialized = false;
            Selected = false;
            _active = true;
        }

        private void Update()
        {
            if (_cameraTransform == null)
            {
                _cameraTransform = _camera.transform;
            }

            if (_cameraTransform.hasChanged)
            {
                _cameraChanged = true;
                _cameraTransform.hasChanged = false;
            }
            else
            {
                _cameraChanged = false;
            }
        }

        protected void SetView(Transform viewInstance)
        {
            var viewTransform = viewInstance.transform;
            viewTransform.parent = transform;
            viewTransform.localPosition = Vector3.zero;
            _view = viewInstance;

            _view.gameObject.transform.position = locationViewPosition;
            _view.gameObject.transform.rotation = Quaternion.Euler(locationViewRotation);
            _view.gameObject.transform.localScale = Vector3.one;
        }

        private void OnDrawGizmos()
        {
            if (BottomLeftPoint != null)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawLine(BottomLeftPoint.Value, UpLeftPoint.Value);
                Gizmos.DrawLine(UpLeftPoint.Value, UpRightPoint.Value);
                Gizmos.DrawLine(UpRightPoint.Value, BottomRightPoint.Value);
                Gizmos.DrawLine(BottomRightPoint.Value, BottomLeftPoint.Value);
                Gizmos.color = Color.red;
                Gizmos.DrawLine(BottomLeftViewPoint.Value, UpLeftViewPoint.Value);
                Gizmos.DrawLine(UpLeftViewPoint.Value, UpRightViewPoint.Value);
                Gizmos.DrawLine(UpRightViewPoint.Value, BottomRightViewPoint.Value);
                Gizmos.DrawLine(BottomRightViewPoint.Value, BottomLeftViewPoint.Value);
            }
        }
    }
}
