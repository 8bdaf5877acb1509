/*
 * Tracks the 52 building slots of one city and answers rule questions about them: what stands
 * where, which cells are busy, whether a builder is free, where a building may go and how much
 * storage the city holds. Cells 0 to 25 are inside-citadel slots and 26 to 51 are outside ones, as
 * CanBuildThere enforces. Most queries treat a building as present only while its cell is Normal
 * or Upgrading. A builder counts as busy while its cell is Upgrading or Deconstructing. Cells is
 * exposed to subclasses; this class only reads it after the constructor fills it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Descriptors;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public abstract class CityManager : ICityManager
    {
        /// <summary>
        /// Fixed at 52 entries, and the constructor fills every one. Indexes are the CityCellId
        /// values used throughout the class.
        /// </summary>
        protected CityCell[] Cells { get; } = new CityCell[52];

        /// <summary>
        /// Concatenated into level sequences so Max always has at least one element: with no
        /// matching building, GetEffectiveLevelOfBuilding returns 0 instead of throwing.
        /// </summary>
        private static readonly int[] OneElementZeroArray = new int[1];
        /// <summary>
        /// Upper bound on cells that may be Upgrading or Deconstructing at once when the additional
        /// builder is active; see CheckForAvailableBuilders.
        /// </summary>
        private int _maxNumberOfActiveBuilders;

        public CityManager(int maxNumberOfActiveBuilders)
        {
            for (int i = 0; i < 52; i++)
            {
                Cells[i] = new CityCell { State = BuildingCellState.EmptyCell };
            }
            _maxNumberOfActiveBuilders = maxNumberOfActiveBuilders;
        }

        /// <summary>
        /// True when some Normal or Upgrading cell holds this type at the requested level or
        /// higher, judged by the level stored in the cell. Deconstructing cells are ignored.
        /// </summary>
        public bool BuildingOfLevelConstructed(BuildingWithLevel building)
        {
            return Cells
                .Where(cell => cell.Building != null &&
                cell.Building.BuildingType == building.BuildingType  && (cell.State == BuildingCellState.Upgrading || cell.State == BuildingCellState.Normal))
                .Any(cell => cell.Building.Level >= building.Level);
        }

        /// <summary>
        /// Unlike the other queries, this ignores cell state, so a Deconstructing building still
        /// counts; level 0 entries do not.
        /// </summary>
        public bool BuildingContstructed(BuildingType buildingType)
        {
            return Cells.Any(cell => cell.Building != null && cell.Building.BuildingType == buildingType && cell.Building.Level >= 1 );
        }

        public List<BuildingWithLevel> GetAllStateBuildingsByType(BuildingType buildingType)
        {
            return Cells.Where(cityCell => cityCell.Building != null
                                    && cityCell.Building.BuildingType == buildingType 
                                    && (cityCell.State == BuildingCellState.Upgrading || cityCell.State == BuildingCellState.Normal))
                            .Select(cityCell => cityCell.Building).ToList();
        }

        /// <summary>
        /// Strict greater-than keeps the lowest-index cell on ties. Returns null when no Normal or
        /// Upgrading cell has this type.
        /// </summary>
        public BuildingWithLevel GetMaxLevelBuildingByType(BuildingType buildingType)
        {
            BuildingWithLevel maxLevelBuilding = null;
            foreach (var cell in Cells)
            {
                if (cell.Building != null && cell.Building.BuildingType == buildingType)
                {
                    if (cell.State == BuildingCellState.Upgrading
                        || cell.State == BuildingCellState.Normal)
                    {
                        if (maxLevelBuilding == null) 
                            maxLevelBuilding = cell.Building;
                        else if(cell.Building.Level > maxLevelBuilding.Level)
                            maxLevelBuilding = cell.Building;
                    }
                }
            }
            return maxLevelBuilding;
        }

        /// <summary>
        /// Same filter as GetAllStateBuildingsByType, but drops level 0 entries.
        /// </summary>
        public List<BuildingWithLevel> GetConstructedBuildingsByType(BuildingType buildingType)
        {
            return Cells.Where(cityCell => cityCell.Building != null
                                    && cityCell.Building.BuildingType == buildingType 
                                    && cityCell.Building.Level != 0
                                    && (cityCell.State == BuildingCellState.Upgrading || cityCell.State == BuildingCellState.Normal))
                            .Select(cityCell => cityCell.Building).ToList();
        }

        /// <summary>
        /// Highest level among Normal or Upgrading cells of this type, or 0 when there are none;
        /// for example, levels 2 and 5 give 5.
        /// </summary>
        public int GetEffectiveLevelOfBuilding(BuildingType buildingType)
        {
            return Cells.Where(cityCell => cityCell.Building != null && cityCell.Building.BuildingType == buildingType
                                            && (cityCell.State == BuildingCellState.Upgrading || cityCell.State == BuildingCellState.Normal))
                                            .Select(x => x.Building.Level)
                                            .Concat(OneElementZeroArray)
                                            .Max();
        }

        public List<CityCell> GetAllBuildings()
        {
            return Cells.Where(cityCell => cityCell.Building != null 
                                    && (cityCell.State == BuildingCellState.Upgrading || cityCell.State == BuildingCellState.Normal))
                        .Select(cityCell => cityCell)
                        .ToList();
        }

        /// <summary>
        /// Filters only on state and, unlike GetAllBuildings, does not check Building. CellId is
        /// the array index, so it can be passed back to GetCell.
        /// </summary>
        public List<BuildingWithCell> GetAllBuildingWithCells()
        {
            var result = new List<BuildingWithCell>();
            for (var i = 0; i < Cells.Length; ++i)
            {
                var cell = Cells[i];
                if (cell.State == BuildingCellState.Normal || cell.State == BuildingCellState.Upgrading)
                {
                    result.Add(new BuildingWithCell
                                {
                                    Cell = cell,
                                    CellId = new CityCellId {Id = i}
                                });
                }
            }
            return result;
        }

        /// <summary>
        /// A cell is free when it holds nothing or the None placeholder; its state is not
        /// consulted. The id is not range-checked here, so callers must stay within 0 to 51.
        /// </summary>
        public bool CheckCellAvailable(CityCellId cellId)
        {
            var oldBuilding = Cells[cellId.Id].Building;
            return oldBuilding == null || oldBuilding.BuildingType == BuildingType.None;
        }

        public bool CheckIsCellInProgressState(CityCellId cellId)
        {
            CityCell cell = Cells[cellId.Id];
            return cell != null && (cell.State == BuildingCellState.Upgrading ||
                                    cell.State == BuildingCellState.Deconstructing);
        }

        
        /// <summary>
        /// Counts only Upgrading, whereas CheckIsCellInProgressState also counts Deconstructing.
        /// </summary>
        [Obsolete]
        public bool CheckCellIsBuilding(CityCellId cellId)
        {
            CityCell cell = Cells[cellId.Id];
            return cell != null && cell.State == BuildingCellState.Upgrading;
        }

        public CityCell GetCell(CityCellId cellId)
        {
            return Cells[cellId.Id];
        }

        /// <summary>
        /// Busy builders are cells that are Upgrading or Deconstructing. Without the additional
        /// builder only one job may run, so any busy cell blocks. With it, a limit of 2 and one
        /// cell upgrading gives 1 &lt; 2 and returns true.
        /// </summary>
        public bool CheckForAvailableBuilders(bool isAdditionalBuilderActivated)
        {
            int countActiveBuilders = Cells.Count(cityCell => cityCell != null && (cityCell.State == BuildingCellState.Upgrading
                          || cityCell.State == BuildingCellState.Deconstructing));
            if (isAdditionalBuilderActivated)
                return countActiveBuilders < _maxNumberOfActiveBuilders;
            else
                return countActiveBuilders == 0;
        }

        /// <summary>
        /// maxLevel starts at -1 so even a level 0 building is found. Ties keep the lowest index,
        /// and null means no cell of this type is Normal or Upgrading.
        /// </summary>
        public CityCellId GetCellIdOfMaxLevelBuilding(BuildingType buildingType)
        {
            int maxLevel = -1;
            var index = -1;
            for (var i = 0; i < Cells.Length; ++i )
            {
                var cell = Cells[i];
                if (cell.Building != null && cell.Building.BuildingType == buildingType)
                {
                    if (cell.State == BuildingCellState.Upgrading
                        || cell.State == BuildingCellState.Normal)
                    {
                        if (cell.Building.Level > maxLevel)
                        {
                            maxLevel = cell.Building.Level;
                            index = i;
                        }
                    }
                }
            }
            if (index < 0)
            {
                return null;
            }
            return new CityCellId {Id = index};
        }

        /// <summary>
        /// Scans in index order and returns the first cell that passes every CanBuildThere check,
        /// or null when none does.
        /// </summary>
        public CityCellId SuggestCellforBuilding(IGameDataStorage data, BuildingType buildingType)
        {
            for (var i = 0; i < Cells.Length; ++i)
            {
                var cellId = new CityCellId {Id = i};
                if (CanBuildThere(data, cellId, buildingType) == ErrorMessageId.Empty)
                    return cellId;
            }

            return null;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned: range, placeholder type,
        /// citadel side, the one-per-city and preset-only rules for NoSlotForYou kinds, occupancy,
        /// then the cell's preset. ErrorMessageId.Empty means the building may go there.
        /// </summary>
        public ErrorMessageId CanBuildThere(IGameDataStorage data
                                            , CityCellId cellId
                                            , BuildingType building)
        {
            if ((cellId.Id >= Cells.Length) || (cellId.Id < 0))
            {
                return ErrorMessageId.InvalidCellId;
            }
            if (building == BuildingType.None)
            {
                return ErrorMessageId.InvalidRequest;
            }
            BuildingSlotKind slotKind = data.GetSlotKind(building);
            if ((slotKind == BuildingSlotKind.InsideCitadel) 
                 && (cellId.Id >= 26))
            {
                return ErrorMessageId.InvalidCellId;
            }
            if ((slotKind == BuildingSlotKind.OusideCitadel)
                 && (cellId.Id < 26))
            {
                return ErrorMessageId.InvalidCellId;
            }
            // A NoSlotForYou kind is limited to one Normal or Upgrading instance per city, and the
            // next check also limits it to preset cells.
            if (slotKind == BuildingSlotKind.NoSlotForYou && GetAllStateBuildingsByType(building).Count > 0)
            {
                return ErrorMessageId.CannotBuildHere;
            }
            if (slotKind == BuildingSlotKind.NoSlotForYou && !CityDescriptor.CellsPresets.ContainsKey(cellId))
            {
                return ErrorMessageId.CannotBuildHere;
            }
            if (!CheckCellAvailable(cellId))
            {
                return ErrorMessageId.CannotBuildHere;
            }
            BuildingType presetBuilding;
            // A preset cell accepts only its own building type, whatever the slot kind.
            if((CityDescriptor.CellsPresets.TryGetValue(cellId, out presetBuilding))
                && (presetBuilding!=building))
            {
                return ErrorMessageId.CannotBuildHere;
            }
            return ErrorMessageId.Empty;
        }

        /// <summary>
        /// Only cells that are Upgrading or Deconstructing can be cancelled; anything else,
        /// including an empty cell, gives CannotCancel.
        /// </summary>
        public ErrorMessageId CanCancel(IGameDataStorage data
                                            , CityCellId cellId)
        {
            if ((cellId.Id >= Cells.Length) || (cellId.Id < 0))
            {
                return ErrorMessageId.InvalidCellId;
            }
            if(CheckIsCellInProgressState(cellId))
            {
                return ErrorMessageId.Empty;
            }
            return ErrorMessageId.CannotCancel;
        }

        /// <summary>
        /// Sums each type's ResourceCapacity over its Normal or Upgrading buildings of level 1 and
        /// up, using the descriptor for that exact level. For example, two buildings of one type
        /// with capacities 500 and 700 give 1200. Types with no such building are absent from the
        /// result rather than 0.
        /// </summary>
        public Dictionary<BuildingType, ulong> GetCapacitiesOfCities(IGameDataStorage gd)
        {
            var result = new Dictionary<BuildingType, ulong>();
            foreach (var building in GetAllBuildings())
            {
                var buildingType = building.Building.BuildingType;
                var buildingLvl = building.Building.Level;
                if(buildingLvl == 0)
                    continue;
                if (!result.ContainsKey(buildingType))
                    result.Add(buildingType, 0);
                result[buildingType] += gd.GetDescriptorForBuilding(buildingType, buildingLvl).ResourceCapacity;
            }
            return result;
        }
    }
}
