/*
 * Shows the bank's purchasable offers, filtered by bundle type, in one of two layouts chosen by
 * _tabMode. In ScrollRect mode, a coroutine fills a reusable pool of BundleOfferView widgets, one
 * widget per frame. In InfiniteScroll mode, the scroll calls back through the IContentFiller
 * methods, and each list row holds a pair of offers. Offer data comes from BankOffersManager, both
 * on activation and whenever the manager reports a change. Dragging the content far enough down
 * starts a loop that asks the server for new offers, subject to a cooldown. A purchase first
 * captures the product over RPC and only then starts the store purchase.
 */
namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Analytics;
    using BelneVo.Flibustiers.Client.Api.Lifetimes;
    using Assets.System.Core;
    using Assets.System.Scripts.Components.GUI;
    using BelneVo.Flibustiers.Common;
    using BelneVo.Flibustiers.Common.Api;
    using global::Flibustiers.Client.Assets.System.Scripts.Components.GUI;
    using global::Flibustiers.Client.System.Scripts.Extensions;
    using global::Flibustiers.Client.Assets.System.Core;
    using global::Flibustiers.Client.System.Core.Extensions;
    using global::Flibustiers.Client.System.Scripts.Analytics;
    using global::Flibustiers.Client.System.Scripts.IAP;
    using GD = BelneVo.Flibustiers.Common.GD;
    using I2.Loc;
    using UnityEngine;
    using UnityEngine.Purchasing;
    using UnityEngine.UI;
    using Void = BelneVo.Flibustiers.Common.Api.Void;

    public class BankOffersTab : ATab, IContentFiller
    {
        /// <summary>
        /// Picks the layout. Open can replace it when it is given a TabSettings value, and
        /// RefreshScroll switches on it.
        /// </summary>
        public enum TabSettings
        {
            UseInfinteScroll,
            UseScrollRect
        }

        [SerializeField]
        private BundleOfferView _itemPrefab;

        [SerializeField]
        private GameObject _infiniteItemPrefab;

        [SerializeField]
        private Transform _hotOfferContent;

        [SerializeField]
        private Transform _offerContent;

        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private InfiniteScroll _infiniteScroll;

        [SerializeField]
        private TabSettings _tabMode;
        
        [Binding.Bindable]
        private bool IsRefreshingActive { get; set; }
        
        /// <summary>
        /// When refresh is on cooldown, the hint is followed by the local time at which refresh is
        /// allowed again, wrapped in a rich-text color tag.
        /// </summary>
        [Binding.Bindable]
        private string RefreshWillEnabledText =>
            IsRefreshEnabled
                ? ScriptLocalization.OffersRefresh_Hint
                : ScriptLocalization.OffersRefreshDisabled_Hint +
                  $" <color=#f1e2b4ff>{_nextRefreshEnabledTime.ToLocalTimeString()}</color>";
        /// <summary>
        /// Turns a raw int from the binding into the name of the BankBundleType2 value it casts to.
        /// </summary>
        [Binding.Bindable]
        private string BundleTypeName(int type) => ((BankBundleType2)type).ToString();

        [Binding.Bindable(ReturnType = typeof(TabSettings))]
        private Enum TabMode => _tabMode;

        /// <summary>
        /// Cooldown in seconds between pull-to-refresh requests. Awake and UpdateOffers both add it
        /// to the current time.
        /// </summary>
        [SerializeField] 
        private int _refreshingOffersDelay = 10;

        /// <summary>
        /// All offers last loaded from BankOffersManager. It stays null until the first load
        /// returns a non-empty list.
        /// </summary>
        private List<BankOffer> _data;

        /// <summary>
        /// Offers that pass the current filter. FilterWidgets, RefillWidgets and GetItemCount
        /// rebuild it, and GetListItem reads it by index.
        /// </summary>
        private List<BankOffer> _filteredData;

        /// <summary>
        /// Tick count before which refresh stays disabled.
        /// </summary>
        private long _nextRefreshEnabledTime;

        private bool _isRefreshEnabled;

        /// <summary>
        /// The getter brings the cached flag back in line with the clock and raises a change
        /// whenever the flag flips. The flag turns on once the deadline has strictly passed and off
        /// while the deadline is in the future. At exactly the deadline tick it keeps its old
        /// value.
        /// </summary>
        [Binding.Bindable]
        private bool IsRefreshEnabled
        {
            set { _isRefreshEnabled = value; }

            get
            {
                if (!_isRefreshEnabled)
                {
                    if (_nextRefreshEnabledTime < Game.TimeSource.Now.Ticks)
                    {
                        _isRefreshEnabled = true;
                        RaisePropertyChanged(nameof(IsRefreshEnabled));
                    }
                }

                if (_isRefreshEnabled)
                {
                    if (_nextRefreshEnabledTime > Game.TimeSource.Now.Ticks)
                    {
                        _isRefreshEnabled = false;
                        RaisePropertyChanged(nameof(IsRefreshEnabled));
                    }
                }

                return _isRefreshEnabled;
            }
        }
        
        [Binding.Bindable]
        private bool IsPurchasing { get; set; }

        /// <summary>
        /// Binding for the filter toggles. Setting it runs Filter, so a toggle change refills the
        /// list.
        /// </summary>
        [Binding.Bindable]
        private int ToggleFilter
        {
            get => (int)_filter;

            set => Filter(value);
        }

        private Dictionary<BankBundleType2, bool> _filterByTypes = new Dictionary<BankBundleType2, bool>();

        private List<GameObject> _offersObjects;
        
        private BankBundleType2 _filter = BankBundleType2.Special;
        
        private float _startPosition = 0f;

        private float _stopPosition = 0f;

        private DateTime _startTime;

        private object _openBankData;

        /// <summary>
        /// Widget pool for ScrollRect mode. Entries are hidden rather than destroyed, and the pool
        /// only grows.
        /// </summary>
        private List<BundleOfferView> _bundleWidgets = new List<BundleOfferView>();

        /// <summary>
        /// Cleared by PopupWillShown so that a popup opened over the tab neither closes it nor
        /// resets its scroll. ActivateCore sets it back to true.
        /// </summary>
        private bool _needToRefresh = true;

        /// <summary>
        /// Distinct price tiers in ascending order. A widget's tier rank is its tier's index here
        /// plus one.
        /// </summary>
        private List<PriceTier> _usedPriceTiers = new List<PriceTier>();

        private Coroutine _coroutine;

        private Coroutine _refreshCoroutine;

        /// <summary>
        /// Scopes the FpsManager registration of the scroll content. OnEnable recreates it and
        /// OnDisable terminates it.
        /// </summary>
        private LifetimeDefinition _scrollLifetimeDefinition;

        /// <summary>
        /// Checks for null before reading Ticks, so the reset time shows only while a reset moment
        /// exists and is still ahead.
        /// </summary>
        [Binding.Bindable]
        private bool ShowResetTime =>
            Game.State.BankOffersManager.BankLevelResetInfo != null &&
            Game.State.BankOffersManager.BankLevelResetInfo.Ticks > Game.TimeSource.Now.Ticks;
        
        [Binding.Bindable]
        private string BankLevelResetTime => Game.State.BankOffersManager.BankLevelResetInfo.Ticks
            .ToLocalTimeString();

        private void Awake()
        {
            // Starts a cooldown from creation, so pull-to-refresh stays unavailable for the first
            // _refreshingOffersDelay seconds.
            _nextRefreshEnabledTime = Game.TimeSource.Now.AddSeconds(_refreshingOffersDelay).Ticks;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Terminates any earlier lifetime before defining a new one, so each enable leaves
            // only one registration alive.
            if (_scrollLifetimeDefinition != null)
            {
                _scrollLifetimeDefinition.Terminate();
                _scrollLifetimeDefinition = null;
            }
            
            _scrollLifetimeDefinition = Lifetimes.Define(Game.Lifetime);
            Game.FpsManager.RegisterTransformChange(_scrollLifetimeDefinition.Lifetime, _scrollRect.content);
        }

        private void OnDisable()
        {
            if (_scrollLifetimeDefinition != null)
            {
                _scrollLifetimeDefinition.Terminate();
                _scrollLifetimeDefinition = null;
            }
        }
        
        public override void Open(object data)
        {
            // Skips opening when the requested resource equals the one stored in history. If
            // history holds no ResourceType, it compares against the enum's default value instead.
            if (data is ResourceType &&
                (Game.UI.Manager.GetHistoryData() as ResourceType?).GetValueOrDefault() == (ResourceType) data)
            {
                return;
            }

            if (data is TabSettings)
            {
                _tabMode = (TabSettings)data;
            }

            AnalyticsContext.LogOpenBankEvent(data);

            base.Open(data);
        }

        protected override void ActivateCore(object data)
        {
            // The data is kept and written to history, which is what Open compares against on the
            // next call.
            _openBankData = data;
            Game.UI.Manager.SetHistoryData(data);
            // Every change the manager reports reloads the data for as long as the tab's Lifetime
            // lasts.
            Game.State.BankOffersManager.ListenBankOffersChanged(Lifetime, UpdateData);

            // Explicit offer data, or the first activation, triggers a full reload. Otherwise the
            // widgets already built are only re-filtered, unless a popup has just closed over the
            // tab.
            if (_openBankData is BankOffers || _data == null)
            {
                UpdateData();
                return;
            }

            if (_needToRefresh)
            {
                RefreshScroll(FilterWidgets());
            }

            _needToRefresh = true;
        }

        protected override void DeactivateCore()
        {
            // Skips cleanup when the deactivation comes from a popup opening over the tab.
            if (_needToRefresh)
            {
                OnClose();
            }
        }

        public override void PopupWillShown()
        {
            _needToRefresh = false;
        }
        
        #region ScrollOffers

        private List<BankOffer> FilteredBundles(out List<PriceTier> usedPriceTier)
        {
            // Start means no filtering: the full _data list itself is returned.
            List<BankOffer> offersToFill = _data;

            if (_filter != BankBundleType2.Start)
            {
                offersToFill = _data.Where(d => d.BundleType2 == _filter).ToList();
            }

            // Example: offers with tiers 3, 1 and 3 give [1, 3], so a tier-3 offer is shown with
            // rank 2.
            usedPriceTier = offersToFill.Select(bankOffer => bankOffer.PriceTier).Distinct()
                .OrderBy(pt => (int) pt).ToList();

            return offersToFill;
        }

        private IEnumerator FilterWidgets()
        {
            // The scroll resets to the top only on a real refresh, not when returning from a
            // popup.
            if (_needToRefresh)
            {
                _scrollRect.velocity = Vector2.zero;
                _scrollRect.content.anchoredPosition = Vector2.zero;
            }

            _filteredData = FilteredBundles(out _usedPriceTiers);
            
            for (var i = 0; i < _filteredData.Count; ++i)
            {
                var offer = _filteredData[i];
                int dataIndex = i;
                // Highlighted offers go under the hot content, all others under the regular
                // content.
                Transform parent = offer.IsHighlighted ? _hotOfferContent : _offerContent;

                // The index runs up one at a time, so the pool grows by exactly one widget each
                // time it is short.
                if (dataIndex == _bundleWidgets.Count)
                {
                    _bundleWidgets.Add(_itemPrefab.InstantiatePrefab(parent));
                }

                // Reparenting every pass is needed because a pooled widget may have shown a
                // highlighted offer before, or the other way round.
                _bundleWidgets[dataIndex].transform.parent = parent;
                _bundleWidgets[dataIndex].Init(offer, _usedPriceTiers.IndexOf(offer.PriceTier) + 1);
                _bundleWidgets[dataIndex].gameObject.SetActive(true);
                _bundleWidgets[dataIndex].OnClick = PurchaseCurrentOffer;
                // Waits for the end of the frame after each widget, spreading setup over frames.
                yield return new WaitForEndOfFrame();
            }

            // Widgets beyond the filtered count stay pooled but hidden.
            for (var i = _filteredData.Count; i < _bundleWidgets.Count; ++i)
            {
                _bundleWidgets[i].gameObject.SetActive(false);
            }
        }

        public void Filter(int kind)
        {
            Filter((BankBundleType2)kind);
        }

        private void Filter(BankBundleType2 kind)
        {
            // Selecting the current filter again does nothing.
            if (_filter == kind)
            {
                return;
            }

            _filter = kind;

            if (_filter == BankBundleType2.Start)
            {
                // Change notification for ToggleFilter is raised here only when switching to
                // Start.
                RaisePropertyChanged(nameof(ToggleFilter));
            }

            // Each selection of a type flips its entry; the first selection adds it as true.
            if (_filterByTypes.ContainsKey(_filter))
            {
                _filterByTypes[_filter] = !_filterByTypes[_filter];
            }
            else
            {
                _filterByTypes.Add(_filter, true);
            }

            RefreshScroll(FilterWidgets());
        }
        
        private void RefreshScroll(IEnumerator widgetsRoutine)
        {
            switch (_tabMode)
            {
                case TabSettings.UseScrollRect:
                {
                    // The previous fill routine is stopped first so that two routines never work
                    // on the shared pool at the same time.
                    if (_coroutine != null)
                    {
                        Game.CoroutineProvider.StopCoroutine(_coroutine);
                    }

                    _coroutine = Game.CoroutineProvider.StartCoroutine(widgetsRoutine);
                    break;
                }
                case TabSettings.UseInfinteScroll:
                {
                    // The passed routine is not run in this mode; the infinite scroll rebuilds its
                    // own content instead.
                    _infiniteScroll.velocity = Vector2.zero;
                    _infiniteScroll.RebuildContent();
                    break;
                }
            }
        }

        protected override void OnClose()
        {
            if (_coroutine != null)
            {
                Game.CoroutineProvider.StopCoroutine(_coroutine);
            }

            if (_refreshCoroutine != null)
            {
                Game.CoroutineProvider.StopCoroutine(_refreshCoroutine);
            }

            // Widgets are hidden, not destroyed, so the next activation can reuse them.
            _bundleWidgets.ForEach(w => w.gameObject.SetActive(false));
        }

        #endregion

        /// <summary>
        /// The argument is ignored; the data always comes fresh from the manager. An empty or null
        /// result returns early, so the widgets on screen stay as they were.
        /// </summary>
        private void UpdateData(BankOffers offers = null)
        {
            _data = Game.State.BankOffersManager.GetOffers();

            if (_data == null || _data.Count == 0)
            {
                return;
            }

            RefreshScroll(RefillWidgets());
            MakeBindReadyAndRebindAll();
        }

        private IEnumerator RefillWidgets()
        {
            // Waits one frame before touching the scroll position and widgets.
            yield return null;
            _scrollRect.velocity = Vector2.zero;
            _scrollRect.content.anchoredPosition = Vector2.zero;

            foreach (var w in _bundleWidgets)
            {
                w.gameObject.SetActive(false);
            }

            _filteredData = FilteredBundles(out _usedPriceTiers);
            // Existing widgets are reused only if their BundleType matches the current filter, or
            // all of them under Start, which shows every type. New widgets are appended to the
            // shared pool whenever the matching ones run out.
            var filteredWidgets = _bundleWidgets.Where(w => _filter == BankBundleType2.Start || (BankBundleType2)w.BundleType == _filter).ToList();

            foreach (var offer in _filteredData)
            {
                // Position within the filtered list, which selects the matching reused widget.
                int dataIndex = _filteredData.IndexOf(offer);
                BundleOfferView widget;
                Transform parent = offer.IsHighlighted ? _hotOfferContent : _offerContent;
                
                // Once the widgets that match the filter run out, a new widget is instantiated
                // under the offer's parent.
                if (filteredWidgets.Count <= dataIndex)
                {
                    _bundleWidgets.Add(_itemPrefab.InstantiatePrefab(parent));
                    widget = _bundleWidgets.Last();
                }
                else
                {
                    widget = filteredWidgets[dataIndex];
                }

                widget.transform.parent = parent;
                widget.gameObject.SetActive(_filter == BankBundleType2.Start || offer.BundleType2 == _filter);
                widget.Init(offer, _usedPriceTiers.IndexOf(offer.PriceTier) + 1);
                widget.OnClick = PurchaseCurrentOffer;
                yield return new WaitForEndOfFrame();
            }
        }

        private void UpdateOffers()
        {
            // The cooldown starts before the request, so the refresh loop cannot send a second
            // request on the next frame.
            _nextRefreshEnabledTime = Game.TimeSource.Now.AddSeconds(_refreshingOffersDelay).Ticks;
            IsRefreshEnabled = false;

            Game.Rpc.UpdateOffers(Void.Instance)
                .Then(ack =>
                {
                    if (!ack.Result)
                    {
                        Game.UI.Manager.ShowError(ack.ErrorMessageId);
                    }

                    // Data is reloaded even when the server reports an error.
                    UpdateData();
                });
        }

        # region scrollRectHandlers
        public void OnStartDrag()
        {
        }

        public void OnDrag()
        {
            // Pulling the content more than 400 units down arms refresh. Dragging back above that
            // line disarms it, and the loop below then ends.
            var showFeature = _scrollRect.content.anchoredPosition.y < -400f;
            if (IsRefreshingActive != showFeature)
            {
                IsRefreshingActive = showFeature;
                RaisePropertyChanged(nameof(IsRefreshingActive));
                if (IsRefreshingActive)
                {
                    _refreshCoroutine = Game.CoroutineProvider.StartCoroutine(RefreshOffersIfEnable());
                }
            }
        }

        private IEnumerator RefreshOffersIfEnable()
        {
            // Polls once per frame. It calls UpdateOffers only while the cooldown allows, so at
            // most one request goes out per cooldown period.
            while (IsRefreshingActive)
            {
                if (IsRefreshEnabled)
                {
                    UpdateOffers();
                }

                yield return null;
            }
        }

        public void OnEndDrag()
        {
        }

        #endregion

        private void PurchaseCurrentOffer(BankOffer offer)
        {
            Debug.Log($"Clicked on PurchaseButton: {offer.OfferId}");
            // The store product is chosen by the offer's price tier, not by the offer itself.
            string productId = GD.GDConsts.ProductsByPrice[offer.PriceTier];
            CaptureProductRequest captureRequest =
                new CaptureProductRequest {ProductId = productId, UniqueOfferId = offer.UniqueOfferId};

            // Capture goes to the server first. The store purchase starts only after the server
            // accepts it.
            Game.Rpc.CaptureProduct(captureRequest)
                .Then((result) =>
                {
                    if (result.Result)
                    {
                        IsPurchasing = true;
                        RaisePropertyChanged(nameof(IsPurchasing));
                        // Both callbacks capture the offer, so the result handlers know which
                        // offer was bought.
                        IAPService.Instance.PurchaseProduct(offer, (e) => OnPurchaseSuccess(e, offer),
                            (p, r) => OnPurchaseFailed(p, r, offer));
                    }
                    else
                    {
                        // Shows the localized reason for the failure, then reloads the offers,
                        // which also restarts the refresh cooldown.
                        Game.UI.OpenPopup(PopupId.OkDialogPopUp,
                            new OkContent.Data {Content = I2.Loc.ScriptLocalization.Get($"FailReason_{result.ErrorMessageId}")});
                        
                        UpdateOffers();
                    }
                });
        }

        private void OnPurchaseSuccess(PurchaseEventArgs e, BankOffer offer)
        {
            IsPurchasing = false;
            RaisePropertyChanged(nameof(IsPurchasing));
            Debug.Log($"Item with offerId: {offer.OfferId} - purchase success");

            // Example: multiplier 2, bundle type X and tier Y give the key "bank_2_X_Y".
            var key = $"bank_{offer.Multiplier}_{offer.BundleType2}_{offer.PriceTier}";

            Game.State.BankOffersManager.LogIAPSuccessToAnalytics(e, offer, key);
        }

        private void OnPurchaseFailed(Product product, PurchaseFailureReason reason, BankOffer offer)
        {
            IsPurchasing = false;
            RaisePropertyChanged(nameof(IsPurchasing));
            Debug.Log($"Purchasing offer with id {offer.OfferId} failed. Reason: {reason}");

            // A cancel by the user clears the purchasing flag but shows no popup.
            if (reason == PurchaseFailureReason.UserCancelled)
            {
                return;
            }
            Game.UI.OpenPopup(PopupId.OkDialogPopUp,
                new OkContent.Data {Content = I2.Loc.ScriptLocalization.Get($"FailReason_{reason}")});
        }

        public void SetupCollection(GameObject item, object data, bool isNew)
        {
            var widget = item.GetComponent<BundleOfferView>();
            var offer = (BankOffer) data;

            if (offer != null)
            {
                // Adds the tiers of this offer's bundle type, in ascending order, when they are
                // missing. Tiers not already in the list are appended at its end. For example, [1,
                // 3] plus a tier 2 becomes [1, 3, 2], which gives tier 2 rank 3.
                var offers = _data.Where(of => of.BundleType2 == offer.BundleType2).OrderBy(of => of.PriceTier);

                foreach (var dataOffer in offers)
                {
                    if (!_usedPriceTiers.Contains(dataOffer.PriceTier))
                    {
                        _usedPriceTiers.Add(dataOffer.PriceTier);
                    }
                }

                widget.Init(offer, _usedPriceTiers.IndexOf(offer.PriceTier) + 1);
                widget.OnClick = PurchaseCurrentOffer;

            }
            else
            {
                // A null offer hides the item instead of filling it.
                item.SetActive(false);
            }
        }

        public GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            if (obj == null)
            {
                obj = Instantiate(_infiniteItemPrefab.gameObject);
            }

            // The widgets inside one row, including inactive ones, in hierarchy order.
            List<BundleOfferView> offersObjects = obj.GetComponentsInChildren<BundleOfferView>(true).ToList();

            foreach (var widget in offersObjects)
            {
                // Assumes two widgets per row: row 3 maps its first widget to offer 6 and its
                // second to offer 7.
                int currentIndex = (index * 2) + offersObjects.IndexOf(widget);
                
                // Slots past the end of the filtered list are hidden, such as the second slot of
                // the last row when the count is odd.
                if (_filteredData.Count <= currentIndex)
                {
                    widget.gameObject.SetActive(false);
                    continue;
                }

                widget.gameObject.SetActive(true);
                var offers = _data.Where(of => of.BundleType2 == _filteredData[currentIndex].BundleType2).OrderBy(of => of.PriceTier);

                foreach (var dataOffer in offers)
                {

                    if (!_usedPriceTiers.Contains(dataOffer.PriceTier))
                    {
                        _usedPriceTiers.Add(dataOffer.PriceTier);
                    }
                }

                widget.Init(_filteredData[currentIndex], _usedPriceTiers.IndexOf(_filteredData[currentIndex].PriceTier) + 1);
                widget.OnClick = PurchaseCurrentOffer;
            }

            return obj;
        }

        public int GetItemCount()
        {
            // Rebuilds the filtered list and the tier list that GetListItem reads, so this call
            // must come before rows are requested.
            _filteredData = FilteredBundles(out _usedPriceTiers);
            var totalItems = _filteredData.Count;

            // Rounds up to whole rows: 5 offers give 2 + 1 = 3 rows.
            return (int)(Math.Floor((float)totalItems / 2)) + (totalItems % 2 > 0 ? 1 : 0);
        }

        public int GetItemType(int index)
        {
            // Every row uses the same prefab, so there is a single item type.
            return 0;
        }
    }
}
