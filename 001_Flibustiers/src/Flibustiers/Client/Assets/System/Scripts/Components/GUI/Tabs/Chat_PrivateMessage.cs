/*
 * A row in the private chat that reads its text, time and translation state from a
 * PrivateMessageContainer instead of the base container. Init stores the container, sets the text
 * height, then binds. After a translation finishes, it rebinds and applies the height again. While
 * translated, the text layout is pinned to a height cached on the container. When not translated,
 * the layout element is switched off so the text sizes itself.
 */
using Binding;
using Flibustiers.Client.Assets.Scripts.Components.GUI.Tabs.Chats;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class Chat_PrivateMessage : Chat_Message
    {
        #region Serialize fields

        [SerializeField]
        private LayoutElement _textMessageLayout;

        [SerializeField]
        private Text _textComponent;

        #endregion

        #region Private fields

        private PrivateMessageContainer _messageContainer;

        #endregion

        #region Bind properties

        [Bindable]
        protected override string Message
        {
            get { return _messageContainer.MessageText; }
        }

        [Bindable]
        protected override string TimeText
        {
            get { return _messageContainer.MessageTime; }
        }

        [Bindable]
        protected override bool Translated
        {
            get { return _messageContainer.Translated; }
        }

        #endregion

        public void Init(PrivateMessageContainer msg)
        {
            _messageContainer = msg;
            SetTextHeight();
            MakeBindReadyAndRebindAll();
        }

        public void OnTextExClick(object sender)
        {
            // Opens the location only when the clicked link carries a KingdomLocation; any other
            // payload is ignored.
            if (sender != null && sender is KingdomLocation)
            {
                (sender as KingdomLocation).Open();
            }
        }

        public void OnTranslateClick()
        {
            _messageContainer.Translate(() =>
                                        {
                                            // Rebinding happens before the height is set, so
                                            // SetTextHeight reads the updated Translated value.
                                            RebindAll();
                                            SetTextHeight();
                                        });
        }

        private void SetTextHeight()
        {
            if (_textMessageLayout != null)
            {
                if (Translated)
                {
                    // A cached height of 0 means nothing has been measured yet, so the current
                    // Text height is captured once and reused. For example, if the first call
                    // measures 84, every later translated display uses 84.
                    if (_messageContainer.CachedHeight == 0)
                        _messageContainer.CachedHeight = _textComponent.rectTransform.sizeDelta.y;

                    _textMessageLayout.preferredHeight = _messageContainer.CachedHeight;
                }

                _textMessageLayout.enabled = Translated;
            }
        }
    }
}
