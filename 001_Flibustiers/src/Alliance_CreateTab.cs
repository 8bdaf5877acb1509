/*
 * Collects the fields for a new alliance, packs them into a CreateAllianceParams and sends it
 * through Game.Rpc.CreateAlliance. Open clears name, tag and description. ActivateCore then fills
 * the language dropdown, rolls a banner only if none is held, and rebinds the view. The banner is
 * kept when the tab is reopened and changes only through RandomCrest or the editor's callback.
 */
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Alliance_CreateTab : ATab
{
    /// <summary>
    /// These are plain backing fields because CreateAlliance passes them by ref to
    /// CheckAllianceData.
    /// </summary>
    private string _allianceName = string.Empty;
    private string _allianceTag = string.Empty;

    [SerializeField] private LanguageDropDown _languageDropdown;
    [SerializeField] private GenericAllianceBannerWidget _bannerWidget;

    [Bindable]
    private string AllianceName { get => _allianceName; set => _allianceName = value; }
    [Bindable]
    private string AllianceTag { get => _allianceTag ; set => _allianceTag = value; }

    [Bindable]
    private string AllianceDesc { get; set; }

    [Bindable]
    private AsyncSprite AllianceLanguageFlag => IconPreloader.LoadLanguageIcon(_selectedLanguage);
    [Bindable]
    private String AllianceLanguageName => _selectedLanguage.GetLocalizedName();
    [Bindable]
    private AllianceBanner AllianceBanner { get; set; }

    /// <summary>
    /// This is a fixed display string, and CreateAlliance does not read it.
    /// </summary>
    [Bindable]
    private string CreateAllianceCost => "1,000";

    private LanguageKind _selectedLanguage;


    public override void Open()
    {
        // Banner and language are not reset, so a reopened tab keeps the last banner and language
        // choice.
        _allianceName = string.Empty;
        _allianceTag = string.Empty;
        AllianceDesc = string.Empty;

        OpenWindow();
    }

    protected override void ActivateCore(object data)
    {
        InitLanguageDropdown();

        // A random banner is rolled only while none is held, so later activations keep the current
        // one.
        if(AllianceBanner == null)
            RandomCrest();

        MakeBindReadyAndRebindAll();
    }

    private void InitLanguageDropdown()
    {
        var languages = Enum.GetValues(typeof(LanguageKind)).Cast<LanguageKind>().ToArray();
        _languageDropdown.Init(languages, _selectedLanguage, OnLanguageChange);
    }

    public void RandomCrest()
    {
        RandomizeBanner();

        // The auto-property setter raises no notice itself, so this call tells the view the banner
        // changed.
        RaisePropertyChanged(nameof(AllianceBanner));
    }

    private void RandomizeBanner()
    {
        // Without a widget the banner stays as it was, which can still be null on first
        // activation.
        if (_bannerWidget == null)
            return;

        AllianceBanner = _bannerWidget.GetRandomBanner();
    }

    public void EditAllianceBanner()
    {
        // The editor opens in create mode with the current banner and hands its result back
        // through OnFinishEdit.
        var bannerEditorData = new Alliance_BannerEditorTab.BannerEditorData
        {
            IsEditMode = false,
            Banner = AllianceBanner,
            OnEndEdit = OnFinishEdit
        };

        Game.UI.GetTab<Alliance_BannerEditorTab>(WindowId.AllianceBannerEditor).Open(bannerEditorData);
    }

    private void OnFinishEdit(AllianceBanner banner)
    {
        AllianceBanner = banner;
        RaisePropertyChanged(nameof(AllianceBanner));
    }

    private void OnLanguageChange(int selected)
    {
        // The dropdown index is cast straight to LanguageKind, and the flag and name properties
        // read this field.
        _selectedLanguage = (LanguageKind)selected;
    }

    public void CreateAlliance()
    {
        // CheckAllianceData gets name and tag by ref and may change them. On failure nothing is
        // sent, and RebindAll shows the fields as they now stand.
        if (!Game.State.AlliancesManager.CheckAllianceData(ref _allianceName, ref _allianceTag))
        {
            RebindAll();
            return;
        }
        
        var createParam = new CreateAllianceParams{
            AllianceBanner = AllianceBanner,
            AllianceDescription = AllianceDesc,
            AllianceName = AllianceName,
            AllianceTag =  AllianceTag,
            Language = _selectedLanguage
        };

        Game.Rpc.CreateAlliance(createParam)
            .Then(responce =>
            {
                // NotEnoughGold opens the gold popup, and any other error id goes to the generic
                // error display. Success only plays the gold sound here.
                if (!responce.Response.Result)
                {
                    if (responce.Response.ErrorMessageId == ErrorMessageId.NotEnoughGold)
                    {
                        Game.UI.OpenPopup(PopupId.NotEnoughGoldPopup);
                    }
                    else
                    {
                        Game.UI.Manager.ShowError(responce.Response.ErrorMessageId);
                    }
                }
                else
                {
                    Game.Audio.Play(AudioId.Gold);
                }

            });
    }
}
