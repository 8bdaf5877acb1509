/*
 * Keeps the client's lists of bank offers (main, daily, crystal and triggered) and broadcasts each
 * replacement through lifetime-bound signals that other code subscribes to via the Listen methods.
 * Server pushes arrive through the Set and Update methods, while the RegisterTriggeredOffer
 * overloads report a missed requirement to the server, except during the tutorial. Once purchasing
 * is initialized, the special offer is shown at most once per calendar day, either right away in
 * the city or after the next daily bonus change. A purchase first captures the product on the
 * server, then runs the store purchase, and on success logs analytics and fires the purchase
 * signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.IAP;
using I2.Loc;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using UnityEngine;
using Void = BelneVo.Flibustiers.Common.Api.Void;
using UnityEngine.Purchasing;
using UnityTools;
using MelteLio.GarvoBex.Client.Assets.Scripts.Components.GUI.Tabs;
using UnityTools.Threading;
using Utils;

namespace Flibustiers.Client.Assets.System.Core
{
    public class BankOffersManager
    {
        private readonly Lifetime _lifetime;
        /// <summary>
        /// Child lifetime for the one-time special offer opening; both the purchase-initialized and
        /// daily-bonus listeners are registered under it, and OpenHotOfferTab terminates it.
        /// </summary>
        private readonly LifetimeDefinition _firstOpenLifetime;

        private BankOffers _offers;
        private BankOffers _dailyOffers;
        private BankOffers _crystalsOffers;
        /// <summary>
        /// Starts as an empty list, so OpenHotOfferTab can check it for emptiness before any
        /// triggered offers arrive.
        /// </summary>
        private List<BankOffer> _triggeredOffers = new List<BankOffer>();

        private readonly Signal<BankOffers> _onOffersChanged;
        private readonly Signal<BankOffers> _onDailyOffersChanged;
        private readonly Signal<BankOffers> _onCrystalsOffersChanged;
        private readonly Signal<List<BankOffer>> _onTriggeredOffersChanged;
        private readonly Signal<bool> _onPurchasing;
        private readonly Signal<PurchaseEventArgs, BankOffer> _onPurchse;

        private BankResetInfo _bankLevelResetInfo;
        private BankResetInfo _customBankLevelResetInfo;
        /// <summary>
        /// Offer from the latest PurchaseOffer call, read later by the store callbacks, which
        /// receive only the product and not the offer.
        /// </summary>
        private BankOffer _purchasingItem;
        private bool _newbieTriggerDone;

        public BankOffersManager(Lifetime lifetime)
        {
            _onOffersChanged = new Signal<BankOffers>(lifetime);
            _onDailyOffersChanged = new Signal<BankOffers>(lifetime);
            _onCrystalsOffersChanged = new Signal<BankOffers>(lifetime);
            _onPurchse = new Signal<PurchaseEventArgs, BankOffer>(lifetime);
            _onTriggeredOffersChanged = new Signal<List<BankOffer>>(lifetime);
            _onPurchasing = new Signal<bool>(lifetime);

            _lifetime = lifetime;

            _firstOpenLifetime = Lifetimes.Define(lifetime);
            IAPService.Instance.ListenPurchaseInitialized(_firstOpenLifetime.Lifetime, CheckGameState);
        }

        public bool ShowDailyBonusButton { get; set; }

        public bool IsOffersRefreshEnabled { get; set; }

        /// <summary>
        /// True only when GetSpecialOffers returns a list whose first entry is non-null; the list
        /// is rebuilt on each of the three calls.
        /// </summary>
        public bool HasSpecialOffers => GetSpecialOffers() != null && GetSpecialOffers().Count > 0 && GetSpecialOffers()[0] != null;

        public BankResetInfo BankLevelResetInfo => _bankLevelResetInfo ;

        public BankResetInfo CustomBankLevelResetInfo => _customBankLevelResetInfo;

        public List<BankOffer> TriggeredOffers => _triggeredOffers;

        public bool HasFreeDailyOffer => _dailyOffers.Offers.Count > 0;

        public BankOffer DailyOffer => _dailyOffers.Offers.FirstOrDefault();

        /// <summary>
        /// Logs an analytics event for the single SpecialOfferId and for every SpecialOffersV2
        /// entry before subscribers get the new offers.
        /// </summary>
        public void SetOffers(BankOffers offers)
        {
            _offers = offers;

            if (offers.SpecialOfferId != null)
                AnalyticsContext.LogSpecialOfferEvent(offers.SpecialOfferId);

            if (offers.SpecialOffersV2 != null)
            {
                offers.SpecialOffersV2.ForEach(data =>
                {
                    AnalyticsContext.LogSpecialOfferEvent(data.SpecialOfferId);
                });
            }

            _onOffersChanged.Fire(_offers);
        }

        /// <summary>
        /// Replaces the triggered list outright instead of merging it, so subscribers always
        /// receive the server's full current set.
        /// </summary>
        public void SetTriggeredOffers(BankOffers offers)
        {
            _triggeredOffers = offers.Offers;
            _onTriggeredOffersChanged.Fire(_triggeredOffers);
        }

        /// <summary>
        /// Finds the newest offer (highest OfferId) whose TriggeredOfferType is not already in the
        /// current list. This must happen before SetTriggeredOffers overwrites that list, or every
        /// type would already be present and nothing would be shown. For example, with current
        /// types {BoostLack} and incoming {BoostLack, ChestLack}, the ChestLack offer is chosen.
        /// </summary>
        public void UpdateTriggeredOffers(BankOffers offers)
        {
            var triggeredOffer =
                offers.Offers
                .OrderByDescending(offer => offer.OfferId)
                .FirstOrDefault(offer => _triggeredOffers.All(item => item.TriggeredOfferType != offer.TriggeredOfferType));

            SetTriggeredOffers(offers);

            if (triggeredOffer != null)
            {
                AnalyticsContext.LogTriggeredOfferShow(triggeredOffer);

                // While the daily bonus tab is on screen, the offer window opens behind it, so the
                // bonus flow is not interrupted.
                if (Game.UI.Manager.HasWindowActiveController)
                {
                    var currentTab = Game.UI.Manager.GetCurrentTab();
                    if (currentTab is DailyBonusTab)
                    {
                        Game.UI.Manager.GetTab<BankTriggeredOffersTab>(WindowId.TriggeredOffers).OpenInBackground(triggeredOffer.TriggeredOfferType);
                        return;
                    }
                }

                // Lack-of-boost and effects types open in the background; any other type brings
                // the window to the front.
                switch (triggeredOffer.TriggeredOfferType)
                {
                    case TriggeredOfferType.GfxEffectsLack:
                    case TriggeredOfferType.BoostLack:
                    case TriggeredOfferType.BoosterLack:
                    case TriggeredOfferType.AllBoostersLack:
                        Game.UI.Manager.GetTab<BankTriggeredOffersTab>(WindowId.TriggeredOffers).OpenInBackground(triggeredOffer.TriggeredOfferType);
                        break;
                    default:
                        Game.UI.Manager.GetTab<BankTriggeredOffersTab>(WindowId.TriggeredOffers).Open(triggeredOffer.TriggeredOfferType);
                        break;
                }
            }
        }

        /// <summary>
        /// A null argument yields an empty daily list rather than a null one. Otherwise only offers
        /// whose BundleType2 is Daily are copied into a new BankOffers wrapper.
        /// </summary>
        public void SetDailyOffers(BankOffers offers)
        {
            var dailyOffer = offers != null ? offers.Offers.FindAll(o => o.BundleType2 == BankBundleType2.Daily) : new List<BankOffer>();

            _dailyOffers = new BankOffers() { Offers = dailyOffer };

            _onDailyOffersChanged.Fire(_dailyOffers);
        }

        /// <summary>
        /// Daily offers are taken from the same crystal offers, so the daily signal fires before
        /// the crystal signal.
        /// </summary>
        public void SetCrystalsOffers(BankOffers offers)
        {
            _crystalsOffers = offers;
            SetDailyOffers(offers);
            _onCrystalsOffersChanged.Fire(_crystalsOffers);
        }

        public void SetBankResetInfo(BankResetInfo info)
        {
            _bankLevelResetInfo = info;
            UpdateAllOffers();
        }

        /// <summary>
        /// A reset time at or before now is replaced with one hour from now (60*60 seconds). For
        /// example, an expired time becomes Now + 3600 s; a future time is kept as is. The result
        /// is stored in _bankLevelResetInfo.
        /// </summary>
        public void SetCustomBankResetInfo(BankResetInfo info)
        {
            _bankLevelResetInfo = info.Ticks <= Game.TimeSource.Now.Ticks ? new BankResetInfo {Ticks = Game.TimeSource.Now.AddSeconds(60*60).Ticks} : info;
            UpdateAllOffers();
        }

        /// <summary>
        /// Only asks the server to refresh offers. On a failed ack, the error is shown by its
        /// message id; nothing here reads a success payload.
        /// </summary>
        public void UpdateAllOffers()
        {
            Game.Rpc.UpdateOffers(Void.Instance)
                .Then(
                    ack =>
                    {
                        if (!ack.Result)
                        {
                            Game.UI.Manager.ShowError(ack.ErrorMessageId);
                        }
                    });
        }

        /// <summary>
        /// Outside the city state, the special offer waits for the next daily bonus change; in the
        /// city it opens at once.
        /// </summary>
        private void CheckGameState()
        {
            if (Game.Manager.CurrentState != GameState.City)
                Game.State.ChestManager.ListenDailyBonusChange(_firstOpenLifetime.Lifetime, OpenHotOfferTab);
            else
                OpenHotOfferTab();
        }

        private void OpenHotOfferTab()
        {
            // Nothing is shown during the tutorial, while a daily check-in is still available, or
            // while a compensation is pending.
            if (!Game.TutorialManager.TutorialInProgress && !Game.State.ChestManager.CanCheckInToday && !Game.State.CompensationManager.HasCompensation)
            {
                // триггерные оферы перекрывают оферы из банка, которые должны быть показаны при входе в игру
                if (!_triggeredOffers.IsEmpty()) return;

                var offer = _offers.SpecialOffer;

                if (offer != null)
                {
                    var c = true;
                    var now = DateTime.Now;
                    // PlayerPrefs key made from the type's full name and this method's name,
                    // holding the last display time as DateTime binary.
                    var key = $"{GetType().FullName}.{MethodBase.GetCurrentMethod().Name}.LastBundleTime";
                    if (PlayerPrefs.HasKey(key))
                    {
                        var ls = PlayerPrefs.GetString(key);
                        if (long.TryParse(ls, out var lt))
                        {
                            var lastTime = DateTime.FromBinary(lt);
                            // Skips only when less than a full day has passed and the day of year
                            // is the same. For example, last shown 23:00 and now 01:00 the next
                            // day gives Days == 0, but the day of year differs, so the offer shows
                            // again.
                            if ((now - lastTime).Days == 0 && now.DayOfYear == lastTime.DayOfYear)
                                c = false;
                        }
                    }

                    if (c)
                    {
                        // The timestamp is saved before opening, so the once-per-day limit holds
                        // even if the tab is closed at once.
                        PlayerPrefs.SetString(key, now.ToBinary().ToString());
                        Game.UI.GetTab<BundleDetailTab>(WindowId.BundleDetail).Open(offer);
                    }
                }
            }

            // Ends the first-open lifetime, detaching the listeners registered under it.
            _firstOpenLifetime.Terminate();
        }

        public void UpdateOffers()
        {
            Game.Rpc.UpdateOffers(Void.Instance)
                .Then(
                    ack =>
                    {
                        if (!ack.Result)
                        {
                            Game.UI.Manager.ShowError(ack.ErrorMessageId);
                        }
                    });
        }

        public List<BankOffer> GetOffers()
        {
            return _offers.Offers;
        }

        public List<BankOffer> GetDailyOffers()
        {
            return _dailyOffers.Offers;
        }

        public List<BankOffer> GetCrystalsOffers()
        {
            return _crystalsOffers.Offers;
        }

        /// <summary>
        /// SpecialOffersV2 takes priority; the single SpecialOffer is used only when the V2 list is
        /// null. Any exception is logged, and whatever was collected so far is returned, possibly
        /// an empty list.
        /// </summary>
        public List<BankOffer> GetSpecialOffers()
        {
            var specialOffers = new List<BankOffer>();

            try
            {
                if (_offers.SpecialOffersV2 != null)
                {
                    _offers.SpecialOffersV2.ForEach(data =>
                    {
                        specialOffers.Add(data.SpecialOffer);
                    });
                }
                else if (_offers.SpecialOffer != null)
                {
                    specialOffers.Add(_offers.SpecialOffer);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            return specialOffers;
        }

        /// <summary>
        /// Beast units use their own server call; every other unit kind uses the combat-unit call.
        /// </summary>
        public void RegisterTriggeredOffer(CombatUnitType unitType, ulong amount)
        {
            if (Game.TutorialManager.TutorialInProgress) return;

            var request = new TrainRequest
            {
                UnitType = unitType,
                Amount = amount
            };

            switch (unitType.Kind)
            {
                case CombatUnitKind.Beasts:
                    Game.Rpc.RegisterTriggeredOfferBeastUnitRequirementsMissed(request);
                    break;
                default:
                    Game.Rpc.RegisterTriggeredOfferCombatUnitRequirementsMissed(request);
                    break;
            }
        }

        public void RegisterTriggeredOffer(BuildRequest request)
        {
            if (Game.TutorialManager.TutorialInProgress) return;
            Game.Rpc.RegisterTriggeredOfferBuildRequirementsMissed(request);
        }

        public void RegisterTriggeredOffer(CityCellId cityCell)
        {
            if (Game.TutorialManager.TutorialInProgress) return;
            Game.Rpc.RegisterTriggeredOfferUpgradeRequirementsMissed(cityCell);
        }

        public void RegisterTriggeredOffer(ResearchId researchId)
        {
            if (Game.TutorialManager.TutorialInProgress) return;
            Game.Rpc.RegisterTriggeredOfferResearchRequirementsMissed(researchId);
        }

        /// <summary>
        /// The energy requirement is checked locally against the current game time, and the server
        /// is called only when it passes.
        /// </summary>
        public void RegisterTriggeredOffer(AttackMonsterIdWithLevel monster)
        {
            if (Game.TutorialManager.TutorialInProgress) return;

            if (Game.RequirementsManager.CanTriggeredCaptainEnergy(monster, Game.TimeSource.Now))
            {
                Game.Rpc.RegisterTriggeredOfferCaptainEnergy(monster);
            }
        }

        public void RegisterTriggeredOffer(TimerInfo timer)
        {
            if (Game.TutorialManager.TutorialInProgress) return;

            if (Game.RequirementsManager.CanTriggeredBoostersLack(timer))
            {
                Game.Rpc.RegisterTriggeredOfferBoostersLack(timer.Id);
            }
        }

        /// <summary>
        /// Only ChestLack and ReagentsLack are accepted here; any other type throws
        /// NotImplementedException.
        /// </summary>
        public void RegisterTriggeredOffer(TriggeredOfferType triggeredOfferType)
        {
            if (Game.TutorialManager.TutorialInProgress) return;

            switch (triggeredOfferType)
            {
                case TriggeredOfferType.ChestLack:
                    if (Game.RequirementsManager.CanTriggeredRessurection())
                    {
                        Game.Rpc.RegisterTriggeredOfferRessurection(Void.Instance);
                    }
                    break;
                case TriggeredOfferType.ReagentsLack:
                    if (Game.RequirementsManager.CanTriggeredReagentsLack())
                    {
                        Game.Rpc.RegisterTriggeredOfferReagentsLack(Void.Instance);
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public void ListenBankOffersChanged(Lifetime lifetime, Action<BankOffers> action)
        {
            _onOffersChanged.Subscribe(lifetime, action);
        }

        public void ListenDailyOffersChanged(Lifetime lifetime, Action<BankOffers> action)
        {
            _onDailyOffersChanged.Subscribe(lifetime, action);
        }

        public void ListenCrystalsOffersChanged(Lifetime lifetime, Action<BankOffers> action)
        {
            _onCrystalsOffersChanged.Subscribe(lifetime, action);
        }

        public void ListenTriggeredOffersChanged(Lifetime lifetime, Action<List<BankOffer>> action)
        {
            _onTriggeredOffersChanged.Subscribe(lifetime, action);
        }

        public void ListenPurchasingProcessActivate(Lifetime lifetime, Action<bool> action)
        {
            _onPurchasing.Subscribe(lifetime, action);
        }

        /// <summary>
        /// The price tier is turned into a store product id through GDConsts.ProductsByPrice. The
        /// server must capture the product for this unique offer before the store purchase starts.
        /// If capture is refused, a localized FailReason_ popup is shown and the offers are
        /// refreshed.
        /// </summary>
        public void PurchaseOffer(BankOffer item)
        {
            _purchasingItem = item;
            var productId = GDConsts.ProductsByPrice[item.PriceTier];

            var request = new CaptureProductRequest{
                ProductId = productId,
                UniqueOfferId = item.UniqueOfferId
            };
            Game.Rpc.CaptureProduct(request).Then(delegate(BoolAck result)
            {
                if (result.Result)
                {
                    // Signals subscribers that purchasing has started; both store callbacks fire
                    // false to end it.
                    _onPurchasing.Fire(true);
                    IAPService.Instance.PurchaseProduct(item, OnPurchaseSuccess, OnPurchaseFailed);
                }
                else
                {
                    Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data(){
                        Content = ScriptLocalization.Get($"FailReason_{result.ErrorMessageId}")
                    });
                    UpdateOffers();
                }
            });
        }

        private void OnPurchaseSuccess(PurchaseEventArgs e)
        {
            _onPurchasing.Fire(false);
            Debug.Log(_purchasingItem.OfferId + " purchase success");
            // Offers with no triggered type count as "special". For example, a triggered offer
            // with Multiplier 2, BundleType2 Daily and PriceTier 3 is named "trigger_2_Daily_3".
            var bundleType = _purchasingItem.TriggeredOfferType == TriggeredOfferType.None ? "special" : "trigger";
            var analyticsPackName = $"{bundleType}_{_purchasingItem.Multiplier}_{_purchasingItem.BundleType2}_{_purchasingItem.PriceTier}";
            Game.State.BankOffersManager.LogIAPSuccessToAnalytics(e, _purchasingItem, analyticsPackName);
        }

        private void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason reason)
        {
            _onPurchasing.Fire(false);
            Debug.Log(string.Format("Purchasing offer with id {0} failed. Reason: {1}", _purchasingItem.OfferId, reason));
            // A user cancellation ends silently; any other reason shows a localized FailReason_
            // popup.
            if (reason != PurchaseFailureReason.UserCancelled)
            {
                Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data(){
                    Content = ScriptLocalization.Get($"FailReason_{reason}")
                });
            }
        }

        public void ListenOnPurchse(Lifetime lifetime, Action<PurchaseEventArgs, BankOffer> action)
        {
            _onPurchse.Subscribe(lifetime, action);
        }

        /// <summary>
        /// Falls back to the store product's definition id when no pack name is given, as for
        /// callers outside OnPurchaseSuccess.
        /// </summary>
        public void LogIAPSuccessToAnalytics(PurchaseEventArgs e, BankOffer offer, string analyticsPackName = null)
        {
            var price = 0d;
            analyticsPackName = analyticsPackName ?? e.purchasedProduct.definition.id;
            try
            {
                var priceData = Game.Data.GetPriceDataByTier(offer.PriceTier);
                // The price is the Real-currency entry for the offer's tier. If the lookup throws,
                // including when no Real entry exists, the exception is logged and price stays 0.
                var realEntry = priceData.Prices.Find(i => i.Currency == (int)BankCurrency.Real);
                price = realEntry.Amount;
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            finally
            {
                // Sits in finally, so the analytics events and the purchase signal are sent even
                // when the price lookup failed.
                AnalyticsContext.LogIAPPurchaseSuccessEvent(e.purchasedProduct.transactionID,
                    e.purchasedProduct.metadata.localizedPriceString, offer.BundleType2, offer.Items.Items, offer.Multiplier,
                    price);
                AnalyticsContext.LogPayment(e, offer, price, analyticsPackName);
                _onPurchse.Fire(e, offer);
            }
        }
    }
}
