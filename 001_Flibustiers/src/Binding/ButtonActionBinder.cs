/*
 * Points a button's click at the Action read from the getter, and rebuilds the handler each time
 * Bind runs.
 */
using System;
using UnityEngine.UI;

namespace Binding {
    [BindTo(typeof(Action))]
    public class ButtonActionBinder : ABinder {
        [UnityEngine.SerializeField]
        private Button _button;

        private Func<Action> _getter;

        protected override void Bind(bool init) {
            var action = _getter();
            // Clearing every listener first leaves exactly one handler per bind, but it also
            // removes any listeners added to this button elsewhere.
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(() => action());
        }

        private void Awake() {
            Init(ref _getter);
        }
    }
}
