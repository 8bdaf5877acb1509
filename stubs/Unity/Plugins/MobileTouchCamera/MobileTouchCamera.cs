// Stands in for Mobile Touch Camera (BitBenderGames): the camera rig moved by touch. No touch input reaches
// the stand-in, so it only keeps its settings and moves when the game tells it to, at once.
using System;
using UnityEngine;

namespace BitBenderGames
{
    // The rig moves the camera on its own object.
    [RequireComponent(typeof(Camera))]
    public class MobileTouchCamera : MonoBehaviour
    {
        public float CamZoom { get; set; }
        public float CamZoomMin { get; set; }
        public float CamZoomMax { get; set; }
        public Vector2 BoundaryMin { get; set; }
        public Vector2 BoundaryMax { get; set; }
        public bool IsEnableInput { get; set; }
        public Func<bool> NeedUpdate { get; set; }

        public bool IsDragging
        {
            get { return false; }
        }

        public bool IsPinching
        {
            get { return false; }
        }

        public Transform Transform
        {
            get { return transform; }
        }

        public Camera Cam
        {
            get { return GetComponent<Camera>(); }
        }

        public void MoveTo(Vector3 position, bool smooth = false)
        {
            transform.position = position;
        }

        public void MoveTo(Vector3 position, float time)
        {
            transform.position = position;
        }

        public void MoveToPosition(Vector3 position, bool smooth)
        {
            transform.position = position;
        }

        // The boundaries hold the two axes of the plane the camera moves in: x and z for a camera
        // looking down, x and y otherwise.
        public Vector3 GetClampToBoundaries(Vector3 position, bool includeSpringBackMargin)
        {
            position.x = Mathf.Clamp(position.x, BoundaryMin.x, BoundaryMax.x);
            if (Mathf.Abs(transform.forward.y) > 0.5f)
                position.z = Mathf.Clamp(position.z, BoundaryMin.y, BoundaryMax.y);
            else
                position.y = Mathf.Clamp(position.y, BoundaryMin.y, BoundaryMax.y);
            return position;
        }

        public void StopScrolling()
        {
        }

        public void ResetCameraBoundaries()
        {
        }
    }
}
