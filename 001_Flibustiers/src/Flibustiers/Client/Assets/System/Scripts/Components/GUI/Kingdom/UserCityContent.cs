/*
 * Popup for a player city cell. After the base popup shows, it fetches the city owner's user info
 * and rebinds when the reply arrives, and IsMyKingdom stays false until then.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class UserCityContent : MapObjectPopupContent
    {
        UserInfoCropped _user;

        [Bindable]
        public bool IsMyKingdom => _user != null && _user.CurrentKingdomId == _user.NativeKingdomId;

        protected override void Show(object data)
        {
            if (!(data is KingdomLocation location))
                return;

            // The marker button is disabled on the player's own city.
            _enableMarkerBtn = !Game.State.MapManager.Context.User.IsPlayerCityCell(location);

            _user = null;
            base.Show(data);
            if (_cellObj != null && _cellObj.CityOwnerId != null)
            {
                var ownerId = _cellObj.CityOwnerId;
                Game.Rpc.GetUserInfo(ownerId)
                    .Then(info =>
                    {
                        // The reply is dropped if the popup now shows no cell or a different
                        // owner, because the request can finish after the popup has moved on.
                        if (_cellObj == null || !ownerId.Equals(_cellObj.CityOwnerId))
                            return;
                        _user = null;
                        if (info != null)
                        {
                            _user = info;
                        }

                        RebindAll();
                    });
            }
        }
    }
}
