/*
 * Runs the workshop tab where the player picks a gem kind and fuses four copies into one gem of
 * the next rarity, either over time for silver or at once for gold. ActivateCore subscribes
 * OnFuseGemQueueChanged to the gem fuse queue and calls it once. That handler either rebuilds the
 * view from the gem now fusing or reselects after a fuse ends, and in both cases queues Renew,
 * which rebuilds the gem list, the per-rarity count table and the selection. SetGemState sets the
 * selection state and the current and next-level descriptors from inventory, game data and the
 * GemMaxAvailableLevel boost. The Bindable members only read these fields, so each state change
 * ends with RebindAll, often queued through UnityDispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components;
using I2.Loc;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityTools.Threading;
using Utils;
using DataFormatEx = Flibustiers.Client.System.Core.Extensions.DataFormatEx;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class Workshop_FuseGemsTab : ATab
    {
        [SerializeField]
        protected TimerWidget _fuseTimerWidget;

        [SerializeField]
        protected ParticleSystem _onChangeEffect;

        [SerializeField]
        protected GameObject[] _tweenScaleObjects;

        [SerializeField]
        protected Image[] _tweenAlphaObjects;

        [SerializeField]
        protected AnimationCurve _tweenCurve;

        /// <summary>
        /// The gem shown as fuse input. In the InFuse state it is a synthetic item with Count 4
        /// built from the queue, not the inventory entry.
        /// </summary>
        protected InventoryItem _selectedGem;
        /// <summary>
        /// The one-level-up result. It is null at max level and when the workshop level blocks the
        /// next level.
        /// </summary>
        protected InventoryItem _nextLevelGem;

        protected GemLevelDescriptor _selectedItemInfo;
        protected GemLevelDescriptor _nextLevelItemInfo;

        /// <summary>
        /// Workshop level whose GemMaxAvailableLevel boost equals the selected level plus one; it
        /// is set only when the state becomes NotEnouchBuildingLevel.
        /// </summary>
        protected int _requirementLevelOfWorkshop;
        protected ItemRarityKind _nextRarityLevel;

        protected SelectedGemsState _selectedGemState;

        /// <summary>
        /// Builds _gems lazily on first read, ordered by count descending through the negated key,
        /// then by rarity. Each read wraps the list in a new Collection.
        /// </summary>
        [Bindable]
        protected Collection Gems
        {
            get
            {
                if (_gems == null)
                {
                    _gems = Game.State.Inventory.GetGems().Distinct(new InventoryItemComparer()).ToList();
                    _gems = _gems.OrderBy(g => -1f * g.Count).ThenBy(g => g.Rarity).ToList();
                }
                return new Collection(_gems);
            }
        }

        protected List<InventoryItem> _gems;

        protected InventoryItem _gemInFuse;
        protected GemLevelDescriptor _prevFusedGemLevelDescriptor;

        /// <summary>
        /// Only checks _gems, so this stays false until the Gems getter, GetGems or Renew has
        /// filled the list.
        /// </summary>
        [Bindable]
        protected bool HaveGems
        {
            get { return _gems != null && _gems.Count > 0; }
        }

        /// <summary>
        /// More than 3 means at least 4 copies, the same threshold that CheckFusePossibility and
        /// SetGemState use.
        /// </summary>
        [Bindable]
        protected bool IsFuseButtonInteractable
        {
            get 
            {
                return  _selectedGem != null && _selectedGem.Count > 3;
            }
        }

        /// <summary>
        /// Input slot index shows the icon when the selected count exceeds it; with Count 2, slots
        /// 0 and 1 show it and slots 2 and 3 are empty. While InFuse every slot shows it.
        /// </summary>
        [Bindable]
        protected AsyncSprite GemIcon(int index)
        {
            return _selectedGemState == SelectedGemsState.InFuse || _selectedGem != null && _selectedGem.Count > (ulong)index
                ? IconPreloader.LoadIcon(_selectedGem)
                : null;
        }

        [Bindable]
        protected AsyncSprite ResultGemIcon
        {
            get { return _selectedGem != null && _nextLevelGem != null ? IconPreloader.LoadIcon(_nextLevelGem) : null; }
        }

        [Bindable]
        protected string ResultGemName => _nextLevelGem == null
            ? string.Empty
            : _nextLevelGem.GetLocalizedName();


        [Bindable]
        protected string ResultGemRarityText => _nextLevelGem == null
            ? string.Empty
            : _nextLevelGem.Rarity.GetLocalizedName();

        /// <summary>
        /// Same rule as GemIcon, so slot visibility and slot icon always agree.
        /// </summary>
        [Bindable]
        protected bool HaveGem(int index)
        {
            return _selectedGemState == SelectedGemsState.InFuse || _selectedGem != null && _selectedGem.Count > (ulong)index;
        }

        /// <summary>
        /// Shows "0" at max level, when a descriptor is missing, or when fewer than 4 are held.
        /// Otherwise it shows the next level's FuseTime reduced by the FuseSpeedPercent boost.
        /// Because &amp;&amp; binds tighter than ||, the count test applies only when a gem is
        /// selected.
        /// </summary>
        [Bindable]
        protected string FuseTime
        {
            get
            {
                return _selectedGemState == SelectedGemsState.SelectedIsMaxLevel || _selectedItemInfo == null ||
                       _nextLevelItemInfo == null || _selectedGem != null && _selectedGem.Count < 4
                    ? "0"
                    : Game.State.BoostsBag.DecreaseByPercent(
                        _nextLevelItemInfo.FuseTime,
                        BoostKind.FuseSpeedPercent).ToTimeString();
            }
        }

        /// <summary>
        /// Uses the same guard as FuseTime and reads the silver price of the next level.
        /// </summary>
        [Bindable]
        protected string FuseSilverCost
        {
            get
            {
                return _selectedGemState == SelectedGemsState.SelectedIsMaxLevel || _selectedItemInfo == null ||
                       _nextLevelItemInfo == null || _selectedGem != null && _selectedGem.Count < 4
                    ? "0"
                    : _nextLevelItemInfo.FusePriceInSilver.ToCommaString();
            }
        }

        /// <summary>
        /// Uses the same guard as FuseTime and reads the gold price of the next level.
        /// </summary>
        [Bindable]
        protected string FuseGoldCost
        {
            get
            {
                return _selectedGemState == SelectedGemsState.SelectedIsMaxLevel || _selectedItemInfo == null ||
                       _nextLevelItemInfo == null || _selectedGem != null && _selectedGem.Count < 4
                    ? "0"
                    : _nextLevelItemInfo.FusePriceInGold.ToString();
            }
        }

        [Bindable]
        protected bool GemSelected
        {
            // While a fuse is running, a selected gem counts as selected even when its inventory
            // count is zero.
            get { return _selectedGem != null && (FuseProcess || _selectedGem.Count != 0ul); }
        }

        [Bindable]
        protected bool CanFuse
        {
            get { return _selectedGemState == SelectedGemsState.SelectedCanFuse; }
        }

        [Bindable]
        protected AsyncSprite FusedGemIcon
        {
            get { return _gemInFuse == null ? null : IconPreloader.LoadIcon(_gemInFuse); }
        }

        [Bindable]
        protected string FusedGemName => _gemInFuse == null
            ? string.Empty
            : _gemInFuse.GetLocalizedName();

        [Bindable]
        protected string FusedGemRarity => _gemInFuse == null
            ? string.Empty
            : _gemInFuse.Rarity.GetLocalizedName();

        /// <summary>
        /// A non-null timer id in the fuse queue is the sole sign of a running fuse;
        /// OnFuseGemQueueChanged branches on the same test.
        /// </summary>
        [Bindable]
        protected bool FuseProcess
        {
            get { return Game.State.GemFuseQueue.TimerId != null; }
        }

        [Bindable]
        protected string Gem1Text
        {
            get
            {
                return _selectedGem == null
                    ? string.Empty
                    : $"x4 {_selectedGem.GetLocalizedName()}\n({_selectedGem.Rarity.GetLocalizedNameColored()})";
            }
        }

        [Bindable(ReturnType = typeof(ItemRarityKind))]
        protected Enum GemInRarity
        {
            get { return _selectedGem == null ? ItemRarityKind.Common : _selectedGem.Rarity; }
        }

        [Bindable]
        protected string ResultGemText
        {
            get
            {
                // The output rarity is the ItemRarityKind whose value is one above the selected
                // gem's Number.
                return _selectedGem == null
                    ? string.Empty
                    : $"x1 {_selectedGem.GetLocalizedName()}\n({((ItemRarityKind)(_selectedGem.Number + 1)).GetLocalizedNameColored()})";
            }
        }

        [Bindable(ReturnType = typeof(SelectedGemsState))]
        protected Enum SelectedGemState
        {
            get { return _selectedGemState; }
        }

        [Bindable(ReturnType = typeof(ItemRarityKind))]
        protected Enum GemOutRarity
        {
            get { return _nextLevelGem == null ? ItemRarityKind.Common : _nextLevelGem.Rarity; }
        }

        /// <summary>
        /// LocaleId names a format string whose {0} receives the colored next rarity and {1} the
        /// required workshop level. ShowWarningPopup passes "WorkshopNeedUpgrade". It returns empty
        /// when no current-level descriptor is set.
        /// </summary>
        [BindableDesc("For gem rarity {0}  you need have workshop {1} level")]
        [Bindable]
        protected string NeedUprgadeWorkshop(string LocaleId)
        {
            return _selectedItemInfo == null
                ? string.Empty
                : string.Format(I2.Loc.ScriptLocalization.Get(LocaleId), _nextRarityLevel.GetLocalizedNameColored(),
                    _requirementLevelOfWorkshop);
        }

        /// <summary>
        /// Maps each listed gem entry to its inventory counts per rarity, indexed in Enum.GetValues
        /// order. Renew rebuilds it, and the sorting and weight helpers read it.
        /// </summary>
        protected Dictionary<InventoryItem, RarityCountData> _gemDictionary;

        /// <summary>
        /// Rarity index used for sorting and for the gem Renew selects; 0 makes SortGems pick a
        /// rarity itself.
        /// </summary>
        protected int _rarityFilter;
        /// <summary>
        /// Largest count found by the automatic pick in SortGems; Renew uses it as the count of the
        /// item it builds.
        /// </summary>
        protected ulong _countFilter;
        /// <summary>
        /// Flipped by choosing the same rarity again through SortByRarity.
        /// </summary>
        protected bool _reverseFilter;

        [Bindable]
        protected int RarityFilter
        {
            get { return _rarityFilter; }
        }

        [Bindable]
        protected bool IsRarityChoosen(int rarity)
        {
            return _rarityFilter == rarity;
        }

        [Bindable]
        protected bool ReverseFilter
        {
            get { return _reverseFilter; }
        }

        #region Backend

        public override void Open()
        {
            // Finds the city cell holding the workshop and opens the window for it.
            var id = Game.State.City.GetCellId(BuildingType.Workshop);
            OpenWindow(id);
        }

        public void Open(CityCellId cellId)
        {
            OpenWindow(cellId);
        }

        /// <summary>
        /// Sets the state at once but queues the tweens and the rebind. Tweens are stopped right
        /// away only when no gem could be selected, such as with an empty inventory.
        /// </summary>
        protected void SelectGem(InventoryItem item)
        {
            SetGemState(item);
            if (_selectedGem == null)
            {
                StopAllTweens();
            }

            UnityDispatcher.Instance.DispatchLater(ActivateTweens);

            UnityDispatcher.Instance.DispatchLater(RebindAll);
        }

        private void GetGems()
        {
            // Orders by CroppedId then Itemid, unlike the count-based order in the Gems getter.
            _gems = Game.State.Inventory.GetGems().Distinct(new InventoryItemComparer()).ToList();
            _gems = _gems.OrderBy(g => g.CroppedId).ThenBy(g => g.Itemid)
                .ToList();
        }


        /// <summary>
        /// Sets the selection from inventory and derives its state. For a non-max gem, Count 3
        /// gives SelectedButNotEnouch, Count 7 gives SelectedCanFuse and Count 0 gives NotSelected.
        /// The workshop gate at the end can override any of these.
        /// </summary>
        protected void SetGemState(InventoryItem item)
        {
            _selectedGem = item;
            if (_selectedGem == null)
            {
                UnselectGem();

                GetGems();
                if (_gems.Count == 0)
                {
                    return;
                }
                // With nothing selected, the first gem by CroppedId and then Itemid becomes the
                // selection. An empty inventory leaves nothing selected.
                _selectedGem = Game.State.Inventory.GetEx(_gems.First().Itemid);
            }

            // Re-reads the item from inventory so that items taken from list widgets or built in
            // Renew carry the current count.
            _selectedGem = Game.State.Inventory.GetEx(_selectedGem.Itemid);

            var selectedDesc = Game.Data.GetGemDescriptor(_selectedGem.CroppedId);
            _selectedItemInfo = selectedDesc.Levels.Find(g => g.GemId == _selectedGem.Itemid);

            if (_selectedItemInfo.Level == selectedDesc.MaxLevel)
            {
                _selectedGemState = SelectedGemsState.SelectedIsMaxLevel;
                _nextLevelGem = null;
                if (_selectedGem.Count == 0ul)
                {
                    _selectedGemState = SelectedGemsState.NotSelected;
                }
            }
            else
            {
                // Looks up the descriptor one level above the selected gem and builds a bare
                // result item from its GemId.
                _nextLevelItemInfo = GetGemWithLevel(ref _selectedGem, 1);
                _nextLevelGem = new InventoryItem { Itemid = _nextLevelItemInfo.GemId };
                _nextRarityLevel = _nextLevelGem.Rarity;
                _selectedGemState = _selectedGem.Count < 4ul
                    ? SelectedGemsState.SelectedButNotEnouch
                    : SelectedGemsState.SelectedCanFuse;

                if (_selectedGem.Count == 0ul)
                {
                    _selectedGemState = SelectedGemsState.NotSelected;
                }
            }

            // Gate for gems at or above the level the workshop boost allows but below max. With a
            // boost value of 2 and a selected level of 2, the gate looks for the workshop level
            // whose boost value is 3.
            if (_selectedItemInfo.Level >= (int)Game.State.BoostsBag.GetCurrentValue(BoostKind.GemMaxAvailableLevel) &&
                _selectedItemInfo.Level < selectedDesc.MaxLevel)
            {
                var workshopDesc = Game.Data.GetDescriptorForBuilding(BuildingType.Workshop);
                // Picks the first workshop level whose GemMaxAvailableLevel boost equals the level
                // needed to fuse past the current one.
                var workshopLevelDesc = workshopDesc.Levels.Find(l =>
                    (int)l.Boosts.Find(b => b.Kind == BoostKind.GemMaxAvailableLevel).Value ==
                    _selectedItemInfo.Level + 1);
                _requirementLevelOfWorkshop = workshopLevelDesc.Level;
                _nextLevelGem = null;
                _selectedGemState = SelectedGemsState.NotEnouchBuildingLevel;
            }

        }

        /// <summary>
        /// While a timer runs, the queue's GemInFuse is taken as the result; the input is one level
        /// below it and is shown as a synthetic stack of 4 in the InFuse state. When the timer is
        /// gone and the tab was InFuse, the source gem is selected again. Renew is queued either
        /// way.
        /// </summary>
        protected void OnFuseGemQueueChanged()
        {
            if (Game.State.GemFuseQueue.TimerId != null)
            {
                _nextLevelGem = new InventoryItem(Game.State.GemFuseQueue.GemInFuse, 1);
                _nextLevelItemInfo = GetGemWithLevel(ref _nextLevelGem, 0);
                _nextRarityLevel = _nextLevelGem.Rarity;

                _selectedItemInfo = GetGemWithLevel(ref _nextLevelGem, -1);
                _selectedGem = new InventoryItem
                               {
                                   Itemid = _selectedItemInfo.GemId,
                                   Count = 4
                               };
                _selectedGemState = SelectedGemsState.InFuse;

                // Reads the inventory entry of the source gem, for the fused-gem icon, name and
                // rarity bindings and for reselecting it when the fuse ends.
                _gemInFuse = Game.State.Inventory.GetEx(_selectedGem.Itemid);
                _prevFusedGemLevelDescriptor = GetGemWithLevel(ref _gemInFuse, -1);
                // Binds the countdown widget to the running queue timer.
                _fuseTimerWidget.Initialize(Game.State.GemFuseQueue.TimerId);

                UnityDispatcher.Instance.DispatchLater(ActivateTweens);
            }
            else if (_selectedGemState == SelectedGemsState.InFuse)
            {
                SelectGem(_gemInFuse);
                _gemInFuse = null;
            }

            UnityDispatcher.Instance.DispatchLater(Renew);
        }

        /// <summary>
        /// Clears the selection and rebinds at once; _nextLevelGem and _gemInFuse are left as they
        /// are.
        /// </summary>
        protected void UnselectGem()
        {
            _selectedGem = null;
            _selectedItemInfo = null;
            _selectedGemState = SelectedGemsState.NotSelected;
            RebindAll();
        }

        /// <summary>
        /// Gives feedback for each blocked state; SelectedCanFuse shows nothing.
        /// </summary>
        public void ShowWarningPopup()
        {
            switch (_selectedGemState)
            {
                case SelectedGemsState.NotSelected:
                    Game.UI.Manager.ShowError(ScriptLocalization.FuseGemsInfo);
                    break;
                case SelectedGemsState.NotEnouchBuildingLevel:
                    Game.UI.Manager.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data
                    {
                        Title = ScriptLocalization.warning,
                        AcceptEvent = () =>
                        {
                            // Accepting opens the general information tab for the workshop, where
                            // it can be upgraded.
                            Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation, 0).Open(BuildingType.Workshop);
                        },
                        OkText = ScriptLocalization.Upgrade,
                        Content = NeedUprgadeWorkshop("WorkshopNeedUpgrade"),
                        DisabelCloseBtn = false
                    });
                    break;
                case SelectedGemsState.InFuse:
                    Game.UI.Manager.OpenPopup(
                        PopupId.OkDialogPopUp,
                        new OkContent.Data
                        {
                            Title = ScriptLocalization.warning,
                            Content = ScriptLocalization.FusingProgress
                        }
                    );
                    break;
                case SelectedGemsState.SelectedButNotEnouch:
                    ShowInfoNotEnough();
                    break;
                case SelectedGemsState.SelectedIsMaxLevel:
                    Game.UI.Manager.ShowError(ScriptLocalization.CannotImproveLegendaryGems);
                    break;
            }
        }

        /// <summary>
        /// Starts a timed fuse after the local checks. The id and rarity are captured before the
        /// request because _selectedGem can change before the reply arrives. On success it only
        /// logs analytics, with false marking this path as the non-gold fuse.
        /// </summary>
        public void Fuse()
        {
            if (!CheckFusePossibility(_selectedGem))
            {
                return;
            }
            var gemCroppedId = _selectedGem.CroppedId;
            var gemRarity = _selectedGem.Rarity;

            Game.Rpc.FuseGems(new GemId { Id = _selectedGem.Itemid })
                .Then(serverAnswear =>
                {
                    if (!serverAnswear.Result)
                    {
                        Game.UI.Manager.ShowError(serverAnswear.ErrorMessageId);
                        return;
                    }

                    AnalyticsContext.LogFuseGemEvent(gemCroppedId, gemRarity, Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Workshop), false);
                }, null, null);
        }


        /// <summary>
        /// Animates each input slot whose index is below the selected count, and the last slot as
        /// well. With Count 2 and five objects, slots 0, 1 and 4 animate, while slots 2 and 3 are
        /// reset to full scale and made transparent.
        /// </summary>
        protected void ActivateTweens()
        {
            if (_selectedGem == null)
            {
                StopAllTweens();
                return;
            }

            var scaleTweenObjects = _tweenScaleObjects.ToList();
            var alphaTweenObjects = _tweenAlphaObjects.ToList();

            foreach (var gameObject in scaleTweenObjects)
            {
                if (_selectedGem.Count > (ulong)scaleTweenObjects.IndexOf(gameObject) ||
                    scaleTweenObjects.IndexOf(gameObject) == scaleTweenObjects.Count - 1)
                {
                    var twScale = TweenScale.Begin(gameObject, 0.7f,
                        Vector3.one * 0.75f, Vector3.one, 0, _tweenCurve);
                    twScale.SetAutoDestroy(true);
                }
                else
                {
                    TweenScale.Stop(gameObject);
                    gameObject.transform.localScale = Vector3.one;
                }
            }

            foreach (var gameObject in alphaTweenObjects)
            {
                if (_selectedGem.Count > (ulong)alphaTweenObjects.IndexOf(gameObject) ||
                    alphaTweenObjects.IndexOf(gameObject) == alphaTweenObjects.Count - 1)
                {
                    var twAlpha = TweenAlpha.Begin(gameObject.gameObject, 0.5f, 0, 1, false);
                    twAlpha.SetAutoDestroy(true);
                }
                else
                {
                    TweenAlpha.Stop(gameObject.gameObject);
                    gameObject.color = Color.white.WithAlpha(0f);
                }
            }
        }

        /// <summary>
        /// Resets every slot to full scale and full opacity, unlike ActivateTweens, which hides the
        /// slots that are not filled.
        /// </summary>
        protected void StopAllTweens()
        {
            var scaleTweenObjects = _tweenScaleObjects.ToList();
            var alphaTweenObjects = _tweenAlphaObjects.ToList();

            scaleTweenObjects.ForEach(go =>
            {
                TweenScale.Stop(go);
                go.transform.localScale = Vector3.one;
            });

            alphaTweenObjects.ForEach(go =>
            {
                TweenAlpha.Stop(go.gameObject);
                go.color = Color.white.WithAlpha(1f);
            });
        }

        /// <summary>
        /// Fuses at once for gold. On failure, the error carries a "FuseGems" key with the id of
        /// whatever gem is selected when the reply arrives.
        /// </summary>
        public void FuseForGold()
        {
            if (!CheckFusePossibility(_selectedGem))
            {
                return;
            }
            var gemCroppedId = _selectedGem.CroppedId;
            var gemRarity = _selectedGem.Rarity;
            
            var fusedGem = _selectedGem;
            Game.Rpc.FuseForGold(new GemId { Id = _selectedGem.Itemid })
                .Then(serverAnswear =>
                {
                    if (!serverAnswear.Result)
                    {
                        var diappearData = new KeyValuePair<string, string>("FuseGems", _selectedGem.Itemid);
                        Game.UI.Manager.ShowError(serverAnswear.ErrorMessageId, diappearData);
                        return;
                    }

                    // Lowers the captured item's count locally by the four consumed copies,
                    // relying on the at-least-4 check made before the request.
                    fusedGem.Count -= 4;
                    _onChangeEffect.Play();
                    AnalyticsContext.LogFuseGemEvent(gemCroppedId, gemRarity, Game.State.City.GetEffectiveLevelOfBuilding(BuildingType.Workshop), true);
                }, null, null);
        }

        #endregion

        /// <summary>
        /// Subscribes for the tab's Lifetime, then runs the handler once so the initial state comes
        /// from the current queue.
        /// </summary>
        protected override void ActivateCore(object data)
        {
            Game.State.GemFuseQueue.ListenQueueChanged(Lifetime, OnFuseGemQueueChanged);
            RebindAll();
            OnFuseGemQueueChanged();
        }

        /// <summary>
        /// Resets the rarity filter and the selection; _gems, _reverseFilter and _countFilter stay
        /// for the next opening.
        /// </summary>
        protected override void OnClose()
        {
            _rarityFilter = 0;
            UnselectGem();
        }

        /// <summary>
        /// Outside InFuse it refreshes the selection, adds gem kinds whose CroppedId is not yet in
        /// _gems without reordering the list, and rebuilds the count table. The list is sorted
        /// again only when it started empty. If nothing is selected, it builds the first gem at the
        /// filtered rarity and selects it, and SetGemState then re-reads the real count.
        /// </summary>
        protected void Renew()
        {
            if (_selectedGemState != SelectedGemsState.InFuse)
            {
                SetGemState(_selectedGem);

                bool forceRenew = true;
                if (_gems != null && _gems.Count > 0)
                {
                    forceRenew = false;
                    var resultList = Game.State.Inventory.GetGems().Distinct(new InventoryItemComparer())
                        .Where(i => _gems.All(mat => mat.CroppedId != i.CroppedId)).ToList();
                    _gems.AddRange(resultList);
                }
                else
                {
                    _gems = Game.State.Inventory.GetGems().Distinct(new InventoryItemComparer()).ToList();
                }

                _gemDictionary = new Dictionary<InventoryItem, RarityCountData>();
                foreach (var gem in _gems)
                {
                    var pathCountData = new RarityCountData(0);
                    // Counts how many of this gem are held at each rarity by swapping the rarity
                    // part of its id.
                    foreach (var rarity in Enum.GetValues(typeof(ItemRarityKind)).Cast<ItemRarityKind>())
                    {
                        pathCountData.Add(rarity,
                            (uint)Game.State.Inventory.Get(new ItemId(gem.Itemid).GetWithRarity(rarity).Str));
                    }

                    _gemDictionary.Add(gem, pathCountData);
                }

                if (forceRenew && _gems.Count > 0)
                {
                    SortGems(_rarityFilter);
                }

                if (_selectedGem == null && _gems.Count > 0)
                {
                    var itemToConstruct = new InventoryItem(new ItemId(_gems.First().Itemid)
                                                                .GetWithRarity((ItemRarityKind)RarityFilter).Str,
                                                            _countFilter);
                    SelectGem(itemToConstruct);
                }
            }
            else if(_selectedGem != null)
            {
                _selectedGem = Game.State.Inventory.GetEx(_selectedGem.Itemid);
            }
            RebindAll();
        }

        /// <summary>
        /// Callback for list widgets. A new widget is initialised and its click selects the item it
        /// was created with; a reused widget only has its count updated.
        /// </summary>
        public void SetupItem(GameObject widget, object item, bool isNew)
        {
            var genericItem = widget.GetComponent<GenericItemWidget>();
            var inventoryItem = (InventoryItem)item;
            if (isNew)
            {
                genericItem.Init(inventoryItem, false);
                genericItem.Click += () =>
                {
                    SelectGem(inventoryItem);
                };
            }
            else
            {
                genericItem.SetCount(inventoryItem.Count);
            }
        }

        protected int GetSelectedItemIndex()
        {
            var gem = _selectedGem;
            // Returns int.MinValue when nothing is selected, and -1 from FindIndex when the
            // selected kind is not listed.
            return gem == null ? int.MinValue : _gems.FindIndex(item => item.CroppedId == gem.CroppedId);
        }

        /// <summary>
        /// With rarity 0 it orders by fuse weight, takes the top gem's counts for the rarities
        /// below the boost cap, and picks the first rarity holding the largest count. With counts
        /// [2, 9, 5] and a cap of 3, _countFilter becomes 9 and the rarity 1. The final sort by
        /// count and then rarity is stable, so earlier order only breaks ties.
        /// </summary>
        public void SortGems(int rarity, bool withReverse = false)
        {
            if (rarity == 0)
            {
                _gems = _gems.OrderByDescending(g => GetGemFuseWeight(g)).ToList();

                _gemDictionary.TryGetValue(_gems[0], out var selectedCountData);
                var gemMaxLevel = (int)Game.State.BoostsBag.GetCurrentValue(BoostKind.GemMaxAvailableLevel);
                // GetRange requires the boost value to be no larger than the number of rarities.
                var availableGems = selectedCountData._rarityCounts.ToList().GetRange(0, gemMaxLevel);
                _countFilter = availableGems.Max();

                rarity = selectedCountData._rarityCounts.ToList().IndexOf((uint)_countFilter);
            }

            _gems = _gems.OrderByDescending(g => g.Count)
                .ThenByDescending(g => g.Rarity)
                .ToList();
            // Choosing the same rarity again flips the reversal, and choosing a different rarity
            // clears it. Without withReverse the current reversal is kept.
            if (withReverse)
            {
                if (_rarityFilter == rarity)
                {
                    _reverseFilter = !_reverseFilter;
                }
                else
                {
                    _reverseFilter = false;
                }
            }

            if (_reverseFilter)
                _gems.Reverse();

            _rarityFilter = rarity;
        }

        protected bool CanFuseComparer(InventoryItem item)
        {
            // True when any rarity below the top has at least four copies, that is, enough for one
            // fuse.
            _gemDictionary.TryGetValue(item, out var colectionData);
            // For all except the highest rarity
            for (var i = 0; i < colectionData._rarityCounts.Length - 1; i++)
            {
                if (colectionData._rarityCounts[i] / 4 >= 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Weights each fusable rarity by (7 - index) times count over 4, using integer division
        /// after the multiply. Counts [9, 4] give 63 / 4 = 15 plus 24 / 4 = 6, for a total of 21.
        /// </summary>
        protected int GetGemFuseWeight(InventoryItem item)
        {
            _gemDictionary.TryGetValue(item, out var colectionData);
            var result = 0;
            // For all except the highest rarity
            for (var i = 0; i < colectionData._rarityCounts.Length - 1; i++)
            {
                if (colectionData._rarityCounts[i] / 4 >= 1)
                {
                    result += (7 - i) * (int)colectionData._rarityCounts[i] / 4;
                }
            }

            return result;
        }

        protected int SumComparer(InventoryItem item)
        {
            // Total count of this gem across all rarities.
            _gemDictionary.TryGetValue(item, out var itemCountData);
            var rarityIntList = new List<int>();
            itemCountData._rarityCounts.ForEach(rarityCount => rarityIntList.Add((int)rarityCount));
            return rarityIntList.Sum();
        }

        protected uint RarityCountComparer(InventoryItem item, int rarity)
        {
            // An out-of-range rarity gives 0 instead of indexing outside the count array.
            if (rarity < 0 || rarity >= Enum.GetValues(typeof(ItemRarityKind)).Length)
            {
                return 0;
            }

            _gemDictionary.TryGetValue(item, out var colectionData);
            return colectionData._rarityCounts[rarity];
        }

        /// <summary>
        /// Entry point for the rarity sort buttons; it enables toggling and rebinds.
        /// </summary>
        public void SortByRarity(int rarity)
        {
            SortGems(rarity, true);
            RebindAll();
        }

        /// <summary>
        /// Only the boost-cap failure shows an error; a missing gem, a low count and legendary
        /// rarity fail silently. With a boost value of 2 and a rarity value of 2, 2 &lt; 3 blocks
        /// the fuse.
        /// </summary>
        protected bool CheckFusePossibility(InventoryItem selectedGem)
        {
            if (selectedGem == null || selectedGem.Count < 4)
            {
                return false;
            }

            if ((int)selectedGem.Rarity >= (int)ItemRarityKind.Legendary)
            {
                return false;
            }

            if (Game.State.BoostsBag.GetCurrentValue(BoostKind.GemMaxAvailableLevel) <
                (ulong)((int)selectedGem.Rarity + 1))
            {
                Game.UI.Manager.ShowError(ErrorMessageId.GemFuseRarityTooHigh);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the descriptor at the gem's current level and returns the one levelDelta away. It
        /// is null for a null gem, and it is the default from List.Find when no level matches. The
        /// ref argument is read but never reassigned.
        /// </summary>
        protected GemLevelDescriptor GetGemWithLevel(ref InventoryItem currGem, int levelDelta)
        {
            if (currGem == null)
            {
                return null;
            }

            var id = currGem.Itemid;
            var desc = Game.Data.GetGemDescriptor(currGem.CroppedId);
            var curr = desc.Levels.Find(g => g.GemId == id);
            return desc.Levels.Find(g => g.Level == curr.Level + levelDelta);
        }

        public void ShowInfoNotEnough()
        {
            Game.UI.OpenPopup(PopupId.NotEnoughGemsPopup);
        }

        public void ShowFusedGemInfo()
        {
            // Prefers the pending result gem and falls back to the gem in fuse.
            if (_nextLevelGem != null)
            {
                Game.UI.Manager.OpenPopup(PopupId.GemInfoPopUp,
                    new GemInfoContent.GemInfoData { Gem = _nextLevelGem });
            }
            else if (_gemInFuse != null)
            {
                Game.UI.Manager.OpenPopup(PopupId.GemInfoPopUp,
                    new GemInfoContent.GemInfoData { Gem = _gemInFuse });
            }
        }

        /// <summary>
        /// SetGemState, OnFuseGemQueueChanged and UnselectGem set these states; ShowWarningPopup
        /// and CanFuse read them.
        /// </summary>
        protected enum SelectedGemsState
        {
            NotSelected,
            SelectedButNotEnouch,
            SelectedCanFuse,
            NotEnouchBuildingLevel,
            SelectedIsMaxLevel,
            InFuse
        }
    }
}
