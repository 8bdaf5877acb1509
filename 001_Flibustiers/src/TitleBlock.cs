/*
 * Wires a popup title's back button to step back one screen through the UI manager, and its close
 * button to close all open screens.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;
using UnityEngine.UI;

public class TitleBlock : PopupTitleBlock
{
    [SerializeField] private Button _backButton;

    protected override void Start()
    {
        _backButton.onClick.AddListener(() => Game.UI.Manager.Back(true));
        _closeButton.onClick.AddListener(() => Game.UI.Manager.CloseAll());
    }
}
