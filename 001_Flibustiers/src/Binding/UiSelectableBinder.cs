/*
 * Drives a Selectable's interactable flag from a bool source, with _revert inverting it. The
 * Selectable comes from the Inspector, from Reset in the editor, or from the same GameObject in
 * Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (bool))]
    public class UiSelectableBinder : ABinder {

        protected override void Bind(bool init) {
            // Example: a true source with _revert set gives interactable false.
            _selectable.interactable = _revert ? !_getter() : _getter();
        }

        void Awake() {
            if (_selectable == null) _selectable = GetComponent<Selectable>();
            Init(ref _getter);
        }

        protected void Reset() {
            _selectable = GetComponent<Selectable>();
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
