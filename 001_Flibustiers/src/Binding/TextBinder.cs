/*
 * Writes a string source into a Unity UI Text, optionally upper-cased. Reset fills in the label in
 * the editor, and Awake falls back to the same GameObject's Text at runtime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (String))]
    public class TextBinder : ABinder {
        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, so the field comes
        /// prefilled.
        /// </summary>
        protected void Reset() {
            _label = GetComponent<Text>();
        }

        protected override void Bind(bool init) {
            var shownText = _getter();
            if (_makeUpperCase)
                shownText = shownText.ToUpper();
            _label.text = shownText;
        }

        void Awake() {
            if (_label == null) _label = GetComponent<Text>();
            Init(ref _getter);
        }

        #region Binding variables

        [SerializeField]
        private Text _label;

        [SerializeField]
        private bool _makeUpperCase;

        private Func<String> _getter;

        #endregion
    }
}
