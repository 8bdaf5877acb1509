/*
 * Backs a yes/no confirmation popup. Show accepts only a Data payload, copies its title to the
 * popup and keeps the payload for the bindable texts. Accept closes the popup before it runs the
 * accept callback.
 */
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class YesNoContent : PopupContent
    {
        public class Data
        {
            public string Content;
            public string Title;
            public string YesText;
            public string NoText;
            public UnityAction AcceptEvent;
        }
        private Data _data;

        [Binding.Bindable]
        public string NoText => _data == null || _data.NoText == null ? ScriptLocalization.No : _data.NoText;
  
        [Binding.Bindable]
        public string YesText => _data == null || _data.YesText == null ? ScriptLocalization.Yes : _data.YesText;

        [Binding.Bindable]
        public string InfoText => _data == null || _data.Content == null ? string.Empty : _data.Content;

        /// <summary>
        /// The popup closes first, and any exception thrown by the callback is logged instead of
        /// reaching the caller.
        /// </summary>
        public void Accept()
        {
            CloseSelf();
            try
            {
                _data.AcceptEvent();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        protected override void Show(object data)
        {
            // Payloads of any other type return early, so base.Show is skipped and _data keeps its
            // previous value.
            if (!(data is Data))
                return; 
            _data = (Data) data;
            _title = _data.Title;
            base.Show(data);
        }
    }
}
