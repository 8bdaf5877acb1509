/*
 * Sets a RectTransform's world-space rotation from a Quaternion source on each Bind, using the
 * object's own RectTransform when no target is assigned.
 */
using System;
using Binding;
using UnityEngine;

namespace Flibustiers.Client.Assets.Imported_Systems.Binding
{
    [BindTo(typeof (Quaternion))]
    public class RotationBinder:ABinder
    {
        protected override void Bind(Boolean init) {
            _targetRect.rotation = _getter();
        }

        void Awake() {
            if (_targetRect == null) _targetRect = GetComponent<RectTransform>();
            Init(ref _getter);
        }

        #region Binding variables
        [SerializeField]
        private RectTransform _targetRect;

        private Func<Quaternion> _getter;
        #endregion
    }
}
