/*
 * Lists incoming attacks from the map context. All rows are rebuilt on activation and again
 * whenever that collection changes during the tab's lifetime.
 */
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using static Flibustiers.Client.Assets.System.Core.Game;

public class IncomingAttackListTab : AnItemsTab
{
    [SerializeField]
    private IncomingAttackItem _item;

    [Bindable]
    bool incomingAttacksAvaliable => State.MapManager.Context.IncomingAttack.Any();

    protected override void ActivateCore(object data)
    {
        RefillItems();
        // Any change rebuilds every row; the changed id and action are ignored.
        State.MapManager.Context.IncomingAttack.SubscribeOnChanged(Lifetime, (id, action) => RefillItems());
    }

    private void RefillItems()
    {
        ClearContainer(_itemsContainer);
        FillItems(_itemsContainer, _item, State.MapManager.Context.IncomingAttack.GetDatas(), (item, data) => item.Init(data));
    }
}
