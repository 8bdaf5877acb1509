using UnityEngine;

namespace PiratesCity
{
    /// <summary>
    /// A camera drag: the camera follows the grabbed point; ResetCondition drops the current grab.
    /// </summary>
    public interface ICamMoving
    {
        void MovingHandler(Vector3 targetPoint, Vector3 currentPoint);

        void ResetCondition();
    }
}
