/*
 * Mirrors a bool getter onto a GoToggle, inverted when _revert is set. If a setter is also bound,
 * changes made by the user on the toggle are written back through it. Awake falls back to a
 * GoToggle on the same object.
 */
using System;
using Flibustiers.Client.System.Scripts.Components.GUI;
using UnityEngine;

namespace Binding {
    [BindTo(typeof(bool))]
    public class GoToggleBooleanBinder : ABinder {
        [SerializeField] private GoToggle _toggle;
        [SerializeField] private bool _revert;

        private Func<bool> _getter;
        private Action<bool> _setter;

        protected override void Bind(bool init) {
            _toggle.SetState(_revert ? !_getter() : _getter());
        }

        private void Awake() {
            if(_toggle == null){
                _toggle = GetComponent<GoToggle>();
            }
            Init(ref _getter);
            Init(ref _setter);
            // The listener is added only when a setter was bound and a toggle exists, so read-only
            // bindings never write back.
            if (_setter != null && _toggle != null) {
                _toggle.OnValueChanged.AddListener(Setter);
            }
        }

        private void Setter(bool isOn) {
            _setter(_revert ? !isOn : isOn);
        }
    }
}
