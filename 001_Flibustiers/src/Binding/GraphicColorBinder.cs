/*
 * Copies the Color from the getter straight onto a Graphic. If no Graphic is assigned, Awake takes
 * one from the same object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Binding {
    [BindTo(typeof(Color))]
    public class GraphicColorBinder : ABinder {
        [SerializeField] private Graphic _widget;
        private Func<Color> _getter;

        protected override void Bind(bool init) {
            _widget.color = _getter();
        }

        private void Awake() {
            if(_widget == null){
                _widget = GetComponent<Graphic>();
            }
            Init(ref _getter);
        }
    }
}
