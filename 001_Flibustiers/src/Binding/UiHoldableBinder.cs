/*
 * Sets the IsHoldable flag of a ButtonHoldable from a bool source, inverted when _revert is set;
 * Reset fills in the button in the editor, and Awake falls back to the button on the same
 * GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (bool))]
    public class UiHoldableBinder : ABinder {

        protected override void Bind(bool init) {
            _button.IsHoldable = _revert ? !_getter() : _getter();
        }

        void Awake() {
            if (_button == null) _button = GetComponent<ButtonHoldable>();
            Init(ref _getter);
        }

        protected void Reset() {
            _button = GetComponent<ButtonHoldable>();
        }

        #region Binding variables
        [SerializeField]
        private ButtonHoldable _button;

        [SerializeField]
        private bool _revert;

        private Func<bool> _getter;

        #endregion
    }
}
