/*
 * Holds the fixed layout data for a city: how many cells it has, which buildings start on which
 * cell ids, and which building types count as indestructible. Every member is a static value built
 * once when the class is first used, and there is no code that checks one table against another.
 * The presets overlap: the barracks variant adds to the basic one, and the third variant takes
 * away from it.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.Descriptors
{
    public static class CityDescriptor
    {
        /// <summary>
        /// InsideCells and OusideCells add up to CellsCount, so 26 + 26 gives 52 cells in all.
        /// </summary>
        public const int InsideCells = 26;
        public const int OusideCells = 26;
        public const int CellsCount = InsideCells + OusideCells;

        /// <summary>
        /// Base layout of cell id to building. Cell 6 is left empty and StoreHouse sits on cell 27.
        /// Because these are Dictionary keys, each CityCellId key must be unique under CityCellId's
        /// own equality, or the initializer throws when the class loads.
        /// </summary>
        public static readonly Dictionary<CityCellId, BuildingType> BuildingPresets = new Dictionary<CityCellId, BuildingType>
        {
            { new CityCellId(0), BuildingType.Citadel }, 
            { new CityCellId(1), BuildingType.WatchTower },
            { new CityCellId(2), BuildingType.Academy }, 
            { new CityCellId(3), BuildingType.Walls }, 
            { new CityCellId(4), BuildingType.Staff }, 
            { new CityCellId(5), BuildingType.HeroHouse }, 
            { new CityCellId(27), BuildingType.StoreHouse },
            { new CityCellId(7), BuildingType.Hospital }
        };

        /// <summary>
        /// Same entries as BuildingPresets, plus Barracks on cell 6, which is the cell the base
        /// layout leaves free.
        /// </summary>
        public static readonly Dictionary<CityCellId, BuildingType> BuildingPresetsWithBarracks = new Dictionary<CityCellId, BuildingType>
        {
            { new CityCellId(0), BuildingType.Citadel },
            { new CityCellId(1), BuildingType.WatchTower },
            { new CityCellId(2), BuildingType.Academy },
            { new CityCellId(3), BuildingType.Walls },
            { new CityCellId(4), BuildingType.Staff },
            { new CityCellId(5), BuildingType.HeroHouse },
            { new CityCellId(27), BuildingType.StoreHouse },
            { new CityCellId(7), BuildingType.Hospital },
            { new CityCellId(6), BuildingType.Barracks }
        };

        /// <summary>
        /// BuildingPresets without the Hospital on cell 7, and with no Barracks.
        /// </summary>
        public static readonly Dictionary<CityCellId, BuildingType> BuildingPresetsWithoutHospitalAndBarracks = new Dictionary<CityCellId, BuildingType>
        {
            { new CityCellId(0), BuildingType.Citadel },
            { new CityCellId(1), BuildingType.WatchTower },
            { new CityCellId(2), BuildingType.Academy },
            { new CityCellId(3), BuildingType.Walls },
            { new CityCellId(4), BuildingType.Staff },
            { new CityCellId(5), BuildingType.HeroHouse },
            { new CityCellId(27), BuildingType.StoreHouse }
        };

        /// <summary>
        /// A second table with different cell ids (8 to 12 and 17), so its keys never clash with
        /// the building presets above.
        /// </summary>
        public static readonly Dictionary<CityCellId, BuildingType> CellsPresets = new Dictionary<CityCellId, BuildingType>
        {
            { new CityCellId(8), BuildingType.Market },
            { new CityCellId(9), BuildingType.Garrison },
            { new CityCellId(10), BuildingType.ShrineOfWar },
            { new CityCellId(11), BuildingType.Menagerie },
            { new CityCellId(12), BuildingType.Forge },
            { new CityCellId(17), BuildingType.Workshop },
        };

        /// <summary>
        /// Every building type in the presets except Hospital and Barracks. Because it is a List, a
        /// Contains check scans it item by item.
        /// </summary>
        public static readonly List<BuildingType> IndestructibleBuilding = new List<BuildingType>
        {
            BuildingType.Forge,
            BuildingType.HeroHouse,
            BuildingType.Workshop,
            BuildingType.Market,
            BuildingType.StoreHouse,
            BuildingType.Menagerie,
            BuildingType.ShrineOfWar,
            BuildingType.Walls,
            BuildingType.WatchTower,
            BuildingType.Staff,
            BuildingType.Garrison,
            BuildingType.Citadel,
            BuildingType.Academy
        };
    }
}
