/*
 * Colors a named shader property on a Renderer's material according to an enum value, using the
 * getter and the name-to-color table inherited from GraphicColorEnumBinder.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (Enum))]
    public class ShaderColorEnumBinder : GraphicColorEnumBinder {
        protected override void Bind(bool init) {
            var currentEnumVal = _getter();
            // Entries are matched by the value's declared name; a value without a name returns
            // null and matches nothing. When several entries match, the last one's color stays.
            var enumStrRepresentation = Enum.GetName(currentEnumVal.GetType(), currentEnumVal);
            foreach (var enumBindingPair in _stateObjects) {
                if (enumBindingPair.EnumVal == enumStrRepresentation) {
                    _rendererWidget.material.SetColor(_propertyName,enumBindingPair.Color);
                }
            }
        }

        #region Binding variables
        [SerializeField]
        private string _propertyName;

        [SerializeField]
        private Renderer _rendererWidget;

        #endregion
    }
}
