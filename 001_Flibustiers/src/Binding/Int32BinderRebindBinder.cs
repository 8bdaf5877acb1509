/*
 * Polls an int source every frame and calls Rebind on another binder only when the value changes,
 * so the target refreshes on change rather than every frame.
 */
using System;
using UnityEngine;

namespace Binding {
    [BindTo(typeof (int))]
    public class Int32BinderRebindBinder : ABinder {
        protected override void Bind(bool init) {
            var currentValue = _getter();
            if (currentValue != _data) {
                _data = currentValue;
                _binder.Rebind();
            }
        }

        void Update() {
            Bind(init: false);
        }

        new void Awake() {
            Init(ref _getter);
        }

        #region Binding variables

        [SerializeField]
        private ABinder _binder;

        private Func<int> _getter;

        #endregion

        #region Local data

        /// <summary>
        /// Starts at 0, so a source whose first value is 0 triggers no rebind.
        /// </summary>
        private Int32 _data;

        #endregion
    }
}
