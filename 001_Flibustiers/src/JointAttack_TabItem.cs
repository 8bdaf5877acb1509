/*
 * One numbered slot row in the joint attack list, in one of three states: occupied, free or
 * locked. Bindings show the participant's name, avatar, army, arrival timer and an arrow that
 * rotates when the row is expanded. Clicking toggles expansion; the first time the row opens it
 * builds a hero line, one line per troop and the action buttons allowed for the viewer. Actions
 * send the matching RPC, and recall and unlock first check the inventory for the needed card,
 * offering a buy popup when none is left.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using System;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;

public class JointAttack_TabItem : APropertyBindableBehaviour
{
    /// <summary>
    /// Parent for the hero, troop and button lines that FillBottomPart creates.
    /// </summary>
    [SerializeField]
    private Transform _itemsContainer;
    /// <summary>
    /// The "My" button prefabs are for a participant viewing their own row, with the timer variant
    /// used while their march is under way; the admin prefab is for the owner viewing someone
    /// else's row.
    /// </summary>
    [SerializeField]
    private Transform _bottomPartButtonsPrefabMy;
    [SerializeField]
    private Transform _bottomPartButtonsTimerPrefabMy;
    [SerializeField]
    private Transform _bottomPartButtonsPrefabAdmin;
    [SerializeField]
    private GenericBindableWidget _heroPrefab;
    [SerializeField]
    private GenericBindableWidget _armyPrefab;

    #region additional enums

    public enum ItemState
    {
        withParticipant,
        free,
        locked
    }

    #endregion

    #region variables

    private ItemState _itemState;
    private bool _isOpened;
    private bool _isOwner;
    /// <summary>
    /// Makes the detail lines get built only once, so expanding the row again doesn't duplicate
    /// them.
    /// </summary>
    private bool _bottomPartIsInited = false;

    private int _itemNumber;
    /// <summary>
    /// True only when there is a participant with an arrival timer; the timer getters fall back to
    /// 0 or empty otherwise.
    /// </summary>
    private bool _withTimer;
    private JointAttackParticipant _participant;
    private JointAttackInfo _attackInfo;

    #endregion

    #region bindable properties

    /// <summary>
    /// Typed as Enum with ReturnType so the binding resolves ItemState values.
    /// </summary>
    [Bindable(ReturnType = typeof(ItemState))]
    private Enum TabItemState
    {
        get
        {
            return _itemState;
        }
    }

    [Bindable]
    private float TimerProgress
    {
        get
        {
            return _withTimer
                ? (float)_participant.ArrivalTimer.Progress(Game.TimeSource)
                : 0f;
        }
    }

    [Bindable]
    private string TimerText
    {
        get
        {
            return _withTimer
                ? _participant.ArrivalTimer.SecondsToFinish(Game.TimeSource.Now).ToTimeString()
                : string.Empty;
        }
    }

    [Bindable]
    private string UserName
    {
        get
        {
            return _participant == null ? string.Empty : _participant.ParticipantInfo.UserName;
        }
    }

    [Bindable]
    private AsyncSprite UserIcon
    {
        get
        {
            return _participant == null
                ? null
                : IconPreloader.LoadAvatar(_participant.ParticipantInfo, false);
        }
    }

    [Bindable]
    private string ArmyCount
    {
        get
        {
            var currentArmy = (_participant == null ? 0 : _participant.ParticipantArmy.Count);
            // An empty slot shows "0/0", because the maximum is zeroed too when there is no
            // participant.
            var maxArmy = (_participant == null ? 0 : _attackInfo.MaxNumberOfTroops);
            return $"{currentArmy.ToCommaString()}/{maxArmy.ToCommaString()}";
        }
    }

    [Bindable]
    private string ItemNumber
    {
        get
        {
            return _itemNumber.ToString();
        }
    }

    /// <summary>
    /// Set by Init; JointAttackInfo_Tab passes true to at most one free slot.
    /// </summary>
    [Bindable]
    private bool CanJoin
    {
        get;
        set;
    }

    [Bindable]
    private bool IsOpened
    {
        get
        {
            return _isOpened;
        }
    }

    [Bindable]
    private bool WithTimer
    {
        get
        {
            return _withTimer;
        }
    }

    [Bindable]
    private Quaternion RotateOpenStatusIcon
    {
        get
        {
            var result = Quaternion.identity;
            // The open-status icon turns -90 degrees around z while expanded and sits at 0 when
            // collapsed.
            result.eulerAngles = new Vector3(0, 0, _isOpened ? -90 : 0);
            return result;
        }
    }

    #endregion

    #region instance methods

    public void Init(int itemNumber, JointAttackInfo attackInfo, JointAttackParticipant participant, 
        bool isOwner, ItemState itemstate = ItemState.withParticipant, bool canJoin = false)
    {
        _itemNumber = itemNumber;
        _attackInfo = attackInfo;
        _participant = participant;
        // Worked out once per Init, so the timer getters don't need to check the participant.
        _withTimer = _participant != null && _participant.ArrivalTimer != null;
        _itemState = itemstate;
        _isOwner = isOwner;
        CanJoin = canJoin;
        gameObject.SetActive(true);
        MakeBindReadyAndRebindAll();
    }

    public void OnItemClick()
    {
        // Collapsing only flips the flag; the built lines stay, and RebindAll refreshes the open
        // state and the arrow.
        _isOpened = !_isOpened;
        if (_isOpened && !_bottomPartIsInited)
        {
            FillBottomPart();
        }
        RebindAll();
    }


    private void FillBottomPart()
    {
        if (_participant.HeroInfo != null)
        {
            // The hero level is inserted into the localized level format string.
            var heroLvlText = string.Format(ScriptLocalization.Lvl, _participant.HeroInfo.Level);
            AddHeroLine(IconPreloader.LoadHeroAvatar(_participant.HeroInfo),
                _participant.HeroInfo.NameInfo.Name,
                heroLvlText);
        }

        foreach (var troop in _participant.ParticipantArmy.Troops)
        {
            AddArmyLine(troop);
        }

        // A non-owner gets buttons only on their own row; the owner gets admin buttons on every
        // row except their own, so the owner's own row gets none.
        if (!_isOwner)
        {
            if (_participant.ParticipantInfo.UserId
                .Equals(Game.State.StartUserInfo.UserId))
            {
                if (WithTimer)
                {
                    var result = Instantiate(_bottomPartButtonsTimerPrefabMy, _itemsContainer, false);
                    result.gameObject.SetActive(true);
                }
                else
                {
                    var result = Instantiate(_bottomPartButtonsPrefabMy, _itemsContainer, false);
                    result.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (!_participant.ParticipantInfo.UserId
                .Equals(Game.State.StartUserInfo.UserId))
            {
                var result = Instantiate(_bottomPartButtonsPrefabAdmin, _itemsContainer, false);
                result.gameObject.SetActive(true);
            }
        }

        _bottomPartIsInited = true;
    }

    private void AddHeroLine(AsyncSprite sprite, string value1, string value2)
    {
        var resultWidget = Instantiate(_heroPrefab, _itemsContainer, false);
        resultWidget.SetValue("Icon", sprite);
        resultWidget.SetValue("Name", value1);
        resultWidget.SetValue("Count", value2);
        resultWidget.gameObject.SetActive(true);
        resultWidget.MakeBindReadyAndRebindAll();
    }

    private void AddArmyLine(Troop troop)
    {
        var resultWidget = Instantiate(_armyPrefab, _itemsContainer, false);
        resultWidget.SetValue("Icon", IconPreloader.LoadIcon(troop.CombatUnitType));
        resultWidget.SetValue("Name", troop.CombatUnitType.GetLocalizedName());
        // Shows the troop amount with an "x" prefix.
        resultWidget.SetValue("Count", string.Concat("x", troop.Amount.ToCommaString()));
        resultWidget.SetValue("TierFrame", IconPreloader.LoadFrame(troop.CombatUnitType));
        resultWidget.gameObject.SetActive(true);
        resultWidget.MakeBindReadyAndRebindAll();
    }

    public void ShowUserInfo()
    {
        if (_participant == null)
            return;
        _participant.ParticipantInfo.ShowInfo();
    }

    public void RejectClick()
    {
        var content = new YesNoContent.Data
        {
            Content = ScriptLocalization.RejectJointAttackMarch_Confirm,
            AcceptEvent = () => Game.Rpc.ExpelJointAttackParticipant(_participant.ParticipantId)
        };
        Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, content);
    }

    public void RecallClick()
    {
        var teleportItemCount = Game.State.Inventory.GetEx(ItemKind.CardRecallMarch.ToString());
        // With no recall card left, the buy popup opens and the recall is sent after the purchase;
        // otherwise the recall is sent right away.
        if (teleportItemCount.Count == 0)
        {
            Game.UI.OpenPopup(PopupId.BuyCardPopup, new Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.BuyCardContent.Data
            {
                itemKind = teleportItemCount.Kind,
                OnBuyAction = () => Game.Rpc.RecallMarch(_participant.ParticipantId),
            });
        }
        else
        {
            Game.Rpc.RecallMarch(_participant.ParticipantId);
        }
    }

    public void BoostClick()
    {
        var tab = Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems);
        tab.Open(_participant.ParticipantId);
    }

    public void JoinClick()
    {
        var tab = Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy);
        // The join march is aimed at the initiator's location and linked to this attack id.
        tab.OpenJoinToJointAttack(_attackInfo.InitiatorInfo.UserLocation, _attackInfo.JointAttackId);
    }

    public void UnlockItemClick()
    {
        var inventoryItem = Game.State.Inventory.GetEx(ItemKind.CardGroupAttackSlot.ToString());
        // Same card check as recall: without a slot card the buy popup runs UnlockSlot after
        // purchase.
        if (inventoryItem.Count == 0)
        {
            Game.UI.OpenPopup(PopupId.BuyCardPopup, new Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.BuyCardContent.Data
            {
                itemKind = inventoryItem.Kind,
                OnBuyAction = UnlockSlot,
            });
        }
        else
        {
            UnlockSlot();
        }
    }

    private void UnlockSlot()
    {
        // The unlock request is keyed by the attack id rather than by this slot's number.
        Game.Rpc.UnlockJointAttackSlot(_attackInfo.JointAttackId);
    }

    #endregion

}
