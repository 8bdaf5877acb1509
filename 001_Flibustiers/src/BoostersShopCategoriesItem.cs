/*
 * A collapsible shop row for one booster kind. Init stores the row index, the kind and two owner
 * callbacks, and reads the owned count and any active booster with its timer from game state. It
 * then sets the open flag, which rebuilds the expanded list, and rebinds. When open, FillItems
 * creates a widget for each matching shop booster and wires buy-and-apply and apply handlers that
 * check applicability, notify the owner and send the RPC. OpenCategory toggles expansion and
 * notifies the owner, which can read GetItemSize to lay rows out again.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BoostersShopCategoriesItem : APropertyBindableBehaviour
{
    [SerializeField]
    private RectTransform _itemsContainer;
    [SerializeField]
    private GenericItemWidget _boostItemPrefab;

    private bool _categoryIsOpened;
    private BoostKind _boostKind;
    private ulong _count;
    private TimerInfo _timerInfo;
    private ActiveBoosterCardData _activeBooster;

    private Action<int, BoostKind> _openCategoryAction;
    private Action<int, BoostKind> _applyBoostAction;
    private int _itemIndex;

    [Bindable]
    private AsyncSprite CategoryIcon => _boostKind.LoadIcon();

    [Bindable]
    private string CategoryName
    {
        get
        {
            string strName;
            // Tries the "<kind>_CategoryName" term first and falls back to the "<kind>_Name"
            // translation.
            if (!LocalizationManager.TryGetTermTranslation(_boostKind + "_CategoryName", out strName))
            {
                strName = ScriptLocalization.Get(_boostKind + "_Name");
            }
            return strName;
        }
    }

    [Bindable]
    private AsyncSprite CatgoryBackground => _boostKind.LoadBackground();

    [Bindable]
    public bool HaveActiveBoost => _activeBooster != null;
    
    [Bindable]
    private string CategoryDesc => _activeBooster == null ? ScriptLocalization.Get(_boostKind + "_CategoryDesc") : new ItemId(_activeBooster.BoosterId).GetLocalizedDescription();

    [Bindable]
    private bool ShowBoostCount => _count != 0;

    [Bindable]
    private string BoostCount => _count.ToCommaString();

    /// <summary>
    /// Reads _activeBooster's id directly, so this and ActiveBoostDesc only give a value while
    /// HaveActiveBoost is true.
    /// </summary>
    [Bindable]
    private AsyncSprite ActiveBoostIcon => new ItemId(_activeBooster.BoosterId).LoadIcon();

    [Bindable]
    private string ActiveBoostDesc => Data.GetBooster(_activeBooster.BoosterId).GetLocalizedDescription();

    /// <summary>
    /// With no timer, progress is 0 and TimerText is "0".
    /// </summary>
    [Bindable]
    private float TimerProgress => _timerInfo == null ? 0 : (float)_timerInfo.Progress();

    [Bindable]
    private string TimerText => _timerInfo == null ? "0" : _timerInfo.SecondsToFinish().ToTimeString();

    [Bindable]
    private bool IsDetailInfoOpen => _categoryIsOpened;

    [Bindable]
    public bool CategoryIsOpened
    {
        get => _categoryIsOpened;
        set
        {
            // Every assignment rebuilds the item container through FillItems, even when the value
            // does not change.
            _categoryIsOpened = value;
            FillItems();
        }
    }
    
    public float GetItemSize()
    {
        // Collapsed rows are 300 high; open rows are 280 plus the container height. For example, 3
        // boosters make the container 3*330+20=1010, giving 1290.
        return _categoryIsOpened ? 280f + _itemsContainer.sizeDelta.y : 300f;
    }

    public void Init(int itemIndex, BoostKind item, bool isOpened, Action<int, BoostKind> openCategoryAction, Action<int, BoostKind> applyBoostAction)
    {
        _itemIndex = itemIndex;
        _boostKind = item;
        _openCategoryAction = openCategoryAction;
        _applyBoostAction = applyBoostAction;
        _count = State.Inventory.GetBoostsCountByKind(item);
        _activeBooster = State.Boosters.GetActiveBooster(item);
        if (_activeBooster != null)
            _timerInfo = Timers.GetTimerInfo(_activeBooster.TimerId);
        // Assigned through the property so FillItems runs before rebinding; it must follow the
        // _boostKind assignment because the shop filter reads it.
        CategoryIsOpened = isOpened;
        MakeBindReadyAndRebindAll();
    }

    private void FillItems()
    {
        // Old widgets are cleared on every call, whether the row ends up open or collapsed.
        ClearContainer();
        if (_categoryIsOpened)
        {
            _itemsContainer.gameObject.SetActive(true);
            // Keeps shop items whose id starts with "Booster", that are enabled or still held in
            // the inventory, and whose booster kind matches this row.
            var boosts = Data.GetAllShopItems()
                .Where(si => si.Id.StartsWith("Booster")
                          && (si.IsEnabled || (!si.IsEnabled && State.Inventory.Get(si.Id) > 0))
                          && Data.GetBooster(si.Id).Value.Kind == _boostKind).ToList();

            foreach (var item in boosts)
            {
                var background = _boostItemPrefab.InstantiatePrefab(_itemsContainer);
                background.AutoApply = true;
                // The applicability check is asynchronous; only on true is the owner notified, and
                // that happens before the RPC reply arrives. A NotEnoughGold failure opens the
                // gold popup, other errors are shown, and success logs the shop item's gold price
                // with the current gold.
                background.BuyAndApplyAction = itemId =>
                {
                    State.Boosters.CanApplayBoost(itemId, res =>
                    {
                        if (res)
                        {
                            _applyBoostAction?.Invoke(_itemIndex, _boostKind);

                            Rpc.BuyAndApplyItem(new InventoryItemId { Id = itemId.CroppedId }).Then(result =>
                            {
                                if (!result.Result)
                                {
                                    if (result.ErrorMessageId == ErrorMessageId.NotEnoughGold)
                                    {
                                        UI.OpenPopup(PopupId.NotEnoughGoldPopup, itemId);
                                    }
                                    else
                                    {
                                        UI.Manager.ShowError(result.ErrorMessageId);
                                    }
                                }
                                else
                                {
                                    AnalyticsContext.LogItemBoughtEvent(item.GoldPrice, State.Inventory.Gold.Count, itemId.Kind, itemId.CroppedId);
                                }
                            });
                        }
                    });
                };
                // Same flow for an owned booster: no purchase, and any failure only shows the
                // error.
                background.ApplyAction = itemId =>
                {
                    State.Boosters.CanApplayBoost(itemId, res =>
                    {
                        if (res)
                        {
                            _applyBoostAction?.Invoke(_itemIndex, _boostKind);

                            Rpc.ApplyItem(new InventoryItemId { Id = itemId.CroppedId }).Then(result =>
                            {
                                if (!result.Result)
                                {
                                    UI.Manager.ShowError(result.ErrorMessageId);
                                }
                            });
                        }
                    });
                };
                background.InitBooster(item);
                background.MakeBindReadyAndRebindAll();
                background.gameObject.SetActive(true);
            }
            // Container height is 330 per booster plus 20, e.g. 2 boosters give 680; GetItemSize
            // depends on this value.
            _itemsContainer.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, boosts.Count() * 330 + 20);
        }
        else
        {
            _itemsContainer.gameObject.SetActive(false);
        }
    }
    private void ClearContainer()
    {
        var children = _itemsContainer.GetComponentsInChildren<GenericItemWidget>().ToList();
        foreach (var child in children)
        {
            // DestroyImmediate removes each widget at once, so it is gone before FillItems adds
            // new ones in the same call.
            DestroyImmediate(child.gameObject);
        }
    }

    public void OpenCategory()
    {
        CategoryIsOpened = !CategoryIsOpened;
        // The toggle runs first, so when the owner is called the container is already rebuilt and
        // GetItemSize reflects the new height.
        _openCategoryAction?.Invoke(_itemIndex, _boostKind);
    }
}
