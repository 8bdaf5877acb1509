/*
 * Shows a popup comparing the social account's linked profile with the local player's profile,
 * which is built from game state. Show colours the profile with the higher influence green,
 * initialises both widgets and selects the local side. RewriteLinkedData and RestoreLinkedData
 * then act on the stored provider.
 */
using System;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Game = Flibustiers.Client.Assets.System.Core.Game;

public class SocialLinkConflictContent : PopupContent
{
    [UnityEngine.SerializeField]
    private LinkedUserWidget _fbData;
    [UnityEngine.SerializeField]
    private LinkedUserWidget _localData;
    
    /// <summary>
    /// Response and provider received by Show; the handlers below use its provider.
    /// </summary>
    private SocialData _data;
    
    #region Binding
    
    [Binding.Bindable]        
    private bool LocalDataIsSelected { get; set; }
    
    
    [Binding.Bindable(ReturnType = typeof(Flibustiers.Client.Assets.System.Core.SocialManager.SocialProvider))]
    private Enum SocialPrivider {
        // With no data, the enum falls back to its default value.
        get { return _data != null ? _data.socialProvider :default(BelneVo.Shared.SocialPlatformKind);}
    }
    #endregion
    
    #region ScriptContent
    protected override void Show(object data)
    {
        _data = data as SocialData;
        // Other payloads leave the popup unshown, since base.Show is skipped.
        if (_data == null)
            return;

        // Strictly higher linked influence wins. E.g. linked 500 against local 300 marks the
        // linked side green, and a tie marks the local side green.
        if (_data.resp.LinkedUser.Influence > (long)Game.State.Inventory.Influence.Count) {
            _fbData.ColorTag = "green";
            _localData.ColorTag = "red";
        }
        else {
            _fbData.ColorTag = "red";
            _localData.ColorTag = "green";
        }

        _fbData.Init(_data.resp.LinkedUser);
        // The local profile combines the link and creation dates from the response with name,
        // citadel level, influence, kingdom and id from the current game state.
        var localUser = new BelneVo.Flibustiers.Common.Api.LinkedUser {
            Name          = Game.State.StartUserInfo.UserName,
            CitadelLevel  = Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Citadel),
            DateUserLinked  = _data.resp.MyDateUserLinked,
            DateUserCreated = _data.resp.MyDateUserCreated,
            Influence     = (long)Game.State.Inventory.Influence.Count,
            Kingdom       = Game.State.MapManager.Context.CurrentKingdomId,
            UserId        = Game.State.StartUserInfo.UserId
        };
        _localData.Init(localUser);

        // Each Show starts with the local side selected.
        LocalDataIsSelected = true;
        MakeBindReadyAndRebindAll();
        base.Show(data);
    }
    #endregion

    public void RewriteLinkedData()
    {
        Game.State.SocialManager
             .LinkService(_data.socialProvider)
             .Then(res => {
                      if (res.Result)
                          CloseSelf();
                      else
                          Game.UI.Manager.ShowError(res.ErrorMessageId);
                  });
    }
    
    public void RestoreLinkedData()
    {
        Game.State.SocialManager
            .StartRestoringProcess(_data.socialProvider);
    }

    public void SetLocalSelected()
    {
        LocalDataIsSelected = true;
        // The auto property raises no change notification by itself, so the binding is told
        // explicitly.
        RaisePropertyChanged("LocalDataIsSelected");
    }
    
    public void SetFbSelected()
    {
        LocalDataIsSelected = false;
        RaisePropertyChanged("LocalDataIsSelected");
    }

    public class SocialData
    {
        public readonly LinkedUserResponse resp;
        public readonly BelneVo.Shared.SocialPlatformKind socialProvider;

        public SocialData(LinkedUserResponse response, BelneVo.Shared.SocialPlatformKind provider)
        {
            resp = response;
            socialProvider = provider;
        }
    }
    
}
