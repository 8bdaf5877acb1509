/*
 * Owns the CityBuilding for each occupied place in the city scene, keyed by place id, and keeps
 * them in step with the city state. Load builds the first set from Game.State.City. After that,
 * each cell change from the city manager adds, upgrades, animates or removes buildings according
 * to the cell's new state. Observers hear about this through signals: added buildings, removed
 * place ids, construction starts, destructions, upgrades, and a general change after every cell
 * update. All buildings share one prefab provider and one resource manager, and their lifetimes
 * hang off this manager's lifetime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Components.City;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.City
{
    public class CityRootBuildingsManager
    {
        readonly CityBuildingPrefabProvider _prefabProvider;
        readonly ResourceManager _resourceManager;
        readonly Dictionary<int, CityBuilding> _map;
        readonly PlaceComponent[] _places;
        readonly GameObject _container;
        readonly Transform _poolContainer;
        readonly Signal _onChanged;
        readonly Signal _onBuildingStarted;
        readonly Signal _onBuildingDestroyed;
        readonly Signal _onBuildingUpgraded;
        readonly Signal<CityBuilding> _onAdded;
        readonly Signal<int> _onRemoved;
        readonly Lifetime _lifetime;
        /// <summary>
        /// Set while a sort is scheduled, so repeated Sort calls before it runs start only one
        /// coroutine.
        /// </summary>
        LifetimeDefinition _sortLifetime;

        public CityRootBuildingsManager(Lifetime lifetime, PlaceComponent[] places, ClientCityManager stateCity, GameObject container, Transform poolContainer)
        {
            var definition = Lifetimes.Define(lifetime);
            _lifetime = definition.Lifetime;

            _onChanged = new Signal(definition.Lifetime);
            _onBuildingStarted = new Signal(definition.Lifetime);
            _onBuildingDestroyed = new Signal(definition.Lifetime);
            _onBuildingUpgraded = new Signal(definition.Lifetime);
            _onAdded = new Signal<CityBuilding>(definition.Lifetime);
            _onRemoved = new Signal<int>(definition.Lifetime);
            _places = places;
            _container = container;
            _poolContainer = poolContainer;
            _map = new Dictionary<int, CityBuilding>();
            _prefabProvider = new CityBuildingPrefabProvider();
            _resourceManager = new ResourceManager(Game.CoroutineProvider);
            stateCity.ListenCityCellChange(definition.Lifetime, ListenCityCellChangeHandler);

            _lifetime.AddAction(() =>
            {
                _map.Clear();
            });
        }

        public int LastActivePlaceId { get; set; }
        public void SubscribeOnBuildingUpgraded(Lifetime lifetime, Action listener)
        {
            _onBuildingUpgraded.Subscribe(lifetime, listener);
        }

        public void SubscibeOnChanged(Lifetime lifetime, Action listener)
        {
            _onChanged.Subscribe(lifetime, listener);
        }

        public void SubscribeOnAdded(Lifetime lifetime, Action<CityBuilding> listener)
        {
            _onAdded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRemove(Lifetime lifetime, Action<int> listener)
        {
            _onRemoved.Subscribe(lifetime, listener);
        }

        public void SubscribeOnBuildingStarted(Lifetime lifetime, Action listener)
        {
            _onBuildingStarted.Subscribe(lifetime, listener);
        }

        public void SubscribeOnBuildingDestroyed(Lifetime lifetime, Action listener)
        {
            _onBuildingDestroyed.Subscribe(lifetime, listener);
        }


        /// <summary>
        /// Places without a cell are skipped. Places whose cell holds a building get their collider
        /// switched off and a building at the cell's level, stored by place id.
        /// </summary>
        public void Load()
        {
            var cellId = new CityCellId();
            var stateCity = Game.State.City;
            foreach (var place in _places)
            {
                cellId.Id = place.PlaceID;
                var cell = stateCity.GetCell(cellId);
                if (cell != null)
                {
                    place.State = cell.State;
                    if (cell.Building != null)
                    {
                        place.Collider = false;
                        Add(cell.Building.BuildingType, cell.Building.Level, place);
                    }
                }
            }
        }

        /// <summary>
        /// True only when exactly one building of this type exists; zero, or two or more, give
        /// false.
        /// </summary>
        public bool IsLastBuilding(BuildingType buildingType)
        {
            int count = 0;
            foreach (var building in _map.Values)
            {
                if (building.BuildingType == buildingType)
                    count++;
            }
            return count == 1;
        }

        public bool IsBuildingAlreadyExist(BuildingType buildingType)
        {
            foreach (var building in _map.Values)
            {
                if (building.BuildingType == buildingType)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null both for an empty place and for a building whose view has not finished
        /// loading.
        /// </summary>
        public BuildingComponent GetBuildingComponent(int placeId)
        {
            if (_map.TryGetValue(placeId, out var building))
            {
                return building.BuildingComponent;
            }
            return null;
        }
        public CityBuilding GetBuildingByPlaceId(int placeId)
        {
            _map.TryGetValue(placeId, out var building);
            return building;
        }

        /// <summary>
        /// The constructor begins loading at level -1, and UpgradeToLevel then switches to the real
        /// level, cancelling that first request. The building is in the map before observers are
        /// told about it.
        /// </summary>
        void Add(BuildingType buildingType, int level, PlaceComponent place)
        {
            var building = new CityBuilding(_prefabProvider, _resourceManager, buildingType, place, _container.transform, _lifetime);
            _map[place.PlaceID] = building;
            building.UpgradeToLevel(level);
            place.HideSpot();
            _onAdded.Fire(building);
        }

        /// <summary>
        /// Not put in the map, so no signals fire and lookups, counts and cell changes ignore it.
        /// It still ends with this manager's lifetime unless it is disposed earlier.
        /// </summary>
        public CityBuilding CreateFakeBuilding(BuildingType buildingType, int level, PlaceComponent place)
        {
            var building = new CityBuilding(_prefabProvider, _resourceManager, buildingType, place, _container.transform, _lifetime);
            building.UpgradeToLevel(level);
            return building;
        }

        /// <summary>
        /// Removes the entry before disposing, so handlers of the removed and destroyed signals no
        /// longer find the building. The place then shows its empty spot again.
        /// </summary>
        void Remove(int placeId)
        {
            var building = GetBuildingByPlaceId(placeId);
            if (building != null)
            {
                _map.Remove(placeId);
                building.Dispose();
                _onRemoved.Fire(placeId);
                _onBuildingDestroyed.Fire();
                var place = GetPlaceById(placeId);
                if (place != null)
                    place.ShowSpot();
            }
        }

        /// <summary>
        /// Applies the cell state and marks the place taken before creating the building, so a
        /// building under construction sees that state in its load callback.
        /// </summary>
        void Add(CityCellId cellId, CityCell cityCell)
        {
            var place = GetPlaceById(cellId.Id);
            place.State = cityCell.State;
            place.PlaceState = PlaceState.Taken;
            Add(cityCell.Building.BuildingType, cityCell.Building.Level, place);
        }

        /// <summary>
        /// The place state is updated first in every case. Active: a new building is added,
        /// announced as started and given the upgrade effect, while an existing one gets the effect
        /// and the upgraded signal only when its level really changed. UnderConstruction: a new
        /// building is added or an existing one shows the hammer, and started fires either way.
        /// NotUsed removes the building, and Repairing shows the hammer on an existing one. The
        /// changed signal fires for every state, including states not listed.
        /// </summary>
        void ListenCityCellChangeHandler(CityCellId cellId, CityCell cityCell)
        {
            var building = GetBuildingByPlaceId(cellId.Id);

            var place = GetPlaceById(cellId.Id);
            place.State = cityCell.State;
            switch (cityCell.State)
            {
                case BuildingCellState.Active:
                    {
                        if (building == null)
                        {
                            Add(cellId, cityCell);
                            _onBuildingStarted.Fire();
                            // Looked up again because Add stores the building in the map without
                            // returning it.
                            building = GetBuildingByPlaceId(cellId.Id);
                            if (building != null)
                            {
                                building.AnimateUpgrade();
                            }
                        }
                        else
                        {
                            if (building.UpgradeToLevel(cityCell.Building.Level))
                            {
                                building.AnimateUpgrade();
                                _onBuildingUpgraded.Fire();
                            }
                        }



                        break;
                    }
                case BuildingCellState.UnderConstruction:
                    {
                        if (building == null)
                        {
                            Add(cellId, cityCell);
                        }
                        else
                        {
                            building.StartBuildAnimation();
                        }
                        _onBuildingStarted.Fire();
                        break;
                    }
                case BuildingCellState.NotUsed:
                    {
                        Remove(cellId.Id);
                        break;
                    }

                case BuildingCellState.Repairing:
                    {
                        if (building != null)
                        {
                            building.StartBuildAnimation();
                        }

                        break;
                    }

            }

            _onChanged.Fire();
        }

        /// <summary>
        /// Linear search over the scene places; returns null when no place has that id.
        /// </summary>
        PlaceComponent GetPlaceById(int placeId)
        {
            foreach (var place in _places)
            {
                if (place.PlaceID == placeId)
                    return place;
            }
            return null;
        }

        /// <summary>
        /// Schedules one depth sort for the next frame; calls made while a sort is pending do
        /// nothing.
        /// </summary>
        void Sort()
        {
            if (_sortLifetime == null)
            {
                _sortLifetime = Lifetimes.Define(_lifetime);
                var coroutine = Game.Root.StartCoroutine(SortHandler());

                _sortLifetime.Lifetime.AddAction(() =>
                {
                    Game.Root.StopCoroutine(coroutine);

                    _sortLifetime = null;
                });
            }

        }

        /// <summary>
        /// Waits one frame, frees the schedule slot, then ranks loaded buildings by YPosition from
        /// highest to lowest; for Y values 5, 2 and -1 the orders become 0, 1 and 2.
        /// </summary>
        IEnumerator SortHandler()
        {
            yield return null;
            _sortLifetime?.Terminate();
            var buildings = _map.Values.Where(b => b.Loaded);
            var sorted = buildings.OrderByDescending(b => b.BuildingComponent.YPosition);

            int index = 0;
            foreach (var item in sorted)
            {
                item.BuildingComponent.Order = index;
                index++;

            }
        }

    }
}
