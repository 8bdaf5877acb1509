/*
 * Eases the touch camera's minimum zoom toward a height above the ground under the screen center.
 * This runs only on frames after the camera transform has moved.
 */
using BitBenderGames;
using UnityEngine;

namespace PiratesCity
{
    public class TouchCameraHeightComponent : MonoBehaviour
    {
        [Header("Required")] public MobileTouchCamera TouchCamera;
        public Collider[] Colliders;

        [Header("Runtime")] public float TargetY;
        public float OffsetY = 70f;

        void Awake()
        {
        }

        void Update()
        {
            if (TouchCamera.Transform.hasChanged)
            {
                var ray = TouchCamera.Cam.ScreenPointToRay(new Vector3(Screen.width/2f, Screen.height/2f));
                for (int i = 0; i < Colliders.Length; i++)
                {
                    RaycastHit hit;

                    if (Colliders[i].Raycast(ray, out hit, Mathf.Infinity))
                    {
                        // Later colliders in the array overwrite earlier hits; when nothing is
                        // hit, TargetY keeps its previous value.
                        TargetY = hit.point.y + OffsetY;
                    }
                }

                var diff = Mathf.Abs(TouchCamera.CamZoomMin - TargetY);
                // Moves a fifth of the gap on each run, so a CamZoomMin of 100 heading toward a
                // TargetY of 150 becomes 110.
                var xy = Vector2.MoveTowards(new Vector2(TouchCamera.CamZoomMin, 0), new Vector2(TargetY, 0),
                    diff/5f);

                TouchCamera.CamZoomMin = xy.x;
                TouchCamera.Transform.hasChanged = false;
            }
        }
    }
}
