/*
 * Shows one game timer as a countdown, with a progress slider and bindable text, icon and button
 * state that the binding base class reads. Initialize resolves the timer id, replaces the lifetime
 * that owns the alliance subscriptions, marks bindings unready and then calls Update. Update
 * reloads the timer info from Game.Timers, sets Free once a free boost is possible and moves the
 * slider. On the first successful pass it makes the bindings ready and rebinds them; after that it
 * only signals Time. The button handlers act on the current timer through RPCs, popups and UI
 * tabs, and OnDestroy terminates the lifetime so the subscriptions end with the widget.
 */
using System;
using System.Linq;
using DG.Tweening;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Alliance;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Client.System.Scripts.Components
{
    /// <summary>
    /// The bindable properties are private, and the strings passed to RaisePropertyChanged, such as
    /// "Time", "KindName" and "KindIcon", must match these property names exactly.
    /// </summary>
    public class TimerWidget : Binding.APropertyBindableBehaviour
    {
        [Binding.Bindable]
        private string KindName
        {
            // Empty until a timer is loaded. For a build timer, the label comes from the city cell
            // that holds the timer: no such cell gives empty text, and a cell being deconstructed
            // gives the deconstruction text instead of the kind's own name.
            get
            {
                if (_timerInfo == null)
                {
                    return string.Empty;
                }

                if (_timerInfo.TimerKind == TimerKind.BuildTimer)
                {
                    var cityCell = Game.State.City.GetCellWithTimer(_timerInfo.Id);

                    if (cityCell == null)
                    {
                        return string.Empty;
                    }

                    if (cityCell.State == BuildingCellState.Deconstruct)
                    {
                        return I2.Loc.ScriptLocalization.BuildingDeconstruction;
                    }
                }

                return _timerInfo.TimerKind
                    .GetLocalizedName();
            }
        }

        [Binding.Bindable(ReturnType = typeof(TimerKind))]
        private Enum TimerKindEnum => _timerInfo == null ? TimerKind.BuildTimer : _timerInfo.TimerKind;

        [Binding.Bindable]
        private AsyncSprite KindIcon
        {
            // Null with no timer loaded; otherwise the icon for the timer's kind.
            get
            {
                if (_timerInfo == null)
                {
                    return null;
                }

                return _timerInfo.TimerKind.GetIcon();
            }
        }

        [Binding.Bindable]
        private string TimerDescription
        {
            // The kind's localized boost description is a format string, and each case fills its
            // placeholders from the matching game state. For example, a build timer on a level 3
            // building passes the colored building name and 4, the level being reached. A kind
            // whose queue or cell is missing yields empty text.
            get
            {
                if (_timerInfo == null)
                {
                    return string.Empty;
                }

                // Despite the local name, this is the serialized _additionalTextColor, which
                // defaults to white but can be set per widget.
                var white = _additionalTextColor;

                var desc = _timerInfo.TimerKind
                    .GetLocalizedBoostDesc();

                switch (_timerInfo.TimerKind)
                {
                    case TimerKind.BuildTimer:
                    {
                        // Same lookup as in KindName: build timers are matched to the city cell by
                        // timer id, and deconstruction overrides the formatted text.
                        var cityCell = Flibustiers.Client.Assets.System.Core.Game.State.City.GetCellWithTimer(_timerInfo.Id);

                        if (cityCell == null)
                        {
                            return string.Empty;
                        }

                        if (cityCell.State == BuildingCellState.Deconstruct)
                        {
                            return I2.Loc.ScriptLocalization.BuildingDeconstruction;
                        }

                        return string.Format(
                            desc,
                            cityCell.Building.BuildingType.GetLocalizedName().GetColoredText(white),
                            cityCell.Building.Level + 1);
                    }

                    case TimerKind.ResearchTimer:
                    {
                        // An empty research queue returns before the research and its descriptor
                        // are looked up.
                        if (Game.State.ResearchLab.CheckQueueIsEmpty())
                        {
                            return string.Empty;
                        }

                        var research = Game.State.ResearchLab.GetResearchByTimer(_timerInfo.Id);
                        var researchDesc = Game.Data.GetDescriptorForResearch(research.Research.ResearchId);

                        return string.Format(
                            desc,
                            researchDesc.GetLocalizedName().GetColoredText(white),
                            research.Research.Level + 1);
                    }

                    case TimerKind.TrainTimer:
                    {
                        if (Game.State.UserArmy.IsTrainQueueEmpty())
                        {
                            return string.Empty;
                        }

                        // Only the first entry of the training queue is described, and the amount
                        // comes before the colored unit name, the reverse of the build case order.
                        var troop = Game.State.UserArmy.Training[0];

                        return string.Format(
                            desc,
                            troop.Amount.ToString(),
                            troop.CombatUnitType.GetLocalizedName().GetColoredText(white));
                    }

                    case TimerKind.BeastsTrainTimer:
                    {
                        if (Game.State.UserArmy.IsBeastsTrainQueueEmpty())
                        {
                            return string.Empty;
                        }

                        // Same pattern as troop training: only the head of the beast training
                        // queue is shown.
                        var beast = Game.State.UserArmy.BeastTraining[0];

                        return string.Format(
                            desc,
                            beast.Amount.ToString(),
                            beast.CombatUnitType.GetLocalizedName().GetColoredText(white));
                    }

                    case TimerKind.HealTimer:
                    {
                        if (Game.State.UserArmy.IsHealQueueEmpty())
                        {
                            return string.Empty;
                        }

                        // there might be more than 1 army to be healed
                        var armiesHealingAmount = Game.State.UserArmy.HealingQueue
                            .Where(a => a.TimerId.Equals(TimerId))
                            .Sum(a => a.InProgress.Count);
                        
                        return string.Format(
                            desc,
                            armiesHealingAmount.ToString());
                    }

                    case TimerKind.CraftTimer:
                    {
                        return string.Format(
                            desc,
                            I2.Loc.ScriptLocalization.Get(Game.State.CraftQueue.CraftingEquipment + "_Name").GetColoredText(white));
                    }

                    case TimerKind.FuseTimer:
                    {
                        // The gem in the fuse queue is wrapped in an ItemId to reach its localized
                        // name.
                        var gem = new ItemId(Game.State.GemFuseQueue.GemInFuse);

                        return string.Format(
                            desc,
                            gem.GetLocalizedName().GetColoredText(white));
                    }

                    // Kinds without a case here, such as MarchTimer, show no description.
                    default:
                        return string.Empty;
                }
            }
        }

        [Binding.Bindable]
        private bool Free { get; set; }

        [Binding.Bindable]
        private bool HaveButtons => _timerInfo != null && !DoNotShowButtons();

        [Binding.Bindable(ReturnType = typeof(TimerButtonKind))]
        private Enum ButtonKind
        {
            // Priority order: a free boost wins, then asking the alliance for help when the
            // alliances manager allows it for this timer id, and otherwise the paid boost.
            get
            {
                if (Free)
                {
                    return TimerButtonKind.Free;
                }

                if (Game.State.AlliancesManager.CanAskForHelp(_timerId))
                {
                    return TimerButtonKind.AskForHelp;
                    
                }

                return TimerButtonKind.Boost;
            }
        }

        [Binding.Bindable]
        private string Time
        {
            // Remaining seconds are measured against Game.TimeSource.Now on each read. For
            // example, 3725 seconds becomes a TimeSpan of 1 h 2 min 5 s before ToTimerStr formats
            // it.
            get
            {
                if (_timerInfo == null)
                {
                    return string.Empty;
                }

                return TimeSpan.FromSeconds(_timerInfo.SecondsToFinish(Game.TimeSource.Now))
                    .ToTimerStr(true);
            }
        }

        [Binding.Bindable]
        public bool CanBoost => _timerInfo != null && TimerInfo.BoostableTimers.Contains(_timerInfo.TimerKind);

        [SerializeField]
        private Slider _slider;

        /// <summary>
        /// Kept apart from _timerInfo because the info is fetched again on each Update; the id
        /// stays set even when that lookup returns null.
        /// </summary>
        private TimerId _timerId;
        public TimerId TimerId => _timerId;

        private TimerInfo _timerInfo;
        /// <summary>
        /// Reads the last fetched info directly.
        /// </summary>
        public TimerKind TimerKind => _timerInfo.TimerKind;

        /// <summary>
        /// There is no backing field: true means the slider fills right to left.
        /// </summary>
        public bool Inverse
        {
            get => _slider.direction == Slider.Direction.RightToLeft;
            set => _slider.direction = value ? Slider.Direction.RightToLeft : Slider.Direction.LeftToRight;
        }

        /// <summary>
        /// Each Initialize call creates a new definition under Game.Lifetime, and the alliance
        /// subscriptions are bound to it.
        /// </summary>
        public Lifetime Lifetime => _lifetimeDefinition.Lifetime;

        private LifetimeDefinition _lifetimeDefinition;

        /// <summary>
        /// Raised at the end of Initialize(TimerId), after Update, so handlers see the freshly
        /// loaded info; it is not raised when Initialize(TimerKind) finds no timer.
        /// </summary>
        public Action<TimerId> OnInitializeWidget;

        [SerializeField]
        private Color _additionalTextColor = Color.white;

        public void Initialize(TimerKind kind)
        {
            // Looks up the current timer of the given kind. When there is none, the widget keeps
            // whatever it showed before, because no reset takes place.
            var timer = Game.Timers.GetTimerInfo(kind);

            if (timer == null)
            {
                return;
            }

            Initialize(timer.Id);
        }

        public void Initialize(TimerId timerId)
        {
            // Clears the state of any previous timer. Terminating the old lifetime drops its
            // subscriptions, so callbacks meant for the previous timer stop before the new ones
            // are added.
            Free = false;
            _timerId = timerId;
            _timerInfo = null;
            _lifetimeDefinition?.Terminate();
            _lifetimeDefinition = BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetimes.Define(Game.Lifetime);

            // A null id skips the subscriptions, and Update then returns at once, leaving the
            // widget empty.
            if (_timerId != null)
            {
                // Help changes are filtered by timer id in OnAllianceHelpChanged. Joining, leaving
                // or being expelled from an alliance rebinds everything, which re-evaluates
                // ButtonKind.
                Game.State.AlliancesManager.SubscribeOnMyHelpChanged(Lifetime, OnAllianceHelpChanged);
                Game.State.AlliancesManager.SubscribeUserAllianceChanged(Lifetime, _ => RebindAll());
                Game.State.AlliancesManager.SubscribeOnExpelFromAlliance(Lifetime, RebindAll);
            }

            // Bindings stay unready until Update finds timer info; if the lookup fails, they
            // remain unready.
            MakeBindUnready();

            Update();
            OnInitializeWidget?.Invoke(timerId);
        }

        public void Boost()
        {
            // Guarded like CanBoost. The triggered bank offer is registered before the shop opens.
            if (_timerInfo == null || !TimerInfo.BoostableTimers.Contains(_timerInfo.TimerKind))
            {
                return;
            }
            
            Game.State.BankOffersManager.RegisterTriggeredOffer(_timerInfo);
            Game.Audio.Play(AudioId.ButtonTimeBoost);

            // For march timers the shop is opened with the march's id, which is found through the
            // user marches; other kinds pass the timer id itself.
            if (_timerInfo.TimerKind == TimerKind.MarchTimer)
            {
                var march = Flibustiers.Client.Assets.System.Core.Game.State.MapManager.Context.UserMarches.GetMarchWithTimer(_timerId);
                Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems)
                    .Open(march.MarchId);
            }
            else
            {
                Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems)
                    .Open(_timerId);
            }
        }

        public void BoostForFree()
        {
            // Only sends the request and plays the sound; Free and the displayed progress change
            // only through later Update calls.
            if (_timerInfo == null || !TimerInfo.BoostableTimers.Contains(_timerInfo.TimerKind))
            {
                return;
            }

            Game.Audio.Play(AudioId.ButtonTimeBoost);
            Game.Rpc.FreeBoostTimer(_timerId);
        }

        public void AskForHelp()
        {
            // No guard here; ButtonKind decides when this action is offered.
            Game.Rpc.RequestAllianceHelp(_timerId);
            Game.Audio.Play(AudioId.ButtonTimeBoost);
        }

        private void OnAllianceHelpChanged(MyAllianceHelpEntry myAllianceHelpEntry)
        {
            // Compares the inner Id values of the two timer ids.
            if (myAllianceHelpEntry.TimerId.Id != _timerId.Id)
            {
                return;
            }

            // A missing help entry or a count of zero counts as boosted to zero, which skips the
            // animation; the rebind still runs in both cases.
            var boostedToZero = myAllianceHelpEntry.AllianceHelpEntry == null ||
                                myAllianceHelpEntry.AllianceHelpEntry.CurrentAmountOfHelps == 0;

            // Unity's GetComponentInChildren also checks the widget's own GameObject.
            var helpListener = GetComponentInChildren<AllianceHelpListener>();

            if (helpListener != null && !boostedToZero)
            {
                helpListener.Animate();
            }

            RebindAll();
        }

        /// <summary>
        /// Every listed kind asks for confirmation first, except a deconstructing build, which is
        /// cancelled at once. Kinds with no case here, such as marches, do nothing.
        /// </summary>
        public void Cancel()
        {
            if (_timerInfo == null)
            {
                return;
            }

            switch (_timerInfo.TimerKind)
            {
                case TimerKind.BuildTimer:
                {
                    var cellSource = Game.State.City.GetCellWithTimer(_timerInfo.Id);

                    if (cellSource == null)
                    {
                        break;
                    }

                    // The RPC needs the cell id; if either the cell or its id cannot be resolved,
                    // nothing happens.
                    var cellId = Game.State.City.GetCellId(cellSource);

                    if (cellId == null)
                    {
                        break;
                    }

                    var state = cellSource.State;

                    if (state == BuildingCellState.Deconstruct)
                    {
                        Game.Rpc.CancelBuildingDeconstruction(cellId);
                        break;
                    }

                    // cellId is resolved now and captured by the lambda, so accepting later
                    // cancels the cell that was chosen when the popup opened.
                    Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = I2.Loc.ScriptLocalization.CancelBuildTimerConfirm,
                        Title = I2.Loc.ScriptLocalization.warning,
                        AcceptEvent = () =>
                        {
                            Game.Rpc.CancelBuilding(cellId);
                        }
                    });
                    break;
                }
                case TimerKind.ResearchTimer:
                {
                    // The research entry is captured, and on accept its id is wrapped in a new
                    // ResearchId for the RPC.
                    var research = Game.State.ResearchLab.GetResearchByTimer(_timerInfo.Id);

                    if (research == null)
                    {
                        break;
                    }

                    Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = I2.Loc.ScriptLocalization.CancelResearchTimerConfirm,
                        Title = I2.Loc.ScriptLocalization.warning,
                        AcceptEvent = () =>
                        {
                            Game.Rpc.CancelResearch(
                                new ResearchId(
                                    research.Research.ResearchId));
                        }
                    });

                    break;
                }
                case TimerKind.TrainTimer:
                {
                    Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = I2.Loc.ScriptLocalization.CancelTrainTimerConfirm,
                        Title = I2.Loc.ScriptLocalization.warning,
                        AcceptEvent = () =>
                        {
                            // These cancel requests name no item and carry only Void.Instance.
                            Game.Rpc.CancelTrain(Void.Instance);
                        }
                    });
                    break;
                }
                case TimerKind.BeastsTrainTimer:
                {
                    Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = I2.Loc.ScriptLocalization.CancelBeastsTrainTimerConfirm,
                        Title = I2.Loc.ScriptLocalization.warning,
                        AcceptEvent = () =>
                        {
                            Game.Rpc.CancelBeastsTrain(Void.Instance);
                        }
                    });
                    break;
                }
                case TimerKind.CraftTimer:
                {
                    Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = I2.Loc.ScriptLocalization.CancelCraftTimerConfirm,
                        Title = I2.Loc.ScriptLocalization.warning,
                        AcceptEvent = () =>
                        {
                            Game.Rpc.CancelCraft(Void.Instance);
                        }
                    });
                    break;
                }
                case TimerKind.FuseTimer:
                {
                    Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = I2.Loc.ScriptLocalization.CancelFuseTimerConfirm,
                        Title = I2.Loc.ScriptLocalization.warning,
                        AcceptEvent = () =>
                        {
                            Game.Rpc.CancelFuse(Void.Instance);
                        }
                    });
                    break;
                }
                case TimerKind.HealTimer:
                {
                    Game.UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = I2.Loc.ScriptLocalization.CancelHealTimerConfirm,
                        Title = I2.Loc.ScriptLocalization.warning,
                        AcceptEvent = () =>
                        {
                            Game.Rpc.CancelHealing(Void.Instance);
                        }
                    });
                    break;
                }
            }
        }

        public void OpenActivity()
        {
            // Opens the screen that manages the activity behind the timer. Kinds with no case here
            // do nothing.
            switch (_timerInfo.TimerKind)
            {
                case TimerKind.BuildTimer:
                {
                    var cell = Game.State.City.GetCellWithTimer(_timerId);

                    if (cell == null)
                    {
                        break;
                    }

                    var type = cell.Building.BuildingType;

                    var cellId = Game.State.City.GetCellId(cell);
                    
                    // A level 0 building opens the general information tab for its cell; any
                    // higher level opens that building type's own tab.
                    if (cell.Building.Level == 0)
                    {
                        Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(cellId);
                    }
                    else
                    {
                        Game.UI.GetBuildingTab(type).Open(cellId);
                    }
                    break;
                }

                case TimerKind.TrainTimer:
                {
                    Game.UI.GetTab<TroopsTab>(WindowId.BarracksWide, 1).ShowProgress();
                    break;
                }

                case TimerKind.BeastsTrainTimer:
                {
                    Game.UI.GetTab<Menagerie_TrainingTab>(WindowId.Menagerie, 2).Open();
                    break;
                }

                case TimerKind.ResearchTimer:
                {
                    // Without an Academy cell or an active research, nothing opens.
                    var id = Game.State.City.GetCellId(BuildingType.Academy);

                    if (id == null || Game.State.ResearchLab.ActiveResearch == null)
                    {
                        break;
                    }

                    // Before the info tab opens, two history entries are inserted: the Academy
                    // window for the academy cell, and the research cards window for the
                    // research's visual group.
                    Game.UI.Manager.InsertHistoryObject(WindowId.Academy, 1, id);
                    var research = Game.State.ResearchLab.GetResearchByTimer(_timerId);
                    var researchId = research.Research.ResearchId;
                    Game.UI.Manager.InsertHistoryObject(WindowId.ResearchCards, 0,
                        Game.Data.GetDescriptorForResearch(researchId).VisualGroup);

                    Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation)
                        .Open(researchId);
                    break;
                }

                case TimerKind.MarchTimer:
                {
                    var march = Flibustiers.Client.Assets.System.Core.Game.State.MapManager.Context.UserMarches.GetMarchWithTimer(_timerId);
                    Game.UI.GetTab<MarchInfoTab>(WindowId.MarchInfo).Open(march);
                    break;
                }

                case TimerKind.CraftTimer:
                {
                    Game.UI.GetTab<Forge_CraftItemTab>(WindowId.CraftEquipmentItem)
                        .Open(Game.Data.GetCraftRecipeDescriptor(Game.State.CraftQueue.CraftingEquipment));
                    break;
                }
                case TimerKind.HealTimer:
                {
                    // Hospital and workshop timers both open the tab for the highest-level
                    // building of that type; if there is none, nothing opens.
                    var sourceId = Game.State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Hospital);

                    if (sourceId == null)
                    {
                        break;
                    }

                    Game.UI.GetTab<Hospital_HealingTabNew>(WindowId.Hospital, 1).Open(sourceId);
                    break;
                }
                case TimerKind.FuseTimer:
                {
                    var cityCellId = Game.State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Workshop);

                    if (cityCellId == null)
                    {
                        break;
                    }

                    Game.UI.GetTab<Workshop_FuseGemsTab>(WindowId.Workshop, 1).Open(cityCellId);
                    break;
                }
                case TimerKind.MarchingInJointAttackTimer:
                {
                    Game.UI.GetTab<ShrineOfWar_JointAttacksTab>(WindowId.JointAttackList).Open();
                    break;
                }
            }
        }

        /// <summary>
        /// Besides the call from Initialize, Unity calls this private Update every frame, which
        /// keeps the slider and Time moving.
        /// </summary>
        private void Update()
        {
            if (_timerId == null)
            {
                return;
            }

            _timerInfo = Game.Timers.GetTimerInfo(_timerId);

            if (_timerInfo == null)
            {
                return;
            }

            // Only kinds in FreeBoostableTimers can become Free. wasFree limits the rebind to the
            // false-to-true change, and when bindings are not ready yet, MakeBindReadyAndRebindAll
            // makes them ready and rebinds in one call.
            if (TimerInfo.FreeBoostableTimers.Contains(_timerInfo.TimerKind))
            {
                var wasFree = Free;

                if (_timerInfo.CanBoostFree())
                {
                    Free = true;

                    if (!wasFree)
                    {
                        if (ReadyForBind)
                        {
                            RebindAll();
                        }
                        else
                        {
                            MakeBindReadyAndRebindAll();
                        }
                    }
                }
            }

            // normalizedValue maps progress onto the slider's own range. For example, 0.25 on a
            // slider from 0 to 100 sets 25.
            _slider.normalizedValue = (float)_timerInfo.Progress();

            // The first pass with timer info makes the bindings ready and rebinds them all. Later
            // passes signal only Time, so other properties change only through RebindAll, Refresh
            // or UpdateKindLocalization.
            if (!ReadyForBind)
            {
                MakeBindReadyAndRebindAll();
            }
            else
            {
                RaisePropertyChanged("Time");
            }
        }

        public void UpdateKindLocalization()
        {
            // Re-raises only KindName.
            RaisePropertyChanged("KindName");
        }

        public void Refresh()
        {
            // Re-raises the name and the icon, but not the description or the buttons.
            RaisePropertyChanged("KindName");
            RaisePropertyChanged("KindIcon");
        }

        private void OnDestroy()
        {
            // Clearing the field lets a later ?.Terminate in Initialize skip the definition that
            // is already terminated.
            _lifetimeDefinition?.Terminate();
            _lifetimeDefinition = null;
        }

        private bool CanFinishTimerForFree()
        {
            switch (_timerInfo.TimerKind)
            {
                case TimerKind.BuildTimer:
                case TimerKind.ResearchTimer:
                case TimerKind.CraftTimer:
                case TimerKind.FuseTimer:
                    return true;
                default:
                    return false;
            }
        }

        private bool DoNotShowButtons()
        {
            // Only joint-attack marching timers hide the buttons.
            return _timerInfo.TimerKind == TimerKind.MarchingInJointAttackTimer;
        }
    }
}
