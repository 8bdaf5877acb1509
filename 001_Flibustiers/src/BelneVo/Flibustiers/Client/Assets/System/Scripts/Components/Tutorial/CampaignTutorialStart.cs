/*
 * Runs the first campaign tutorial step: it locks the city, shows an intro popup, and points the
 * arrow at the quests button. Opening the campaign act tab or the construction tab finishes the
 * step. The manager then hands control to the step for the current act. UI closes restart the
 * button search, and any other UI action hides the arrow.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using GUI = Flibustiers.Client.System.Scripts.Components.GUI;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Core;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class CampaignTutorialStart : CampaignTutorialStep
    {
        /// <summary>
        /// Guards the intro popup so a repeated Start call does not show it a second time.
        /// </summary>
        private bool _startPopupWasShown;
        
        public CampaignTutorialStart(BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime) : base(lifetime) {}
        
        /// <summary>
        /// Judges completion by the live campaign state rather than by _act. The step counts as
        /// done as soon as the current act id is anything other than "1".
        /// </summary>
        public override bool IsComplete => Game.State.CampaignManager.CurrentAct.ActId.Id != "1";
        
        public override void OnTutorialAction(object obj)
        {
            // Any tutorial action dismisses whatever popup is open.
            popup.Hide();
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            // A closed UI returns the player to the city, so the search for the quests button
            // starts again. Every other action kind hides the arrow first, so a stale arrow never
            // stays on the new screen.
            if (kind == UIActionKind.UIClosed)
            {
                FindCampaignButton();
            }
            else
            {
                arrow.Hide();
            }
            
            if (kind == UIActionKind.TabOpened)
            {
                if (obj is GUI::Tabs.CampaignActTab)
                {
                    if(!IsComplete)
                    {
                        // The Continue callback captures the opened tab. The arrow search only
                        // starts once the player dismisses the second popup.
                        popup.ShowBigLocale("CampaignTut2_Text", new Dictionary<TutorialPopupAction, global::System.Action>{ { TutorialPopupAction.Continue, () =>
                        {
                            popup.Hide();
                            FindButtonInCoroutine(obj as UnityEngine.Transform, null, TutorialAnchorKind.ButtonCampaignAction, ArrowDirection.ToUp);
                        }} }, true);  
                    }
                    else
                    {
                        FindButtonInCoroutine(obj as UnityEngine.Transform, null, TutorialAnchorKind.ButtonCampaignAction, ArrowDirection.ToUp);
                    }
                    
                    // Finish runs right away, even while the popup is still waiting for Continue.
                    // The popup callback still fires later.
                    Finish();
                }

                if (obj is ConstructionTab)
                {
                    Finish();
                    // Raises the same TabOpened notification again after finishing. This lets
                    // UI-action subscribers see the construction tab again, including a
                    // replacement step if one was installed when this step finished.
                    UI.Manager.NotifyOnUIAction(UIActionKind.TabOpened, obj);
                }
            }
        }

        /// <summary>
        /// Locks happen before base.Start, so the player can only reach the highlighted buttons
        /// while the intro popup is up.
        /// </summary>
        public override void Start()
        {
            city.LockAllPlaces();
            city.LockAllBuildings();
            
            LockButtonsOnStart();
            
            base.Start();
            ProcessPopup(1);
            FindCampaignButton();
        }

        private void LockButtonsOnStart()
        {
            Game.State.CityButtonsManager.SetButtonState(ButtonKind.BottomKingdom, CityButtonsManager.CityButtonState.Inactive);
        }

        public override void Finish()
        {
            base.Finish();
        }

        private void ProcessCompaignTab(global::Flibustiers.Client.System.Scripts.Components.GUI.Tabs.CampaignActTab tab)
        {
            var button = utils.FindButton(tab.ItemsContainer, TutorialAnchorKind.ButtonCampaignAction);
            arrow.Show(button.transform, tab.ItemsContainer.parent, ArrowDirection.ToUp);
        }

        private void ProcessPopup(int id)
        {
            // Case 1 shows the intro popup once, with a Start action that only hides it. Case 2
            // shows the second text with no actions, and only while the step is incomplete.
            switch (id)
            {
                case 1:
                    if(!_startPopupWasShown)
                    {
                        popup.ShowBigLocale("CampaignTut1_Text", new Dictionary<TutorialPopupAction, global::System.Action>{ { TutorialPopupAction.Start, () =>
                        {
                            popup.Hide();
                        }} }, true); 
                        _startPopupWasShown = true;
                    }
                break;
                case 2:
                    if(!IsComplete)
                    {
                        popup.ShowBigLocale("CampaignTut2_Text", null, true);  
                    }
                    break;
            }
        }
    }
}
