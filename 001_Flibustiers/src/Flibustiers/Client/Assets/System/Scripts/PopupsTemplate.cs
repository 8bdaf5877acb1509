/*
 * Each method opens one stock popup through Game.UI, using a data object that carries localized
 * text or callbacks; nothing is kept between calls.
 */
namespace Flibustiers.Client.Assets.System.Scripts
{
    using global::System;
    using Binding;
    using Flibustiers.Client.Assets.System.Core;
    using Components.GUI;
    using BelneVo.Flibustiers.Common.Api;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class PopupsTemplate
    {
        public void ShowCantAttackShield()
        {
            Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
            {
                Content = I2.Loc.ScriptLocalization.CantAttackCityWithShield_Report
            });
        }
        
        public void ShowGoToLocation(KingdomLocation location)
        {
            // A null location opens nothing.
            if(location == null)
                return;
            
            Game.UI.OpenPopup(PopupId.GoToCoordinatesConfirmPopup, new GoToCoordinatesConfirmContent.Data()
            {
                Location = location,
                SuccessCallback = () =>
                {
                    // On confirm, all UI is closed first and then the map view loads the location
                    // converted to a Point.
                    Game.UI.Manager.CloseAll();
                    Game.State.MapManager.View.Load((Point)location);
                }
            });
        }

        public void ShowRecallArmyPopup(Action _acceptEvent)
        {
            // Opens a yes/no dialog with a warning title, whose accept handler forwards to the
            // caller's action.
            Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data()
            {
                Content = I2.Loc.ScriptLocalization.Get("RecallArmyConfirm"),
                Title = I2.Loc.ScriptLocalization.warning,
                AcceptEvent = delegate ()
                {
                    _acceptEvent();
                }
            });
        }
        
        public void ShowComingSoonPopup()
        {
            Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
            {
                Title = I2.Loc.ScriptLocalization.Get("ComingSoon_Title"),
                Content = I2.Loc.ScriptLocalization.Get("ComingSoon_Desc")
            });
        }
        
    }
}
