/*
 * Sets a button's interactable flag from a bool getter, inverted when _revert is ticked. If no
 * button is assigned, Awake takes one from the same object before passing the getter to Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Binding {
    [BindTo(typeof(bool))]
    public class ButtonEnabledBinder : ABinder {
        [SerializeField] private Button _button;
        [SerializeField] private bool _revert;
        
        
        private Func<bool> _getter;

        protected override void Bind(bool init) {
            _button.interactable = _revert ? !_getter() : _getter();
        }

        private void Awake() {
            if(_button == null){
                _button = GetComponent<Button>();
            }
            Init(ref _getter);
        }
    }
}
