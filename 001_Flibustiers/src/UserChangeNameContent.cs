/*
 * Lets the player rename themselves with a rename card, helped by a random name generator and an
 * option to copy the social account's full name. Show subscribes to inventory changes, builds the
 * card widget and seeds NameInput from the current player name. The card's apply action calls
 * Rename, which trims the input, checks its length and sends the change to the server.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Core = Flibustiers.Client.Assets.System.Core;

public class UserChangeNameContent : PopupContent
{
    public class Data
    {
        public UnityAction OnCloseEvent;
    }

    [SerializeField] private GenericItemWidget _renameUserItem;
    [SerializeField] private RectTransform _cardContainer;
    [Bindable] 
    public string NameInput { get; set; }

    [Bindable]
    public bool IsFacebookLoggedIn {
        get {
            return Core.Game.State.SocialManager.IsFacebookLoggedIn;
        }
    }


    /// <summary>
    /// Show assigns this only when the social account is logged in.
    /// </summary>
    [Bindable]
    public string FacebookName {
        get;
        set;
    }

    private InventoryItem _item;

    private Data _data;


    protected override void Show(object data)
    {
        _data = data as Data;
        Core.Game.State.Inventory.OnListenInventoryChanged(LifetimeDefinition.Lifetime,OnInventoryChanged_UpdateState);
        InitCard();

        NameInput = Core.Game.State.PlayerName;
        if(IsFacebookLoggedIn)
        {
            FacebookName = Core.Game.State.SocialManager.FullName;
        }
        MakeBindReadyAndRebindAll();

        base.Show(data);
    }

    /// <summary>
    /// Clears the container, stretches a fresh card view to fill it, and shows the buy button only
    /// when the player holds zero rename cards.
    /// </summary>
    private void InitCard()
    {
        _item = Core.Game.State.Inventory.GetEx(ItemKind.CardChangePlayerName.ToString());

        var shopItem = Core.Game.Data.GetShopItemById(_item.CroppedId);

        foreach (Transform child in _cardContainer.transform)
        {
            Destroy(child.gameObject);
        }
        var view = Instantiate(_renameUserItem, _cardContainer);
        var rt = view.GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
        view.gameObject.SetActive(true);
        
        var widget = view.GetComponent<GenericItemWidget>();
        widget.Init(shopItem, true);

        widget.ApplyAction = itemId => Rename();
        widget.BuyVisible = _item.Count == 0;
        widget.MakeBindReadyAndRebindAll();
    }

    private void OnInventoryChanged_UpdateState(InventoryItems items)
    {
        if(items.Items.Any(item => item.Kind == ItemKind.Misc || item.Kind == ItemKind.CardChangePlayerName))
        {
            InitCard();
        }
    }

    public void ButtonClick_RandomName()
    {
        // The gender for the generated name is taken from the avatar info.
        bool isMale = Core.Game.State.StartUserInfo.UserAvatarInfo.IsMale();
        Core.Game.Rpc.GetRandomNameData(new GetRandomNameDataRequest(){
                ApplyChangesTo = ApplyNameChangesTo.Name,
                IsMale = new NBoolean () {Value = isMale}
            })
        .Then(res =>
            {
                // An empty particle becomes a single space between the names. The joined name is
                // cut to at most 15 characters and then trimmed, so a cut that lands on a space
                // leaves no trailing blank. For example, a 10-letter first name and an 8-letter
                // last name make 19 characters, which are cut to the first 15.
                string particleName = (res.Particle.Content.IsNullOrEmpty())? " " : $" {res.Particle.Content} ";
                string fullName = $"{res.FirstName.Content}{particleName}{res.LastName.Content}";
                NameInput = fullName.Substring(0, Mathf.Min(fullName.Length, 15)).Trim();
                RaisePropertyChanged("NameInput");
            });
    }

    private void Rename()
    {
        // Only spaces are stripped here. The comparison below trims all whitespace on both sides,
        // so a name that differs from the current one only by surrounding whitespace closes the
        // popup without a request.
        NameInput = NameInput.Trim(new char[]{' '});

        if(NameInput.Trim() == Core.Game.State.PlayerName.Trim()){
            CloseSelf();
            if (_data != null && _data.OnCloseEvent != null)
            {
                _data.OnCloseEvent();
            }
            return;
        }
        // The length is checked after trimming and must be 4 to 15 characters inclusive, which
        // matches the 15-character cut applied to generated names.
        if (NameInput.Length < 4 || NameInput.Length > 15)
        {
            Core.Game.UI.Manager.ShowError(ScriptLocalization.Error_length_name);
            return;
        }
        var sentName = NameInput;
        Core.Game.Rpc.ChangePlayerName(new ChangeNameRequest()
        {
            Name = sentName
        })
            .Then(req =>
            {
                if (req.Result)
                {
                    // The sent name is saved locally, so edits made while waiting do not replace it.
                    Core.Game.State.StartUserInfo.UserName = sentName;
                    CloseSelf();
                    if (_data != null && _data.OnCloseEvent != null)
                    {
                        _data.OnCloseEvent();
                    }
                }
                else
                {
                    Core.Game.UI.Manager.ShowError(req.ErrorMessageId);
                }
            });
    }

    public void OnCopyNameButton()
    {
        NameInput = FacebookName;
        // RebindAll refreshes every binding rather than raising a change for one property.
        RebindAll();
    }
}
