/*
 * Treats an int from the getter as an index into _stateObjects and shows only that object. For
 * example, state 2 with three objects activates the third object, while state 3 or higher leaves
 * all of them hidden.
 */
using System;
using UnityEngine;

namespace Binding {
    [BindTo(typeof(int))]
    public class GameObjectStateBinder : ABinder {
        [SerializeField] private GameObject[] _stateObjects;

        private Func<int> _getter;

        protected override void Bind(bool init) {
            var state = _getter();
            foreach (var stateObject in _stateObjects) {
                if ( stateObject !=  null && stateObject.activeSelf ) {
                    stateObject.SetActive(false);
                }
            }
            if ( _stateObjects.Length > state && _stateObjects[state] !=  null && !_stateObjects[state].activeSelf ) {
                _stateObjects[state].SetActive(true);
            }
        }

        private void Awake() {
            Init(ref _getter);
        }
    }
}
