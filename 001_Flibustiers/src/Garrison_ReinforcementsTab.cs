/*
 * Lists the stationed reinforcements that are not in a joint attack and shows their total troops
 * against the reinforcement capacity boost. It mirrors the joint-attack tab with the opposite
 * filter, a different boost, and ProgressText numbers without ToCommaString. Renew runs once on
 * activation and again on each change of the stationed reinforcements, for the tab's Lifetime.
 */
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Garrison_ReinforcementsTab : AnItemsTab
{
    [SerializeField] private Garrison_TabItem _itemPrefab;

    private ulong _totalReinforcement;
    private ulong _totalCapacity;

    [Binding.Bindable]
    private ulong Capacity { get; set; }

    [Binding.Bindable]
    private string ProgressText
    {
        get { return $"{_totalReinforcement}/{_totalCapacity}"; }
    }

    [Binding.Bindable]
    private float ProgressValue { get { return (float)_totalReinforcement / _totalCapacity; } }

    [Binding.Bindable]
    private bool HaveReinforcement { get { return _totalReinforcement != 0; } }

    protected override void ActivateCore(object data)
    {
        Renew();
        State.ReinforcementManager.ListenStationedReinforcementsChange(Lifetime, Renew);
    }


    private void Renew()
    {
        var data = State.ReinforcementManager.StationedReinforcementsList.Where(r => !r.IsParticipantOfJointAttack).ToArray();
        ClearContainer(_itemsContainer);
        // The total is reset before summing because Renew reruns on every change. For example,
        // armies of 300 and 700 give 1000 on each run.
        _totalReinforcement = 0;
        _totalCapacity = State.BoostsBag.GetCurrentValue(BoostKind.ReinforcementCapacity);

        if (data.Any())
        {
            data.ToList().ForEach(i=> _totalReinforcement += i.Army.Count);
            
            FillItems<Garrison_TabItem, ReinforcementEntry>(_itemsContainer, _itemPrefab, data,
                (prefab, item) => { prefab.Initialize(item); });
        }

        RebindAll();
    }
}
