/*
 * List entry for one march on the kingdom map. Init stores the march and the destination's user
 * and hall info. It requests the source cell, the destination cell and the marching army
 * asynchronously, starts the timer for moving or gathering marches, fills the loot widgets and
 * binds. Each async reply stores its result and then rebinds or raises change notifications.
 * Bindables that read _destinationCell without a null check depend on the destination reply having
 * arrived. Dismissing either opens a recall confirmation that calls the server and logs analytics,
 * or opens the recall-march popup, depending on the march state.
 */
using Binding;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components;
using System;
using System.Collections.Generic;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public class MarchItem : AnItemsPanel
  {
    [SerializeField]
    private TimerWidget _timer;
    [SerializeField]
    private TroopItem _troopItemPrefab;
    [Header("Resources")]
    [SerializeField]
    private Transform _resourcesContainer;
    [SerializeField]
    private GenericItemWidget _resourcesPrefab;
    /// <summary>
    /// Set when the destination cell arrives, from whether that cell has an alliance hall id.
    /// </summary>
    private bool _isAllianceHallMarch;
    private UserInfoCropped _userInfo;
    private AllianceHallInfoCropped _hallInfo;
    private MarchInfo _march;
    private KingdomCellObjectRpc _sourceCell;
    private KingdomCellObjectRpc _destinationCell;
    /// <summary>
    /// Troop count from the last army reply. It is 0 until that reply arrives and after
    /// ClearTroopsContainer. FillArmyInfo compares against it to skip refills when the count is
    /// unchanged.
    /// </summary>
    private int _troopsAmount;

    [Bindable]
    public string InfoText
    {
      get
      {
        string key;
        // Maps four march states to localization keys. Any other state throws
        // ArgumentOutOfRangeException from this getter.
        switch ((MarchState) this._march.MarchState)
        {
          case MarchState.OnWayForward:
            key = "MarchStateMovingForward";
            break;
          case MarchState.OnWayBack:
            key = "MarchStateMovingBackward";
            break;
          case MarchState.Harvesting:
            key = "MarchStateGathering";
            break;
          case MarchState.Reinforcment:
            key = "MarchStateReinforcing";
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
        return ScriptLocalization.Get(key);
      }
    }

    [Bindable]
    public string MarchDestination => this._destinationCell == null ? string.Empty : this._destinationCell.GetName();
    /// <summary>
    /// For location (5, 7) this gives "X:5, Y:7".
    /// </summary>
    [Bindable]
    public string DestinationCellLocation => string.Format("X:{0}, Y:{1}", this._march.DestinationLocation.X, this._march.DestinationLocation.Y);
    [Bindable]
    public string DestinationLocation => this._march.DestinationLocation.ToTagString();

    [Bindable]
    private AsyncSprite SourceLocationImage => this._sourceCell == null ? null : this._sourceCell.GetIcon();

    [Bindable]
    private AsyncSprite DestinationLocationImage
    {
      get
      {
        // In the Reinforcing state with a known destination user, shows that user's avatar; otherwise shows the
        // destination cell icon once it has loaded.
        return this._march.MarchState == (int)MarchState.Reinforcing && this._march.DestinationInfo != null && this._march.DestinationInfo.UserInfo != null ? IconPreloader.LoadAvatar(this._march.DestinationInfo.UserInfo, false) : (this._destinationCell == null ? null : this._destinationCell.GetIcon());
      }
    }

    /// <summary>
    /// Recall shows only for the player's own marches that are not heading back and are not
    /// join-attack marches.
    /// </summary>
    [Bindable]
    public bool ShowRecallButton => this.IsUserMarch && this._march.MarchState != (byte)MarchState.MovingBackward && this._march.MarchKind != (int)MarchKind.JoinAttackMarch;
    /// <summary>
    /// Speed-up shows for the player's own marches except while gathering.
    /// </summary>
    [Bindable]
    public bool ShowSpeedUpButton => this.IsUserMarch && (this._march.MarchKind != (byte)MarchKind.JoinAttackMarch || this.IsUserMarch) && this._march.MarchState != (int)MarchState.Gathering;
    [Bindable]
    public string LocationCoordinates => this._march.DestinationLocation.ToTagString();
    [Bindable]
    public string PlayerName => this._userInfo == null ? string.Empty : this._userInfo.UserName;
    [Bindable]
    public string PlayerInfluence => this._userInfo == null ? string.Empty : this._userInfo.Influence.ToCommaString();
    [Bindable]
    public string AllianceHallName => this._destinationCell.GetName();
    [Bindable]
    public string DestinationName => this._destinationCell.GetName();
    [Bindable]
    public bool HasInfluence => this._userInfo != null;

    /// <summary>
    /// A march counts as the player's own when the user march list returns info for its id.
    /// </summary>
    private bool IsUserMarch => Game.State.MapManager.Context.UserMarches.GetMarchInfo(this._march.MarchId) != null;

    [Bindable]
    public bool IsAllianceHallMarch => this._isAllianceHallMarch;
    [Bindable]
    private bool HasResources => !this._march.Loot.IsEmpty();
    /// <summary>
    /// True only when the hero is marching and the hero's march id equals this march's id.
    /// </summary>
    [Bindable]
    private bool IsHeroInMarch => Game.State.Hero.InMarch && Game.State.Hero.HeroInfo.InMarch.Id.Equals(this._march.MarchId.Id);
    [Bindable]
    private string HeroLevel => Game.State.Hero.HeroInfo.Level.ToString();
    [Bindable]
    private AsyncSprite HeroIcon => IconPreloader.LoadHeroAvatar(Game.State.Hero.HeroInfo);
    [Bindable]
    private bool NoTroopsOnMarch => this._troopsAmount <= 0;
    [Bindable]
    private string TroopsAmount => this._troopsAmount.ToCommaString();

    [Bindable(ReturnType = typeof (MarchItem.MarchItemMarchKind))]
    private Enum Kind
    {
      // Alliance hall takes precedence over a player destination. With neither, the kind is
      // Common.
      get
      {
        if (this._isAllianceHallMarch)
          return MarchItem.MarchItemMarchKind.AllianceHall;
        return this._userInfo != null ? MarchItem.MarchItemMarchKind.Player : MarchItem.MarchItemMarchKind.Common;
      }
    }

    [Bindable(ReturnType = typeof (MarchItem.MarchItemIconKind))]
    private Enum IconKind
    {
      get
      {
        // Order matters. A hero marching with no troops comes first, then reinforcing. A march
        // with loot, or one heading to a city of the player's alliance, shows Resources, and
        // anything else shows Attack. That last check reads _destinationCell, so it needs the
        // destination reply.
        if ((this.IsHeroInMarch && this.NoTroopsOnMarch))
          return MarchItem.MarchItemIconKind.Hero;
        if (this._march.MarchState == (int)MarchState.Reinforcing)
          return MarchItem.MarchItemIconKind.Reinforcement;
        return this.HasResources || (this._destinationCell.CityAllianceId != null && Game.State.AlliancesManager.IsMyAlliance(this._destinationCell.CityAllianceId)) ? MarchItem.MarchItemIconKind.Resources : MarchItem.MarchItemIconKind.Attack;
      }
    }

    [Bindable(ReturnType = typeof (MarchState))]
    private Enum MarchItemState => (MarchState) this._march.MarchState;

    public void Init(MarchInfo item)
    {
      this._march = item;
      // Both are null when the march has no destination info.
      this._userInfo = this._march.DestinationInfo == null ? null : this._march.DestinationInfo.UserInfo;
      this._hallInfo = this._march.DestinationInfo == null ? null : this._march.DestinationInfo.AllianceHallInfo;
      // Both cell requests complete later. Their callbacks store the cells and rebind, so
      // cell-based bindables stay empty until then.
      Game.State.MapManager.Context.CurrentKingdom.Request.RequestCell(this._march.SourceLocation).Then(new Action<KingdomCellObjectRpc>(this.OnCellObjectSourceLocationRefreshed));
      Game.State.MapManager.Context.CurrentKingdom.Request.RequestCell(this._march.DestinationLocation).Then(new Action<KingdomCellObjectRpc>(this.OnCellObjectDestinationLocationRefreshed));
      // The timer runs only while moving forward, moving backward or gathering, and counts
      // inversely while moving backward.
      if (this._march.MarchState == (byte)MarchState.MovingForward || this._march.MarchState == (int)MarchState.MovingBackward || this._march.MarchState == (int)MarchState.Gathering)
      {
        this._timer.Initialize(this._march.TimerInfo.Id);
        this._timer.Inverse = this._march.MarchState == (int)MarchState.MovingBackward;
      }
      // The army request and the loot fill run only when their prefab and container are assigned,
      // so a layout without them skips that work.
      if (this._troopItemPrefab != null && this._itemsContainer != null)
        Rpc.GetArmyStateInMarch(this._march.MarchId).Then(new Action<MarchArmyResponse>(this.FillArmyInfo));
      if (this._resourcesContainer != null && this._resourcesPrefab != null)
        this.FillResourcesInfo(this._march.Loot);
      // Binds once with the data already known. Later replies rebind or notify on their own.
      this.MakeBindReadyAndRebindAll();
    }

    private void FillArmyInfo(MarchArmyResponse army)
    {
      // A failed reply, or one whose count equals the current one, leaves the list unchanged. For
      // example, with 12 shown and 12 reported, the refill is skipped.
      if (!army.Result.Result || (int) army.ArmyState.Count == this._troopsAmount)
        return;
      this._troopsAmount = (int) army.ArmyState.Count;
      AnItemsPanel.RefillItems<TroopItem, Troop>(this._itemsContainer, this._troopItemPrefab, army.ArmyState.Troops, (troopItem, troop) => troopItem.Initialize(troop, true));
      // Only the bindables derived from the troops are notified here, not a full rebind.
      this.RaisePropertyChanged("TroopsAmount");
      this.RaisePropertyChanged("NoTroopsOnMarch");
      this.RaisePropertyChanged("IconKind");
    }

    private void FillResourcesInfo(LootBag bag)
    {
      // An empty loot bag leaves the container untouched.
      if (bag.IsEmpty())
        return;
      AnItemsPanel.RefillItems<GenericItemWidget, InventoryItem>(this._resourcesContainer, this._resourcesPrefab, bag.Items, (widget, item) => widget.Init(item, false, false));
    }

    private void OnCellObjectSourceLocationRefreshed(KingdomCellObjectRpc sourceCell)
    {
      this._sourceCell = sourceCell;
      this.RebindAll();
    }

    private void OnCellObjectDestinationLocationRefreshed(KingdomCellObjectRpc destinationCell)
    {
      this._destinationCell = destinationCell;
      // A non-null alliance hall id on the destination marks this as an alliance hall march, which
      // changes Kind.
      this._isAllianceHallMarch = destinationCell.AllianceHallId != null;
      this.RebindAll();
    }

    public void BoostMarch()
    {
      UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(this._march.MarchId);
    }

    public void DismissMarch()
    {
      // Gathering and Reinforcing go through the recall-army confirmation; other states use the recall
      // popup.
      if (this._march.MarchState == (byte)MarchState.Gathering || this._march.MarchState == (int)MarchState.Reinforcing)
        this.RecallMarch();
      else
        UI.OpenPopup(PopupId.RecallMarchPopup, this._march.MarchId);
    }

    private void RecallMarch()
    {
      // The confirmation callback sends the recall. A failed answer shows the server's error, and
      // the cancel event is logged in either case. Logging reads _destinationCell, so it needs the
      // destination reply.
      UI.Popups.PopupsTemplate.ShowRecallArmyPopup(() => Game.State.MapManager.Context.UserMarches.RecallMarch(this._march.MarchId).Then(serverAnswer =>
      {
        if (!serverAnswer.Result)
          UI.Manager.ShowError(serverAnswer.ErrorMessageId, null);
        AnalyticsContext.LogMarchCancelledEvent((MarchKind) this._march.MarchKind, (KingdomCellObjectType) this._destinationCell.ObjectType, this._march.DestinationLocation.ToShortString(), Game.State.Hero.InMarch);
      }));
    }

    public void OpenDetailInfo()
    {
      UI.GetTab<MarchInfoTab>(WindowId.MarchInfo).Open(this._march);
    }

    public void MoveToCellLocation()
    {
      if (this._march.DestinationLocation == null)
        return;
      this._march.DestinationLocation.Open();
    }

    public void ClearTroopsContainer()
    {
      // Resetting the count to 0 lets the next army reply refill the list, even if its count
      // matches the earlier one.
      AnItemsPanel.ClearContainer(this._itemsContainer);
      this._troopsAmount = 0;
    }

    private enum MarchItemIconKind
    {
      Attack,
      Resources,
      Reinforcement,
      Hero,
    }

    private enum MarchItemMarchKind
    {
      Common,
      Player,
      AllianceHall,
    }
  }
}
