/*
 * Ends the campaign tutorial through two UI events: closing the campaign act claim window shows a
 * big localized popup whose Continue action hides it and opens the change-name-and-picture tab,
 * and closing that tab then calls Finish. The constructor turns the HUD resources panel off for
 * the whole step.
 */
using System;
using System.Collections.Generic;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial.CampaignTutorial {

    public class CampaignTutorialFinish : CampaignTutorialStep {

        public CampaignTutorialFinish(Lifetime lifetime) : base(lifetime) {
            utils.SetHudResourcesPanelEnebled(false);
        }

        public override void OnUIAction(UIActionKind kind, object obj) {
            if (kind == UIActionKind.TopWindowClosed && obj is CampaignActClaimWindow) {
                TutorialManager.PopupManager.Hide();
                TutorialManager.PopupManager.ShowBigLocale("CampaignTut20_Text", new Dictionary<TutorialPopupAction, Action> {
                    {
                        TutorialPopupAction.Continue, () => {
                            TutorialManager.PopupManager.Hide();
                            UI.GetTab<ChangeNameAndUserPicTab>(WindowId.ChangeNameAndUserPic).Open();
                        }
                    }
                }, true);
            }
            // This check is separate from the first branch, so closing the name tab finishes the
            // step even if the tab was opened some other way than through the popup.
            if (kind == UIActionKind.TabClosed && obj is ChangeNameAndUserPicTab) {
                Finish();
            }
        }
    }
}
