/*
 * Applies the four size fields of a LayoutElementState to a LayoutElement, writing only the fields
 * that are positive, so zero or negative entries keep the element's current setting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

namespace Binding {
    [BindTo(typeof (LayoutElementState))]
    public class LayoutElementStateBinder : ABinder {
        /// <summary>
        /// Each check calls the getter again, so the source is read up to eight times per Bind.
        /// Example: the state (0, 40, 120, -1) changes only minHeight to 40 and preferredWidth to
        /// 120.
        /// </summary>
        protected override void Bind(bool init) {
            if (_getter().minWidth > 0) {
                _widget.minWidth = _getter().minWidth;
            }
            if (_getter().minHeight > 0) {
                _widget.minHeight = _getter().minHeight;
            }
            if (_getter().preferredWidth > 0) {
                _widget.preferredWidth = _getter().preferredWidth;
            }
            if (_getter().preferredHeight > 0) {
                _widget.preferredHeight = _getter().preferredHeight;
            }
        }

        void Awake() {
            if (_widget == null) _widget = GetComponent<LayoutElement>();
            Init(ref _getter);
        }

        #region Binding variables

        [SerializeField]
        private LayoutElement _widget;

        private Func<LayoutElementState> _getter;

        #endregion
    }

    /// <summary>
    /// Plain value carrier; the binder above reads a zero or negative field as "leave unchanged",
    /// so it can never reset a size back to -1.
    /// </summary>
    public struct LayoutElementState {
        public float minWidth;
        public float minHeight;
        public float preferredWidth;
        public float preferredHeight;

        public LayoutElementState(float minWidth, float minHeight, float preferredWidth, float preferredHeight) {
            this.minWidth = minWidth;
            this.minHeight = minHeight;
            this.preferredWidth = preferredWidth;
            this.preferredHeight = preferredHeight;
        }
    }
}
