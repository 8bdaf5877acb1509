/*
 * A wandering city unit that acts as a path provider. It hands out random target points, avoiding
 * the last one when it can, and reports a fixed speed. It maps a movement direction to one of six
 * yaw angles, and Update damps the local Euler angles toward that yaw every frame. Static axis
 * fields are shared by all instances and set once, from whichever instance runs Awake first.
 */
using System;
using BitBenderGames;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;


namespace Flibustiers.Client.System.Scripts.Components.City
{
    public class CityUnit : MonoBehaviour, RunByPathStateBehaviour.IPathProvider
    {
        [SerializeField] private float _speed;
        [SerializeField] private Transform[] _points;
        [SerializeField] private float _smoothTime = 0.01f;
        [SerializeField] private float _maxSmoothTime = 999f;
        
        private Transform _lastPoint;

        private static Vector3 _up;
        private static Vector3 _forward;
        private static Vector3 _right;
        private static Quaternion _baseRotation;
        private static bool _axisInitialized;

        private float _startRotation;
        private float _targetRotation;
        private Vector3 _velocity;


        /// <summary>
        /// Draws up to 10 random points to avoid repeating the last one; if all 10 draws hit it, it
        /// is returned again, which always happens with a single point. Needs at least one point,
        /// and a null entry yields Vector3.zero.
        /// </summary>
        public Vector3 GetTargetPoint()
        {
            Transform point = null;
            for (int i = 0; i < 10; i++)
            {
                point = _points[UnityEngine.Random.Range(0, _points.Length)];
                if (point != _lastPoint)
                {
                    break;
                }
            }

            _lastPoint = point;
            return _lastPoint != null ? _lastPoint.position : Vector3.zero;
        }

        public float GetSpeed()
        {
            return _speed;
        }

        /// <summary>
        /// Picks one of six yaw angles from the signs of x and y, treating |y| &lt; 0.1 as level.
        /// Example: (1, 0.05) gives 45, (1, 0.5) gives 0 and (-1, -0.5) gives 180. x equal to 0
        /// takes the negative-x branch.
        /// </summary>
        public void SetDirection(Vector3 direction)
        {
            if (direction.x > 0)
            {
                if (Mathf.Abs(direction.y) < 0.1f)
                {
                    _targetRotation = 45;
                }
                else if (direction.y > 0)
                {
                    _targetRotation = 0;
                }
                else
                {
                    _targetRotation = 90;
                }
            }
            else
            {
                if (Mathf.Abs(direction.y) < 0.1f)
                {
                    _targetRotation = 225;
                }
                else if (direction.y > 0)
                {
                    _targetRotation = 270;
                }
                else
                {
                    _targetRotation = 180;
                }
            }
        }

        public void SetDefaultDirection()
        {
            // Returns to the yaw captured in Awake.
            _targetRotation = _startRotation;
        }

        void Awake()
        {
            if (!_axisInitialized)
            {
                _axisInitialized = true;
                _baseRotation = transform.rotation;
                _forward = transform.forward;
                _right = transform.right;
                _up = transform.up;
            }

            // Stored in 0 to 360 so SetDefaultDirection can restore the starting facing.
            _startRotation = transform.localEulerAngles.y % 360f;
        }

        void Update()
        {
            // The x and z Euler angles are damped toward 0 along with the y yaw.
            transform.localEulerAngles = Vector3.SmoothDamp(transform.localEulerAngles,
                                                            new Vector3(0, _targetRotation, 0),
                                                            ref _velocity,
                                                            _smoothTime,
                                                            _maxSmoothTime);
        }
    }
}
