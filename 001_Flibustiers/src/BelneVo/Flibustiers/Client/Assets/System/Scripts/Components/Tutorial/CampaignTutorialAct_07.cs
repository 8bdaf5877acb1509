/*
 * Walks the player through training troops. From the city the arrow points at the army button. The
 * troops tab is narrowed to the Infantry1 unit, and that unit's info window is preset to 2 units
 * and points at the train button. While training runs, the player is steered to boost buttons and
 * to the CardTimeBoost_5m item in the shop. InProgress is read directly from the user army's
 * training queue. A timer listener remembers a train timer when it is added, and when that same
 * timer finishes it hides the arrow and closes all UI.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Timers;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    class CampaignTutorialAct_07 : CampaignTutorialStep
    {
        private bool needInfoButton = true;
        /// <summary>
        /// The most recently added train timer. Only this timer finishing triggers the cleanup in
        /// OnTimerChanged.
        /// </summary>
        private TimerInfo _trainTimer;

        public CampaignTutorialAct_07(CampaignActState act, Lifetime lifetime) : base(lifetime)
        {
            _act = act;
            
            Game.Timers.ListenTimerChange(Lifetime, OnTimerChanged);

            CheckProgress();
            LockBuildings();
        }

        public override bool InProgress
        {
            get { return !Game.State.UserArmy.IsTrainQueueEmpty(); }
        }

        private void OnTimerChanged(TimerId timerId, TimerManager.TimerAction action)
        {
            // Timer updates are ignored; only additions and finishes matter.
            if (action == TimerManager.TimerAction.Updated)
            {
                return;
            }

            TimerInfo timerInfo = Game.Timers.GetTimerInfo(timerId);
            // Timers of other kinds are skipped. A null info still passes, so a finish whose info
            // is no longer available can still match _trainTimer by id.
            if (timerInfo != null && timerInfo.TimerKind != TimerKind.TrainTimer)
            {
                return;
            }
            
            // A null info is never stored, so _trainTimer only ever holds a real train timer.
            if (action == TimerManager.TimerAction.Added && timerInfo != null)
            {
                _trainTimer = timerInfo;
            }
            
            if (action == TimerManager.TimerAction.Finished && _trainTimer != null && _trainTimer.Id.Equals(timerId))
            {
                arrow.Hide(true);
                Game.UI.Manager.CloseAll();
            }
        }

        /// <summary>
        /// Unlike the constructor, an update only replaces the act and re-locks buildings.
        /// </summary>
        public override void OnActUpdated(CampaignActState act)
        {
            _act = act;
            LockBuildings();
        }

        public override void OnTutorialAction(object obj)
        {
            // Act and quest state notifications and the campaign action anchor keep the arrow;
            // every other action hides it.
            if (obj is CampaignActState || obj is CampaignQuestState)
            {
                return;
            }
            
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonCampaignAction))
            {
                return;
            }
            
            arrow.Hide();
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            arrow.Hide();
            popup.Hide();
                
            if (kind == UIActionKind.UIClosed)
            {
                _currentTab = null;
                ProcessCity();
            }
            else if (kind == UIActionKind.PopupOpened)
            {
                _currentTab = null;
            }

            else if (kind == UIActionKind.WindowOpened)
            {

                // The troops tab is set up even after completion, since its tab locks and unit
                // filter always apply. The other windows are guided only before completion.
                if (obj is TroopsTab)
                {
                    var troopsTab = obj as TroopsTab;
                    ProcessTroopsTab(troopsTab);
                }
                
                if (IsComplete)
                {
                    return;
                }

                if (obj is CombatUnitInfo)
                {
                    var unitInfo = obj as CombatUnitInfo;
                    ProcessCombatUnitInfo(unitInfo);
                }
                
                if (obj is TrainingTab)
                {
                    var trainingTab = obj as TrainingTab;
                    ProcessTrainingTab(trainingTab);
                }
                
                if (obj is PurchaseShopItemsTab)
                {
                    var purchaseShopTab = obj as PurchaseShopItemsTab;
                    ProcessPurchaseShop(purchaseShopTab);
                }
                    
            }
        }

        void ProcessCity()
        {
            // The army prompt appears only before training starts. The boost arrow appears
            // whenever the queue is non-empty, including after completion, so at most one of the
            // two is shown.
            if ((!IsComplete && !InProgress))
            {
                popup.ShowSmallLocale("CampaignTut10_Text", PopupPosition.Upper);
                
                FindButtonInCoroutine(null, null, TutorialAnchorKind.ButtonArmy, ArrowDirection.ToDown, false);
            }
            
            if (!Game.State.UserArmy.IsTrainQueueEmpty())
            {
                FindButtonInCoroutine(null, null, TutorialAnchorKind.ButtonBoost, ArrowDirection.ToDown, false);
            }
        }
        
        void ProcessTroopsTab(TroopsTab tab)
        {
            // The toggles of parent window tabs 1 and 2 are made non-interactable, so the player
            // cannot switch to them.
            Transform btn = tab.ParentWindow.GetTabTransform(1);

            btn.GetComponent<Toggle>().interactable = false;
            
            Transform btnspecial = tab.ParentWindow.GetTabTransform(2);

            btnspecial.GetComponent<Toggle>().interactable = false;
            
            tab.InitForTutorial("Infantry1");
            // The Infantry1 setup is reapplied each time the tab's items are refilled.
            tab.OnItemsRefilled += delegate()
            {
                tab.InitForTutorial("Infantry1");
            };
            
            if (IsComplete)
            {
                return;
            }
      
            SetArrowToTabItemTarget(tab, "Infantry1");
        }

        void ProcessCombatUnitInfo(CombatUnitInfo tab)
        {
            _currentTab = tab.transform;
            
            if ((IsComplete || InProgress))
            {
                return;
            }
            
            // The train slider is preset to 2 before the window is locked for the tutorial.
            tab.SetTrainSliderValue(2);

            tab.LockForTutorial();


            
            // _currentTab was just set to this tab's transform, so this looks up the same
            // component. Only the Infantry1 unit gets the train prompt and the train-button arrow.
            if (!InProgress && !IsComplete && _currentTab != null)
            {
                CombatUnitInfo combatUnitInfo = _currentTab.GetComponent<CombatUnitInfo>();
                if (combatUnitInfo != null && (string)combatUnitInfo.GetTutorialValue() == "Infantry1")
                {
                    popup.ShowSmallLocale("CampaignTut19_Text", PopupPosition.Upper);
                    FindButtonInCoroutine(_currentTab, null, TutorialAnchorKind.ButtonTrain, ArrowDirection.ToDown, false);
                }
            }
        }

        void ProcessTrainingTab(TrainingTab tab)
        {
            if (InProgress)
            {
                // The boost prompt is shown only if the boost button was actually found in the
                // training tab.
                if (utils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonBoost, ArrowDirection.ToDown, false))
                {
                    popup.ShowSmallLocale("CampaignTut28_Text", PopupPosition.Upper);
                }
            }
        }
        
        void ProcessPurchaseShop(PurchaseShopItemsTab tab)
        {
            // Scans every item widget under the container. Only the first with the
            // CardTimeBoost_5m tutorial value gets an arrow on its apply-boost button, with the
            // container's parent passed as the second argument.
            List<GenericItemWidget> widgets = new List<GenericItemWidget>();
            tab.ItemsContainer.GetComponentsInChildren<GenericItemWidget>(widgets);
            foreach (GenericItemWidget widget in widgets)
            {
                if ((string)widget.GetTutorialValue() == "CardTimeBoost_5m")
                {
                    FindButtonInCoroutine(widget.transform, tab.ItemsContainer.parent, TutorialAnchorKind.ButtonApplyBoost, ArrowDirection.ToDown, false);
                    return;
                }
            }
        }

        public override void Finish()
        {
            // Analytics receive the value 7, matching this class, before the base step finishes.
            Game.TutorialManager.SendAnalitics(7);
            base.Finish();
        }
    }
}
