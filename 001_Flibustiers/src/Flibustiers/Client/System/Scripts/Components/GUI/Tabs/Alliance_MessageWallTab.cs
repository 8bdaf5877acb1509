/*
 * Shows an alliance's message wall and lets the user select and delete messages. Activation
 * fetches the messages over RPC and fetches them again on every wall-changed notification during
 * the tab's Lifetime; each reply refills the message items and clears the selection. Checking a
 * message gathers the ids of all selected items, which drives the delete button. Deleting asks for
 * confirmation before sending the RPC.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
	public class Alliance_MessageWallTab : AnItemsTab
	{
	    [SerializeField] private AllianceWallMessage MessagePrefab;

	    private AllianceInfo _allianceInfo;
	    private List<AllianceWallMessageId> _messageIds = new List<AllianceWallMessageId>();

        [Binding.Bindable] public bool IsAnyMessagePresent { get; set; }
        [Binding.Bindable] public bool ShowDeleteButton { get { return _messageIds.Count > 0; } }
        /// <summary>
        /// The write button is enabled only when the alliance's ActualKingdom equals the user's
        /// NativeKingdomId.
        /// </summary>
        [Binding.Bindable] public bool EnableMessageButton { get { return _allianceInfo.ActualKingdom == Game.State.StartUserInfo.NativeKingdomId; } }

	    public void Open(AllianceInfo allianceInfo)
	    {
            // A null argument opens the wall of the user's own alliance.
            if (allianceInfo == null)
                allianceInfo = Game.State.AlliancesManager.UserAllianceInfo;
            OpenWindow(allianceInfo);
        }

        protected override void ActivateCore(object data)
        {
	        _allianceInfo = (AllianceInfo)data;
	        ParentWindow.SetLocalizedTitle(_allianceInfo.AllianceName);
            GetAllianceMessages();
            Game.Rpc.Notifications.SubscribeAllianceWallChanged(Lifetime, notif => { GetAllianceMessages(); });
        }

	    private void GetAllianceMessages()
	    {
            Game.Rpc.GetAllianceWallMessages(_allianceInfo.AllianceId).Then(OnWallMessagesChanged);
        }

	    private void OnWallMessagesChanged(AllianceWallMessagesList allianceWallMessagesList)
	    {
	        IsAnyMessagePresent = allianceWallMessagesList.Descriptors.Any();

            // The selection is cleared on every refresh, so ShowDeleteButton turns false when the
            // rebind below runs.
            _messageIds.Clear();
            // RefillItems is called only when the reply holds at least one descriptor.
            if (IsAnyMessagePresent)
	        {
	            RefillItems(MessagePrefab, allianceWallMessagesList.Descriptors,
	                (messageItem, msg) =>
	                {
	                    if (messageItem != null)
	                        messageItem.Init(msg, OnMessageCheck);
	                }
	            );
            }

            MakeBindReadyAndRebindAll();
	    }

	    public void WriteWallMessage()
	    {
	        Game.UI.OpenPopup(PopupId.AllianceWriteWallMessagePopup, _allianceInfo.AllianceId);
	    }

        private void OnMessageCheck()
	    {
	        // Rebuilds the selection from scratch by scanning every AllianceWallMessage under the
	        // items container and keeping those whose IsSelected is true.
	        _messageIds = new List<AllianceWallMessageId>();
	        _itemsContainer.GetComponentsInChildren<AllianceWallMessage>().ToList().ForEach(i =>
	        {
	            if (i.IsSelected)
	                _messageIds.Add(i.MessageId);
	        });
            RebindAll();
	    }

	    public void DeleteSelectedMessages()
	    {
	        // Returns without a dialog when nothing is selected.
	        if (_messageIds.Count == 0)
	            return;

            List<long> messageIds = _messageIds.Select(i => i.Id).ToList();
	        // The delete request carries the user's own alliance id, not _allianceInfo's, together
	        // with the selected ids, which are captured before the dialog opens.
	        var messagesToDelete = new AllianceWallMessageIds
	        {
	            AllianceId = Game.State.AlliancesManager.UserAllianceId,
	            MessageIds = messageIds.ToArray()
	        };

	        Game.UI.Manager.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
	        {
	            Title = I2.Loc.ScriptLocalization.AttentionTitle,
	            Content = I2.Loc.ScriptLocalization.Get("DeleteWallMessageConfirm"),
	            AcceptEvent = () => Game.Rpc.DeleteAllianceWallMessage(messagesToDelete),
	        });
	    }
	}
}
