/*
 * Turns a SmartSlider's interactivity on or off from a bool source, inverted when _revert is set;
 * with no slider assigned, Bind does nothing.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof(bool))]
    public class SmartSliderInteractableBinder : ABinder {

        protected override void Bind(bool init) {
            bool isInteractable = _revert ? !_getter() : _getter();
            if (_slider != null) _slider.SetInteractable(isInteractable);
        }

        void Awake() {
            // With _disableObjectsOnAwake set, the slider starts non-interactive until the first
            // Bind sets it.
            if (_disableObjectsOnAwake && _slider != null) _slider.SetInteractable(false);
            Init(ref _getter);
        }

        #region Binding variables
        [SerializeField]
        private SmartSlider _slider;

        [SerializeField]
        private bool _disableObjectsOnAwake;


        [SerializeField]
        private bool _revert;
        
        private Func<bool> _getter;

        #endregion
    }
}
