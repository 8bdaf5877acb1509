/*
 * Drives the campaign tutorial over its whole run. A child lifetime holds every subscription to
 * campaign and UI events. A start step runs first, and when it finishes, the step for the current
 * act takes over. Each act change that GetActStep maps to a step finishes the old step and starts
 * the new one. Updates for the same act are forwarded instead. When the step for act "9" finishes,
 * a closing step runs, and its completion fires the finish signal and terminates the lifetime.
 * Arrow guidance in the campaign act tab relies on the tab reference tracked from UI open and
 * close events.
 */
using System;
using System.Collections.Generic;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial.CampaignTutorial;
using BelneVo.Flibustiers.Common.Api;
using GUI = Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Core;

public class CampaignTutorialManager
{
    /// <summary>
    /// Raised once when the closing step finishes. Subscribers attach through
    /// SubscribeOnTutorialFinish.
    /// </summary>
    Utils.Signal _onFinish;

    private readonly LifetimeDefinition     _lifetimeDefinition;
    private Lifetime                        _lifetime => _lifetimeDefinition.Lifetime;
    
    private CampaignTutorialStep            _currentActStep;
    private CampaignActState                _currentAct;
    
    private bool                            _waitForFinishStep;

    private TutorialAnalyticsManager        _tutorialAnalytics;
    
    public CampaignTutorialStep             CurrentStep => _currentActStep;

    public CampaignTutorialManager(Lifetime lifetime)
    {
        // Defines a child of the given lifetime, so FinishTutorial can end everything registered
        // here without ending the parent.
        _lifetimeDefinition = Lifetimes.Define(lifetime);
        _onFinish = new Utils.Signal(_lifetime);
    }

    public void InitCampaignTutorial()
    {
        // The state is captured here, but the finish callback below reads the current chapter's
        // act only when the start step finishes.
        var campaignState = Game.State.CampaignManager.State;
        
        _tutorialAnalytics = new TutorialAnalyticsManager(_lifetime);
        
        // Subscriptions are registered before the first step starts, so events raised during Start
        // already reach the handlers.
        Game.State.CampaignManager.SubscribeOnActChanged(_lifetime, OnCampaignActChanged);
        Game.State.CampaignManager.SubscribeOnQuestCompleted(_lifetime, OnQuestCompleted);
        
        UI.Manager.SubscribeOnTutorialAction(_lifetime, OnTutorialAction);
        UI.Manager.SubscribeOnUIAction(_lifetime, OnUIAction);
        
        _currentActStep = new CampaignTutorialStart(_lifetime);
        _currentActStep.Init();
        // The start step's finish handler swaps in the step for the current act and starts it at
        // once.
        _currentActStep.SubscribeOnFinish(_lifetime, () =>
        {
            _currentAct = campaignState.CurrentChapter.CurrentAct;
            _currentActStep = CampaignTutorialUtils.GetActStep(_currentAct, _lifetime);
            _currentActStep.Start();
        });
        _currentActStep.Start();
    }

    /// <summary>
    /// The parameter shadows the field, so the callback lives as long as the caller's lifetime, not
    /// the manager's.
    /// </summary>
    public void SubscribeOnTutorialFinish(Lifetime _lifetime, Action callback) => _onFinish.Subscribe(_lifetime, callback);

    private void OnCampaignActChanged(CampaignActState state)
    {
        // For the same act id, the new state is stored and forwarded. Completion is then rechecked
        // without replacing the step.
        if(_currentAct != null && _currentAct.ActId.Id == state.ActId.Id)
        {
            // update act progress, skip act step change
            _currentAct = state;
            _currentActStep.OnActUpdated(state);
            CheckActComplete();
            CheckCanFinish();
            return;
        }

        CampaignTutorialStep newStep = CampaignTutorialUtils.GetActStep(state, _lifetime);
        // When the new act has no step, the current step is finished, unless it is already the
        // closing step.
        if(newStep  == null && _currentActStep != null && !(_currentActStep is CampaignTutorialFinish))
        {
            _currentActStep.Finish();
        }
        
        if(newStep != null)
        {
            _currentAct = state;
            _currentActStep?.Finish();
            _currentActStep = null;
            _currentActStep = newStep;
            _currentActStep.SubscribeOnFinish(_lifetime, OnStepFinished);
            _currentActStep.Start();
        }
        else if(TutorialManager.TutorialProgress.Progress != 100)
        {
            OnStepFinished();
        }
    }

