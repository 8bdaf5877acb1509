/*
 * Colors a Graphic according to an enum value: the entry whose name matches the value's declared
 * name gives the color. Subclasses reuse the getter and the name-to-color table.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Binding {
    [BindTo(typeof(Enum))]
    public class GraphicColorEnumBinder : ABinder {
        [SerializeField] private Graphic _widget;
        [SerializeField] protected EnumColorPair[] _stateObjects;
        protected Func<Enum> _getter;

        protected override void Bind(bool init) {
            var enumValue = _getter();
            var enumName = Enum.GetName(enumValue.GetType(), enumValue);
            foreach (var pair in _stateObjects) {
                if (pair.EnumVal == enumName) {
                    _widget.color = pair.Color;
                }
            }
        }

        private void Awake() {
            if (_widget == null) {
                _widget = GetComponent<Graphic>();
            }
            Init(ref _getter);
        }

        [Serializable]
        protected struct EnumColorPair {
            public string EnumVal;
            public Color Color;
        }
    }
}
