using UnityEngine;

namespace PiratesCity
{
    /// <summary>
    /// A camera zoom driven by one input source (pinch or scroll wheel). A zero value means the
    /// input has stopped and the camera may settle.
    /// </summary>
    public interface ICamZoomig
    {
        void ZoomingHandler(float zoomingValue, Vector3 center, float minHeight);
    }
}
