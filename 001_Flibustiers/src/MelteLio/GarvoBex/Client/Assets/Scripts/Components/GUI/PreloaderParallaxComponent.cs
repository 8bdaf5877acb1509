/*
 * Moves the layers of the preloader screen with the device gyroscope. Awake turns the gyro on.
 * Each frame the rotation rate is mapped to 2D by the axis pair chosen in Setup, added to Value,
 * and Value is clamped to plus or minus MaxOffset. Each layer is then placed at its first-seen
 * local position plus Value times its Scale, keeping its current z.
 */
using UnityEngine;
using Utils;

namespace MelteLio.GarvoBex.Client.Assets.Scripts.Components.GUI
{
    public class PreloaderParallaxComponent : MonoBehaviour
    {
        [System.Serializable]
        public class Parallax
        {
            public Transform Transform;
            public float Scale;
            /// <summary>
            /// LocalPosition and Initialized are runtime-only; the base position is captured on the
            /// first Update that sees the transform.
            /// </summary>
            [System.NonSerialized]
            public Vector2 LocalPosition;
            [System.NonSerialized]
            public bool Initialized;
        }

        public Parallax[] ParallaxTransforms;
        public Vector2 Value;
        public Vector2 MaxOffset;
        public bool Unbiased;
        /// <summary>
        /// Setup 0 matches no case, so Value only gets clamped and stays where it is.
        /// </summary>
        [Range(0, 6)]
        public int Setup = 3;

        // Use this for initialization
        void Awake ()
        {
            Input.gyro.enabled = true;
        }

        // Update is called once per frame
        void Update ()
        {
            Vector3 deltaRotation = Unbiased ? Input.gyro.rotationRateUnbiased : Input.gyro.rotationRate;
            switch (Setup)
            {
                case 1:
                    Value += deltaRotation.ToVector2FromXY();
                    break;
                case 2:
                    Value += deltaRotation.ToVector2FromXZ();
                    break;
                case 3:
                    Value += deltaRotation.ToVector2FromYX();
                    break;
                case 4:
                    Value += deltaRotation.ToVector2FromYZ();
                    break;
                case 5:
                    Value += deltaRotation.ToVector2FromZX();
                    break;
                case 6:
                    Value += deltaRotation.ToVector2FromZY();
                    break;
            }
            // Per-axis clamp, for example MaxOffset (2, 1) and Value (3, -1.5) become (2, -1).
            Value = Vector3.Max(Vector2.Min(MaxOffset, Value), -MaxOffset);
            foreach (Parallax p in ParallaxTransforms)
            {
                if (p.Transform)
                {
                    // Capturing the base once means offsets are applied to the original position
                    // and never accumulate.
                    if (!p.Initialized)
                    {
                        p.LocalPosition = p.Transform.localPosition;
                        p.Initialized = true;
                    }
                    // Base (10, 5), Value (2, -1) and Scale 0.5 give (11, 4.5).
                    p.Transform.localPosition = new Vector3(p.LocalPosition.x + Value.x * p.Scale, p.LocalPosition.y + Value.y * p.Scale, p.Transform.localPosition.z);
                }
            }
        }

        /// <summary>
        /// Clears the captured bases so the next Update reads the layers' positions again.
        /// </summary>
        void Reset()
        {
            foreach (Parallax p in ParallaxTransforms)
            {
                p.Initialized = false;
            }
        }
    }
}
