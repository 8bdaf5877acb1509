// Stands in for Mobile Touch Camera (BitBenderGames): tilts the camera with the zoom (kept as it is here).
using UnityEngine;

namespace BitBenderGames
{
    public class MobileCameraAngle : MonoBehaviour
    {
        public void Update()
        {
        }
    }
}
