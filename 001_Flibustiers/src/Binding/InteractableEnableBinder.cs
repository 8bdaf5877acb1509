/*
 * Sets a Selectable's interactable flag from a bool source, inverted when _revert is set; with no
 * Selectable assigned, Awake takes the one on the same GameObject before calling Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof(bool))]
    public class InteractableEnableBinder : ABinder {

        protected override void Bind(bool init) {
            _selectable.interactable = _revert ? !_getter() : _getter();
        }

        void Awake() {
            if (_selectable == null) _selectable = GetComponent<Selectable>();
            Init(ref _getter);
        }

        #region Binding variables
        [SerializeField]
        private Selectable _selectable;

        [SerializeField]
        private bool _revert;

        private Func<bool> _getter;

        #endregion
    }
}
