/*
 * Shows a localized capture status for one kingdom cell: the player's own town, a march cell
 * captured by the player, the player's army heading there or returning, or not captured. Init
 * reads the cell and binds. After that, it reads the cell again and rebinds whenever the grid
 * reports a change at this location.
 */
using Map.Managers;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.UI;
using UnityEngine;


using Binding;
using static BelneVo.Flibustiers.Common.Api.ContentTypes;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class CaptureState : APropertyBindableBehaviour, IMapObjectContent
    {
        KingdomLocation _location;
        KingdomCellObjectRpc _cellObj;
        
        [Bindable]
        public string StateString
        {
            get {
                // ShowCaptureState is checked first. As a result, the town text appears only for
                // the player's city, and the march branch runs only for an empty march cell or the
                // player's own march.
                if (_cellObj == null || !ShowCaptureState)
                {
                    return string.Empty;
                }

                switch(_cellObj.ObjectType)
                {
                    case MapCellType.VillageCity: return ScriptLocalization.your_town;

                    case MapCellType.MarchCell: {
                        if (_cellObj.MarchId != null && Game.State.IsPlayer(_cellObj.MarchId.UserId))
                        {
                            return I2.Loc.ScriptLocalization.captured_by_player;
                        }

                        // Reached only when the cell holds no march, so the player's march heading
                        // to this location decides the text.
                        MarchInfo improvingmarch = Game.State.MapManager.Context.UserMarches.GetPlayerMarchToLocation(_location);

                        // The march state is stored as a number and is cast to the enum for the
                        // comparison.
                        if (improvingmarch != null && (MarchState)improvingmarch.MarchState == MarchState.MovingForward){
                            return I2.Loc.ScriptLocalization.player_go_to_capture;
                        }

                        if (improvingmarch != null && (MarchState)improvingmarch.MarchState == MarchState.MovingBackward){
                            return I2.Loc.ScriptLocalization.PlayerArmyMovingBackward;
                        }

                        return ScriptLocalization.not_captured;
                    }
                }

                return ScriptLocalization.not_captured;
            }
        }

        [Bindable]
        public bool ShowCaptureState
        {
            get
            {
                if(_cellObj == null)
                {
                    return false;
                }

                switch(_cellObj.ObjectType)
                {
                    case MapCellType.VillageCity: return Game.State.MapManager.Context.User.IsPlayerCityCell(_location);
                    // A march cell is shown when it is free or holds the player's march; marches
                    // of other players hide the status.
                    case MapCellType.MarchCell: return _cellObj.MarchId == null || Game.State.IsPlayer(_cellObj.MarchId.UserId);
                }

                return false;
            }
        }


        public void Init(KingdomLocation location, Lifetime lifetime)
        {
            gameObject.SetActive(true);
            _location = location;

            // Cell data is read before binding is made ready, so the first bind sees it; the
            // change subscription comes after.
            UpdateState();

            MakeBindReadyAndRebindAll();

            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellChanged(lifetime, OnCellObjectChanged);
        }

        void OnCellObjectChanged(Point cell)
        {
            if (cell == _location)
            {
                UpdateState();
            }
        }

        void UpdateState()
        {
            _cellObj = null;

            var mapCell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            if (mapCell != null)
            {
                 _cellObj = mapCell.Data; 
            }

            RebindAll();
        }
    }
}
