/*
 * Steers the player toward special bank offers once the citadel reaches a target level, picked at
 * random per device. That level and whether the intro popup has been shown are both stored in
 * PlayerPrefs. Start ends at once unless the level is reached and special offers exist. Otherwise
 * it listens to UI actions, purchases and offer changes. At exactly the target level, with no
 * window open and the popup not yet shown, it waits for the city view and then shows the popup
 * with an arrow at the bank button. Opening a bundle detail tab moves the arrow to the buy button;
 * only buying a special offer marks the step done.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.State;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialSpecialOffer : MiniTutorialStep
    {
        private const string GIRL_SHOWN_KEY = "SpecialOfferTutor_GirlShown";
        private const string TARGET_LEVEL_KEY = "SpecialOfferTutor_TargetLevel";
        
        public MiniTutorialSpecialOffer(Lifetime lifetime) 
            : base(lifetime)
        {
        }

        private bool GirlWasShown
        {
            // Stored as 0 or 1; a missing key reads as not shown.
            get => PlayerPrefs.GetInt(GIRL_SHOWN_KEY, 0) == 1;
            set
            {
                PlayerPrefs.SetInt(GIRL_SHOWN_KEY, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        
        /// <summary>
        /// A stored 0 means no target has been chosen yet. Random.Range with int arguments excludes
        /// the upper bound, so the index is 0 to 2 and the level is 5, 7 or 8. The choice is saved
        /// so later sessions use the same level.
        /// </summary>
        private int TargetCitadelLevel
        {
            get
            {
                var savedLevel = PlayerPrefs.GetInt(TARGET_LEVEL_KEY, 0);
                if (savedLevel == 0)
                {
                    int[] values = new int[] { 5, 7, 8 }; 
                    savedLevel = values[UnityEngine.Random.Range(0,3)];
                    PlayerPrefs.SetInt(TARGET_LEVEL_KEY, savedLevel);
                    PlayerPrefs.Save();
                }
                return savedLevel;
            }
        }
        
        private int CitadelLevel => Game.State.City.GetMaxLevelBuildingByType(BuildingType.Citadel).Level;

        public static bool CanStart()
        {
            return true;
        }

        public override void Start()
        {
            bool hasOffers = Game.State.BankOffersManager.HasSpecialOffers;
            
            // Example with target 7: citadel 6 ends here; citadel 7 with offers continues; citadel
            // 9 continues but reaches the else branch below and finishes there, unless a window is
            // already open.
            if (CitadelLevel < TargetCitadelLevel || !hasOffers)
            {
                Finish();
                return;
            }
            
            Game.UI.Manager.SubscribeOnTutorialAction(Lifetime, OnTutorialAction);
            Game.UI.Manager.SubscribeOnUIAction(Lifetime, OnUIAction);
            
            Game.State.BankOffersManager.ListenOnPurchse(Lifetime, TrySetStepAsDone);
            Game.State.BankOffersManager.ListenBankOffersChanged(Lifetime, (offers) => OnSpecialOffersUpdated()); 

            // If a window is already open, the step stays active and reacts only to UI, purchase
            // and offer events; the popup is not attempted.
            if (Game.UI.Manager.GetCurrentController())
            {
                return;
            }

            if (CitadelLevel == TargetCitadelLevel && !GirlWasShown && hasOffers)
            {
                Game.CoroutineProvider.StartCoroutine(ShowGirlPopup());
            }
            else
            {
                Finish();
            }
        }
        
        private global::System.Collections.IEnumerator ShowGirlPopup()
        {
            // Checks every half second, with no time limit, until no window is active and the game
            // is in the City state.
            while (true)
            {
                if (!Game.UI.Manager.HasActiveController && Game.Manager.CurrentState == GameState.City)
                {
                    break;
                }
                yield return new WaitForSeconds(0.5f);
            }
            
            popup.ShowBigLocale("SpecialOfferGirl_Text");
            // Saved only after the popup is shown, so it appears at most once per device.
            GirlWasShown = true;
            
            utils.TryFindButton(null, TutorialAnchorKind.ButtonBank);
        }

        public override void OnTutorialAction(object obj)
        {
            
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            // Any other UI action, including opening a different tab, ends the step without
            // marking it done.
            if (kind == UIActionKind.OpenTab && obj is BundleDetailTab)
            {
                popup.Hide();
                arrow.Hide(false);
                HighlightBuyButton((BundleDetailTab)obj);
            }
            else
            {
                Finish();
            }
        }
        
        private void OnSpecialOffersUpdated()
        {
            // Re-highlights only while a window is open and its current tab is a bundle detail
            // tab.
            if (!Game.UI.Manager.HasActiveController) return;

            if (Game.UI.Manager.GetCurrentTab() is BundleDetailTab)
            {
                HighlightBuyButton(Game.UI.Manager.GetCurrentTab() as BundleDetailTab);
            }
        }
        
        private void HighlightBuyButton(BundleDetailTab tab)
        {
            // With no special offers left, the arrow is hidden and no search is started.
            if (!Game.State.BankOffersManager.HasSpecialOffers)
            {
                arrow.Hide(true);
                return;
            }  

            // The check returns false until the buy button exists and is active in the hierarchy,
            // and only then places the arrow against the viewport of the first ScrollRect under
            // the tab.
            Game.CoroutineProvider.StartCoroutine(utils.WaitForTrue(() => {
                Transform buyButton = utils.FindButton(tab, TutorialAnchorKind.ButtonBank_Buy);
                
                if (buyButton == null || !buyButton.gameObject.activeInHierarchy) 
                    return false;

                ScrollRect scrollRect = tab.transform.GetComponentInChildren<ScrollRect>();
                
                arrow.Show(buyButton, scrollRect.viewport, ArrowDirection.ToDown);
                
                return true;
            }));
        }

        private void TrySetStepAsDone(PurchaseEventArgs e, BankOffer offer)
        {
            // Purchases of ordinary offers, or a null offer, leave the step running.
            if (offer != null && offer.IsSpecialOffer == true)
            {
                SetStepDone(MiniTutorialKind.SpecialOffer);
                Finish();
            }
        }

        /// <summary>
        /// Does not call SetStepDone, so ending in any way other than a special-offer purchase lets
        /// the tutorial run again later.
        /// </summary>
        public override void Finish()
        {
            popup.Hide();
            arrow.Hide(false);

            base.Finish();
        }
    }
}
