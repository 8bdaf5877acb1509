/*
 * Sets the object's world rotation to the given Euler angles every frame, in edit mode too,
 * overriding any parent rotation.
 */
using UnityEngine;

namespace TechnicalArt
{
    [ExecuteInEditMode]
    public class FlagAutoOrient : MonoBehaviour
    {
        public Vector3 Rotation;

        void Update()
        {
            this.transform.rotation = Quaternion.Euler(this.Rotation);
        }
    }
}
