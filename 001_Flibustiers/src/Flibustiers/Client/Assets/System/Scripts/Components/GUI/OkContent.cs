/*
 * General message popup with a single OK button. Show accepts a Data object that carries the text,
 * title, button label, button colour, close-button flag and an optional accept callback. It then
 * rewires the button so that it closes the popup and afterwards runs the callback.
 */
using System;
using Binding;
using UnityEngine.Events;
using UnityEngine;
using Flibustiers.Client.System.Scripts.Components.GUI;
using UnityEngine.UI;
using I = I2.Loc.ScriptLocalization;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class OkContent : PopupContent
    {
        [SerializeField] private Button _okBtn;
        Data _data;

        #region Binding
        
        [Bindable]
        public string OkText => (_data == null || _data.OkText == null) ? I.Ok : _data.OkText;

        [Bindable]
        public string InfoText => _data == null || _data.Content == null ? string.Empty : _data.Content;

        [Bindable(ReturnType = typeof(ButtonColor))]
        public Enum ButtonColor => _data.ButtonColor;

        #endregion

        protected override void Show(object data)
        {
            // Any argument other than Data leaves the popup unshown.
            if (!(data is Data))
                return;
            _data = data as Data;
            // Title and close-button flag must be set before base.Show, because PopupContent.Show
            // reads them when it opens the popup frame.
            _title = _data.Title;
            _disabelCloseBtn = _data.DisabelCloseBtn;
            UnityAction action = CloseSelf;
            if (_data.AcceptEvent != null)
            {
                action = () =>
                {
                    CloseSelf();
                    _data.AcceptEvent.Invoke();
                };
            }
            // Clearing the listeners first stops handlers from earlier shows from stacking up on
            // the reused button.
            _okBtn.onClick.RemoveAllListeners();
            _okBtn.onClick.AddListener(action);
            base.Show(data);
        }        


        public class Data
        {
            public string Content;
            public string Title;
            public string OkText;
            public UnityAction AcceptEvent;
            public ButtonColor ButtonColor;
            /// <summary>
            /// The close button stays disabled unless the caller turns this flag off.
            /// </summary>
            public bool DisabelCloseBtn = true;
        }
    }
}
