/*
 * Base for windows shown in the UI manager's top-window mode: Open shows the window with no data
 * and CloseSelf closes the top window, and each then sends the matching TopWindowOpened or
 * TopWindowClosed notification.
 */
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class TopWindow : UIController
    {
        protected void Open()
        {
            Game.UI.Manager.ShowWindow(this, null, UIShowMode.TopWindow);

            Game.UI.Manager.NotifyOnUIAction(UIActionKind.TopWindowOpened, this);
        }

        public override void CloseSelf()
        {
            Game.UI.Manager.CloseTopWindow();

            Game.UI.Manager.NotifyOnUIAction(UIActionKind.TopWindowClosed, this);
        }
    }
}
