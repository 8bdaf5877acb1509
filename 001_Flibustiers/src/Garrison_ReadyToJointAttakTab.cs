/*
 * Lists the stationed reinforcements that take part in joint attacks and shows their combined
 * troop count against the joint-attack troop capacity boost. ActivateCore fills the view once,
 * then registers Renew to run again, for the tab's Lifetime, whenever the stationed reinforcements
 * change.
 */
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Garrison_ReadyToJointAttakTab : AnItemsTab
{
    [SerializeField] private Garrison_TabItem _itemPrefab;

    private ulong _totalReinforcement;
    private ulong _totalCapacity;

    [Binding.Bindable]
    private ulong Capacity { get; set; }

    [Binding.Bindable]
    private string ProgressText
    {
        get { return $"{_totalReinforcement.ToCommaString()}/{_totalCapacity.ToCommaString()}"; }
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
        var data = State.ReinforcementManager.StationedReinforcementsList.Where(r => r.IsParticipantOfJointAttack).ToArray();
        ClearContainer(_itemsContainer);
        // The total is reset before summing because Renew reruns on every change. For example,
        // armies of 1000 and 2500 give 3500 on each run, not a sum that keeps growing.
        _totalReinforcement = 0;
        // Capacity is read again on each renew, so a boost change shows up on the next
        // reinforcement change.
        _totalCapacity = State.BoostsBag.GetCurrentValue(BoostKind.TroopsInJointAttackValue);

        if (data.Any())
        {
            data.ToList().ForEach(i=> _totalReinforcement += i.Army.Count);
            
            FillItems<Garrison_TabItem, ReinforcementEntry>(_itemsContainer, _itemPrefab, data,
                (prefab, item) => { prefab.Initialize(item); });
        }

        RebindAll();
    }
}
