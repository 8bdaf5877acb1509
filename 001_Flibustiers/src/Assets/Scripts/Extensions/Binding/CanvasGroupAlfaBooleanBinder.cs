/*
 * Sets a canvas group's alpha to one of two inspector values, each clamped to the range 0 to 1 and
 * chosen by a bool getter. If no group is assigned, Awake looks for one on the object, and Bind
 * does nothing if there is none.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Extensions.Binding {
    [global::Binding.BindTo(typeof(bool))]
    public class CanvasGroupAlfaBooleanBinder : global::Binding.ABinder
    {
        [SerializeField, Range(0f, 1f)] private float _falseVal;
        [SerializeField, Range(0f, 1f)] private float _trueVal;
        [SerializeField] private CanvasGroup _widget;
        private Func<bool> _getter;

        protected override void Bind(bool init) {
            if(_widget != null){
                // For example, with _trueVal at 1 and _falseVal at 0.3, a false value dims the
                // whole group to 0.3.
                _widget.alpha = _getter() ? _trueVal : _falseVal;
            }
        }

        private void Awake() {
            if(_widget == null){
                _widget = GetComponent<CanvasGroup>();
            }
            Init(ref _getter);
        }
    }
}
