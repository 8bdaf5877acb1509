/*
 * Shows the healing queue, one HealingQueueItem per queue entry, along with the queue length and
 * the hospital load. ActivateCore keeps the user army's queue list, builds the rows, and rebuilds
 * them on every army change, clearing the container before spawning new rows.
 */
using System.Collections.Generic;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Hospital_HealingTabNew : AnItemsTab
{
    [SerializeField]
    private HealingQueueItem _prefab;

    private List<AutoHealArmyData> _queue;

    [Binding.Bindable]
    private bool ShowNoWoundedUnits => _queue.Count == 0;
    
    [Binding.Bindable]
    private string HospitalCapacity
    {
        get
        {
            // Sums each entry's in-progress count, cast to int, and shows it against the capacity
            // boost value.
            int count = 0;
            foreach (var data in _queue)
            {
                count += (int)data.InProgress.Count;
            }
            int cap = (int)State.BoostsBag.GetCurrentValue(BoostKind.HospitalCapacityValue);
            return $"{count.ToCommaString()} / {cap.ToCommaString()}"; 
        }
    }

    [Binding.Bindable]
    private string InQueue => _queue.Count.ToString();

    protected override void ActivateCore(object data)
    {
        _queue = State.UserArmy.HealingQueue;
        Init();

        // The rebuild reuses the list reference taken above, and the listener is tied to the tab's
        // Lifetime.
        State.UserArmy.ListenArmyChange(Lifetime, a => { Init(); });

        MakeBindReadyAndRebindAll();
    }

    private void Init()
    {
        ClearContainer(_itemsContainer);
        _queue.ForEach(SpawnQueueItem);
    }

    private void SpawnQueueItem(AutoHealArmyData data)
    {
        var item = Instantiate(_prefab, _itemsContainer);
        item.gameObject.SetActive(true);
        item.Init(data);
    }
}
