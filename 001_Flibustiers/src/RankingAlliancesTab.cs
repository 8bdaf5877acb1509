/*
 * Declares the alliance ranking tab on the ATab base; its activation hook does no work of its own.
 */
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class RankingAlliancesTab : ATab
{
    protected override void ActivateCore(object data)
    {
        
    }
}
