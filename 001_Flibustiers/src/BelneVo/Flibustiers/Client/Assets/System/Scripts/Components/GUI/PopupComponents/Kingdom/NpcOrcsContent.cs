/*
 * Popup content for an NPC orcs tile. On Show with a KingdomLocation it stores the cell object and
 * binds two flags: a warning when the object is not the player's NPC, and an actions panel when it
 * is.
 */
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using I2.Loc;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
	public class NpcOrcsContent : MapObjectPopupContent
	{
        [Bindable]
        bool ShowWarning { get { return _cellObj != null && !_cellObj.IsMyNpc; } }

        [Bindable]
        bool ShowActionsPanel { get { return _cellObj != null && _cellObj.IsMyNpc; } }

		protected override void Show(object data)
		{
			// Any other data type returns before base.Show, so nothing is shown or rebound.
			if (!(data is KingdomLocation))
				return;

			base.Show(data);

			_location = (KingdomLocation) data;
            _cellObj = null;
            var cell = State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            if (cell != null)
                _cellObj = cell.Data;
			MakeBindReadyAndRebindAll();
		}
	}
}
