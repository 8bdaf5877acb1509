/*
 * Full view of one joint attack: a summary widget, a numbered list of slots and owner-only boost
 * and manage panels, plus start, cancel and boost actions. Open records the manager's last-changed
 * stamp and then opens the window. ActivateCore uses the stamp to either show the passed info or
 * request fresh info from the server. It also subscribes for the tab's Lifetime so later state
 * changes of this attack trigger a refetch. FillContent checks each result, stores it as the
 * window's history data and rebuilds the slot list; an invalid result sends the UI back.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using System.Linq;
using UnityEngine;

public class JointAttackInfo_Tab : AnItemsTab
{
    [SerializeField]
    private JointAttackInfoWidget _attackInfoWidget;
    [SerializeField]
    private JointAttack_TabItem _itemPrefab;

    #region instance fields

    /// <summary>
    /// Captured in Open and compared in ActivateCore to tell whether the passed info is still
    /// current.
    /// </summary>
    private long LastTimeUpdated;
    private JointAttackInfo _attackInfo;

    #endregion

    #region bindable properties

    [Binding.Bindable]
    private string MinArmyForStart
    {
        get
        {
            return Game.State.BoostsBag.GetMinimalAmountOfTroopsToStartJointAttackImmediately().ToCommaString();
        }
    }

    [Binding.Bindable]
    private bool IsOwner
    {
        get
        {
            // The current user owns the attack when their id equals the initiator's id.
            return Game.State.StartUserInfo.UserId.Equals(_attackInfo.InitiatorInfo.UserId);
        }
    }

    [Binding.Bindable]
    private bool ShowBoostPanel
    {
        get
        {
            // Owner-only panels are split by state: boost while OnTour, manage while Forming, so
            // at most one shows.
            return IsOwner
                && _attackInfo.AttackState == JointAttackState.OnTour;
        }
    }

    [Binding.Bindable]
    private bool ShowManagePanel
    {
        get
        {
            return IsOwner
                && _attackInfo.AttackState == JointAttackState.Forming;
        }
    }

    #endregion

    #region instance methods

    public void Open(JointAttackInfo attackInfo)
    {
        // Must be read before OpenWindow, because activation compares against this stamp.
        LastTimeUpdated = Game.State.JointAttackManager.GetLastTimeChanged(attackInfo.JointAttackId);
        OpenWindow(attackInfo);
    }

    protected override void ActivateCore(object data)
    {
        if (data != null && data is JointAttackInfo)
        {
            _attackInfo = (JointAttackInfo)data;

            // Runs for as long as the tab's Lifetime lasts; events for other attacks are ignored,
            // and a matching one refetches and refills.
            Game.State.JointAttackManager.ListernJointAttackStateChange(Lifetime, (id) => {
                if (_attackInfo.JointAttackId.Equals(id))
                {
                    Game.State.JointAttackManager.RequestJointAttakInfo(id)
                    .Then(info =>
                    {
                        FillContent(info);
                    });
                }
            });

            // An unchanged stamp means the passed info can be shown without a server request.
            if (LastTimeUpdated == Game.State.JointAttackManager.GetLastTimeChanged(_attackInfo.JointAttackId))
            {
                FillContent(_attackInfo);
            }
            else
            {
                Game.State.JointAttackManager.RequestJointAttakInfo(_attackInfo.JointAttackId)
                .Then(info =>
                {
                    FillContent(info);
                });
            }
        }

        // The base activation runs whether or not the data was a JointAttackInfo.
        base.ActivateCore(data);
    }

    private void FillContent(object info)
    {
        // Null, a wrong type or a missing attack id all fall through to navigating back.
        if (info != null && info is JointAttackInfo
            && (info as JointAttackInfo).JointAttackId != null)
        {
            // Keeps the window's history data pointing at the latest info instead of the object
            // first passed to Open.
            ParentWindow.HistoryData.Data = info;
            _attackInfo = (JointAttackInfo)info;
            _attackInfoWidget.Init(_attackInfo);

            Fill();
            MakeBindReadyAndRebindAll();
        }
        else
        {
            Game.UI.Manager.Back();
        }
    }

    private void Fill()
    {
        // Fill runs again on every refresh, so old slots are removed first to avoid duplicates.
        ClearContainer(_itemsContainer);

        // Slots are numbered from 1, and the lambda advances the counter per participant. Example:
        // 3 participants with a maximum of 5 gives participants 1 to 3, and the counter ends at 4.
        var counter = 1;
        FillItems(_itemsContainer, _itemPrefab, _attackInfo.Participants
            , (item, participant) => item.Init(counter++, _attackInfo, participant, IsOwner));

        // Joining is offered only when the current user isn't a participant yet and the attack is
        // still Forming.
        var canJoin = !_attackInfo.Participants
            .Any(p => p.ParticipantInfo.UserId
                .Equals(Game.State.StartUserInfo.UserId))
            && _attackInfo.AttackState == JointAttackState.Forming;

        while (counter <= _attackInfo.MaxNumberOfParticipants)
        {
            var widget = this.SpawnWidget(_itemsContainer, _itemPrefab, true);
            widget.Init(counter++, _attackInfo, null, IsOwner, JointAttack_TabItem.ItemState.free, canJoin);
            // Only the first free slot can carry the join button; in the example above slot 4 gets
            // it and slot 5 does not.
            canJoin = false;
        }

        while(counter <= 50)
        {
            var widget = this.SpawnWidget(_itemsContainer, _itemPrefab, true);
            widget.Init(counter++, _attackInfo, null, IsOwner, JointAttack_TabItem.ItemState.locked);
            break;
        }

    }

    public void OpenAttackerInfo()
    {
        _attackInfo.InitiatorInfo.ShowInfo();
    }

    public void OpenDefencerInfo()
    {
        _attackInfo.TargetInfo.UserInfo.ShowInfo();
    }

    public void StartClick()
    {
        // The start request has no payload; a failed ack shows its error message id, and success
        // shows nothing here.
        Game.Rpc.StartJointAttackImmediately(Void.Instance)
            .Then(ack =>
            {
                if (!ack.Result)
                {
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
                }
            });
    }

    public void CancelClick()
    {
        Game.Rpc.CancelJointAttack(Void.Instance)
            .Then(ack =>
            {
                if (!ack.Result)
                {
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
                }
            });
    }

    public void BoostClick()
    {
        var tab = Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems);
        // The purchase tab is opened with the attack id for attack-wide boosts.
        tab.Open(_attackInfo.JointAttackId);
    }

    #endregion

}
