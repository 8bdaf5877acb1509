/*
 * Client side of the city grid, built on CityManager's Cells array: it applies server building
 * data to cells and notifies subscribers for each cell change. SetState rebuilds the whole grid
 * from a CityBuildings snapshot, and SetCell applies a single change; both send notifications
 * through FireUpdate, which first adjusts the cell's state to match the BuildAction. Query helpers
 * search Cells for building placement, timers and counts. Builder availability is worked out from
 * the SecondBuild boost and the active build timers read from Game.State and Game.Timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientCityManager : CityManager
    {
        /// <summary>
        /// Fired with the cell id and the cell object after every SetCell and, for each building,
        /// after SetState.
        /// </summary>
        private readonly Signal<CityCellId, CityCell> _listeners;

        public ClientCityManager(Lifetime lifetime) : base(2)
        {
            _listeners = new Signal<CityCellId, CityCell>(lifetime);
        }
        
        public int FreeBuildersCount
        {
            get
            {
                // Example: a SecondBuild boost value of 1 gives 2 builders; with one build timer
                // running, 2 − 1 = 1 is free, and with no boost and two timers, −1 is clamped up
                // to 0.
                var maxBuilders = 1 /*always have 1 default builder!*/ 
                                  + (int)Game.State.BoostsBag.GetCurrentValue(BoostKind.SecondBuild);
                var busyBuilders = Game.Timers.GetAllTimers().Where((info) => info.TimerKind == TimerKind.BuildTimer).Count();
                // The result is capped at 2 whatever TotalBuildersCount holds.
                return Mathf.Clamp(maxBuilders - busyBuilders, 0, 2);
            }
        }

        public int CitadelLevel
        {
            get
            {
                var citadelBuilding = GetMaxLevelBuildingByType(BuildingType.Citadel);
                // A city without a citadel reports level 1, not 0.
                return citadelBuilding == null ? 1 : citadelBuilding.Level;
            }
        }

        public int BuildersInProcess => Game.Timers.GetAllTimers().Where((info) => info.TimerKind == TimerKind.BuildTimer).Count();
        public int TotalBuildersCount => Game.Data.GetGameConsts().MaxNumberOfActiveBuilders;

        /// <summary>
        /// Returns a new list on each read; adding to or removing from it does not change Cells,
        /// but the cell objects are the same ones.
        /// </summary>
        public List<CityCell> CityCells => Cells.ToList();

        public void ListenCityCellChange(Lifetime lifetime, Action<CityCellId, CityCell> action)
        {
            _listeners.Subscribe(lifetime, action);
        }

        public void SetCell(CityCellId cellId, CityCell cell, BuildAction action)
        {
            // The cell is stored before FireUpdate changes its State or Building, so the stored
            // object also carries those changes.
            Cells[cellId.Id] = cell;
            FireUpdate(cellId, cell, action);
        }

        public void SetState(CityBuildings buildings)
        {
            // Every cell is first reset to a fresh empty cell, so cells missing from the snapshot
            // end up empty and get no notification.
            for (int cellNum = 0; cellNum < Cells.Length; cellNum++)
            {
                Cells[cellNum] = new CityCell
                {
                    State = BuildingCellState.Empty
                };
            }

            foreach (var item in buildings.Buildings)
            {
                Cells[item.CellId.Id] = item.Cell;
            }

            // Notifications are sent in a second pass, after all cells are written, so a listener
            // sees the full grid; AddedToEnity leaves each cell's state as received.
            foreach (var item in buildings.Buildings)
            {
                FireUpdate(item.CellId, item.Cell, BuildAction.AddedToEnity);
            }
        }

        public CityCell GetCellWithTimer(TimerId timerId)
        {
            // Compares from the timerId side, so a cell with no timer compares unequal; returns
            // null when no cell matches.
            return Cells.FirstOrDefault(c => timerId.Equals(c.TimerId));
        }

        public CityCellId GetCellId(CityCell cityCell)
        {
            for (var i = 0; i < Cells.Length; i++)
            {
                // Matches by the == comparison against the stored cells; returns null when the
                // cell is not in the grid.
                if (Cells[i] == cityCell)
                {
                    return new CityCellId(i);
                }
            }
            return null;
        }
        
        public CityCellId GetCellId(BuildingType buildingType)
        {
            for (var i = 0; i < Cells.Length; i++)
            {
                var cell = Cells[i];
                if (cell.Building != null && cell.Building.BuildingType == buildingType)
                {
                    // Cells with a building of this type count only while it is being built or in
                    // use; the lowest index wins.
                    if (cell.State == BuildingCellState.Building || cell.State == BuildingCellState.InUse)
                    {
                        return new CityCellId(i);
                    }
                }
            }
            return null;
        }
        
        public CityCellId GetCellforBuilding(BuildingType buildingType)
        {
            for (var i = 0; i < Cells.Length; i++)
            {
                var cellId = new CityCellId { Id = i };
                // An Empty error id means the building can go here; this returns the first such
                // cell by index, or null.
                var error = CanBuildThere(Game.Data, cellId, buildingType);
                if (error != ErrorMessageId.Empty)
                {
                    continue;
                }

                return cellId;
            }
            return null;
        }

        public List<CityCellId> GetAllCellsforBuilding(BuildingType buildingType)
        {
            var list = new List<CityCellId>();
            for (var i = 0; i < Cells.Length; i++)
            {
                var cellId = new CityCellId() {Id = i};
                var error = CanBuildThere(Game.Data, cellId, buildingType);
                if (error != ErrorMessageId.Empty)
                {
                    continue;
                }
                list.Add(cellId);
            }
            return list;
        }
        
        public CityCellId GetCellforBuildingTutorial(BuildingType buildingType, List<int> availablePlaces)
        {
            // Only the given indexes are tried, in the order given, so the tutorial can pick a
            // specific spot.
            foreach (var i in availablePlaces)
            {
                var cellId = new CityCellId { Id = i };
                
                var error = CanBuildThere(Game.Data, cellId, buildingType);
                if (error != ErrorMessageId.Empty)
                {
                    continue;
                }

                return cellId;
            }
            return null;
        }

        public int GetBuildinsCountWithLevel(BuildingWithLevel buildingWithLevel)
        {
            // Example: asking for level 3 with cells of this type in use at levels 2, 3 and 5
            // gives 2.
            var builingsForTask = Cells.Where((b) =>
                    b != null && b.State == BuildingCellState.InUse &&
                    b.Building.BuildingType == buildingWithLevel.BuildingType &&
                    b.Building.Level >= buildingWithLevel.Level).ToList().Count;
            return builingsForTask;
        }

        private void FireUpdate(CityCellId cellId, CityCell cell, BuildAction action)
        {
            // Only removal and load change the cell's state; other actions pass the cell on
            // unchanged.
            switch (action)
            {
                case BuildAction.RemovedFromEnity:
                    cell.State = BuildingCellState.Empty;
                    cell.Building = null;
                    break;
                case BuildAction.LoadedInEnity:
                    // A loaded building at level 0 is treated as an empty cell; any higher level
                    // marks the cell in use.
                    cell.State = cell.Building.Level == 0 ? BuildingCellState.Empty : BuildingCellState.InUse;
                    break;
            }

            _listeners.Fire(cellId, cell);
        }

        public List<CityCell> GetEmptyCityCells()
        {
            // Counts a cell as empty if either its state says so or it has no building object.
            return Cells.Where((cell) => cell.State == BuildingCellState.Empty || cell.Building == null).ToList();
        }

        public bool CheckQueueIsEmpty()
        {
            // The booster counts as running only if it exists and its timer still has more than
            // zero seconds left.
            var freeBooster = Game.State.Boosters.GetActiveBooster(BoostKind.SecondBuild);
            var boosterRunning = false;
            if (freeBooster != null)
            {
                var timer = Game.Timers.GetTimerInfo(freeBooster.TimerId);
                if (timer != null && timer.SecondsToFinish(Game.TimeSource.Now) > 0)
                    boosterRunning = true;
            }
            return CheckForAvailableBuilders(boosterRunning);
        }
    }
}
