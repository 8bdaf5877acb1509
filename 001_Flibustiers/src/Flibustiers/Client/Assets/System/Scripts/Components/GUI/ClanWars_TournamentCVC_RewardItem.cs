/*
 * Shows one tournament reward tier, made of a points threshold and the loot it grants. Init stores
 * the points and the loot bag, spawns one item widget per loot entry under the loot container, and
 * then rebinds. The rebind makes the bound title, points text and category icon read the new
 * points value.
 */
using Binding;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ClanWars_TournamentCVC_RewardItem : APropertyBindableBehaviour
    {
        [SerializeField]
        private Transform _lootContent;
        [SerializeField]
        private GenericItemWidget _lootItemPrefab;
        [SerializeField]
        private GenericItemHint _hintPrefab;

        private int _pointsCount;
        private BelneVo.Flibustiers.Common.Api.LootBag _loot;

        [Bindable]
        private string Title => string.Format(ScriptLocalization.CvCEventReward_Text, _pointsCount);
        
        [Bindable]
        private string PointsCount => _pointsCount.ToString();
        
        [Bindable]
        private AsyncSprite RewardCategoryIcon => IconPreloader.LoadExternalSprite($"tournamen_score_{_pointsCount}");
        
        public void Init(int pointsCount, BelneVo.Flibustiers.Common.Api.LootBag loot)
        {
            _pointsCount = pointsCount;
            _loot = loot;
            FillLoot();

            // This runs after the fields are set, so the bound properties format the new points
            // value rather than the default 0.
            MakeBindReadyAndRebindAll();
        }

        private void FillLoot()
        {
            foreach (var item in _loot.Items)
            {
                var widget = Instantiate(_lootItemPrefab, _lootContent);
                widget.gameObject.SetActive(true);
                widget.Init(item, false, false);
                // Each click instantiates a fresh hint anchored to this widget's transform, and
                // this item is captured for this iteration.
                widget.Click += () =>
                {
                    var hint = Instantiate(_hintPrefab);
                    hint.Show(item, widget.transform, 1);
                };
            }
        }
    }
}
