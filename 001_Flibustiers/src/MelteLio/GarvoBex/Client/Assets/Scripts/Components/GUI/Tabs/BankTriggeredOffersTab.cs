/*
 * Shows triggered bank offers as pages of a horizontal snap scroll. Activation keeps the requested
 * offer type as a filter and subscribes, for the tab's lifetime, to offer changes,
 * purchase-process state and purchases. It then builds pages from the current offers.
 * UpdateTriggerOffers reuses existing page objects, removes extras, creates missing ones and jumps
 * to the filtered type's first page; an empty list closes the window. Page changes update the
 * window title and the filter, which analytics reads.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityTools.Threading;
using BelneVo.Flibustiers.Client.Api;
using Flibustiers.Client.Assets.System.Scripts.IAP;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts.Analytics;

namespace MelteLio.GarvoBex.Client.Assets.Scripts.Components.GUI.Tabs
{
    public class BankTriggeredOffersTab : ATab
    {
        [SerializeField] private HorizontalScrollSnap _scrollSnap;
        [SerializeField] private BundleOfferView _offerPrefab;

        private TriggeredOfferType _filter;
        private List<BankOffer> _triggerList = new List<BankOffer>();
        
        [Bindable]
        private Collection Triggers => new Collection(_triggerList);
        
        [Bindable]
        private bool IsPurchasingActive { get; set; }

        public void Open(TriggeredOfferType offerType)
        {
            base.Open(offerType);
        }
        
        protected override void ActivateCore(object data)
        {
           _scrollSnap.OnSelectionPageChangedEvent.AddListener(id =>
           {
               // Ignores page ids past the current offer list.
               if (id < _triggerList.Count)
               {
                   ParentWindow.SetLocalizedTitle(_triggerList[id].GetTriggerActionTitle());
                   _filter = _triggerList[id].TriggeredOfferType;
               }
           });
           // The filter resets to default unless the data is a TriggeredOfferType.
           _filter = default;
           if (data is TriggeredOfferType dataType)
           {
               _filter = dataType;
           }
            
           State.BankOffersManager.ListenTriggeredOffersChanged(Lifetime, UpdateTriggerOffers);
           State.BankOffersManager.ListenPurchasingProcessActivate(Lifetime, val =>
           {
               IsPurchasingActive = val;
               RaisePropertyChanged(nameof(IsPurchasingActive));
           });

           State.BankOffersManager.ListenOnPurchse(Lifetime, AnalyticsBuyEvent);
           UpdateTriggerOffers(State.BankOffersManager.TriggeredOffers);
        }
        private void AnalyticsBuyEvent(UnityEngine.Purchasing.PurchaseEventArgs e,  BankOffer offer)
        {
            // The flag is true when a specific offer type is selected rather than the default.
            AnalyticsContext.LogTriggeredOfferBuy(offer, _filter != default);
        }
        private int GetOfferIndex(TriggeredOfferType offerType)
        {
            // FindIndex gives -1 when no offer matches, and Max clamps that to 0, so an unmatched
            // filter shows the first offer.
            var firstIndex = Mathf.Max(0, _triggerList.FindIndex(of => of.TriggeredOfferType == offerType));

            return Mathf.Max(0, firstIndex);
        }
        
        private void UpdateTriggerOffers(List<BankOffer> offers)
        {
            _triggerList = offers;
            
            if (_triggerList.IsEmpty())
            {
                // With no offers left, the window closes before any page objects are touched.
                ParentWindow.CloseSelf();
                return;
            }
            
            MakeBindReadyAndRebindAll();
            
            var oldObjectList = _scrollSnap.ChildObjects.ToList();
            if (oldObjectList.Count > _triggerList.Count)
            {
                // Page objects past the new offer count are removed from the snap scroll and
                // destroyed.
                for (var i = _triggerList.Count; i < oldObjectList.Count; i++)
                {
                    _scrollSnap.RemoveChild(i, out var destroyObject);
                    Destroy(destroyObject);
                }
            }

            foreach (var trigger in _triggerList)
            {
                // Old pages are reused in order, and a new prefab is added only once they run out.
                // For example, 1 old page and 3 offers reuse that page and add two.
                var obj = oldObjectList.FirstOrDefault() ?? Instantiate(_offerPrefab).gameObject;
                if (oldObjectList.Contains(obj))
                {
                    oldObjectList.Remove(obj);
                }
                else
                {
                    _scrollSnap.AddChild(obj);
                }

                var item = obj.GetComponent<BundleOfferView>();
                if (item != null)
                {
                    item.Init(trigger);
                    item.gameObject.SetActive(true);
                }
            }
            _scrollSnap.UpdateLayout();

            // The filter is replaced by the chosen page's type, so an unmatched filter becomes the
            // first offer's type.
            var startIndex = GetOfferIndex(_filter);
            _filter = _triggerList[startIndex].TriggeredOfferType;
            // The initial title uses GetLocalizedTitle, while page changes use
            // GetTriggerActionTitle.
            ParentWindow.SetLocalizedTitle(_triggerList[startIndex].GetLocalizedTitle());
            
            _scrollSnap.GoToScreen(startIndex);
            RaisePropertyChanged(nameof(Triggers));
        }
        
        public void SetupToggles(GameObject obj, object data, bool isNew)
        {
            if (!(data is BankOffer trigger))
            {
                return;
            }

            var toggle = obj.GetComponent<Toggle>();
            // The toggle is on only for the offer whose index matches the current page.
            toggle.isOn = _triggerList.IndexOf(trigger) == _scrollSnap.CurrentPage;
        }
    }
}
