/*
 * Shows the mail contacts' banned users as rows and lets each row unban its user. Activation reads
 * BannedUsers from the manager, fills the container with one row per user through RefillItems and
 * sets the empty flag from that same snapshot. Each row keeps its BannedUser and a removal
 * callback. Once the manager acknowledges an unban, the row calls back into the tab, which
 * destroys that row and raises the empty flag if it was the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class MailBlacklistTab : AnItemsTab
    {
        [SerializeField] private MailBlacklistTabItem ItemPrefab;

        [Bindable] public bool IsBlacklistEmpty { get; set; }

        protected override void ActivateCore(object data)
        {
           FillBannedUsers();
        }

        private void FillBannedUsers()
        {
            var bannedUsers = Flibustiers.Client.Assets.System.Core.Game.State.MailContactsManager.BannedUsers;
            IsBlacklistEmpty = !bannedUsers.Any();
            RefillItems(ItemPrefab, bannedUsers, (widget, user) =>
            {
                widget.InitBlacklistItem(user, RemoveItem);
            });
            RebindAll();
        }
        
        private void RemoveItem(MailBlacklistTabItem item)
        {
            var blacklistItems = new List<MailBlacklistTabItem>();
            // Rows are found among the container's children rather than in a stored list.
            _itemsContainer.GetComponentsInChildren(blacklistItems);

            // Matches by reference, and a row that is no longer under the container is ignored.
            var itemToRemove = blacklistItems.Find(i => i == item);
            if (itemToRemove != null)
            {
                Destroy(itemToRemove.gameObject);
                // The list was gathered before the destroy, so it still includes the row being
                // removed; e.g. a count of 1 means that row was the last one.
                if (blacklistItems.Count <= 1)
                {
                    IsBlacklistEmpty = true;
                    RaisePropertyChanged(nameof(IsBlacklistEmpty));
                }
            }

        }
    }

    public class MailBlacklistTabItem : UserInfoWidget
    {
        private BannedUser _bannedUser;
        private Action<MailBlacklistTabItem> _onItemRemove;

        /// <summary>
        /// Reads from the stored BannedUser, so it is valid only after InitBlacklistItem.
        /// </summary>
        [Bindable] private string Comment => _bannedUser.Comment;

        public void InitBlacklistItem(BannedUser user, Action<MailBlacklistTabItem> onItemRemove)
        {
            _bannedUser = user;
            _userInfo = user.User;
            _onItemRemove = onItemRemove;
            if (_bannerWidget != null)
            {
                // With no user or no alliance info, the banner and its click target are set to
                // null.
                _bannerWidget.Banner = _userInfo != null && _userInfo.AllianceInfo != null ? _userInfo.AllianceInfo.AllianceBanner : null;
                _bannerWidget.SetBannerClickable(_userInfo != null && _userInfo.AllianceInfo != null ? _userInfo.AllianceInfo.AllianceId : null);
            }
            MakeBindReadyAndRebindAll();
        }

        public void UnbanUser()
        {
            Flibustiers.Client.Assets.System.Core.Game.State.MailContactsManager.UnbanUser(_userInfo.UserId).Then(res =>
            {
                // The row asks to be removed only after the manager reports success, so a failed
                // unban leaves it in place.
                if (res.Result)
                    _onItemRemove(this);
            });
        }

    }
}
