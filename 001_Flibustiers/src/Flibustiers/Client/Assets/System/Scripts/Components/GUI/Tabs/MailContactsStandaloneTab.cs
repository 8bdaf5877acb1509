/*
 * Opens a private chat inside this window's own container instead of through the chat tab's own
 * opening. ShowChatWith hides every child of that container, then attaches the private chat tab to
 * this window and container, activates it and shows the chat with the given user.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class MailContactsStandaloneTab : MailContactsTab
    {
        [SerializeField] private Transform _windowContainer;

        protected override void ActivateCore(object data)
        {
            base.ActivateCore(data);
        }

        public override void ClearContent()
        {
            foreach (var child in _windowContainer.GetChildren())
            {
                child.gameObject.SetActive(false);
            }
        }

        public override void ShowChatWith(UserId userId)
        {
            ClearContent();
            var targetTab = UI.GetTab<Chat_PrivateTab>(WindowId.PrivateChat);
            targetTab.SetParentWindow(ParentWindow, _windowContainer);
            targetTab.Activate();
            targetTab.ShowChat(userId);
        }
    }
}
