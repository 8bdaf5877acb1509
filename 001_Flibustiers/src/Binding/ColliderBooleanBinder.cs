/*
 * Turns one collider on and another off according to a bool getter, so true enables _true and
 * disables _false. Either collider may be left empty.
 */
using System;
using UnityEngine;

namespace Binding {
    [BindTo(typeof(bool))]
    public class ColliderBooleanBinder : ABinder {
        [SerializeField] private Collider _true;
        [SerializeField] private Collider _false;

        private Func<bool> _getter;

        protected override void Bind(bool init) {
            var boo = _getter();
            if (_true != null) {
                _true.enabled = boo;
            }
            
            if (_false != null) {
                _false.enabled = !boo;
            }
        }

        private void Awake() {
            Init(ref _getter);
        }
    }
}
