/*
 * Lists bank offers in an infinite scroll and acts as its content filler. Activation records the
 * open data in UI history and subscribes to offer changes for the tab's lifetime. On the first
 * activation after a close it rebuilds the scroll; UpdateData then snapshots the offers and
 * rebuilds content. A row click goes through PurchaseCurrentOffer, which captures the product on
 * the server before handing it to the IAP service, and a capture failure refreshes the offer list.
 * A ten-second cooldown gates manual refreshes, and the drag handlers snap the scroll to a whole
 * item after a swipe.
 */
using Binding;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using System;
using System.Collections.Generic;
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.IAP;
using frame8.Logic.Misc.Visual.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityTools.Threading;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class BankOffersTabOld : AnItemsTab, IContentFiller
    {
        [Serializable]
        public class BankTabScrollParams : frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.BaseParams
        {
            public RectTransform itemPrefab;
        }
        
        [SerializeField] private InfiniteScroll _infiniteScroll;
        [SerializeField] private BundleOfferView _itemPrefab;

        /// <summary>
        /// Snapshot of the offers that GetItemCount and GetListItem read by index.
        /// </summary>
        private List<BankOffer> _data;

        /// <summary>
        /// TimeSource ticks after which refreshing is allowed again.
        /// </summary>
        private long _nextRefreshEnabledTime;
        private bool _isRefreshEnabled;

        /// <summary>
        /// Indexes of rows whose RefreshContent callback has toggled them on. Null means the tab
        /// was closed, and ActivateCore uses that as its first-activation flag.
        /// </summary>
        private List<int> _currentIndexList;
        private List<GameObject> _offersObjects;

        private float _startPosition;
        private float _stopPosition;

        private DateTime _startTime;
        
        private object _openBankData;
        
        /// <summary>
        /// When disabled, the hint is followed by the local time at which refresh becomes
        /// available.
        /// </summary>
        [Bindable]
        private string RefreshWillEnabledText => IsRefreshEnabled ? ScriptLocalization.OffersRefresh_Hint : ScriptLocalization.OffersRefreshDisabled_Hint + $" <color=#f1e2b4ff>{_nextRefreshEnabledTime.ToLocalTimeString()}</color>";
        
        [Bindable]
        private bool IsRefreshEnabled
        {
            get
            {
                // The getter corrects the cached flag against the current time in both directions
                // and raises a change when the flag flips, so reading it can update bindings.
                if (_isRefreshEnabled == false)
                {
                    if (_nextRefreshEnabledTime < TimeSource.Now.Ticks)
                    {
                        _isRefreshEnabled = true;
                        RaisePropertyChanged(nameof(IsRefreshEnabled));
                    }
                }
                if (_isRefreshEnabled)
                {
                    if (_nextRefreshEnabledTime > TimeSource.Now.Ticks)
                    {
                        _isRefreshEnabled = false;
                        RaisePropertyChanged(nameof(IsRefreshEnabled));
                    }
                }
                return _isRefreshEnabled;
            }
            // The setter stores the value silently; callers such as UpdateOffers raise the change
            // themselves.
            set => _isRefreshEnabled = value;
        }

        [Bindable]
        private bool IsPurchasing { get; set; }

        private void Awake()
        {
            // The first refresh is allowed 10 seconds after Awake.
            _nextRefreshEnabledTime = TimeSource.Now.AddSeconds(10).Ticks;
        }

        public override void Open(object data)
        {
            if (data is ResourceType resource)
            {
                var historyData = UI.Manager.GetHistoryData() as ResourceType?;
                // Reopening with the resource already stored in history returns without logging or
                // opening. A missing history entry counts as default(ResourceType), so the default
                // resource with no history also returns early.
                if ((historyData ?? default(ResourceType)) == resource)
                {
                    return;
                }
            }

            AnalyticsContext.LogOpenBankEvent(data);
            base.Open(data);
        }

        protected override void ActivateCore(object data)
        {
            _openBankData = data;
            UI.Manager.SetHistoryData(data);

            // The subscription lasts for the tab's Lifetime, so each activation registers afresh.
            State.BankOffersManager.ListenBankOffersChanged(Lifetime, offers =>
            {
                UpdateData();
            });

            // Runs only when OnClose has nulled the list, or on the very first activation.
            if (_currentIndexList == null)
            {
                _currentIndexList = new List<int>();
                _infiniteScroll.RebuildContent();
                UpdateData();
            }

            // The refresh is queued on the Unity dispatcher rather than run inside activation.
            UnityDispatcher.Instance.DispatchLater(_infiniteScroll.RefreshContent);
        }

        protected override void OnClose()
        {
            _currentIndexList = null;
        }

        private void UpdateData()
        {
            _data = State.BankOffersManager.GetOffers().ToList();

            // With no offers, content and bindings are left as they were, but _data is already
            // empty, so GetItemCount reports 0.
            if (_data == null || _data.Count == 0)
            {
                return;
            }

            _infiniteScroll.RebuildContent();
            
            MakeBindReadyAndRebindAll();
        }
        
        // Nested scroll needs content, call it to create GameObject
        public GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            // A null obj means nothing is being reused, so a new row is created under the scroll
            // content; a reused row is reinitialised with the offer at index.
            if (obj == null)
            {
                obj = Instantiate(_itemPrefab.gameObject, _infiniteScroll.content); 
            }

            var myItem = obj.GetComponent<BundleOfferView>();
            myItem.Init(_data[index]);
            myItem.OnClick = PurchaseCurrentOffer;
            // The lambda captures this row's index, so its refresh toggles that index in
            // _currentIndexList.
            myItem.RefreshContent = () => { RefreshContent(index); };
            
            return obj;
        }
        
        private void UpdateOffers()
        {
            // Restarts the 10-second cooldown before the request and notifies both bound
            // properties.
            _nextRefreshEnabledTime = TimeSource.Now.AddSeconds(10).Ticks;
            IsRefreshEnabled = false;
            RaisePropertyChanged(nameof(IsRefreshEnabled));
            RaisePropertyChanged(nameof(RefreshWillEnabledText));

            Rpc.UpdateOffers(BelneVo.Flibustiers.Common.Api.Void.Instance).Then(ack =>
            {
                // Any error is shown, but the list is cleared and rebuilt whatever the result.
                if (ack.Result == false)
                {
                    UI.Manager.ShowError(ack.ErrorMessageId);
                }

                // The null-conditional covers a reply that arrives after OnClose has nulled the
                // list.
                _currentIndexList?.Clear();
                _infiniteScroll.RebuildContent();
                
                UpdateData();
            });
        }
        
        private void RefreshContent(int index)
        {
            // Each call flips membership: the first call adds the index and the next removes it.
            if (_currentIndexList.Contains(index) == false) 
            {
                _currentIndexList.Add(index);
            }
            else
            {
                _currentIndexList.Remove(index);
            }

            _infiniteScroll.RefreshContent();
        }

        public void OnStartDrag()
        {
            _startPosition = UnityEngine.Input.mousePosition.y;
            _stopPosition = _startPosition;
        }

        public void OnDrag()
        {
            var currentPosition = UnityEngine.Input.mousePosition.y;
            
            // The window shifts only when the pointer moved, so _startPosition and _stopPosition
            // hold the last two distinct y samples.
            if (Math.Abs(_stopPosition - currentPosition) > 0) 
            {
                _startPosition = _stopPosition;
                _stopPosition = UnityEngine.Input.mousePosition.y;
            }
        }

        public void OnEndDrag()
        {
            // Positive means the pointer moved up. If the release point is within 0.5 of the
            // earlier sample, the last recorded movement is used instead.
            var scrollLength = UnityEngine.Input.mousePosition.y - _startPosition;

            if (Math.Abs(scrollLength) < 0.5f)
            {
                scrollLength = _stopPosition - _startPosition;
            }
            
            var visibleIndexes = _infiniteScroll.GetVisibleIndexList();

            if (!visibleIndexes.Any())
            {
                return;
            }

            var firstItem = visibleIndexes.Min();
            var lastItem = visibleIndexes.Max();

            float itemPosition, itemSize;
            var anchor = InfiniteScroll.ListAnchor.Beginning;

            // Scroll Up
            if (scrollLength > 0)
            {
                itemPosition = _infiniteScroll.GetItemPosition(lastItem, out itemSize);

                if (lastItem != firstItem)
                {
                    // Snaps only if more than a fifth of the viewport lies below the last item's
                    // start. For example, viewport position 2000, height 1000 and item position
                    // 2700 give 300 > 200, so it snaps. Nothing happens when a single item is
                    // visible.
                    if (_infiniteScroll.ViewportPosition + _infiniteScroll.viewport.rect.height - itemPosition > _infiniteScroll.viewport.rect.height / 5)
                    {
                        _infiniteScroll.ScrollToListItem(lastItem, anchor, 0, 500);
                    }
                }
            }
            // Scroll Down
            if (scrollLength < 0)
            {
                itemPosition = _infiniteScroll.GetItemPosition(firstItem, out itemSize);

                // Measures how far the first item's bottom extends past the viewport top. If that
                // amount is inside the viewport and above an eighth of the item, it snaps back to
                // that item. For example, item position 1000, size 400 and viewport position 1300
                // give 100 > 50; a result of 40 moves to the next item.
                if (itemPosition + itemSize - _infiniteScroll.ViewportPosition < _infiniteScroll.viewport.rect.height && itemPosition + itemSize - _infiniteScroll.ViewportPosition > itemSize / 8)
                {
                    _infiniteScroll.ScrollToListItem(firstItem, anchor, 0, 500);
                }
                else
                {
                    _infiniteScroll.ScrollToListItem(firstItem + 1, anchor, 0, 500);
                }
            }
        }
        
        private void PurchaseCurrentOffer(BankOffer offer)
        {
            Debug.Log("Clicked on PurchaseButton: " + offer.OfferId);

            // The store product id comes from the price-tier table in GDConsts.
            string productId = GDConsts.ProductsByPrice[offer.PriceTier];

            var request = new CaptureProductRequest()
            {
                ProductId = productId,
                UniqueOfferId = offer.UniqueOfferId,
            };

            // The server capture must succeed before the IAP purchase starts. IsPurchasing stays
            // true until the success or failure callback clears it.
            Rpc.CaptureProduct(request).Then(result =>
            {
                if (result.Result)
                {
                    IsPurchasing = true;
                    RaisePropertyChanged(nameof(IsPurchasing));

                    IAPService.Instance.PurchaseProduct(
                        offer,
                        e =>
                        {
                            OnPurchaseSuccess(e, offer);
                        },
                        (p, r) =>
                        {
                            OnPurchaseFailed(p, r, offer);
                        });
                    
                }
                else
                {
                    // Shows the localized "FailReason_<error id>" text, then reloads offers, which
                    // also restarts the refresh cooldown.
                    UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data { Content = ScriptLocalization.Get($"FailReason_{result.ErrorMessageId}") });
                    UpdateOffers();
                }
            });
        }

        private void OnPurchaseSuccess(PurchaseEventArgs e, BankOffer offer)
        {
            IsPurchasing = false;
            RaisePropertyChanged(nameof(IsPurchasing));
            Debug.Log($"Item with offerId: {offer.OfferId} - purchase success");
            // The analytics product id is built from multiplier, bundle type and price tier,
            // separately from the store id used for the purchase.
            string productId = $"bank_{offer.Multiplier}_{offer.BundleType2}_{offer.PriceTier}";
            State.BankOffersManager.LogIAPSuccessToAnalytics(e, offer, productId);
        }

        private void OnPurchaseFailed(Product product, PurchaseFailureReason reason, BankOffer offer)
        {
            IsPurchasing = false;
            RaisePropertyChanged(nameof(IsPurchasing));
            Debug.Log($"Purchasing offer with id {offer.OfferId} failed. Reason: {reason}");
            // A user cancel shows no popup; IsPurchasing has already been cleared above.
            if (reason == PurchaseFailureReason.UserCancelled)
            {
                return;
            }
            
            UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data { Content = ScriptLocalization.Get($"FailReason_{reason}") });
        }

    #region IContentFiller Members

        // required by interface IContentFiller
        public int GetItemCount()
        {
            return _data == null ? 0 : _data.Count;
        }

        // required by interface IContentFiller
        public int GetItemType(int index)
        {
            // Every row has the same type, so a single prefab serves all offers.
            return 1;
        }

        #endregion
    }
}
