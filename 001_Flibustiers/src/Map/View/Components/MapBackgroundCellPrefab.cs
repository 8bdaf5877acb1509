/*
 * Provides editor-side pieces for laying out map background cells. One component tags a prefab
 * with its serialized id and a cell point. The other holds one instantiated background prefab as
 * its child and draws a 100-unit gizmo cube over its cell.
 */
using UnityEngine;

namespace Map.View.Components
{
    [ExecuteInEditMode]
    public class MapBackgroundCellPrefab : MonoBehaviour
    {
        /// <summary>
        /// Set in the inspector; SetContent copies it into Name.
        /// </summary>
        [SerializeField] private string _id;
        public string Id => _id;

        public Point Point { get; set; }
    }

    public class MapBackgroundCellSelectPrefab : MonoBehaviour
    {
        public MapBackgroundCellPrefab[] Prefabs;
        public MapBackgroundCellPrefab Prefab;
        public string Name;
        public Point Point;
        
        public void Dispose()
        {
            if (Prefab != null)
            {
                DestroyImmediate(Prefab.gameObject);
                Prefab = null;
            }
            DestroyImmediate(gameObject);
        }

        public void SetContent(MapBackgroundCellPrefab prefab, MapBackgroundCellPrefab[] prefabsValues)
        {
            Prefabs = prefabsValues;

            // The previous child is destroyed immediately, so only one background instance stays
            // under this object.
            if (Prefab != null)
            {
                DestroyImmediate(Prefab.gameObject);
            }

            Name = prefab.Id;
            // Passing false keeps the prefab's local transform relative to this object instead of
            // its world placement.
            Prefab = Instantiate(prefab.gameObject, transform, false).GetComponent<MapBackgroundCellPrefab>();
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = new Color(0, 1, 0, 0.3f); // Теперь прозрачность, чтобы камеры было видно
            Gizmos.matrix = Matrix4x4.identity;
            // With an identity matrix the local position is drawn as a world position. The (50,
            // 50, -50) offset makes the 100-unit cube extend along +x, +y and -z from that point.
            Gizmos.DrawWireCube(transform.localPosition + new Vector3(50, 50, -50), new Vector3(100, 100, 100));
            Gizmos.color = new Color(0, 1, 0, 0.05f); // Теперь прозрачность, чтобы камеры было видно
            Gizmos.DrawCube(transform.localPosition + new Vector3(50, 50, -50), new Vector3(100, 100, 100));
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.matrix = Matrix4x4.identity;
            Gizmos.DrawWireCube(transform.localPosition + new Vector3(50, 50, -50), new Vector3(100, 100, 100));
            Gizmos.color = new Color(1, 0, 0, 0.1f); // Теперь прозрачность, чтобы камеры было видно
            Gizmos.DrawCube(transform.localPosition + new Vector3(50, 50, -50), new Vector3(100, 100, 100));
        }
    }
}
