/*
 * Helpers around KingdomLocation: they jump to a map position after confirmation, format
 * coordinates as text, and convert between map coordinates and vectors. In the normalized form, X
 * 0..512 and Y 0..1024 map onto 0..1.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class KingdomLocationEx
    {
        public static void Open(this KingdomLocation location)
        {
            // Nothing moves until the user confirms in the popup; on success every UI window
            // closes first, then the map view loads at the location.
            Game.UI.OpenPopup(
                PopupId.GoToCoordinatesConfirmPopup, 
                new GoToCoordinatesConfirmContent.Data   
                {
                    Location = location,
                    SuccessCallback = () => 
                    {
                        Game.UI.Manager.CloseAll();

                        Game.State.MapManager.View.Load((Point)location);
                    }
                });
        }

        public static void TryOpen(this KingdomLocation location, int kingdomId)
        {
            // The jump only works in the player's current kingdom; any other kingdom id shows an
            // error instead.
            if (kingdomId == Game.State.StartUserInfo.CurrentKingdomId)
            {
                Open(location);
            }
            else
            {
                Game.UI.Manager.ShowError(ScriptLocalization.ErrorMessages.UserInAnotherKingdom);
            }
        }

        public static string ToShortString(this KingdomLocation location)
        {
            return location == null ? string.Empty : string.Format("X: {0}, Y: {1}", location.X, location.Y);
        }

        public static string ToTagString(this KingdomLocation location)
        {
            // A null location gives an empty string; X 12, Y 40 gives "12:40".
            return location == null ? string.Empty : string.Format("{0}:{1}", location.X, location.Y);
        }

        /// <summary>
        /// The tag string led by the kingdom id, e.g. kingdom 5, X 12, Y 40 gives "5:12:40".
        /// </summary>
        public static string ToTagString(this Point location, int kingdomId)
        {
            return string.Format("{0}:{1}:{2}", kingdomId, location.x, location.y);
        }

        public static Vector2 ToVector2(this KingdomLocation location)
        {
            return new Vector2(location.X, location.Y);
        }
        
        public static Vector2 To01Vector(this KingdomLocation location)
        {
            // Example: (256, 512) maps to (0.5, 0.5).
            return new Vector2(location.X / 512f, location.Y / 1024f);
        }

        public static KingdomLocation UnitVectorToKingdomLocation(this Vector2 point)
        {
            // Out-of-range input is clamped before scaling, and the product is truncated: (1.2,
            // 0.3) gives (512, 307).
            point = new Vector2(Mathf.Clamp01(point.x), Mathf.Clamp01(point.y));
            return new KingdomLocation((int)(point.x * 512), (int)(point.y * 1024));
        }
    }
}
