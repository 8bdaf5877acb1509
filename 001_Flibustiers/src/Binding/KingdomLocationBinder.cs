/*
 * Pushes a KingdomLocation value into a KingdomLocationWidget on each Bind; Awake falls back to
 * the widget on the same GameObject when none is assigned in the Inspector, then passes the getter
 * to Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using BelneVo.Flibustiers.Common.Api;
using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (KingdomLocation))]
    public class KingdomLocationBinder : ABinder {
        protected override void Bind(bool init) {
            _widget.KingdomLocation = _getter();
        }

        void Awake() {
            if (_widget == null) _widget = GetComponent<KingdomLocationWidget>();
            Init(ref _getter);
        }

        #region Binding variables

        [SerializeField]
        private KingdomLocationWidget _widget;

        private Func<KingdomLocation> _getter;

        #endregion
    }
}
