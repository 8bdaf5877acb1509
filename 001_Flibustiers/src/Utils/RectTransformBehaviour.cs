using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Base of the map's GUI behaviours placed by their RectTransform.
    /// </summary>
    public class RectTransformBehaviour : MonoBehaviour
    {
    }
}
