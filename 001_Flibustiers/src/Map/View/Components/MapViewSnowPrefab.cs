/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Map.View.Components {
    public class MapViewSnowPrefab : MonoBehaviour {

    }

}
