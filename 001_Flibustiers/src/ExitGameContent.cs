/*
 * Confirmation popup for leaving the game; opening and showing only forward to the base popup, and
 * ExitGame shuts the application down.
 */
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using JetBrains.Annotations;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class ExitGameContent : PopupContent
{

    public override void Open(object data = null)
    {
        base.Open(data);
    }

    protected override void Show(object data)
    {
        base.Show(data);
    }

    public void ExitGame()
    {
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();
    }

}
