/*
 * Renders one chat message from a ChatMessageContainer, exposing its time, text, sender name, VIP
 * state, alliance rank and translation state as bindable properties. Init must run before binding,
 * because almost every getter reads the container; Init also rewires the click handlers and
 * rebinds. When the row is disabled, its rendered height is stored back on the container. Clicks
 * on linked text open a kingdom location. Clicks on the sender name open the user menu, but only
 * for other players. Translate refreshes the shown text once the container finishes translating.
 */
using System;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts;
using Object = System.Object;
using Color = UnityEngine.Color;

public class Chat_Message : APropertyBindableBehaviour
{
    #region Serialize fields

    [SerializeField]
    protected TextEx _text;

    [SerializeField]
    protected Text _time;

    [SerializeField]
    protected Button _nameButton;

    #endregion

    #region Private fields

    /// <summary>
    /// Data for the shown message. It is null until Init, and every bindable getter except ShowDots
    /// and IsAlliance dereferences it.
    /// </summary>
    private ChatMessageContainer _container;

    #endregion

    #region Protected properties

    /// <summary>
    /// Overridable accessor that the click wiring uses instead of the field itself.
    /// </summary>
    protected virtual TextEx text { get { return _text; } }

    #endregion

    #region Bind properties

    [Bindable]
    protected virtual string TimeText
    {
        get { return _container.MessageTime; }
    }

    [Bindable]
    protected virtual string Message 
    {
        get { return _container.MessageText; }
    }

    [Bindable]
    protected virtual string Name
    {
        get { return _container.MessageUserName; }
    }


    [Bindable]
    protected virtual Color NameColor 
    {
        get { return GetNameColor(); }
    }

    [Bindable]
    protected virtual bool ShowDots { get; set; }

    [Bindable]
    protected virtual string VipLevel
    {
        get { return _container.VipLevel;}
    }

    [Bindable]
    protected virtual bool IsVip
    {
        get { return _container.VipIsActive; }
    }

    [Bindable]
    protected virtual bool IsAlliance { get; set; }

    [Bindable]
    protected virtual AsyncSprite VipIcon
    {
        get { return IconPreloader.LoadVipLevelIcon(_container.Message.VipLevel); }
    }

    [Bindable]
    protected virtual AsyncSprite RankIcon
    {
        get { return IconPreloader.LoadAllianceRankSmallIcon(_container.Message.MemberRank); }
    }

    [Bindable]
    protected virtual bool Translated
    {
        get { return _container.Translated; }
    }

    [Bindable]
    protected virtual ChatMessageEntry MessageEntry
    {
        get { return _container.Message; }
    }
    
    [Bindable]
    protected virtual bool IsOtherKingdom
    {
        get { return IsMessageFromOtherKingdom(); }
    }

    [Bindable]
    protected virtual bool ShowModerationMenu
    {
        // The moderation menu is hidden when the local player is banned, when a moderator removed
        // the message, and in alliance chat.
        get
        {
            if (Flibustiers.Client.Assets.System.Core.Game.State.ModerationManager.IsBanned)
                return false;
            if (_container.ClientMessage.IsRemovedByModerator)
                return false;
            
            return !IsAlliance;
        }
    }

    #endregion

    #region Public methods
    
    public void Init(ChatMessageContainer container, bool isAlliance = false)
    {
        _container = container;
        IsAlliance = isAlliance;

        // Each listener setup first removes the existing listeners, so repeated Init calls on the
        // same row leave exactly one handler per event.
        InitOnTextClickListener();
        InitOnNameClickListener();
        MakeBindReadyAndRebindAll();
    }

    #endregion 

    #region Unity callbacks

    private void OnDisable()
    {
        // Stores the laid-out height on the container when the row goes inactive. The null check
        // covers rows disabled before Init ever ran.
        if (_container != null)
            _container.CachedHeight = GetComponent<RectTransform>().rect.height;
    }

    #endregion

    #region Private methods

    private void InitOnTextClickListener()
    {
        if (text == null)
            return;

        text.OnClickEvent.RemoveAllListeners();
        text.OnClickEvent.AddListener(OnTextClick);
    }

    private void InitOnNameClickListener()
    {
        if (_nameButton == null)
            return;

        _nameButton.onClick.RemoveAllListeners();
        _nameButton.onClick.AddListener(OnNameClick);
    }

    private Color GetNameColor()
    {
        return _container.IsMyMessage ? Flibustiers.Client.Assets.System.Core.Game.UI.ChatNameMy : Flibustiers.Client.Assets.System.Core.Game.UI.ChatNameOthers;
    }

    private bool IsMessageFromOtherKingdom()
    {
        // A kingdom id of 0 never counts as another kingdom. Any other id that differs from the
        // player's native kingdom does: for example, id 5 against native 3 marks the message as
        // foreign.
        if (_container.Message.CurrentKingdomId == 0)
            return false;
        else
            return (_container.Message.CurrentKingdomId != Flibustiers.Client.Assets.System.Core.Game.State.StartUserInfo.NativeKingdomId);
        
    }

    #endregion

    #region Public methods

    protected virtual void OnTextClick(object obj)
    {
        // Text clicks are ignored while the on-screen keyboard is visible or while the chat-open
        // city button is inactive. Beyond that, only a KingdomLocation payload has any effect.
        if (PluginMsgHandler.KeyboardIsVisible)
            return;

        if (Flibustiers.Client.Assets.System.Core.Game.State.CityButtonsManager.GetButtonState(ButtonKind.BottomOpenChat) 
            == CityButtonsManager.CityButtonState.Inactive)
            return;

        if (obj is KingdomLocation)
            ((KingdomLocation)obj).Open();
    }

    protected virtual void OnNameClick()
    {
        if (_container.IsMyMessage)
            return;

        ShowPlayerMenu();
    }

    public virtual void ShowPlayerMenu()
    {
        if (_container.IsMyMessage)
            return;

        // Opens the user menu popup keyed by the sender's user id; the guard above keeps it from
        // opening for the player's own messages.
        Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.UserMenuPopup, _container.Message.UserId);
    }

    public void Translate()
    {
        // Messages removed by a moderator are not translated. The callback raises Message and
        // Translated so the bound text switches to the translated version.
        if (_container == null || _container.ClientMessage.IsRemovedByModerator)
            return;
        
        _container.Translate( () =>
                              {
                                  RaisePropertyChanged("Message");
                                  RaisePropertyChanged("Translated");
                              });
    }

    public void OpenMenu()
    {
        // Blocked while the player is banned; otherwise the whole message entry is passed to the
        // actions popup.
        if (Flibustiers.Client.Assets.System.Core.Game.State.ModerationManager.IsBanned)
            return;
        
        Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.ChatActionsPopup, _container.Message);
    }

    public void ShowUserInfo()
    {
        Flibustiers.Client.Assets.System.Core.Game.UI.GetTab<PlayerInfoTab>(WindowId.PlayerInfo).Open(_container.Message.UserId);
    }

    #endregion

}
