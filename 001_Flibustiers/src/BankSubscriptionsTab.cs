/*
 * A bank tab with no behaviour of its own: opening passes straight to the base items tab, and
 * activation does nothing.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using UnityEngine;

public class BankSubscriptionsTab : AnItemsTab
{
    public override void Open(object data)
    {
        base.Open(data);
    }
    protected override void ActivateCore(object data)
    {
        
    }
}
