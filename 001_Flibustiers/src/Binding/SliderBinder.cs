/*
 * Two-way binding between a float source and a Unity Slider, which must be assigned in the
 * Inspector: Bind sets the slider's value, and user changes go to the optional setter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (float))]
    public class SliderBinder : ABinder {
        protected override void Bind(bool init) {
            if (_inset) return;
            _slider.value = _getter();
        }

        void Awake() {
            Init(ref _getter);
            Init(ref _setter, required: false);
            _slider.onValueChanged.AddListener(OnValueChanged);
        }

        void OnValueChanged(float value) {
            if (_setter == null) return;
            // While the setter runs, _inset turns Bind into a no-op, so a rebind triggered by the
            // setter cannot write over the value the user just chose.
            _inset = true;
            _setter(value);
            _inset = false;
        }

        #region Binding variables

        [SerializeField]
        private Slider _slider;

        private Func<float> _getter;
        private Action<float> _setter;
        private bool _inset;

        #endregion

    }
}
