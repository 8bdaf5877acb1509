/*
 * Popup shown when the player lacks gems. Its buttons lead to the watchtower's invader locations
 * or to VIP tasks.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

public class NotEnoughGemsContent : PopupContent
{
    public override void Open(object data = null)
    {
        base.Open(data);
    }

    public void OpenWatchTower()
    {
        Game.UI.GetTab<Watchtower_NavigatorTab>(WindowId.Watchtower, 1).Open(ELocationType.Invader);
    }

    public void OpenVipTasks()
    {
        // Players with active VIP status go to the premium daily quests; others go to the VIP
        // status info window.
        if (Game.State.VipStatusManager.VipStatusIsActive)
            Game.UI.GetTab<QuestsUnionTab>(WindowId.Quests, 2).Open(QuestsUnionTab.TabType.DailyQuests_PremiumTab);
        else
            Game.UI.GetTab(WindowId.VipStatusInfo, 0).Open();
    }
}
