/*
 * Click target that steps the UI back; it is switched off outside the PC version and ignored
 * during tutorials or on the name and picture tab.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

public class PCUILockImage : MonoBehaviour
{
    void Start()
    {
        if (!Game.IsPCVersion)
            enabled = false;
    }
    public void OnLockImageClick()
    {
        if (!enabled || Game.TutorialManager.TutorialInProgress)
            return;

        if(Game.UI.Manager.GetCurrentTab() is ChangeNameAndUserPicTab)
            return;

        Game.UI.Manager.Back(true);
    }
}
