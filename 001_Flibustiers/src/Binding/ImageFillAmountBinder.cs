/*
 * Drives an Image's fill amount from a float source: Awake hands the getter field to Init, and
 * each Bind copies the current value into fillAmount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (float))]
    public class ImageFillAmountBinder : ABinder {
        protected override void Bind(bool init) {
            _sprite.fillAmount = _getter();
        }

        void Awake() {
            Init(ref _getter);
        }

        #region Binding variables

        [SerializeField]
        private Image _sprite;

        private Func<float> _getter;

        #endregion
    }
}
