/*
 * Shows one reinforcement's details (its owner, an optional hero and its troop list) and lets the
 * player send it back. Open passes a MarchId to OpenWindow. ActivateCore looks up the entry, fills
 * the owner widget and the troop rows, and binds the hero fields, or goes back if no entry is
 * found. SendBackClick calls the ExpelReinforcements RPC and goes back on success.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Garrison_ReinforcementDetailTab : AnItemsTab
{
    [SerializeField] private Flibustiers.Client.Assets.System.Scripts.Components.GUI.TroopItem _itemPrefab;
    [SerializeField] private UserInfoWidget _userInfoWidget;

    private HeroInfo _heroInfo;

    /// <summary>
    /// Each hero property checks _heroInfo, so a reinforcement without a hero binds empty text and
    /// no icon.
    /// </summary>
    [Binding.Bindable]
    private bool WithHero { get { return _heroInfo != null; } }
    [Binding.Bindable]
    private string TotalCount { get { return _reinforcementEntry?.Army.Count.ToString(); } }
    [Binding.Bindable]
    private UnityEngine.AsyncSprite HeroIcon { get { return _heroInfo == null ? null : IconPreloader.LoadHeroAvatar(_heroInfo); } }
    [Binding.Bindable]
    private string HeroName { get { return _heroInfo == null ? string.Empty : _heroInfo.NameInfo.Name; } }
    [Binding.Bindable]
    private string HeroLevel { get { return _heroInfo == null ? string.Empty : _heroInfo.Level.ToString(); } }

    public void Open(MarchId item)
    {
        OpenWindow(item);
    }
    

    private ReinforcementEntry _reinforcementEntry;

    protected override void ActivateCore(object data)
    {
        // The as cast yields null for data that is not a MarchId.
        _reinforcementEntry = State.ReinforcementManager.GetReinforcementInfo(data as MarchId);
        SetTitleKey("Reinforcement_Tab");
        ParentWindow.SetTitle("Reinforcement_Tab");

        // With no entry there is nothing to show, so the window goes back instead of binding.
        if (_reinforcementEntry != null)
        {
            _heroInfo = _reinforcementEntry.HeroInfo;
            _userInfoWidget.Init(_reinforcementEntry.OwnerInfo);
            FillArmy();
            MakeBindReadyAndRebindAll();
        }
        else
        {
            Game.UI.Manager.Back();
        }
    }

    private void FillArmy()
    {
        // Old rows are cleared first, so reopening the tab does not duplicate them; then one
        // TroopItem is added per troop in the army.
        ClearContainer(_itemsContainer);
        FillItems(_itemsContainer, _itemPrefab, _reinforcementEntry.Army.Troops,
                (Flibustiers.Client.Assets.System.Scripts.Components.GUI.TroopItem item, Troop troop) =>
            {
                item.Initialize(troop, true);
            });
    }

    public void SendBackClick()
    {
        // Uses the _reinforcementEntry set by ActivateCore. On success the view goes back; on
        // failure the returned message id is shown and the tab stays open.
        Game.Rpc.ExpelReinforcements(_reinforcementEntry.ReinforcementId).Then(res =>
                                                                               {
                                                                                   if (res.Result)
                                                                                   {
                                                                                       Game.UI.Manager.Back();
                                                                                   }
                                                                                   else
                                                                                   {
                                                                                       Game.UI.Manager.ShowError(res.ErrorMessageId);
                                                                                   }
                                                                               });
    }
}
