/*
 * Shows one alliance rank's localized name and icon.
 */
using Binding;
using UnityEngine;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts;

public class AllianceRankItem : APropertyBindableBehaviour
{
    [Bindable] public string RankName { get; set; }

    [Bindable]
    private AsyncSprite RankIcon { get; set; }

    public void Init(AllianceMemberRank rank)
    {
        // Both lookups are built from the rank's enum name: rank + "_Name" as the localization key
        // and "alliance_rank_" + rank for the external icon.
        RankName = ScriptLocalization.Get(rank + "_Name");
        RankIcon = IconPreloader.LoadExternalSprite("alliance_rank_" + rank);

        MakeBindReadyAndRebindAll();
    }
}
