/*
 * Sets a Transform's local scale to one of two Inspector vectors according to a bool source, using
 * the component's own Transform by default.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Extensions.Binding {
    [global::Binding.BindTo(typeof(bool))]
    public class TransformScaleBooleanBinder : global::Binding.ABinder {
        [SerializeField]
        private Vector3 _true;
        [SerializeField]
        private Vector3 _false;

        [SerializeField]
        private Transform _widget;

       

        private new void Awake() {
            if (_widget == null)
                _widget = GetComponent<Transform>();
            base.Init(ref _getter);
        }

        protected override void Bind(bool init) {
            // Example: setting _true to (1,1,1) and _false to (0,0,0) shows the widget for true
            // and collapses it for false.
            Vector3 targetScale = _getter() ? _true : _false;
            _widget.transform.localScale = targetScale;
        }

        #region Binding variables
        Func<bool> _getter;

        #endregion
    }
}