    private void OnQuestCompleted(List<CampaignQuestState> quests)
    {
        if(_currentActStep != null)
        {
            // Each completed quest replaces its entry in the step's act. The arrows are then
            // searched again, because claim buttons may have appeared.
            quests.ForEach(quest =>
            {
                _currentActStep.OnQuestUpdated(quest);
            });
        }

        TryFindActionButton();
        CheckCanFinish();
    }

    private void OnTutorialAction(object obj)
    {
        if(obj is CampaignActState state) CampaignTutorialUtils.ProcessAct(state);
        if(obj is CampaignQuestState quest) CampaignTutorialUtils.ProcessQuest(quest);
        
        if(_currentActStep != null)
            _currentActStep.OnTutorialAction(obj);

        if (TutorialManager.TutorialUtils.IsAnchor(obj, TutorialAnchorKind.ButtonCampaignQuestClaim))
        {
            // The claim anchor component is destroyed after use, so later searches no longer find
            // that button.
            UnityEngine.Object.Destroy(obj as TutorialAnchor);
        }
    }

    private void OnUIAction(UIActionKind kind, object obj)
    {
        if(_currentActStep != null)
           _currentActStep.OnUIAction(kind, obj);
        
        // Closing a UI or top window may reveal the city, so completion guidance is rechecked.
        if(kind == UIActionKind.UIClosed || kind == UIActionKind.TopWindowClosed)
        {
            CheckActComplete();
        }

        if (kind == UIActionKind.TabOpened && obj is GUI.Tabs.CampaignActTab)
        {
            _campaignActTab = obj as GUI.Tabs.CampaignActTab;
            CheckCanFinish();
        }

        if (kind == UIActionKind.TabOpened && obj is ChangeNameAndUserPicTab)
        {
            TutorialArrow.GetInstance().Hide();
        }

        if (kind == UIActionKind.TabClosed && obj is GUI.Tabs.CampaignActTab)
        {
            _campaignActTab = null;
        }
        
        if (kind == UIActionKind.TopWindowOpened && obj is CampaignActClaimWindow)
        {
            // Waits 0.5 on the Timeline before searching for the claim button, so the window's
            // content has time to appear.
            Timeline.AddAction(() =>
            {
                TutorialManager.TutorialUtils.TryFindButton(obj as UnityEngine.Transform, TutorialAnchorKind.ButtonCampaignClaim, ArrowDirection.ToDown);
            }, 0.5f);
        }
        
        if (kind == UIActionKind.TopWindowOpened && obj is LevelUpWindow)
        {
            Timeline.AddAction(() =>
            {
                TutorialManager.TutorialUtils.TryFindButton(obj as UnityEngine.Transform, TutorialAnchorKind.ButtonClaimLevelUp, ArrowDirection.ToDown);
            }, 0.5f);
        }

        if (kind == UIActionKind.TopWindowOpened && obj is VipLevelUpWindow)
        {
            Timeline.AddAction(() =>
            {
                TutorialManager.TutorialUtils.TryFindButton(obj as UnityEngine.Transform, TutorialAnchorKind.ButtonClaimVipLevelUp, ArrowDirection.ToDown);
            }, 0.5f);
        }
        
        if (kind == UIActionKind.TopWindowClosed && obj is CampaignActClaimWindow)
        {
            CheckSubsteps(obj as CampaignActClaimWindow);
        }
    }

