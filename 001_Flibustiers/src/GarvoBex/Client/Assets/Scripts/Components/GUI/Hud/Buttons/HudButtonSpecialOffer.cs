/*
 * One HUD button stands for either a triggered offer or a special offer from the bank offers
 * manager. CheckVisibility runs at start and on every bank or triggered offer change. It picks the
 * state, rebinds, and shows the object only if one of the offers applies; a triggered offer takes
 * precedence. The timer binding and the special-offer test both go through CheckTimerIsOn, which
 * also stores the end time that TimeText displays. No offer shows during a tutorial.
 */
using System;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;

using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    /// <summary>
    /// Controller for Special offer and Triggered offer button on Hud.
    /// </summary>
    public class HudButtonSpecialOffer : AHudControl
    {
        /// <summary>
        /// Offer types.
        /// </summary>
        enum OffersButtonState
        {
            /// <summary>
            /// Undefined means neither offer applies; OpenOffer then shows an error.
            /// </summary>
            Undefined,
            TriggeredOffer,
            SpecialOffer
        }

        /// <summary>
        /// End of offer time.
        /// </summary>
        private long _minTime;

        /// <summary>
        /// Reset and recomputed on every CheckVisibility call.
        /// </summary>
        private OffersButtonState _buttonState = OffersButtonState.Undefined;

        [Bindable(ReturnType = typeof(OffersButtonState))]
        private Enum ButtonState
        {
            get { return _buttonState; }
        }

        [Bindable]
        private bool TimerIsOn { get { return CheckTimerIsOn(_buttonState); } }

        /// <summary>
        /// Shows whatever end time the most recent CheckTimerIsOn call left in _minTime.
        /// </summary>
        [Bindable]
        private string TimeText { get { return _minTime.ToLocalUtcTimeString(); } }

        private bool SpecialOffer
        {
            get
            {
                if (TutorialManager.TutorialInProgress)
                {
                    return false;
                }

                // A special offer counts only when its timer is running or the daily bonus button
                // is shown.
                if (!CheckTimerIsOn(OffersButtonState.SpecialOffer) && !Game.State.BankOffersManager.ShowDailyBonusButton)
                    return false;

                var specialOffers = Game.State.BankOffersManager.GetSpecialOffers();

                // The list must be non-empty and its first entry non-null.
                return specialOffers.Count > 0 && specialOffers.FirstOrDefault() != null;
            }
        }

        private bool TriggeredOffer
        {
            get
            {
                if (TutorialManager.TutorialInProgress)
                {
                    return false;
                }

                return !Game.State.BankOffersManager.TriggeredOffers.IsEmpty();
            }
        }


        protected override void OnInitialize()
        {
            Game.State.BankOffersManager.ListenBankOffersChanged(_lifetime, (offers) =>
            {
                CheckVisibility();
            });

            Game.State.BankOffersManager.ListenTriggeredOffersChanged(_lifetime, (offers) =>
            {
                CheckVisibility();
            });

            CheckVisibility();
        }

        private void CheckVisibility()
        {
            _buttonState = OffersButtonState.Undefined;

            if (SpecialOffer)
            {
                _buttonState = OffersButtonState.SpecialOffer;
            }

            // Checked second so that a triggered offer overrides a special one when both apply.
            if (TriggeredOffer)
            {
                _buttonState = OffersButtonState.TriggeredOffer;
            }

            RebindAll();

            // Both checks run again here, so the button's visibility uses the latest offer data
            // even if it changed during the rebind.
            gameObject.SetActive(TriggeredOffer || SpecialOffer);
        }

        private bool CheckTimerIsOn(OffersButtonState state)
        {
            switch (state)
            {
                case OffersButtonState.TriggeredOffer:
                    {
                        // Only offers with a positive end time count, and the earliest one wins.
                        // Example: end times 0, 500 and 300 give 300.
                        var triggeredOffers = Game.State.BankOffersManager.TriggeredOffers.Where(of => of.EndTimeUtc > 0).ToList();
                        _minTime = triggeredOffers.Count > 0 ? triggeredOffers.Min(of => of.EndTimeUtc) : 0;
                        return _minTime != 0;
                    }

                case OffersButtonState.SpecialOffer:
                    {
                        var specialOffers = Game.State.BankOffersManager.GetSpecialOffers();
                        var specialOfferIsOn = specialOffers.Count > 0 && specialOffers.FirstOrDefault() != null;
                        if(specialOfferIsOn)
                        {
                            // EndTimeUtc is read as DateTime ticks. If the first special offer has
                            // already ended, the manager is asked to refresh all offers.
                            if (new DateTime(specialOffers.First().EndTimeUtc, DateTimeKind.Utc).ToLocalTime() <= DateTimeOffset.UtcNow)
                                Game.State.BankOffersManager.UpdateAllOffers();
                        }
                        // Uses the first special offer's end time, not the minimum over all
                        // special offers.
                        _minTime = specialOfferIsOn ? specialOffers.First().EndTimeUtc : 0;
                        // An end time of 0 means no timer.
                        return _minTime != 0;
                    }
            }
            // Undefined has no timer.
            return false;
        }

        /// <summary>
        /// Open special or triggered offer depending on the button state.
        /// </summary>
        public void OpenOffer()
        {
            switch (_buttonState)
            {
                case OffersButtonState.SpecialOffer:
                    // The offer is checked again at click time; if it is gone, the click does
                    // nothing.
                    if (SpecialOffer)
                        UI.GetTab(WindowId.BankOffers, 2).Open();
                    break;
                case OffersButtonState.TriggeredOffer:
                    if (TriggeredOffer)
                        UI.GetTab(WindowId.TriggeredOffers).Open();
                    break;
                default:
                    // Reached only when the state is Undefined.
                    UI.Manager.ShowError(ScriptLocalization.BankOffer_SpecialOfferMissed);
                    break;
            }
        }
    }
}
