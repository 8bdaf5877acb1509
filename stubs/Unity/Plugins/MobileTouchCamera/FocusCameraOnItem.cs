// Stands in for Mobile Touch Camera (BitBenderGames): puts the camera over a point at a zoom, at once.
using UnityEngine;

namespace BitBenderGames
{
    public class FocusCameraOnItem : MonoBehaviour
    {
        public void FocusCameraOnTarget(Vector3 targetPosition, float targetZoom)
        {
            transform.position = new Vector3(targetPosition.x, transform.position.y, targetPosition.z);
            MobileTouchCamera touchCamera = GetComponentInParent<MobileTouchCamera>();
            if (touchCamera != null)
                touchCamera.CamZoom = targetZoom;
        }
    }
}
