/*
 * Popup shown when the player lacks gold, with a button that forwards the player to the bank
 * offers. Show turns its argument into a payload that the button later hands to the bank offers
 * tab.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
    public class NotEnoughGoldContent : PopupContent
    {
        object _payload;

        protected override void Show(object data = null)
        {
            // Cleared on every show, so a null argument leaves no payload from an earlier opening.
            _payload = null;
            if (data != null)
            {
                // A string is wrapped as an ItemId and an ItemId is kept as is; any other object
                // is passed through unchanged.
                if (data is string)
                    _payload = new BelneVo.Flibustiers.Common.Api.ItemId((string)data);
                else if (data is BelneVo.Flibustiers.Common.Api.ItemId)
                    _payload = (BelneVo.Flibustiers.Common.Api.ItemId)data;
                else
                    _payload = data;
            }

            base.Show(data);
        }

        public void OnGoToBankClick()
        {
            // The popup closes before the bank tab opens, so the tab is not shown beneath it.
            CloseSelf();
            Game.UI.GetTab(WindowId.BankOffers, 1).Open(_payload);
        }
    }
}
