using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Base of the map's behaviours that move their own transform.
    /// </summary>
    public class TransformBehaviour : MonoBehaviour
    {
    }
}
