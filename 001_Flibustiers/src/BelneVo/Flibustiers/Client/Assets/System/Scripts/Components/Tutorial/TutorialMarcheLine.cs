using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    /// <summary>
    /// Runs in edit mode as well, so placing the object in the editor spawns arrows.
    /// </summary>
    [ExecuteInEditMode]
    public class TutorialMarcheLine : MonoBehaviour
    {
        public void Awake()
        {
            UpdateLine();
        }

        /// <summary>
        /// One arrow is placed every 0.3 units along the path from _from to _to. For example, a
        /// distance of 1 gives 3 arrows at t = 0, 1/3 and 2/3, so none sits on _to. Each call removes
        /// the arrows of the last call (every child except _from, _to and _arrowPrefab, and those
        /// holding them) before adding new ones.
        /// </summary>
        public void UpdateLine()
        {
            for (var i = transform.childCount - 1; i >= 0; i--) {
                var child = transform.GetChild(i);
                if ((_from != null && _from.IsChildOf(child)) || (_to != null && _to.IsChildOf(child))
                    || (_arrowPrefab != null && _arrowPrefab.IsChildOf(child))) {
                    continue;
                }
                if (Application.isPlaying) {
                    Destroy(child.gameObject);
                } else {
                    DestroyImmediate(child.gameObject);
                }
            }

            var dist = Vector2.Distance(_from.position, _to.position);
            var count = (int)(dist / _size);

            if (count == 0) {
                return;
            }
            
            var dir = (_to.position - _from.position).normalized;
            for (var i = 0; i < count; i++) {
                Transform arrowMark = Instantiate(_arrowPrefab, transform);
                arrowMark.position = Vector3.Lerp(_from.position, _to.position, (float)i / count);
                arrowMark.LookAt(_from);
            }
        }
        
        [SerializeField]
        private Transform _arrowPrefab;
        
        [SerializeField]
        private Transform _from;
        
        [SerializeField]
        private Transform _to;


        private float _size = 0.3f;
        public float _lineDistance = 1f;
    }
}
