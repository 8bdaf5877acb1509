/*
 * Writes a string source into a Text_Extend label's OriginText, optionally upper-cased, and takes
 * the label from the same GameObject when none is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (String))]
    public class Text_ExtendBinder : ABinder {
        protected override void Bind(bool init) {
            var shownText = _getter();
            // ToUpper follows the current culture's casing rules.
            if (_makeUpperCase)
                shownText = shownText.ToUpper();
            _label.OriginText = shownText;
        }

        void Awake() {
            if (_label == null) _label = GetComponent<Text_Extend>();
            Init(ref _getter);
        }

        #region Binding variables

        [SerializeField]
        private Text_Extend _label;

        [SerializeField]
        private bool _makeUpperCase;

        private Func<String> _getter;

        #endregion
    }
}
