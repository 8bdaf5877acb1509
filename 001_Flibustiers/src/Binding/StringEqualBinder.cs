/*
 * Activates the GameObjects in _binds whose paired string equals the source value and deactivates
 * all the others.
 */
using System;
using UnityEngine;

namespace Binding {
    [BindTo(typeof (String))]
    public class StringEqualBinder : ABinder {
        protected override void Bind(bool init) {
            var str = _getter();
            GameObject matchedObject = null;
            foreach (var pair in _binds) {
                if (pair.Str == str) {
                    // Strings are compared exactly (ordinal and case-sensitive).
                    matchedObject = pair.Obj;
                } else {
                    pair.Obj.SetActive(false);
                }
                // When several entries share the matching string, each of them is activated; when
                // none match, all are hidden.
                if (matchedObject != null) {
                    matchedObject.SetActive(true);
                }
            }
        }

        void Awake() {
            Init(ref _getter);
        }

        #region Binding variables
        [SerializeField]
        private StringBindingPair[] _binds;

        private Func<String> _getter;

        #endregion

        #region nested types

        [Serializable]
        private struct StringBindingPair {
            public String Str;
            public GameObject Obj;
        }

        #endregion
    }
}
