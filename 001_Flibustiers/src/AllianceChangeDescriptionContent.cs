/*
 * Popup for editing the user's alliance description and its language. Show reloads the text and
 * language from the user's alliance info only when the UI history is moving backward; otherwise
 * Input and _selectedLanguage keep whatever values they already hold. It then fills the language
 * dropdown and rebinds. Apply sends both values to the server and closes the popup right away,
 * without waiting for the reply.
 */
using System;
using Flibustiers.Client.Assets.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class AllianceChangeDescriptionContent : PopupContent
{
    [SerializeField] private LanguageDropDown _languageDropdown;

    private LanguageKind _selectedLanguage;

    [Binding.Bindable]
    private AsyncSprite AllianceLanguageFlag
    {
        get { return IconPreloader.LoadLanguageIcon(_selectedLanguage); }
    }

    [Binding.Bindable]
    private string AllianceLanguageName
    {
        get { return _selectedLanguage.GetLocalizedName(); }
    }
    
    [Binding.Bindable]
    public string Input { get; set; }

    protected override void Show(object data)
    {
        if (Game.UI.Manager.GetHistoryDirection() == UIHistoryMoveDirection.Backward)
        {
            this.Input = Game.State.AlliancesManager.UserAllianceInfo.AllianceDescription;
            _selectedLanguage = Game.State.AlliancesManager.UserAllianceInfo.Language;
        }

        InitLanguageDropdown();
        
        MakeBindReadyAndRebindAll();
        
        base.Show(data);
    }

    private void InitLanguageDropdown()
    {
        // Every declared LanguageKind value is offered, with the current selection preselected.
        var values = (LanguageKind[])Enum.GetValues(typeof(LanguageKind));
        
        _languageDropdown.Init(values, _selectedLanguage, OnLanguageChange);
    }

    private void OnLanguageChange(int selected)
    {
        _selectedLanguage = (LanguageKind) selected;
        // Both the flag and the name bindings read _selectedLanguage, so a rebind refreshes them.
        RebindAll();
    }

    public void Apply()
    {
        // A null Input sends nothing, but the popup still closes; an empty string is sent.
        if (this.Input != null)
        {
            Game.Rpc.ChangeAllianceDescription(new ChangeDescriptionRequest
                {
                    Text = this.Input, LanguageKind = _selectedLanguage
                }).Then(response =>
            {
                // Only the description is copied into local state on success; the language is not.
                if (response.Result)
                {
                    Game.State.AlliancesManager.UserAllianceInfo.AllianceDescription = this.Input;
                }
            });
        }
        this.CloseSelf();
    }
}
