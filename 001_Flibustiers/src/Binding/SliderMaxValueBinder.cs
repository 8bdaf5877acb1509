/*
 * Binds a float source to a Slider's maxValue, while user changes to the slider's current value
 * are sent to the optional setter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (float))]
    public class SliderMaxValueBinder : ABinder {
        protected override void Bind(bool init) {
            // _inset is true only while the setter runs, so a rebind caused by the setter leaves
            // maxValue untouched; otherwise every Bind replaces the maximum.
            if (_inset) return;
            _slider.maxValue = _getter();
        }

        void Awake() {
            Init(ref _getter);
            Init(ref _setter, required: false);
            _slider.onValueChanged.AddListener(OnValueChanged);
        }

        void OnValueChanged(float value) {
            if (_setter == null) return;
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
