/*
 * Tab button for one chat kind in the chat widget. A click passes the kind to the callback given
 * in Init, and the widget then sets IsActive. The setter runs Activate or Deactivate only on a
 * real change, tweening the LayoutElement's preferred width to 500 or 120 over 0.2 seconds. While
 * the tab is inactive, each alliance chat change counts as an unread message, and activating
 * resets the count to 0.
 */
using System;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using Flibustiers.Client.Assets.System.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.PC
{
    [Serializable]
    public class PCChatWidgetTab : MonoBehaviour
    {
        [SerializeField] private Image                      _tabIcon;
        [SerializeField] private Text                       _tabTitle;
        /// <summary>
        /// Set in the inspector; it decides the icon and which chat this tab selects.
        /// </summary>
        [SerializeField] private ClientChatManager.ActiveChat       _chatKind;

        private LayoutElement       _layoutElement;
        private int                 _unreadMessagesCount;

        private Action<ClientChatManager.ActiveChat> _switchChatCallback;

        private float _minWidth = 120;
        private float _maxWidth = 500;

        private bool _isActive;
        
        public ClientChatManager.ActiveChat ChatKind => _chatKind;
        
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    
                    if(_isActive)
                        Activate();
                    else
                        Deactivate();
                }
            }
        }
        
        private void Start()
        {
            _layoutElement = GetComponent<LayoutElement>();
            _tabIcon.Set(_chatKind.LoadIcon(), false);
        }

        public void Init(Action<ClientChatManager.ActiveChat> switchChatCallback)
        {
            _switchChatCallback = switchChatCallback;
            // Every tab listens to alliance chat changes whatever its own chat kind, for as long
            // as the game lifetime lasts.
            Game.State.ChatManager.ListenAllianceChatChange(Game.Lifetime, entry => UpdateCounter());
        }
        
        private void UpdateCounter()
        {
            // The active tab's messages are already on screen, so only inactive tabs count them.
            if(IsActive)
                return;
            
            // Two changes while the tab is inactive give a count of 2; Activate sets it back to 0.
            SetCounterLabel(++_unreadMessagesCount);
        }

        public void RefreshTab()
        {
            _tabIcon.Set(_chatKind.LoadIcon(), false);

        }
        
        private void SetCounterLabel(int count)
        {
            _unreadMessagesCount = count;
        }

        public void OnClick()
        {
            _switchChatCallback?.Invoke(_chatKind);
        }

        private void Activate()
        {
            SetCounterLabel(0);
            DOTween.To(() => _layoutElement.preferredWidth, w => _layoutElement.preferredWidth = w, _maxWidth, 0.2f);
        }
        
        private void Deactivate()
        {
            DOTween.To(() => _layoutElement.preferredWidth, w => _layoutElement.preferredWidth = w, _minWidth, 0.2f);
        }
    }
}
