/*
 * One row of the alliance shop history: who added or bought an item, how many, when, and the
 * user's alliance tag and banner. Init stores the event and fills the item widget. Every bindable
 * reads the stored event, so binding must wait for Init.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class AllianceShopHistoryWidget : APropertyBindableBehaviour
{
    [SerializeField] private GenericItemWidget _item;

    private AllianceShopEvent _event;

    /// <summary>
    /// A missing user yields an empty name, no banner and no alliance tag.
    /// </summary>
    [Bindable]
    private string UserName => UserInfo == null ? string.Empty : UserInfo.UserName.ToNoBreakSpaces();

    [Bindable]
    private UserInfoCropped UserInfo => _event.User;

    [Bindable]
    private AllianceBanner AllianceBanner => UserInfo?.AllianceInfo?.AllianceBanner;

    [Bindable]
    private bool IsInAlliance => UserInfo != null && UserInfo.AllianceInfo != null;

    [Bindable]
    private bool IsAdded => _event.IsAddedOrBought;

    [Bindable]
    private string AllianceTag => IsInAlliance ? UserInfo.AllianceInfo.GetTag() : string.Empty;

    [Bindable]
    private string ItemsCount => _event.Quantity.ToString();

    [Bindable]
    private string TimeUtc
    {
        get
        {
            // The wording depends on whether the event was an addition or a purchase, and the
            // event time fills the format's first slot.
            string formatKey = _event.IsAddedOrBought ? "AllianceStoreHistoryTimeAdded" : "AllianceStoreHistoryTimePurchased";
            string format = ScriptLocalization.Get(formatKey);
            return string.Format(format, _event.TimeOfEventTicks.ToDateTimeString());
        }
    }

    public void Init(AllianceShopEvent historyEvent)
    {
        // A null event is ignored, and the row keeps whatever it showed before.
        if (historyEvent == null)
        {
            return;
        }

        _event = historyEvent;

        var itemDescriptor = Game.Data.GetShopItemById(historyEvent.ItemId);

        _item.Init(itemDescriptor, false);

        MakeBindReadyAndRebindAll();
    }

    public void OnUserInfoClick()
    {
        UserInfo.ShowInfo();
    }
}