    private void CheckActComplete()
    {
        // Points back to the quests button only when the act is complete and no UI controller is
        // active.
        if(_currentAct is null || _currentActStep is null) return;

        if(_currentAct.Status == CampaignItemStatus.Completed || _currentActStep.IsComplete)
        {
            if(!UI.Manager.HasActiveController)
            {
                _currentActStep.FindCampaignButton();
            }
        }
    }

    private void CheckCanFinish()
    {
        if(_currentAct is null || _currentActStep is null) return;
        // Runs only while a UI controller is active and the current tab is the campaign act tab.
        if(!UI.Manager.HasActiveController) return;

        var tab = UI.Manager.GetCurrentTab() as GUI.Tabs.CampaignActTab;
        if (tab == null) return;

        if(_currentAct.Status == CampaignItemStatus.Completed || _currentActStep.IsComplete)
        {
            // The finish button gets the arrow first. The delayed action-button search below still
            // runs, and it can move the arrow to a higher-priority button.
            TutorialManager.TutorialUtils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonCampaignActFinish, ArrowDirection.ToUp);
        }

        TryFindActionButton();
    }

    private void OnStepFinished()
    {
        // Only the step for act "9" leads to the closing step. Every other finished step leaves
        // the manager waiting for the next act change.
        if(_currentActStep is not null && _currentActStep.Act is not null && _currentActStep.Act.ActId.Id == "9")
        {
            _currentActStep = null;
            _currentActStep = new CampaignTutorialFinish(_lifetime);
            _currentActStep.Init();
            _currentActStep.SubscribeOnFinish(_lifetime, FinishTutorial);
            TutorialArrow.GetInstance().Hide();
            _currentActStep.Start();
        }
    }

    private void FinishTutorial()
    {
        _onFinish.Fire();
        // Fires the signal before terminating, so subscribers are called while their lifetime is
        // still alive.
        _lifetimeDefinition.Terminate();
    }

    private void CheckSubsteps(CampaignActClaimWindow tab)
    {
        // Closing the claim window for act "7" hides the popup and starts the VIP status mini
        // tutorial instead of searching for the next button.
        if(tab.ClaimedAct.ActId.Id == "7")
        {
            TutorialManager.PopupManager.Hide();
            TutorialManager.MiniTutorialManager.TryStartMiniTutorial(MiniTutorialKind.VipStatus);
        }
        else
        {
            TryFindActionButton();
        }
    }

    #region Helpers

    /// <summary>
    /// Set when the campaign act tab opens and cleared when it closes. It is null whenever that tab
    /// is not on screen.
    /// </summary>
    private GUI.Tabs.CampaignActTab _campaignActTab;
    private void TryFindActionButton()
    {
        if (_campaignActTab == null) return;
        
        // Tries the claim, quest action, act action and act finish anchors in that order, and
        // stops at the first one TryFindButton reports found. The tab is checked again inside the
        // delay because it may have closed in the meantime.
        Timeline.AddAction(() =>
        {
            if (_campaignActTab == null) return;
            if (TutorialManager.TutorialUtils.TryFindButton(_campaignActTab.transform, TutorialAnchorKind.ButtonCampaignQuestClaim, ArrowDirection.ToUp))
                return;
            if (TutorialManager.TutorialUtils.TryFindButton(_campaignActTab.transform, TutorialAnchorKind.ButtonCampaignQuestAction, ArrowDirection.ToUp))
                return;
            if (TutorialManager.TutorialUtils.TryFindButton(_campaignActTab.transform, TutorialAnchorKind.ButtonCampaignAction, ArrowDirection.ToUp))
                return;
            if (TutorialManager.TutorialUtils.TryFindButton(_campaignActTab.transform, TutorialAnchorKind.ButtonCampaignActFinish, ArrowDirection.ToUp))
                return;
        }, 0.5f);
    }

    #endregion
}
