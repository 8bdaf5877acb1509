/*
 * Shows one city building on its place. It loads the prefab for the building's type and level
 * bucket, swaps it in for the previous view, adds a hammer overlay while construction or repair is
 * shown, and plays a timed effect after upgrades. Each piece of work runs under its own nested
 * lifetime: a load lifetime for the pending request, a view lifetime for the spawned building, and
 * a build-animation lifetime nested in the view. Ending an outer lifetime therefore tears down the
 * inner ones. Listeners learn of a finished load, a level change and a view swap through three
 * signals, and Dispose ends everything through the root lifetime.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.System.Scripts.Components.City;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.City
{
    public class CityBuilding
    {
        readonly CityBuildingPrefabProvider _prefabProvider;
        readonly ResourceManager _resourceManager;
        readonly BuildingType _buildingType;
        readonly PlaceComponent _place;
        readonly Transform _container;
        readonly Lifetime _lifetime;
        readonly LifetimeDefinition _lifetimeDefinition;
        readonly Signal _onLoaded;
        readonly Signal _onLevelChanged;
        readonly Signal _onViewChanged;
        /// <summary>
        /// Starts at -1, which matches no level bucket in the prefab provider, until UpgradeToLevel
        /// sets a real level.
        /// </summary>
        int _level;
        /// <summary>
        /// Path of the last requested prefab; Load skips the request when a new level maps to this
        /// same path.
        /// </summary>
        string _path;
        Transform _buildTool;
        LifetimeDefinition _buildAnimtionLifetimeDefinition;
        LifetimeDefinition _loadViewLifetimeDefinition;
        LifetimeDefinition _viewLifetimeDefinition;
        /// <summary>
        /// Remembers a hammer request made while no view exists, so the next finished load can
        /// start the hammer.
        /// </summary>
        bool _needShowBuildingAnimation;

        public CityBuilding(
            CityBuildingPrefabProvider prefabProvider,
            ResourceManager resourceManager,
            BuildingType buildingType,
            PlaceComponent place,
            Transform container,
            Lifetime lifetime)
        {
            _level = -1;
            _lifetimeDefinition = Lifetimes.Define(lifetime);
            _lifetime = _lifetimeDefinition.Lifetime;
            // Ending the building's lifetime runs Unload, which cancels a pending load and
            // releases the current view and hammer.
            _lifetime.AddAction(Unload);

            _onLoaded = new Signal(_lifetime);
            _onLevelChanged = new Signal(_lifetime);
            _onViewChanged = new Signal(_lifetime);
            _prefabProvider = prefabProvider;
            _resourceManager = resourceManager;
            _buildingType = buildingType;
            _place = place;
            _container = container;
            _lifetime = lifetime;
            // Starts a load at level -1 straight away; UpgradeToLevel later moves it to the real
            // level's path.
            Load();
        }

        public BuildingComponent BuildingComponent { get; private set; }
        public BuildingType BuildingType => _buildingType;

        public int PlaceId => _place.PlaceID;

        public int Level => _level;
        public bool Loaded => BuildingComponent != null;

        public void SubscribeOnLoaded(Lifetime lifetime, Action listener)
        {
            _onLoaded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnLevelChanged(Lifetime lifetime, Action listener)
        {
            _onLevelChanged.Subscribe(lifetime, listener);
        }

        public void SubscribeOnViewChanged(Lifetime lifetime, Action listener)
        {
            _onViewChanged.Subscribe(lifetime, listener);
        }


        /// <summary>
        /// Returns true only when the level actually changes. In that case it reloads if the new
        /// level's prefab path differs, and fires the level signal before the new view arrives.
        /// Either way any hammer overlay is stopped; for example, calling with the current level 4
        /// just removes the hammer and returns false.
        /// </summary>
        public bool UpgradeToLevel(int level)
        {
            if (_level != level)
            {
                _level = level;
                StopBuildAnimation();
                Load();
                _onLevelChanged.Fire();
                return true;
            }
            else
            {
                StopBuildAnimation();
                return false;
            }


        }

        /// <summary>
        /// Spawns the hammer only when none is running and a view exists. Otherwise the flag stays
        /// set, and the load callback starts the hammer once the new view is in place.
        /// </summary>
        public void StartBuildAnimation()
        {
            _needShowBuildingAnimation = true;
            if (_buildAnimtionLifetimeDefinition == null && _needShowBuildingAnimation && _viewLifetimeDefinition != null)
            {
                // Nesting under the view lifetime removes the hammer whenever the view is
                // unloaded.
                _buildAnimtionLifetimeDefinition = Lifetimes.Define(_viewLifetimeDefinition.Lifetime);
                var prefab = _resourceManager
                    .GetPrefab(_prefabProvider.GetBuildingBuildAnimationPath());

                // Teardown returns the hammer instance, lets the resource drop its cache and
                // resets the fields, so a later call can spawn the hammer again.
                _buildAnimtionLifetimeDefinition.Lifetime.AddAction(() =>
                {
                    if (_buildTool != null)
                    {
                        prefab.Release(_buildTool);
                        _buildTool = null;

                    }
                    prefab.Collect();
                    _needShowBuildingAnimation = false;
                    _buildAnimtionLifetimeDefinition = null;
                });

                prefab
                    .LoadAsync(_buildAnimtionLifetimeDefinition.Lifetime, result =>
                    {
                        if (!result.IsError)
                        {
                            _buildTool = prefab.Instantiate<Transform>();
                            // Parenting with worldPositionStays false keeps the local values, so
                            // the hammer sits at the building's HammerPivot.
                            _buildTool.SetParent(BuildingComponent.transform, false);
                            _buildTool.localPosition = BuildingComponent.HammerPivot;
                        }
                    });
            }
        }
        /// <summary>
        /// Clears the pending flag too, so a finished load will not restart the hammer unless the
        /// place state asks for it.
        /// </summary>
        public void StopBuildAnimation()
        {
            _needShowBuildingAnimation = false;
            if (_buildAnimtionLifetimeDefinition != null)
            {
                _buildAnimtionLifetimeDefinition.Terminate();
                _buildAnimtionLifetimeDefinition = null;
            }
        }

        /// <summary>
        /// Ending the definition runs Unload through the action registered in the constructor.
        /// </summary>
        public void Dispose()
        {
            _lifetimeDefinition.Terminate();
        }

        /// <summary>
        /// Loads asynchronously. Levels in the same bucket give the same path and skip the reload;
        /// for example, 3 and 4 both map to the _5 prefab. A new path cancels any pending request
        /// and shows the place's preloader.
        /// </summary>
        void Load()
        {
            var path = _prefabProvider.GetBuildingPath(_buildingType, _level);
            if (_path != path)
            {
                StopLoading();

                _place.ShowPreloader();

                _path = path;
                var buildingResource = _resourceManager.GetPrefab(path);
                _loadViewLifetimeDefinition = Lifetimes.Define(_lifetime);
                // Clears the field when the request ends, so StopLoading does not terminate it a
                // second time.
                _loadViewLifetimeDefinition.Lifetime.AddAction(() =>
                {
                    _loadViewLifetimeDefinition = null;
                });
                buildingResource
                    .LoadAsync(_loadViewLifetimeDefinition.Lifetime, result =>
                    {
                        // The request is over whether it succeeded or failed, so its lifetime ends
                        // before the result is used.
                        StopLoading();

                        if (!result.IsError)
                        {
                            // Saved first because Unload calls StopBuildAnimation, which clears
                            // the flag.
                            var needShowBuildingAnimation = _needShowBuildingAnimation;
                            Unload();

                            _viewLifetimeDefinition = Lifetimes.Define(_lifetime);

                            // Tearing down a view hands the instance back, reopens the place and
                            // its collider, hides the preloader and lets the prefab resource drop
                            // its cache.
                            _viewLifetimeDefinition.Lifetime.AddAction(() =>
                            {
                                if (BuildingComponent != null)
                                {
                                    buildingResource.Release(BuildingComponent.gameObject);
                                    _place.Collider = true;
                                    _place.PlaceState = PlaceState.Open;
                                    _place.HidePreloader();
                                }

                                buildingResource.Collect();
                                BuildingComponent = null;
                                _viewLifetimeDefinition = null;
                            });

                            BuildingComponent = result.Instantiate<BuildingComponent>();
                            // The click and ready subscriptions end with this view, so a replaced
                            // view stops reporting.
                            BuildingComponent.SubscribeOnClick(_viewLifetimeDefinition.Lifetime, OnClick);

                            BuildingComponent.SubscribeOnReady(
                                _viewLifetimeDefinition.Lifetime, () =>
                                {
                                    _place.HidePreloader();
                                });
                            var placeTransform = BuildingComponent.transform;
                            // Sets the offset to the prefab's own local position; SetParent with
                            // false then keeps that value relative to the place.
                            placeTransform.localPosition = Vector3.zero;
                            placeTransform.localPosition += result.Prefab.transform.localPosition;

                            placeTransform.SetParent(_place.transform, false);

                            // Fired after the view is placed, so listeners such as the tooltips
                            // can read BuildingComponent.
                            _onLoaded.Fire();
                            _onViewChanged.Fire();
                            // Shows the hammer for places under construction or being repaired, or
                            // when a hammer was requested during the load.
                            if (_place.State == BuildingCellState.UnderConstruction ||
                                _place.State == BuildingCellState.Repairing ||
                                needShowBuildingAnimation)
                            {
                                StartBuildAnimation();
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Level 0 opens the general information tab, and any other level opens the tab for this
        /// building type; the tutorial is told about the click afterwards.
        /// </summary>
        void OnClick()
        {
            var buildingId = new CityCellId(PlaceId);
            if (Level == 0)
            {
                Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation, 0).Open(buildingId, -1);
            }
            else
            {
                Game.UI.GetBuildingTab(BuildingType).Open(buildingId, -1);
            }
            Game.UI.Manager.NotifyOnTutorialAction(this);

        }

        void StopLoading()
        {
            if (_loadViewLifetimeDefinition != null)
            {
                _loadViewLifetimeDefinition.Terminate();
                _loadViewLifetimeDefinition = null;
            }
        }
        /// <summary>
        /// The pending load is cancelled first, then the view, whose lifetime also holds any
        /// hammer. StopBuildAnimation then clears the pending hammer flag as well.
        /// </summary>
        void Unload()
        {
            StopLoading();
            if (_viewLifetimeDefinition != null)
            {
                _viewLifetimeDefinition.Terminate();
                _viewLifetimeDefinition = null;
            }

            StopBuildAnimation();
        }

        /// <summary>
        /// Plays a short upgrade effect under the building's root lifetime. It uses the place's own
        /// animation if the place has one; otherwise it spawns a particle prefab at the place. In
        /// both cases a coroutine ends the effect after 5 seconds, and ending it earlier, for
        /// example by disposing the building, stops both the coroutine and the effect.
        /// </summary>
        public void AnimateUpgrade()
        {
            var def = Lifetimes.Define(_lifetimeDefinition.Lifetime);

            if (_place.HasUpgradeAnimation)
            {
                _place.PlayUpgradeAnimation();
                var coroutine = Game.CoroutineProvider.StartCoroutine(
                    WaitAndDo(5f, () =>
                {
                    def.Terminate();
                }));

                def.Lifetime.AddAction(() =>
                {
                    _place.StopUpgradeAnimation();
                    if (coroutine != null)
                        Game.CoroutineProvider.StopCoroutine(coroutine);
                });
            }
            else
            {
                var prefab = _prefabProvider.GetBuildingUpgradeAnimationPath();
                var resourcePrefab = _resourceManager.GetPrefab(prefab);
                resourcePrefab.LoadAsync(def.Lifetime, result =>
                {
                    if (result.IsError)
                    {
                        // A failed load ends the effect lifetime at once.
                        def.Terminate();
                        return;
                    }

                    var particles = result.Instantiate<ParticleSystem>(_place.transform);
                    var tfm = particles.transform;
                    tfm.localPosition = Vector3.zero;
                    particles.gameObject.SetActive(true);
                    particles.Play();

                    // Teardown stops and hides the particles, returns them to the resource and
                    // lets the prefab drop its cache.
                    def.Lifetime.AddAction(() =>
                    {
                        particles.Stop();
                        particles.gameObject.SetActive(false);
                        result.Release(particles);
                        resourcePrefab.Collect();
                    });

                    var coroutine = Game.CoroutineProvider.StartCoroutine(
                   WaitAndDo(5f, () =>
                   {
                       def.Terminate();
                   }));

                    def.Lifetime.AddAction(() =>
                    {
                        if (coroutine != null)
                            Game.CoroutineProvider.StopCoroutine(coroutine);
                    });
                });
            }


        }

        /// <summary>
        /// WaitForSeconds counts scaled game time, so the delay stretches when Time.timeScale is
        /// lowered.
        /// </summary>
        global::System.Collections.IEnumerator WaitAndDo(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
    }

}
