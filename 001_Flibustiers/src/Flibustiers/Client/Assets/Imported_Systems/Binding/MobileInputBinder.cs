/*
 * Two-way binding between a string source and a MobileInput field: Bind writes the source value
 * into the field, and the field's change event passes user edits to the setter. The _inget flag is
 * set only while Bind writes, so that write is not echoed back to the setter.
 */
using System;
using Binding;
using UnityEngine;

namespace Flibustiers.Client.Assets.Imported_Systems.Binding
{
    [BindTo(typeof (String))]
    public class MobileInputBinder:ABinder
    {
        private void Awake()
        {
            if (_input == null)
            {
                _input = GetComponent<MobileInput>();
            }
            Init(ref _getter, true);
            Init(ref _setter, true);
            _input.onValueChanged.AddListener(OnValueChanged);
        }

        protected override void Bind(Boolean init)
        {
            _inget = true;
            _input.text = _getter();
            _inget = false;
        }

        private void OnValueChanged(String value)
        {
            if (_inget)
            {
                return;
            }
            // When there is no setter, the field only displays the value and user edits are not
            // passed anywhere.
            if (_setter == null)
            {
                return;
            }
            _setter(value);
        }

        #region Binding variables
        [SerializeField]
        private MobileInput _input;
        private Func<String> _getter;
        private Action<String> _setter;
        #endregion
        private Boolean _inget;
    }

}
