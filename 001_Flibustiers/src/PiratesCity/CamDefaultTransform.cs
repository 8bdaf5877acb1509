/*
 * Holds a camera position and rotation as two serialized private Vector3 fields, which other code
 * can only read through properties.
 */
using UnityEngine;

namespace PiratesCity
{
    [System.Serializable]
    public class CamDefaultTransform
    {
        [SerializeField]
        private Vector3 camPosition;
        [SerializeField]
        private Vector3 camRotation;

        public Vector3 CamPosition {
            get { return camPosition; }
        }
        public Vector3 CamRotation
        {
            get { return camRotation; }
        }
    }
}
