/*
 * Holds two public integers, Width and Height, set in the inspector, and has no behaviour.
 */
using UnityEngine;

namespace Map.View.Components {
    public class MapViewRayComponent : MonoBehaviour {
        public int Width;
        public int Height;

    }
}
