using UnityEngine;

namespace Utils
{
    /// <summary>
    /// A behaviour that does nothing itself, for hosting coroutines on a bare object.
    /// </summary>
    public class EmptyMonoBehaviour : MonoBehaviour
    {
    }
}
