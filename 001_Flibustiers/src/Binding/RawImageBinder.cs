/*
 * Assigns a Texture2D from the source to a RawImage on each Bind; the RawImage must be set in the
 * Inspector, because Awake only passes the getter to Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (Texture2D))]
    public class RawImageBinder : ABinder {
        protected override void Bind(bool init) {
            _texture.texture = _getter();
        }

        void Awake() {
            Init(ref _getter);
        }

        #region Binding variables

        [SerializeField]
        private RawImage _texture;

        private Func<Texture2D> _getter;

        #endregion
    }
}
