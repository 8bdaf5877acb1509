/*
 * Shows a pooled level icon over one building's view. The icon follows the building's anchor point
 * on screen, shows its level, hides at level 0 and flags whether the next level is reachable. The
 * icon is created only by Load, and the building's load and level signals refresh it afterwards;
 * refreshes before Load do nothing. Dispose, or the end of the parent lifetime, returns the icon
 * to the pool.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Components.City;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using UnityEngine;
using Utils;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Flibustiers.Client.Assets.System.Scripts.City
{
    public class CityTooltip
    {
        CityBuilding _building;
        Transform _container;
        PrefabPoolFactory _prefabPoolFactory;
        BuildingLevelIconComponent _instance;
        RectTransform _transfrom;
        LifetimeDefinition _lifetimeDefinition;
        Lifetime _lifetime;
        /// <summary>
        /// True between Load and Unload; UpdatePosition checks it together with the building's
        /// view.
        /// </summary>
        bool _loaded;

        public CityTooltip(Lifetime lifetime, PrefabPoolFactory prefabPoolFactory, CityBuilding building, Transform container)
        {

            _lifetimeDefinition = Lifetimes.Define(lifetime);
            _lifetime = _lifetimeDefinition.Lifetime;
            _lifetime.AddAction(Unload);
            _prefabPoolFactory = prefabPoolFactory;

            _building = building;
            _container = container;

            _building.SubscribeOnLoaded(_lifetime, Update);
            _building.SubscribeOnLevelChanged(_lifetime, Update);

        }

        public void Load()
        {
            _instance = _prefabPoolFactory.Instantiate<BuildingLevelIconComponent>();
            _instance.gameObject.SetActive(true);
            _transfrom = _instance.GetComponent<RectTransform>();
            _transfrom.SetParent(_container, false);
            _loaded = true;
            Update();
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed from builds that
        /// do not define UNITY_EDITOR.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        void SetName()
        {
            _instance.gameObject.name = $"[{_building.PlaceId}]{_building.BuildingType}-{_building.Level}";
        }

        /// <summary>
        /// Converts the building's icon point, or its root when there is none, to viewport
        /// coordinates, which run 0–1 across the camera view. It then pins both anchors to that
        /// point; for example, a point at the screen centre gives anchors (0.5, 0.5). Does nothing
        /// until the view and the icon exist and the city viewport has a camera.
        /// </summary>
        public void UpdatePosition()
        {
            if (_building.Loaded && _loaded && Game.CityRoot.Viewport && Game.CityRoot.Viewport.Camera)
            {
                Vector3 pos;
                if (_building.BuildingComponent.LevelIconPoint != null)
                {
                    pos = _building.BuildingComponent.LevelIconPoint.position;
                }
                else
                {
                    pos = _building.BuildingComponent.transform.position;
                }

                // Converting to Vector2 drops the depth component.
                Vector2 viewportPoint = Game.CityRoot.Viewport.Camera.WorldToViewportPoint(pos);

                _transfrom.anchorMin = viewportPoint;
                _transfrom.anchorMax = viewportPoint;

            }

        }

        /// <summary>
        /// The flag is off at or above the type's MaxLevel, for example level 10 of a type whose
        /// MaxLevel is 10. It is also off when the next level fails a building requirement;
        /// failures of other requirement kinds leave it on.
        /// </summary>
        public void UpdateRequirement()
        {
            if (_instance != null)
            {
                bool isEnabled = true;
                if (_building.Level >= Game.Data.GetDescriptorForBuilding(_building.BuildingType).MaxLevel)
                {
                    isEnabled = false;
                }
                else
                {
                    var validationResul = Game.RequirementsManager.ValidateBuildingRequirements(_building.BuildingType, _building.Level + 1, Game.TimeSource.Now);
                    if (!validationResul.AreRequirementsSatisfied)
                    {
                        if (validationResul.FailedRequirements.Any(req => req is BuildingRequirement))
                        {
                            isEnabled = false;
                        }
                    }
                }

                _instance.SetFlagState(isEnabled);
            }

        }

        public void Dispose()
        {
            _lifetimeDefinition.Terminate();
        }

        private void Update()
        {
            if (_instance != null)
            {
                UpdateRequirement();
                _instance.SetLevelNumber(_building.Level);
                // Level 0 keeps the icon hidden.
                _instance.gameObject.SetActive(_building.Level > 0);
                UpdatePosition();
            }
        }

        /// <summary>
        /// Does nothing when no icon was taken, so ending the lifetime before Load leaves the pool
        /// untouched.
        /// </summary>
        void Unload()
        {
            if (_instance != null)
            {
                _prefabPoolFactory.Release(_instance);
                _instance = null;
                _transfrom = null;
                _prefabPoolFactory.Collect();
                _loaded = false;
            }

        }

    }
}
