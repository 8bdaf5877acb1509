/*
 * Lists all joint attacks. On activation and on every joint attack state change, it fetches the
 * full list over RPC and rebuilds the items. HaveOnslaughts is true when the list is not empty.
 */
using UnityEngine;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

public class ShrineOfWar_JointAttacksTab : AnItemsTab
{
    [SerializeField]
    private JointAttackInfoWidget _itemPrefab;

    [Bindable]
    private bool HaveOnslaughts { get; set; }

    protected override void ActivateCore(object data)
    {
        RequestJointAttacks();

        // The changed attack's id is ignored; any change refetches the whole list.
        Game.State.JointAttackManager.ListernJointAttackStateChange(Lifetime, (id) =>
        {
            RequestJointAttacks();
        });
    }

    private void RequestJointAttacks()
    {
        Game.Rpc.GetAllJointAttacks(Void.Instance).Then(
            FillJointAttacks);
    }

    private void FillJointAttacks(JointAttacksList list)
    {
        HaveOnslaughts = list.Infos.Count > 0;
        // Clearing first keeps each refetch from adding items a second time.
        ClearContainer(_itemsContainer);

        FillItems(_itemsContainer, _itemPrefab, list.Infos, (JointAttackInfoWidget item, JointAttackInfo info) =>
        {
            item.Init(info, true);
            item.gameObject.SetActive(true);
        });

        RebindAll();
    }
}
