/*
 * Detail view for a single personal report. Almost every bindable getter reads the current _report
 * and falls back to an empty or default value when it is null. Setup must run each time _report
 * changes: it marks the report as read, sets the title on non-PC builds, collapses the detail
 * panel and rebinds. MoveNext and MoveBack step through the manager's personal report cache by
 * index. ActivateCore also rebinds whenever the manager reports a newly added report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using ReportWrapperEx = Flibustiers.Client.System.Core.Extensions.ReportWrapperEx;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class ReportInfoTab : ATab
    {
        private ReportWrapperWithId _report;

        [Bindable]
        public string Time_hh_mm
        {
            get
            {
                return _report == null ? string.Empty : _report.Report.UtcTicks.ToHourMinutString();
            }
        }

        [Bindable]
        public string Time_dd_mm_yyyy
        {
            get
            {
                return _report == null ? string.Empty : _report.Report.UtcTicks.ToDayMonthYearString();
            }
        }

        [Bindable]
        public string Message
        {
            get
            {
                return _report == null ? string.Empty : _report.Report.GetMessage();
            }
        }

        [Bindable(ReturnType = typeof(ReportIconType))]
        public Enum IconType
        {
            get
            {
                return _report == null ? ReportIconType.None : _report.Report.GetIconType();
            }
        }

        [Bindable]
        public string Location
        {
            get
            {
                return _report == null ? string.Empty : _report.Report.GetLocation().ToString();
            }
        }

        [Bindable]
        public string ResultCaption
        {
            get
            {
                if (_report == null)
                {
                    return string.Empty;
                }

                // Monster, gathering, reinforcement and trade reports always read as success, and
                // a purpose mismatch always reads as failure. Any other kind is decided by the
                // battle result seen from the player's or clan's side.
                switch ((ReportKind)_report.Report.ReportKind)
                {
                    case ReportKind.MonsterReportKind:
                    case ReportKind.ResourceGatheringReportKind:
                    case ReportKind.ReinforcementReportKind:
                    case ReportKind.TradeReportKind:
                        return ScriptLocalization.Success;
                    case ReportKind.MarchPurposeMismatchKind:
                        return ScriptLocalization.Failure;
                    default:
                        return _report.Report.IsMeOrSameClan(_report.Report.GetBattleResult() == BattleResult.Attacker) ? ScriptLocalization.Success : ScriptLocalization.Failure;
                }
            }
        }

        [Bindable]
        public bool HasRewards
        {
            get
            {
                return _report != null && _report.Report.GetRewards().Any();
            }
        }

        [Bindable]
        public int TotalItemsCount
        {
            get
            {
                return Items.Count();
            }
        }

        [Bindable]
        public int CurrentIndex
        {
            get
            {
                // Counts the cache entries that come before the entry with a matching ReportId. If
                // no entry matches, the result equals the cache length, which makes CanMoveNext
                // false.
                return _report == null ? -1 : Items.TakeWhile(report => !report.ReportId.Equals(_report.ReportId)).Count();
            }
        }

        [Bindable]
        public bool CanMoveBack
        {
            get
            {
                return CurrentIndex > 0;
            }
        }

        [Bindable]
        public bool CanMoveNext
        {
            get
            {
                return CurrentIndex < TotalItemsCount - 1;
            }
        }

        [Bindable(ReturnType = typeof(ReportKind))]
        public Enum ReportType
        {
            get
            {
                return _report == null ? ReportKind.Unspecified : (ReportKind)_report.Report.ReportKind;
            }
        }

        [Bindable]
        public bool DetailInfoOpen { get; private set; }

        [Bindable]
        public string RewardsCaption
        {
            get
            {
                if (_report == null)
                {
                    return string.Empty;
                }

                // Trade and pirate-battle reports get fixed captions; all other kinds say loot or
                // loss depending on who won.
                switch ((ReportKind)_report.Report.ReportKind)
                {
                    case ReportKind.TradeReportKind:
                        return ScriptLocalization.Received;
                    case ReportKind.PirateBattle:
                        return ScriptLocalization.Resources;
                    default:
                        return IsWinnerMeOrSameAlliance ? ScriptLocalization.Loot : ScriptLocalization.Loss;
                }
            }
        }

        [Bindable]
        public string ArmyCaption
        {
            get
            {
                if (_report == null)
                {
                    return string.Empty;
                }

                switch ((ReportKind)_report.Report.ReportKind)
                {
                    case ReportKind.ReinforcementReportKind:
                        return ScriptLocalization.Reinforcement;
                    case ReportKind.PirateBattle:
                        return ScriptLocalization.ArmyProvider_Name;
                    default:
                        return string.Empty;
                }
            }
        }

        [Bindable]
        public bool HasArmy
        {
            get
            {
                return !Army.IsEmpty;
            }
        }

        [Bindable]
        public Collection Rewards
        {
            get
            {
                // Reward entries with a zero count are left out of the list.
                return _report == null ? Collection.Default : new Collection(_report.Report.GetRewards().Where(reward =>  reward.Count != 0), null);
            }
        }

        [Bindable]
        [BindableDesc("Troops count: {0}")]
        public string TroopCountText(string localeId)
        {
            // The localized string for localeId is used as a format string that receives the troop
            // count.
            return _report == null || _report.Report.GetArmy() == null ? string.Empty : string.Format(ScriptLocalization.Get(localeId), _report.Report.GetArmy().Count);
        }

        [Bindable]
        public Collection Army
        {
            get
            {
                return _report == null || _report.Report.GetArmy() == null ? Collection.Default : new Collection(_report.Report.GetArmy().Troops, null);
            }
        }

        [Bindable]
        public ReportWrapper Report
        {
            get
            {
                return ReportWithId.Report;
            }
        }

        [Bindable]
        public ReportWrapperWithId ReportWithId
        {
            get
            {
                return _report;
            }

            // The setter rebinds only when a different wrapper is assigned; assigning the same
            // reference does nothing.
            private set
            {
                if (_report != value)
                {
                    _report = value;
                    RebindAll();
                }
            }
        }

        [Bindable]
        public bool IsSuccessful
        {
            get
            {
                return IsWinnerMeOrSameAlliance;
            }
        }

        [Bindable]
        public string MismatchReason
        {
            get
            {
                return _report == null || _report.Report.PurposeMismatchReport == null ? string.Empty : ((PurposeMismatchCause)_report.Report.PurposeMismatchReport.Cause).GetLocalizedString();
            }
        }

        private IEnumerable<ReportWrapperWithId> Items
        {
            get
            {
                // Null while no report is set, so anything that enumerates Items needs a non-null
                // _report.
                return _report == null ? null : Game.State.ReportsManager.PersonalReportsCache;
            }
        }

        private bool IsWinnerMeOrSameAlliance
        {
            get
            {
                return _report != null && _report.Report.IsMeOrSameClan(_report.Report.GetBattleResult() == BattleResult.Attacker);
            }
        }

        /// <summary>
        /// Stores the report before opening the window, so that Setup, which dereferences _report,
        /// has a report to use.
        /// </summary>
        public void Open(ReportWrapperWithId report)
        {
            _report = report;
            OpenWindow();
        }

        protected override void ActivateCore(object data)
        {
            Setup();
            Game.State.ReportsManager.ListenNewReportAdded(Lifetime, OnReportChanged_RebindAll);
            MakeBindReadyAndRebindAll();
        }

        private void Setup()
        {
            // The report is only marked as read once, skipping those already read.
            if (!_report.IsRead)
            {
                Game.State.ReportsManager.MarkAsRead(_report);
            }

            // The title comes from the report's icon type and is set only outside the PC version.
            if (!Game.IsPCVersion)
            {
                ParentWindow.SetLocalizedTitle(_report.Report.GetIconType().GetLocalizedString());
            }

            DetailInfoOpen = false;
            RebindAll();
        }

        public void SetupItem(GameObject obj, object data, bool isNew)
        {
            InventoryItem item = (InventoryItem)data;
            var uiWidget = obj.GetComponent<GenericItemWidget>();
            // The flag passed to the widget is true only for non-trade reports that the player's
            // side did not win.
            uiWidget.Init(item, (ReportKind)_report.Report.ReportKind != ReportKind.TradeReportKind && !IsWinnerMeOrSameAlliance);
            uiWidget.MakeBindReadyAndRebindAll();
        }

        public void SetupTroop(GameObject obj, object data, bool isNew)
        {
            Troop troop = (Troop)data;

            var uiWidget = obj.GetComponent<TroopItem>();

            uiWidget.Initialize(troop, true);
        }

        private void OnReportChanged_RebindAll(ulong report, ReportsManager.ReportType type)
        {
            RebindAll();
        }

        public void MoveNext()
        {
            // The next report is the entry right after the current index; the caller relies on
            // CanMoveNext to ensure it exists.
            _report = Items.Skip(CurrentIndex + 1).First();
            Setup();
        }

        public void MoveBack()
        {
            // The previous report is the entry one before the current index; CanMoveBack
            // guarantees the index is at least 1.
            _report = Items.Skip(CurrentIndex - 1).First();
            Setup();
        }

        public void Remove()
        {
            Game.State.ReportsManager.DeleteReport(_report);

            // Leaves the view after deleting, since _report now refers to a removed report.
            Game.UI.Manager.Back(true);
        }

        public void ShowDetailInfo()
        {
            DetailInfoOpen = true;
            RaisePropertyChanged("DetailInfoOpen");
        }

        public void HideDetailInfo()
        {
            DetailInfoOpen = false;
            RaisePropertyChanged("DetailInfoOpen");
        }
    }
}
