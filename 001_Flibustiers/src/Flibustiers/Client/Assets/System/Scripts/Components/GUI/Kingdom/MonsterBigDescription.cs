/*
 * Shows a detail panel for the kingdom map cell at one location, exposing its name, level,
 * description, monster health and icons as bindable properties. Init stores the location and
 * lifetime, finds a parent CanvasGroup, reads the cell, subscribes to grid cell changes and
 * rebinds. Each change to the watched cell goes through UpdateState, which re-reads the cell data
 * and may reload the Spine preview. The preview prefab is loaded asynchronously, retained for the
 * lifetime and instantiated under _previewContent, while Update keeps its material alpha matched
 * to the CanvasGroup.
 */
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Spine.Unity;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class MonsterBigDescription : APropertyBindableBehaviour, IMapObjectContent
    {
        [SerializeField]
        private RectTransform _previewContent;

        [Bindable]
        public string LocationName => _cellObj == null ? string.Empty : _cellObj.GetName();

        [Bindable]
        public string LocationText => _location == null ? string.Empty : _location.ToString();

        [Bindable]
        public string LevelText => _cellObj == null ? string.Empty : _cellObj.ObjectLevel.ToString();

        [Bindable]
        public string Description => _cellObj == null ? string.Empty : _cellObj.GetDescription();

        /// <summary>
        /// Only monster cells count as having detail info; the health bar, big icon and big
        /// background all depend on this.
        /// </summary>
        [Bindable]
        public bool HasDetailInfo => _cellObj != null && _cellObj.ObjectType == (int) KingdomCellObjectType.Monster;

        [Bindable]
        public bool InAllianceHallArea => InHallArea();

        /// <summary>
        /// Ratio of current health to the descriptor's full health for this kind and level, e.g.
        /// 250 of 1000 gives 0.25; non-monster cells give 0.
        /// </summary>
        [Bindable]
        public float HealthBarValue => HasDetailInfo ? _cellObj.MonsterHealth / (float) Data.GetMonsterDescriptor(_cellObj.MonsterKindId, _cellObj.ObjectLevel).Health : 0f;

        /// <summary>
        /// The lower bound means a monster at 0 health is formatted from 0.001 rather than 0.
        /// </summary>
        [Bindable]
        public string HealthText => Mathf.Clamp(HealthBarValue, 0.001f, float.MaxValue).ToPersentString();

        [Bindable]
        public AsyncSprite Image => _cellObj == null ? null : _cellObj.GetIcon();

        [Bindable]
        public AsyncSprite ImageBig => !HasDetailInfo ? null : _cellObj.GetBigIcon();

        [Bindable]
        public AsyncSprite BackgroundBig => !HasDetailInfo ? null : _cellObj.GetBigBackground();

        [Bindable]
        public bool IsAllianseHall => false;

        [Bindable]
        private bool ShowAnimation => _spinePrefab != null && _spinePrefab.Prefab != null;

        /// <summary>
        /// Set by Init; it bounds the grid subscription, the prefab load subscription and the
        /// release of the retained prefab.
        /// </summary>
        private BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime Lifetime { get; set; }

        private KingdomLocation _location;
        private KingdomCellObjectRpc _cellObj;
        private SkeletonAnimation _spineAnimation;
        private AsyncPrefab _spinePrefab;

        private CanvasGroup _group;

        public void Init(KingdomLocation location, BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime)
        {
            Lifetime = lifetime;
            // Inactive parents are included in the search, and the first CanvasGroup returned is
            // the one whose alpha Update copies.
            _group = GetComponentsInParent(typeof(CanvasGroup), true).Cast<CanvasGroup>().FirstOrDefault();
            gameObject.SetActive(true);
            _location = location;
            _cellObj = null;
            UpdateState();
            Game.State.MapManager.Context.CurrentKingdom.Grid.SubscribeOnCellChanged(Lifetime, OnCellObjChanged);
            MakeBindReadyAndRebindAll();
        }

        private void Update()
        {
            // Runs every frame but does nothing until both the animation and the group are known.
            if (_spineAnimation == null || _group == null)
            {
                return;
            }

            var mr = _spineAnimation.GetComponent<MeshRenderer>();
            if (mr != null && mr.sharedMaterial != null)
            {
                // The shared material is changed, so every renderer using it receives the same
                // alpha.
                mr.sharedMaterial.SetColor("_Color", mr.sharedMaterial.color.WithAlpha(_group.alpha));
            }
        }

        private void OnCellObjChanged(Point cell)
        {
            // Events for any other cell are ignored.
            if (cell == _location)
            {
                UpdateState();
            }
        }

        public void UpdateState()
        {
            _cellObj = null;
            // With no grid entry _cellObj stays null, the bindables fall back to empty values and
            // no animation is touched.
            var mapCell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            if (mapCell != null)
            {
                _cellObj = mapCell.Data;
                InstantiateAnimation();
            }

            RebindAll();
        }

        private void InstantiateAnimation()
        {
            var newPrefab = _cellObj.GetMonsterSpinePrefab();
            // Reloads only when there is no prefab yet, the monster's prefab name differs, or the
            // preview container has been emptied; otherwise the existing instance stays.
            if (_spinePrefab == null || (newPrefab.Name != _spinePrefab.Name) || _previewContent.childCount == 0)
            {
                _previewContent.ClearChilds();
                _spinePrefab = newPrefab;
                _spinePrefab.DoNotUnload = true;
                if (_spinePrefab.IsReady)
                {
                    OnViewResult(_spinePrefab);
                }
                else
                {
                    // The load completes later and calls OnViewResult through a subscription tied
                    // to Lifetime.
                    _spinePrefab.SubscribeOnLoaded(Lifetime, OnViewResult);
                }
                // The local copy fixes which prefab the release action frees, even if _spinePrefab
                // is reassigned later.
                var retainedPrefab = _spinePrefab;
                retainedPrefab.Retain(this);
                Lifetime.AddAction(() => retainedPrefab.Release(this));
            }

            RaisePropertyChanged(nameof(ShowAnimation));
        }

        private void OnViewResult(AsyncPrefab prefab)
        {
            _spinePrefab = prefab;
            // The SkeletonAnimation is taken from the loaded prefab asset, not an instance, so the
            // alpha and position set below are applied before instantiation.
            _spineAnimation = _spinePrefab.Prefab.Prefab.GetComponent<SkeletonAnimation>();
            var mr = _spineAnimation.GetComponent<MeshRenderer>();
            if (mr != null && mr.sharedMaterial != null)
            {
                mr.sharedMaterial.SetColor("_Color", mr.sharedMaterial.color.WithAlpha(1f));
            }
            var skeletonHeight = _spineAnimation.SkeletonDataAsset.GetSkeletonData(true).height;
            // A container shorter than the skeleton uses the full negative difference, otherwise
            // 60% of the spare space: container 500 and skeleton 300 gives 0.6 × 200 = 120,
            // container 200 and skeleton 300 gives -100.
            var height = (_previewContent.rect.height < skeletonHeight ? 1f : 0.6f) * (_previewContent.rect.height - skeletonHeight);

            _spineAnimation.gameObject.transform.position = new Vector3(_spineAnimation.gameObject.transform.position.x, height, _spineAnimation.gameObject.transform.position.z);

            prefab.Prefab.Instantiate<SkeletonAnimation>(_previewContent);
            RaisePropertyChanged(nameof(ShowAnimation));
        }

        public void ShowDetailInfo()
        {
            UI.OpenPopup(PopupId.MonsterInfoPopUp, _location);
        }

        private bool InHallArea()
        {
            // Only cells whose object type is AllianceHall but whose generator kind is not
            // AllianceHall are checked; every other case returns false.
            if (_cellObj == null || _cellObj.ObjectType != (int)KingdomCellObjectType.AllianceHall || _cellObj.GeneratorKind == (int)GenericStructureKind.AllianceHall)
            {
                return false;
            }

            AllianceHallEssentialInfo allianceHall;
            // The result is the manager's boolean answer; the hall info itself is discarded.
            return Game.State.AllianceHallManager.GetAllianceHallForDeposite(_location, out allianceHall);
        }
    }
}
