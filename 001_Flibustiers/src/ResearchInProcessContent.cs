/*
 * Popup telling the player that research is already running. Its button closes the popup and, if a
 * research is active, opens that research's general information.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

public class ResearchInProcessContent : PopupContent
{
    protected override void Show(object data)
    {
        // Binds the content before the base show opens the popup frame.
        MakeBindReadyAndRebindAll();
        base.Show(data);
    }

    public void OnGoToProcessClick()
    {
        CloseSelf();
        // With no active research, the button only closes the popup.
        if (Game.State.ResearchLab.ActiveResearch != null)
        {
            Game.UI.GetTab<Flibustiers.Client.Assets.System.Scripts.Components.GUI.GeneralInfoTab>(WindowId.GeneralInformation, 0).Open(Game.State.ResearchLab.ActiveResearch.Research.ResearchId, -1);
        }
    }
}
