/*
 * Lets the player pick an avatar, either from a grid built from every UserAvatarKind value or the
 * social profile photo, and confirm the choice through a card widget. Show builds the sprite list
 * and the avatar widgets and renders the card. It also subscribes to inventory changes for the
 * popup's lifetime, so the card is rebuilt when they happen. Clicks only change the local
 * selection (_selectedIndex and IsSocialAvatarSelected). The server is contacted only when the
 * card's apply action runs ChangeUserAvatar.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Core = Flibustiers.Client.Assets.System.Core;

public class UserChangeAvatarContent : PopupContent
{
    public class Data
    {
        public UnityAction OnCloseEvent;
    }

    [SerializeField] private GenericBindableWidget _avatarItemPrefab;
    [SerializeField] private Transform _avatarsContainer;
    [SerializeField] private GenericItemWidget _changeUserAvatarItem;
    [SerializeField] private RectTransform _cardContainer;

    [Bindable] private AsyncSprite Avatar { get; set; }
    [Bindable]
    private string FacebookAvatar{
        get{
            return Core.Game.State.SocialManager.ProfilePhotoUrl;
        }
    }

    [Bindable]
    private UserInfoCropped UserInfo{
        get{
            return Core.Game.State.StartUserInfo;
        }
    }
    [Bindable]
    private bool IsFBLinked {
        get {
            return Core.Game.State.SocialManager.IsFacebookLinked;
        }
    }
    [Bindable]
    private bool IsSocialAvatarSelected { get; set;}

    /// <summary>
    /// Filled in enum order. Selection indexes rely on this order matching the order of the widget
    /// children in _avatarsContainer.
    /// </summary>
    private List<AsyncSprite> avatarsList = new List<AsyncSprite>();
    private InventoryItem _item;

    /// <summary>
    /// Running counter that tells SetupAvatar which widget it is configuring. It must be reset to 0
    /// right before RefillItems.
    /// </summary>
    private int _index;
    private int _selectedIndex;
    private Data _data;

    protected override void Show(object data)
    {
        _data = data as Data;
        // The stored avatar id is used directly as a list index below, so it must be less than the
        // number of UserAvatarKind values.
        _selectedIndex = Core.Game.State.AvatarId;

        IsSocialAvatarSelected = false;
        avatarsList=new List<AsyncSprite>();
        foreach (var kind in Enum.GetValues(typeof(UserAvatarKind)))
        {
            avatarsList.Add(IconPreloader.LoadExternalSprite(kind.ToString()));
        }

        _index = 0;
        AnItemsPanel.RefillItems(_avatarsContainer, _avatarItemPrefab, avatarsList, SetupAvatar);

        Core.Game.State.Inventory.OnListenInventoryChanged(LifetimeDefinition.Lifetime,OnInventoryChanged_UpdateState);

        InitCard();

        Avatar = avatarsList[_selectedIndex];

        MakeBindReadyAndRebindAll();

        // The social flag is set after the rebind and announced on its own, so the social option
        // shows as selected over the false set above.
        if(Core.Game.State.StartUserInfo.UserAvatarInfo.UseSocialIcon){
            IsSocialAvatarSelected =true;
            RaisePropertyChanged ("IsSocialAvatarSelected");
        }

        base.Show(data);
    }
    private void InitCard()
    {
        // Rebuilds the card view from scratch. Old children are destroyed, and the new view is
        // stretched to fill the container. The buy button shows only when the player holds zero
        // avatar cards.
        _item = Core.Game.State.Inventory.GetEx(ItemKind.CardChangePlayerAvatar.ToString());

        var shopItem = Core.Game.Data.GetShopItemById(_item.CroppedId);

        foreach (Transform child in _cardContainer.transform)
        {
            Destroy(child.gameObject);
        }
        var view = Instantiate(_changeUserAvatarItem, _cardContainer);
        var rt = view.GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
        view.gameObject.SetActive(true);
        
        var widget = view.GetComponent<GenericItemWidget>();
        widget.Init(shopItem, true);

        widget.ApplyAction = itemId => ChangeUserAvatar();
        widget.BuyVisible = _item.Count == 0;
        widget.MakeBindReadyAndRebindAll();
    }
    /// <summary>
    /// Called once per sprite in list order. When the social icon is in use, no grid widget gets a
    /// highlight.
    /// </summary>
    private void SetupAvatar(GenericBindableWidget widget, AsyncSprite sprite)
    {
        widget.SetValue("Icon", sprite);
        if(!Core.Game.State.StartUserInfo.UserAvatarInfo.UseSocialIcon){
            widget.SetValue("Highlighted", _index == _selectedIndex);
        }
        widget.Click+=()=>OnClickAvatar(sprite);

        _index++;
    }

    private void OnInventoryChanged_UpdateState(InventoryItems items)
    {
        // Only changes involving Misc items or the avatar card trigger a rebuild. For example, a
        // count going from 0 to 1 turns BuyVisible from true to false.
        if(items.Items.Any(item => item.Kind == ItemKind.Misc || item.Kind == ItemKind.CardChangePlayerAvatar))
        {
            InitCard();
        }
    }

    private void OnClickAvatar(AsyncSprite sprite)
    {
        // Highlighting is matched by position: the widget whose index in the children array equals
        // the sprite's list index is highlighted, and all the others are cleared.
        var index = avatarsList.IndexOf(sprite);
        var widgets = _avatarsContainer.GetComponentsInChildren<GenericBindableWidget>();
        foreach (var widget in widgets)
        {
            bool highlight = index == Array.IndexOf(widgets, widget);
            widget.SetValue("Highlighted", highlight);
            widget.MakeBindReadyAndRebindAll();
        }
        _selectedIndex = index;
        Avatar = sprite;
        RaisePropertyChanged("Avatar");

        IsSocialAvatarSelected =false;
        RaisePropertyChanged ("IsSocialAvatarSelected");
    }

    public void OnClickSocialAvatar()
    {
        // Only the widget at _selectedIndex is unhighlighted. _selectedIndex itself is kept, so it
        // is still sent as Avatar together with UseSocialIcon.
        var widget = _avatarsContainer.GetComponentsInChildren<GenericBindableWidget>()[_selectedIndex];
        widget.SetValue("Highlighted", false);
        widget.MakeBindReadyAndRebindAll();

        IsSocialAvatarSelected =true;
        RaisePropertyChanged ("IsSocialAvatarSelected");
    }

    private void ChangeUserAvatar()
    {
        // If neither the avatar id nor the social flag changed, the popup closes without a server
        // call, exactly as it does after a successful change.
        if(Core.Game.State.AvatarId == _selectedIndex && Core.Game.State.StartUserInfo.UserAvatarInfo.UseSocialIcon == IsSocialAvatarSelected){
            CloseSelf();
            if (_data != null && _data.OnCloseEvent != null)
            {
                _data.OnCloseEvent();
            }
            return;
        }

        var selectedAvatarInfo = new UserAvatarInfo()
        {
            Avatar = (uint)_selectedIndex,
            UseSocialIcon = IsSocialAvatarSelected
        };

        Core.Game.Rpc.ChangePlayerAvatar(selectedAvatarInfo)
            .Then(ans =>
            {
                if (ans.Result)
                {
                    // Local state is updated only after the server confirms. On failure the error
                    // is shown and the popup stays open.
                    Core.Game.State.StartUserInfo.UserAvatarInfo = selectedAvatarInfo;
                    CloseSelf();
                    if (_data != null && _data.OnCloseEvent != null)
                    {
                        _data.OnCloseEvent();
                    }
                }
                else
                {
                    Core.Game.UI.Manager.ShowError(ans.ErrorMessageId);
                }
            });
    }
}
