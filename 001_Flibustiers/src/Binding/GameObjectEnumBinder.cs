/*
 * Activates the GameObjects whose configured name matches the current enum value's name. Every
 * target is deactivated first, so only the matching ones stay on.
 */
using System;
using UnityEngine;

namespace Binding {
    [BindTo(typeof(Enum))]
    public class GameObjectEnumBinder : ABinder {
        [SerializeField] private EnumBindingPair[] _stateObjects;
        private Func<Enum> _getter;

        protected override void Bind(bool init) {
            var enumValue = _getter();
            // Matching is done by name string. A value of Rare becomes "Rare" and turns on every
            // pair labelled "Rare". An undefined value gives a null name, matches nothing, and
            // leaves all targets off.
            var enumName = Enum.GetName(enumValue.GetType(), enumValue);
            foreach (var bindingPair in _stateObjects) {
                if (bindingPair.TargetObject != null) {
                    bindingPair.TargetObject.SetActive(false);
                }
            }

            foreach (var bindingPair in _stateObjects) {
                if ( bindingPair.TargetObject  !=  null  && bindingPair.EnumVal == enumName ) {
                    bindingPair.TargetObject.SetActive(true);
                }
            }
        }

        private void Awake() {
            Init(ref _getter);
        }
        
        [Serializable]
        private struct EnumBindingPair {
            public string EnumVal;
            public GameObject TargetObject;
        }
    }
}
