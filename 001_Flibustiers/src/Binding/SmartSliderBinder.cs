/*
 * Two-way float binding onto a SmartSlider: Bind passes the source value through SetupValue, and
 * changes from the inner _slider go to the optional setter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (float))]
    public class SmartSliderBinder : ABinder {
        protected override void Bind(bool init) {
            if (_inset) return;
            // The cast to ulong drops the fraction, so 3.7 becomes 3. The _inset guard skips this
            // while the setter is running.
            _slider.SetupValue((ulong) _getter(), true);
        }

        void Awake() {
            Init(ref _getter);
            Init(ref _setter, required: false);
            _slider._slider.onValueChanged.AddListener(OnValueChanged);
        }

        void OnValueChanged(float value) {
            if (_setter == null) return;
            _inset = true;
            _setter(value);
            _inset = false;
        }

        #region Binding variables

        [SerializeField]
        private SmartSlider _slider;

        private Func<float> _getter;
        private Action<float> _setter;
        private bool _inset;

        #endregion

    }
}
