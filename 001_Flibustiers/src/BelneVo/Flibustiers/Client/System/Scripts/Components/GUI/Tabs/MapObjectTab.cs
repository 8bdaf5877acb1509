/*
 * Shows the details of one kingdom map cell, chosen by its location, and keeps the view in step
 * with that cell. ActivateCore reads the cell's object from the current kingdom grid and sets the
 * window title. It starts every child IMapObjectContent with the location and this tab's Lifetime,
 * records the object type, and subscribes to grid updates and removals. A later change of object
 * type, or removal of the cell, closes the tab and reopens the map-object view, or closes all
 * windows when another controller is on top. An update that keeps the same type only refreshes the
 * state and rebinds.
 */
using Flibustiers.Client.Assets.System.Core;
namespace BelneVo.Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    using Binding;

    using global::Flibustiers.Client.Assets.System.Core.Extensions;
    using static global::Flibustiers.Client.Assets.System.Core.Game;
    using global::Flibustiers.Client.Assets.System.Scripts.Components.GUI;
    using global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;

    using Map;
    using Map.Managers;
    using Map.Objects;

    using BelneVo.Flibustiers.Common.Api;

    public class MapObjectTab : ATab
    {
        /// <summary>
        /// Set only in ActivateCore; both grid callbacks compare incoming cells against it.
        /// </summary>
        protected KingdomLocation _location;

        /// <summary>
        /// Cached object of the cell, null when the cell is empty; ShowWarning and UpdateState
        /// overwrite it.
        /// </summary>
        protected KingdomCellObjectRpc _cellObj;

        private string _title;

        /// <summary>
        /// Type captured at activation; later updates are compared with it to choose between
        /// reopening and refreshing.
        /// </summary>
        private KingdomCellObjectType _type;

        [Bindable]
        public bool ShowWarning
        {
            // Rereads the grid on every binding read and overwrites _cellObj as a side effect;
            // true only for a present object that is not the player's own NPC and whose
            // MonsterKindId Data.IsNpcMonster accepts.
            get
            {
                this._cellObj = null;
                MapCell cell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(this._location);
                if (cell != null)
                {
                    this._cellObj = cell.Data;
                }

                return this._cellObj != null && !this._cellObj.IsMyNpc && Data.IsNpcMonster(this._cellObj.MonsterKindId);
            }
        }

        public KingdomLocation Location => this._location;

        public void Open(KingdomLocation location)
        {
            // The location travels as untyped data; ActivateCore ignores any data that is not a
            // KingdomLocation.
            base.Open(location);
        }

        protected override void ActivateCore(object data)
        {
            if (!(data is KingdomLocation))
            {
                // With foreign data the previous location, cached object and subscriptions stay as
                // they were.
                return;
            }

            this._location = (KingdomLocation)data;
            this._cellObj = this.ContainsCellData(this._location) ? this.GetCellData(this._location) : null;
            // On an empty cell GetTitle localizes whatever _title held before, so the empty-cell
            // title depends on the earlier value of this field.
            this._title = this.GetTitle();
            this.ParentWindow.SetLocalizedTitle(this._title);

            // Init not only each time top option were opened but on each data update
            var contents = this.GetComponentsInChildren<IMapObjectContent>(true);
            foreach (var objectContent in contents)
            {
                objectContent.Init(this._location, this.Lifetime);
            }

            // Example: an empty cell gives EmptyKingdomCell; otherwise the integer ObjectType is
            // cast to the enum.
            this._type = this._cellObj == null
                             ? KingdomCellObjectType.EmptyKingdomCell
                             : (KingdomCellObjectType)this._cellObj.ObjectType;
            var kingdom = Game.State.MapManager.Context.CurrentKingdom;
            var grid = kingdom.Grid;
            // Both subscriptions are tied to Lifetime, so they stop when the tab's lifetime is
            // terminated.
            grid.SubscribeOnCellUpdated(this.Lifetime, this.OnCellObjectChanged);
            grid.SubscribeOnCellRemoved(this.Lifetime, this.OnCellRemoved);

            this.MakeBindReadyAndRebindAll();
        }

        private void OnCellRemoved(Point point)
        {
            // Only removal of this tab's own cell matters; when the tab is the current controller
            // it closes and reopens the view for the same location, otherwise every window is
            // closed.
            if (point == this._location)
            {
                if (UI.Manager.GetCurrentController() == this)
                {
                    this.Close();
                    UI.OpenMapObject(this._location);
                }
                else
                {
                    UI.Manager.CloseAll();
                }
            }
        }

        private void OnCellObjectChanged(MapCell objs)
        {
            // A callback that arrives after the lifetime has ended must not touch the closed UI.
            if (this.Lifetime.IsTerminated)
            {
                return;
            }

            // An update that leaves the cell without data is ignored here; ContainsCellData
            // returns false for it.
            if (objs.X == this._location.X && objs.Y == this._location.Y && this.ContainsCellData(this._location))
            {
                var cell = this.GetCellData(this._location);
                // Example: the tab was opened on a cell of type A and the update shows type B; the
                // tab closes and reopens unless B is EmptyKingdomCell. If the type is still A,
                // UpdateState runs.
                if (cell.ObjectType != (int)this._type)
                {
                    if (UI.Manager.GetCurrentController() == this)
                    {
                        this.Close();
                        if (cell.ObjectType != (int)KingdomCellObjectType.EmptyKingdomCell)
                        {
                            UI.OpenMapObject(this._location);
                        }
                    }
                    else
                    {
                        UI.Manager.CloseAll();
                    }
                }
                else
                {
                    this.UpdateState();
                }
            }
        }

        protected virtual void UpdateState()
        {
            // When the cell has lost its data, the previous cached object is kept.
            if (this.ContainsCellData(this._location))
            {
                this._cellObj = this.GetCellData(this._location);
            }

            // Init not only each time top option were opened but on each data update
            var contents = this.GetComponentsInChildren<IMapObjectContent>(true);
            foreach (var objectContent in contents)
            {
                objectContent.Init(this._location, this.Lifetime);
            }

            this.RebindAll();
        }

        protected virtual string GetTitle()
        {
            return this.ContainsCellData(this._location) ? this.GetCellData(this._location).GetName() : I2.Loc.ScriptLocalization.Get(this._title);
        }

        /// <summary>
        /// False both when the grid has no cell at the location and when the cell carries no data.
        /// </summary>
        protected bool ContainsCellData(KingdomLocation location)
        {
            MapCell cell = MapGrid.Get(location.X, location.Y);
            return cell != null && cell.Data != null;
        }

        protected KingdomCellObjectRpc GetCellData(KingdomLocation location)
        {
            MapCell cell = MapGrid.Get(location.X, location.Y);
            return cell?.Data;
        }

        /// <summary>
        /// Resolved anew on every access, so it always reads the kingdom that is current at the
        /// moment of the call.
        /// </summary>
        protected MapGridManager MapGrid => Game.State.MapManager.Context.CurrentKingdom.Grid;
    }
}
