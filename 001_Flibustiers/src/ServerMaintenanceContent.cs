/*
 * Popup warning of server maintenance. It shows a localized message and the time left, both read
 * from the server maintenance manager.
 */
using Flibustiers.Client.System.Core.Extensions;
using I = I2.Loc.ScriptLocalization;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;

public class ServerMaintenanceContent : PopupContent
{
    #region Binding
    private MaintenanceNotification _data;

    [Binding.Bindable]
    private string InfoTextWithDuration => I.MaintenanceTimer;

    [Binding.Bindable]
    private string TimeLeftText => Game.State.ServerMaintenanceManager.TimeLeft.ToTimeString(false);
    #endregion

    protected override void Show(object data)
    {
        // Takes the manager's current state at show time instead of using the Show argument.
        _data = Game.State.ServerMaintenanceManager.GetState;
        base.Show(data);
    }
}
