/*
 * Keeps one level tooltip per building, keyed by place id, in step with the buildings manager.
 * Added buildings get a tooltip, removed ones have theirs disposed, and any upgrade re-checks
 * every tooltip's requirement flag. Tooltip icons come from one shared pool built from the given
 * prefab and are parented under the given container. A tooltip's icon is created only once its
 * building's view has loaded.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Components.City;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.City
{
    public class CityBuildingTooltipManager
    {
        readonly GameObject _levelFlagContainer;
        readonly Transform _poolContainer;

        readonly Dictionary<int, CityTooltip> _map = new Dictionary<int, CityTooltip>();
        readonly PrefabPoolFactory _prefabPoolFactory;
        readonly Lifetime _lifetime;
        readonly LifetimeDefinition _lifetimeDefinition;
        CityRootBuildingsManager _buildingsManager;

        public CityBuildingTooltipManager(Lifetime lifetime, CityRootBuildingsManager buildingsManager, GameObject container, GameObject prefab, Transform poolContainer)
        {

            _lifetimeDefinition = Lifetimes.Define(lifetime);
            _lifetime = _lifetimeDefinition.Lifetime;
            _buildingsManager = buildingsManager;
            _levelFlagContainer = container;
            _poolContainer = poolContainer;
            _prefabPoolFactory = new PrefabPoolFactory(prefab);
            _buildingsManager.SubscribeOnAdded(_lifetime, BuildingAddHandler);
            _buildingsManager.SubscribeOnRemove(_lifetime, BuildingRemoveHandler);
            _buildingsManager.SubscribeOnBuildingUpgraded(_lifetime, BuildingUpdateHandler);
            // On teardown the map is only cleared; each tooltip ends on its own because its
            // lifetime is nested in this one.
            _lifetime.AddAction(() =>
            {
                _map.Clear();
            });
        }

        /// <summary>
        /// Tooltips do not follow the camera on their own, so this has to be called after the
        /// camera moves.
        /// </summary>
        public void UpdatePosition()
        {
            foreach (var tooltip in _map.Values)
            {
                tooltip.UpdatePosition();
            }
        }

        void Add(CityBuilding building)
        {
            var tooltip = new CityTooltip(_lifetime, _prefabPoolFactory, building, _levelFlagContainer.transform);
            _map[building.PlaceId] = tooltip;
            if (!building.Loaded)
            {
                // One-shot subscription: the lifetime ends on the first load, so later view swaps
                // do not load the icon again.
                var lifetime = Lifetimes.Define(_lifetime);
                building.SubscribeOnLoaded(lifetime.Lifetime, () =>
                {
                    lifetime.Terminate();
                    tooltip.Load();
                });
            }
            else
            {
                tooltip.Load();
            }
        }

        void BuildingRemoveHandler(int placeId)
        {
            if (_map.TryGetValue(placeId, out var tooltip))
            {
                tooltip.Dispose();
                _map.Remove(placeId);
            }
        }

        void BuildingAddHandler(CityBuilding building)
        {
            Add(building);
        }

        /// <summary>
        /// Upgrading one building can satisfy another building's requirement, so every tooltip is
        /// re-checked, not only the upgraded one.
        /// </summary>
        void BuildingUpdateHandler()
        {
            foreach (var tooltip in _map.Values)
            {
                tooltip.UpdateRequirement();
            }
        }

    }
}
