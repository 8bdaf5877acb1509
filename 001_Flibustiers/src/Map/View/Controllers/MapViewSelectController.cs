/*
 * Turns clicks on the map into cell selection. A click that passes the UI, popup and tutorial
 * checks plays the select effect at the clicked cell and, after the select duration, opens the map
 * window for the chosen cell. Clicks are subscribed only once the grid decor controller, the
 * lock-cells controller and the view context have all loaded. A locked cell can be selected only
 * when an alliance hall is found near it, and the window then opens at the hall's position.
 * _coroutineStart marks a selection in progress and blocks further clicks until it ends.
 */
using System;
using System.Collections;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System;
using Map.Converters;
using Map.Managers;
using Map.Objects;
using Map.Utils;
using Map.View.Cells;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewSelectController : MapViewController
    {
        private float _duration;
        private ICoroutineProvider _coroutineProvider;
        
        private Coroutine _coroutineStart;
        private LifetimeDefinition _lifetime;

        private MapViewGridDecorController _decorController;
        private MapSize _mapSize;
        
        private MapGridLockCellsController _lockCellController;

        /// <summary>
        /// Set once the click subscription exists; reset when the child lifetime ends.
        /// </summary>
        private bool _loaded;


        protected override void Initialize()
        {
            _lifetime = Lifetimes.Define(LifeTime);
            _duration = Context.GameProvider.SelectCellDuration;
            _coroutineProvider = Context.GameProvider.CoroutineProvider;
            _lifetime.Lifetime.AddAction(() => _loaded = false);
            _mapSize = Context.GameProvider.MapSize;

            _decorController = Get<MapViewGridDecorController>();
            _lockCellController = Get<MapGridLockCellsController>();
            
            // Each of the three loads still pending calls LoadControllersHandler when it
            // completes; the direct call below covers the case where all three have already
            // loaded.
            if (!_decorController.Loaded)
            {
                _decorController.SubscribeOnLoaded(_lifetime.Lifetime, LoadControllersHandler);
            }
            
            if(!_lockCellController.Loaded)
            {
                _lockCellController.SubscribeOnLoaded(_lifetime.Lifetime, LoadControllersHandler);
            }
            
            if(!ViewContext.Loaded)
            {
                SubscirbeOnContextLoaded(_lifetime.Lifetime, LoadControllersHandler);
            }

            LoadControllersHandler();
        }

        private void LoadControllersHandler()
        {
            // The _loaded guard stops repeated calls from subscribing to clicks twice.
            if(!_loaded)
            {
                if (_decorController.Loaded && _lockCellController.Loaded && ViewContext.Loaded)
                {
                    _loaded = true;
                    View.SubscribeOnClick(_lifetime.Lifetime, TargetOnClick);
                }
            }
        }
        
        private void TargetOnClick(Vector3 position)
        {
            if (EventSystemWrapper.IsPointerOverGameObject())
            {    
                return;
            }
            
            // A click that arrives while a selection is running is dropped.
            if (_coroutineStart != null)
            {
                return;
            }

            if (Context.GameProvider.PopupProvider.HasActiveController)
            {
                return;
            }

            if (Context.GameProvider.PopupProvider.HasWindowActiveController)
            {
                return;
            }

            if (Context.Tutorial.BlockTutorialMapSelect)
            {
                return;
            }

            Point click = Converter.WorldToMap(position);

            // The select effect is placed from the clicked cell, before any redirect to an
            // alliance hall.
            DVector3 selectPosition = Converter.MapToWorld(click);

            bool canSelect = true;
            if (_lockCellController.Loaded)
            {
                // Off-map points, and locked points with no alliance hall nearby, cannot be
                // selected; CanClick may replace click with the hall's point.
                if (!_mapSize.Contains(click) || !CanClick(click, out click))
                {
                    canSelect = false;
                }
            }

            if (canSelect)
            {
                View.Select((Vector3)selectPosition, _duration);
                // The coroutine runs on the coroutine provider, and OnDispose stops it if it is
                // still running.
                _coroutineStart = _coroutineProvider.StartCoroutine(StartSelect(_duration, click));
                Game.Audio.Play(AudioId.Click, false);
            }
        }

        /// <summary>
        /// An unlocked cell returns itself; a locked cell resolves to an alliance hall point or
        /// fails.
        /// </summary>
        private bool CanClick(Point mapCell, out Point result)
        {
            result = mapCell;
            if (!_lockCellController.IsLocked(mapCell))
            {
                return true;
            }

            if (IsAllianceHall(mapCell, out result))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checked in this order, so the first entry whose grid cell is an alliance hall wins; the
        /// first offset is (0, 0).
        /// </summary>
        private static readonly Point[] AllianceHallOffsets = new Point[] { new Point(0, 0), new Point(2, 0), new Point(1, 0), new Point(0, 1), new Point(-1, 0), new Point(-2, 0), new Point(-1, -1), new Point(0, -1), new Point(1, -1) };

        private bool IsAllianceHall(Point mapCell, out Point result)
        {
            // Each position that MapConverter derives from the clicked cell and the offsets is
            // looked up in the view kingdom grid; missing grid entries are skipped.
            var addPoints = MapConverter.GetPositions(mapCell, AllianceHallOffsets, ListPool<Point>.Pop(), true);
            var mapGridManager = ViewContext.ViewKingdomManager.Grid;
            foreach (var addPoint in addPoints)
            {
                var mapViewCell = mapGridManager.Get(addPoint);
                if (mapViewCell != null && mapViewCell.IsAllianceHall)
                {
                    result = addPoint;
                    return true;
                }
            }

            result = mapCell;
            return false;
        }

        /// <summary>
        /// After the select duration, the window opens unless the pointer is now over UI. The extra
        /// half second keeps _coroutineStart set, which blocks new clicks just after the window
        /// opens.
        /// </summary>
        private IEnumerator StartSelect(float duration, Point mapCell)
        {
            yield return new WaitForSeconds(duration);
            if (EventSystemWrapper.IsPointerOverGameObject())
            {
                _coroutineStart = null;
                yield break;
            }

            OpenWindow(mapCell);
            yield return new WaitForSeconds(0.5f);
            _coroutineStart = null;
        }

        private void OpenWindow(Point mapCell)
        {
            // Catch.Error wraps both steps under the name OpenWindow; SelectedCell is set before
            // the window is opened.
            Catch.Error(() =>
            {
                ViewContext.ViewManager.SelectedCell = new KingdomLocation(mapCell.x, mapCell.y);
                Context.GameProvider.PopupProvider.OpenMapWindow(new KingdomLocation(mapCell.x, mapCell.y));
            }, nameof(OpenWindow));
        }

        /// <summary>
        /// Stops a pending selection so no window opens after disposal, then terminates the
        /// lifetime that holds the click subscription.
        /// </summary>
        protected override void OnDispose()
        {
            if (_coroutineStart != null)
            {
                _coroutineProvider.StopCoroutine(_coroutineStart);
                _coroutineStart = null;
            }

            _lifetime.Terminate();
        }
    }
}
