/*
 * Runs short guided tutorials one at a time and records which ones the player has completed in the
 * shared tutorial progress list. Nothing is hooked up until Init runs and the campaign manager
 * reports it is ready. After that, window openings, game state changes and a one-time after-party
 * check each call TryStartMiniTutorial. That method skips any kind already marked done, then
 * StartMiniTutorial builds the matching step, subscribes to its finish and starts it. When a forge
 * step ends successfully, OnMiniTutorialFinished moves straight into the next forge step, and only
 * signals listeners once the chain is over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialManager
    {
        /// <summary>
        /// Passed to every step and subscription; once it is terminated, OnWindowOpen ignores
        /// further window events.
        /// </summary>
        private Lifetime _lifetime;
        /// <summary>
        /// Holds the regular step that is running; a non-null value is what makes InProgress true
        /// and turns away new requests.
        /// </summary>
        private TutorialStep _currentStep;
        /// <summary>
        /// Keeps the last started kind after its step ends, which is why ActiveMiniTutorial reports
        /// None whenever no step is running.
        /// </summary>
        private MiniTutorialKind _currentStepKind;
        
        /// <summary>
        /// A separate slot for the after-party step so it neither blocks nor is blocked by regular
        /// steps; nothing here sets it back to null, so at most one after-party step is ever
        /// created per manager.
        /// </summary>
        private TutorialStep _afterPartyStep;

        private Utils.Signal<MiniTutorialKind> _onStepFinished;

        public MiniTutorialManager(Lifetime lifetime)
        {
            _lifetime = lifetime;
            _onStepFinished = new Utils.Signal<MiniTutorialKind>(lifetime);
        }

        public bool InProgress => _currentStep != null;

        public MiniTutorialKind ActiveMiniTutorial => _currentStep == null ? MiniTutorialKind.None : _currentStepKind;

        /// <summary>
        /// Call once after construction; every subscription waits until the campaign manager has
        /// finished initialising.
        /// </summary>
        public void Init()
        {
            Game.State.CampaignManager.SubscribeOnManagerInitedAction(_lifetime, () =>
            {
                Game.UI.Manager.SubscribeOnOpen(_lifetime, OnWindowOpen);

                // Every state change attempts SpecialOffer; once it is marked done, or while
                // another step runs, the attempt returns without creating anything.
                Game.Manager.ListenStateChanged(_lifetime, () =>
                {
                    TryStartMiniTutorial(MiniTutorialKind.SpecialOffer);
                });
                
                // Checked only once, when the campaign manager becomes ready, not on later state
                // changes.
                CheckIfCanStartAfterPartyTutorial();
            });
        }

        private void CheckIfCanStartAfterPartyTutorial()
        {
            if (Game.State.CampaignManager.IsAfterPartyTutorialEnabled())
            {
                Game.CoroutineProvider.StartCoroutine(WaitInitCityAndStart(StartAfterPartyTutorial));
            }
        }

        private void StartAfterPartyTutorial()
        {
            TryStartMiniTutorial(MiniTutorialKind.TutorialAfterParty);
        }

        private IEnumerator WaitInitCityAndStart(Action action)
        {
            // Polls once per frame, with no time limit, until the city root, its viewport and its
            // camera all exist.
            while (Game.CityRoot == null || Game.CityRoot.Viewport == null || Game.CityRoot.Viewport.Camera == null)
            {
                yield return null;
            }
            
            action.Invoke();
        }

        /// <summary>
        /// Maps the window just opened to a tutorial: Forge prefers fuse over craft, and Referral
        /// has no CanStart check, only the done check. The task queue tab is checked separately
        /// afterwards, but if a window step has just started, that second request is turned away by
        /// InProgress.
        /// </summary>
        private void OnWindowOpen()
        {
            if (_lifetime.IsTerminated)
            {
                return;
            }

            var controller = Game.UI.Manager.GetCurrentController();
            if (controller != null && controller is GenericWindow genericWindow)
            {
                switch (genericWindow.WindowType)
                {
                    case TutorialWindowKind.Forge:
                        if (MiniTutorialForgeFuse.CanStart())
                        {
                            TryStartMiniTutorial(MiniTutorialKind.ForgeFuse);
                        }
                        else if (MiniTutorialForgeCraft1.CanStart())
                        {
                            TryStartMiniTutorial(MiniTutorialKind.ForgeCraft);
                        }
                        break;
                    case TutorialWindowKind.Workshop:
                        if (MiniTutorialWorkshop.CanStart())
                        {
                            TryStartMiniTutorial(MiniTutorialKind.WorkshopInsertGem);
                        }
                        break;
                    case TutorialWindowKind.Referral:
                        TryStartMiniTutorial(MiniTutorialKind.Referral);
                        break;
                }
            }

            var tab = Game.UI.Manager.GetCurrentTab();
            if (tab != null && tab is TaskQueueTab && MiniTutorialSecondBuilder.CanStart())
            {
                TryStartMiniTutorial(MiniTutorialKind.SecondBuilder);
            }
        }

        /// <summary>
        /// The public path that respects completion; StartMiniTutorial called directly ignores the
        /// done flag.
        /// </summary>
        public void TryStartMiniTutorial(MiniTutorialKind kind)
        {
            if (MiniTutorialIsDone(kind))
            {
                return;
            }

            StartMiniTutorial(kind);
        }

        public void StartMiniTutorial(MiniTutorialKind kind)
        {
            // After-party skips the InProgress check, so it can run alongside a regular step.
            if (kind == MiniTutorialKind.TutorialAfterParty)
            {
                StartAfterParty();
                return;
            }            
            
            // A request made while a step runs is turned away and leaves the running step's kind.
            if (InProgress)
            {
                return;
            }
            _currentStepKind = kind;

            switch (kind)
            {
                case MiniTutorialKind.UpgradeHeroSkills:
                    _currentStep = new MiniTutorialSkills(_lifetime);
                    break;
                case MiniTutorialKind.ForgeCraft:
                    _currentStep = new MiniTutorialForgeCraft1(_lifetime);
                    break;
                case MiniTutorialKind.ForgeFuse:
                    _currentStep = new MiniTutorialForgeFuse(_lifetime);
                    break;
                case MiniTutorialKind.WorkshopInsertGem:
                    _currentStep = new MiniTutorialWorkshop(_lifetime);
                    break;
                case MiniTutorialKind.VipStatus:
                    _currentStep = new MiniTutorialVip(_lifetime);
                    break;
                case MiniTutorialKind.SecondBuilder:
                    _currentStep = new MiniTutorialSecondBuilder(_lifetime);
                    break;
                case MiniTutorialKind.SpecialOffer:
                    _currentStep = new MiniTutorialSpecialOffer(_lifetime);
                    break;
                case MiniTutorialKind.Referral:
                    _currentStep = new MiniTutorialReferral(_lifetime);
                    break;
                default:
                    break;
            }
            
            // Subscribing before Start matters because some steps, such as MiniTutorialSkills and
            // MiniTutorialSpecialOffer, can call Finish from inside Start.
            _currentStep.SubscribeOnFinish(_lifetime, OnMiniTutorialFinished);
            _currentStep.Start();
        }

        public void StartAfterParty()
        {
            if (_afterPartyStep != null)
            {
                return;
            }

            // No finish subscription is made, so the end of this step neither fires
            // _onStepFinished nor clears the slot.
            _afterPartyStep = new MiniTutorialAfterParty(_lifetime);
            _afterPartyStep.Start();
        }

        /// <summary>
        /// Forge chain example: a successful fuse with crafting available runs Craft1, a successful
        /// Craft1 runs Craft2, and when Craft2 ends the signal fires once with ForgeFuse. A failed
        /// fuse, or a successful one where crafting can't start, goes straight to the signal.
        /// </summary>
        private void OnMiniTutorialFinished()
        {
            if (_currentStep is MiniTutorialForgeFuse fuse && fuse.SuccessFinished)
            {
                // Cleared first so that, if Craft1 can't start, the following type check sees null
                // and falls through to the finish signal.
                _currentStep = null;
                if (MiniTutorialForgeCraft1.CanStart())
                {
                    _currentStep = new MiniTutorialForgeCraft1(_lifetime);
                    _currentStep.SubscribeOnFinish(_lifetime, OnMiniTutorialFinished);
                    _currentStep.Start();
                    return;
                }
            }
            if (_currentStep is MiniTutorialForgeCraft1 craft1 && craft1.SuccessFinished)
            {
                _currentStep = null;
                _currentStep = new MiniTutorialForgeCraft2(_lifetime);
                _currentStep.SubscribeOnFinish(_lifetime, OnMiniTutorialFinished);
                _currentStep.Start();
                return;
            }
            
            _currentStep = null;
            // Fires with the kind that started the step, which after a forge chain is the kind
            // first asked for.
            _onStepFinished.Fire(_currentStepKind);
        }

        /// <summary>
        /// The subscription ends together with the lifetime passed in.
        /// </summary>
        public void ListernOnStepFinished(Lifetime lifetime, Action<MiniTutorialKind> action)
        {
            _onStepFinished.Subscribe(lifetime, action);
        }
        
        /// <summary>
        /// A kind counts as done only when a progress pair has its numeric value as Key and Data
        /// equal to 1; a pair with any other Data is treated as not done.
        /// </summary>
        public bool MiniTutorialIsDone(MiniTutorialKind kind)
        {
            return Game.TutorialManager.TutorialProgress.TutorialProgressEx.Any(pair => pair.Key == (long)kind && pair.Data == 1);
        }
        
        /// <summary>
        /// Adds the pair locally and sends it over RPC only when no pair exists for the kind. An
        /// existing pair is left unchanged whatever its Data, so repeated calls send nothing.
        /// </summary>
        public void SetStepDone(MiniTutorialKind kind)
        {
            var value = Game.TutorialManager.TutorialProgress.TutorialProgressEx.Find(pair => pair.Key == (long)kind);
            if (value == null)
            {
                var progressPair = new TutorialProgressPair((long)kind, 1);
                Game.TutorialManager.TutorialProgress.TutorialProgressEx.Add(progressPair);
                Game.Rpc.SetTutorialProgressEx(progressPair);
            }
        }
    }
}
