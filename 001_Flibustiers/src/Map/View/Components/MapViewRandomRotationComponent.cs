/*
 * Gives the object a random local rotation each time it is enabled. Each axis flagged in Axis gets
 * a fresh angle from 0 to 360 degrees, and unflagged axes stay at zero.
 */
using UnityEngine;

namespace Map.View.Components {

    public class MapViewRandomRotationComponent : MonoBehaviour {

        public Axis3 Axis;

        private void OnEnable() {
            var euler = new Vector3();
            if ((Axis & Axis3.X) != 0) {
                euler.x = Random.value * 360;
            }
            if ((Axis & Axis3.Y) != 0) {
                euler.y = Random.value * 360;
            }
            if ((Axis & Axis3.Z) != 0) {
                euler.z = Random.value * 360;
            }
            transform.localRotation = Quaternion.Euler(euler);
        }
    }
}
