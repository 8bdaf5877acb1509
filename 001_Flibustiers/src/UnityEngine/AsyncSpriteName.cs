/*
 * Looks up a sprite by its serialized name and gives it to an AsyncImage when the object wakes in
 * play mode.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine {
    [ExecuteInEditMode]
    public class AsyncSpriteName : MonoBehaviour {
        [SerializeField]
        private string _spriteName = null;

        [SerializeField]
        private AsyncImage _asyncImage = null;

        public string SpriteName => _spriteName;
        public AsyncImage AsyncImage => _asyncImage;

        private void Awake() {
            // With no image set in the inspector, an AsyncImage on the same object is used.
            if (_asyncImage == null) {
                _asyncImage = GetComponent<AsyncImage>();
            }
            if (Application.isPlaying && _asyncImage != null) {
                _asyncImage.Sprite = ResourceProvider.GetSprite(_spriteName);
            }
        }
    }
}
