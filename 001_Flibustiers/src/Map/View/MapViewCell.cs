/*
 * Shows one kingdom map cell object, such as a city, hall or monster, together with a pooled city
 * shield and a citadel fire effect. SetContent normally applies new data at once. When a monster
 * on the same spot is replaced by another object type, it delays the update so the death animation
 * can play. SetContentInternal then updates the shield, builds the prefab path and loads the view.
 * Once the view exists, OnSetView refreshes the fire effect and OnSetPosition places monsters,
 * water waves and city rotation. Fight and death animations go through the view's
 * MapViewMarchAnimationComponent, and coroutines run on the game's coroutine provider.
 */
using System;
using System.Diagnostics;
using Flibustiers.Client.Assets.System.Core;
using JetBrains.Annotations;
using Map.Converters;
using Map.Objects;
using Map.View.Components;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using UnityEngine;
using Utils;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace Map.View
{
    public class MapViewCell : MapViewCellBase
    {
        private MapViewShieldCell _shieldCell;

        public MapViewShieldCell ShieldCell => _shieldCell;
        public KingdomCellObjectRpc Data => _data;

        public MapViewCell SetContent(MapViewContext context, MapCell mapCell, bool isWater)
        {
            _isWater = isWater;
            // Set before the StopCoroutine calls below, which need the provider to cancel a
            // pending delayed update.
            _coroutineProvider = context.Context.GameProvider.CoroutineProvider;
            // The delay applies only while the current view is live at the same coordinates, holds
            // a monster, and the new data has another object type.
            if (_data != null && ViewContext != null && !ViewReleased && 
                Position.Equals(mapCell.X, mapCell.Y) && 
                (KingdomCellObjectType)_data.ObjectType == KingdomCellObjectType.Monster && 
                mapCell.ObjectType != KingdomCellObjectType.Monster
                )
            {
                // A pending earlier update is cancelled in both branches, so only the latest
                // mapCell is applied.
                StopCoroutine();
                _coroutine = _coroutineProvider.StartCoroutine(Wait(context, mapCell));
            }
            else
            {
                StopCoroutine();
                SetContentInternal(context, mapCell);
            }
            return this;
        }
        private Coroutine _coroutine;
        private ICoroutineProvider _coroutineProvider;
        private Coroutine _fireCoroutine;

        private System.Collections.IEnumerator Wait(MapViewContext context, MapCell mapCell)
        {
            // The old monster view stays for two seconds, then plays its death animation, then
            // waits three more seconds before the new content replaces it: five seconds in all.
            yield return new WaitForSeconds(2);
            StartDeath();
            yield return new WaitForSeconds(3);
            SetContentInternal(context, mapCell);
        }

        private void StopCoroutine()
        {
            if (_coroutine != null)
            {
                _coroutineProvider.StopCoroutine(_coroutine);
                _coroutine = null;
            }
        }

        private void SetContentInternal(MapViewContext context, MapCell mapCell)
        {
            ViewContext = context;
            Position = mapCell.Point;
            
            _data = mapCell.Data;

            if (_data.ShouldShowCityShield)
            {
                // An existing shield is kept as it is; its object type and hall bonus are read
                // only when it is first taken from the pool.
                if (_shieldCell == null)
                {
                    _shieldCell = _shieldFactory.Pop().SetContent(context, Position, mapCell.ObjectType, (AllianceHallBonusKind)mapCell.Data.AllianceHallBonusKind);
                }
            }
            else if (_shieldCell != null)
            {
                _shieldCell.Dispose();
                _shieldFactory.Push(_shieldCell);
                _shieldCell = null;
            }

            // Null when the cell has no alliance hall; otherwise the view kingdom's hall info
            // feeds the prefab path choice.
            var allianceHallInfoCropped = _data.AllianceHallId != null ? context.ViewKingdomManager.AllianceHall.Get(_data.AllianceHallId) : null;
            string prefabName = ViewContext.PrefabPathProvider.GetPath(
                (KingdomCellObjectType)_data.ObjectType,
                _data.ObjectLevel,
                (KingdomCellGeneratorType)_data.GeneratorKind,
                Game.Data.GetMonsterKindStr(_data.MonsterKindId),
                allianceHallInfoCropped);

            // LoadView returns false when the prefab name is unchanged and the current view stays,
            // so the fire effect is refreshed here. A new view gets its fire effect through
            // OnSetView instead.
            if (!LoadView(prefabName))
            {
                UpdateFireEffect();
            }
        }

        protected override void OnSetPosition(Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
        {
            base.OnSetPosition(localPosition, localRotation, localScale);
            if (_data != null)
            {
                switch ((KingdomCellObjectType)_data.ObjectType)
                {
                    case KingdomCellObjectType.Monster:
                    {
                        var monsterMove = View.GetComponent<MapViewMonsterAnimationComponent>();
                        if (monsterMove != null)
                        {
                            // The monster animation starts from the cell's world position,
                            // combined through YFrom with the view's local position.
                            monsterMove.InitializePosition(((Vector3)ViewContext.Converter.MapToWorld(Position)).YFrom(View.localPosition));
                        }
                    }
                        break;
                }
                var water = View.GetComponent<MapViewWaterWaveComponent>();
                if (water != null)
                {
                    water.enabled = _isWater;
                }
                switch ((KingdomCellObjectType)_data.ObjectType)
                {
                    case KingdomCellObjectType.UserCity:
                    case KingdomCellObjectType.KingdomHall:
                    {
                        // Derives a fixed pseudo-random yaw from the coordinates. The low 16 bits
                        // of x and y are packed in both orders and xored, and the remainder by 120
                        // is added to 125 degrees. For (3, 5): 0x50003 xor 0x30005 = 0x60006 =
                        // 393222, remainder 102, yaw 227. A negative packed value gives a negative
                        // remainder, so the yaw stays between 5 and 245 degrees.
                        var zMix = Position.x & 0xFFFF | (Position.y & 0xFFFF) << 16;
                        var zMix2 = (Position.x & 0xFFFF) << 16 | Position.y & 0xFFFF;
                        var zMixMix = zMix ^ zMix2;
                        float quantity = 120f;
                        float f = zMixMix % quantity;
                        View.localEulerAngles = new Vector3(0, 125f + f, 0);
                    }
                        break;
                }
            }
        }

        protected override void OnSetView()
        {
            UpdateFireEffect();
        }

        private void ClearFireEffect()
        {
            StopFireCoroutine();
            if (View != null)
            {
                var citadelFireComponent = View.GetComponent<MapCitadelFireComponent>();
                if (citadelFireComponent != null)
                {
                    citadelFireComponent.Clear();
                }
            }
        }

        private void UpdateFireEffect()
        {
            if (View != null)
            {
                var citadelFireComponent = View.GetComponent<MapCitadelFireComponent>();
                if (citadelFireComponent != null)
                {
                    // Cancels an earlier expiry timer so only one timer clears the effect.
                    StopFireCoroutine();

                    // Grade 0 means no fire. A grade is used only when there is no shield and the
                    // last attack is younger than the fire lifetime. With a 60 second lifetime and
                    // an attack 45 seconds ago, wait is 15: the attack grade is shown and the
                    // effect is cleared 15 real-time seconds later.
                    var grade = 0;
                    if (_shieldCell == null && _data != null && _data.LastAttackData != null)
                    {
                        LocalTicks nowTicks = ViewContext.Context.GameProvider.TimeSource.Now;
                        TimeSpan lastTicks = TimeSpan.FromTicks(_data.LastAttackData.TimeTicks);
                        float lifetimeSeconds = ViewContext.Context.GameProvider.CitadelFireLifetimeSeconds;

                        LocalTicks subtract = nowTicks.Subtract(lastTicks);
                        float wait = lifetimeSeconds - subtract.TotalSeconds;

                        if (wait > 0)
                        {
                            grade = _data.LastAttackData.AttackGrade;
                            _fireCoroutine = _coroutineProvider.StartCoroutine(FireWait(wait));
                        }
                    }

                    citadelFireComponent.SetFireLevel(grade);
                }
            }
        }

        private System.Collections.IEnumerator FireWait(float wait)
        {
            yield return new WaitForSecondsRealtime(wait);
            ClearFireEffect();
        }

        private void StopFireCoroutine()
        {
            if (_fireCoroutine != null)
            {
                _coroutineProvider.StopCoroutine(_fireCoroutine);
                _fireCoroutine = null;
            }
        }

        protected override void OnDispose()
        {
            // Runs before the base class disposes the view, because these steps need View and the
            // coroutine provider.
            StopCoroutine();
            ClearFireEffect();
            _isFightState = false;
            UpdateComponent();
            DisposeShield();
            _coroutineProvider = null;
            base.OnDispose();
        }

        public void DisposeShield()
        {
            if (_shieldCell != null)
            {
                _shieldCell.Dispose();
                _shieldFactory.Push(_shieldCell);
                _shieldCell = null;
            }
        }

        public override void ReleaseView()
        {
            // Stops the fight animation while the view is still held. Only the shield's view is
            // released; the shield cell itself is kept.
            StopCoroutine();
            _isFightState = false;
            UpdateComponent();
            if (_shieldCell != null)
            {
                _shieldCell.ReleaseView();
            }
            base.ReleaseView();
        }

        public void StartFight(Point marchFrom, Point marchTo)
        {
            // The points are stored so UpdateComponent can convert them to world positions for the
            // animation component. Without a view that has this component, only the state is
            // recorded.
            _isFightState = true;
            _fightFrom = marchFrom;
            _fightTo = marchTo;
            UpdateComponent();
        }

        public void StopFight()
        {
            _isFightState = false;
            UpdateComponent();
        }

        private void UpdateComponent()
        {
            if (View != null)
            {
                var performComponent = View.GetComponent<MapViewMarchAnimationComponent>();
                if (performComponent != null)
                {
                    if (_isFightState)
                    {
                        performComponent.StartFight((Vector3) ViewContext.Converter.MapToWorld(_fightFrom),
                            (Vector3) ViewContext.Converter.MapToWorld(_fightTo));
                    }
                    else
                    {
                        performComponent.StopFight();
                    }
                }
            }
        }

        private void StartDeath()
        {
            if (View != null)
            {
                var performComponent = View.GetComponent<MapViewMarchAnimationComponent>();
                if (performComponent != null)
                {
                    performComponent.StartDeath();
                }
            }
        }

        [Conditional("UNITY_EDITOR")]
        private void SetTestFireTime()
        {
            // Editor-only helper that fakes an attack timed so the fire has ten seconds left, with
            // grade 0 or 1 (2 only if Random.value is exactly 1).
            var now = ViewContext.Context.GameProvider.TimeSource.Now;
            var timeSpan = now.SubtractSeconds((int)(ViewContext.Context.GameProvider.CitadelFireLifetimeSeconds - 10f));
            _data.LastAttackData = new LastAttackData
            {
                AttackGrade = (int)(Random.value * 2),
                TimeTicks = timeSpan.Ticks,
            };
        }

        private bool _isFightState;
        private Point _fightFrom;
        private Point _fightTo;
        private KingdomCellObjectRpc _data;
        private bool _isWater;
        
        /// <summary>
        /// Static, so every MapViewCell shares one shield pool.
        /// </summary>
        private static readonly PoolFactory<MapViewShieldCell> _shieldFactory = new PoolFactory<MapViewShieldCell>(
            () => new MapViewShieldCell(), null, null);
    }
}
