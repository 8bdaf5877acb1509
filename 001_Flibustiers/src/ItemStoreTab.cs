/*
 * Holds shared item store constants: the loot ids whose clicks the inventory tab ignores, and the
 * shop categories numbered from 1, which the inventory tab maps to a zero-based filter index.
 */
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class ItemStoreTab
{
    public static readonly List<string> MaterialChestIds = new List<string> { "Loot101175", "Loot101176", "Loot101177", "Loot101178" };

    public enum CategoryKind
    {
        Treasure = 1,
        Resources = 2,
        Boosts = 3,
        Bonuses = 4,
        Military = 5,
    }
}
