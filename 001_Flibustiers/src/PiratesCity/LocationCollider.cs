/*
 * Creates and manages one flat trigger box around an island, parented under a given transform. The
 * constructor builds it at once. Afterwards the setters move it to another parent or resize it,
 * and they do nothing if the collider was never created.
 */
using UnityEngine;

namespace PiratesCity
{

    /// <summary>
    /// Класс аддоп для создания и манипулирования объетом колайдера вокруг острова
    /// </summary>
    public class LocationCollider
    {

        private BoxCollider collider;
        private Vector3 verticalIndention = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Zero height with 100000 units on both X and Z makes a thin, very wide plane.
        /// </summary>
        private Vector3 colliderSize = new Vector3(100000f, 0f, 100000f);

        public LocationCollider(Transform parent, Vector3 position = default(Vector3), Vector3 rotation = default(Vector3))
        {
            CreateCollider(parent, position, rotation);
        }

        public Collider Collider
        {
            get
            {
                return collider;
            }
        }

        private void CreateCollider(Transform parent, Vector3 position = default(Vector3), Vector3 rotation = default(Vector3))
        {
            var go = new GameObject("planeCollider", typeof(BoxCollider));

            if (go == null)
            {
                return;
            }

            // Position and rotation are set before the parent, and assigning transform.parent
            // keeps the world pose, so the arguments are world-space values.
            go.transform.position = position + verticalIndention;
            go.transform.rotation = Quaternion.Euler(rotation);
            go.transform.parent = parent;
            go.layer = 16;

            collider = go.GetComponent<BoxCollider>();

            if (collider == null)
            {
                return;
            }

            collider.size = colliderSize;
            // As a trigger it reports overlaps without physically blocking other bodies.
            collider.isTrigger = true;
        }

        public void SetParent(Transform parent)
        {
            if (collider == null)
            {
                return;
            }

            collider.gameObject.transform.parent = parent;
        }

        public void SetColliderSize(Vector3 size)
        {
            if (collider == null)
            {
                return;
            }

            collider.size = size;
        }
    }
}
