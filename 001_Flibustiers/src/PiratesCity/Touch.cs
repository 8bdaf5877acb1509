/*
 * Mutable touch record with phase, id, position and movement delta, plus a readable text form.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace PiratesCity
{
    public class Touch 
    {
        public Touch(TouchPhase phase, Vector3 position)
        {
            Phase = phase;
            Position = position;
        }

        /// <summary>
        /// Leaves Phase at its default, TouchPhase.Began, and the vectors at zero; neither
        /// constructor sets TouchId or DeltaPosition.
        /// </summary>
        public Touch()
        {
        }

        public TouchPhase Phase { get; set; }
        public int TouchId { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 DeltaPosition { get; set; }
        public override string ToString()
        {
            return string.Format("[Touch: Phase={0}, TouchId={1}, Position={2}, DeltaPosition={3}]", Phase, TouchId, Position, DeltaPosition);
        }
    }
}
