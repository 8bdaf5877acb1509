/*
 * Editor gizmos mark a fixed region 100 by 100 and 10 high, starting at the object's local
 * position. The outline is translucent green when Show is set and gray otherwise; the selected
 * gizmo is red.
 */
using UnityEngine;

namespace Map.MapEditor.Components
{
    public class MapViewRaysEditorComponent : MonoBehaviour
    {
        /// <summary>
        /// Fixed, and a new Point is built on every read.
        /// </summary>
        public Point Size => new Point(100, 100);
        public Point Position { get; set; }
        public bool Show { get; set; }

        public MapViewRaysEditorComponent()
        {
            
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Show ? new Color(0, 1, 0, 0.3f) : Color.gray;
            Gizmos.matrix = Matrix4x4.identity;
            // The identity matrix means localPosition is used as world coordinates. The centre
            // offset (50, 5, -50) makes the box span x 0 to 100, y 0 to 10 and z -100 to 0 from
            // that point.
            Gizmos.DrawWireCube(transform.localPosition + new Vector3(Size.x/2,5,-Size.y/2), new Vector3(Size.x, 10, Size.y));
            Gizmos.color = new Color(0, 1, 0, 0.05f);
            Gizmos.DrawCube(transform.localPosition + new Vector3(Size.x/2,5,-Size.y/2), new Vector3(Size.x, 10, Size.y));
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.matrix = Matrix4x4.identity;
            Gizmos.DrawWireCube(transform.localPosition + new Vector3(Size.x/2,5,-Size.y/2), new Vector3(Size.x, 10, Size.y));
            Gizmos.color = new Color(1, 0, 0, 0.1f);
            Gizmos.DrawCube(transform.localPosition + new Vector3(Size.x/2,5,-Size.y/2), new Vector3(Size.x, 10, Size.y));
        }
    }
}
