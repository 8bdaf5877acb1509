/*
 * Renders one system report in the mail list, deriving its title, icon, timestamps, read flag and
 * description from a ReportWrapperWithId as bindable values. Setup stores the report that every
 * getter reads. OpenDetailInfo hands that report either to an injected OpenAction or to the system
 * report info tab. The item also returns itself as a tutorial value and plays a fade-in on an
 * overlay image when it is marked active.
 */
using System;
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class SystemReportItem : AMailItem, ITutorialValueObject
    {
        [SerializeField] private Image _animationImage;
        bool _isActive;
        ReportWrapperWithId _report;

        [Bindable]
        public string Type
        {
            get
            {
                return GetReportType();
            }
        }

        [Bindable]
        public AsyncSprite Icon { get { return _report == null ? null : _report.GetSystemReportIcon(); } }

        /// <summary>
        /// Both time strings come from the report's UTC ticks and fall back to an empty string
        /// until Setup has stored a report.
        /// </summary>
        [Bindable]
        public override string Time_hh_mm { get { return _report == null ? string.Empty : _report.Report.UtcTicks.ToHourMinutString(); } }
        [Bindable]
        public override string Time_dd_mm_yyyy { get { return _report == null ? string.Empty : _report.Report.UtcTicks.ToDayMonthYearString(); } }

        [Bindable]
        public override bool IsRead { get { return _report != null && _report.IsRead; } }

        [Bindable]
        public string MessageText { get { return _report == null ? string.Empty : _report.GetLocalizedDescription(); } }

        [Bindable]
        public override bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                // Only activation animates: pending tweens on the image are killed, the image is
                // reset to fully transparent white and then faded to opaque over half a second.
                // Setting false leaves the image as it is.
                if (_isActive)
                {
                    _animationImage.DOKill();
                    _animationImage.color = new Color(1, 1, 1, 0);
                    _animationImage.DOFade(1, 0.5f);
                }
            }
        }

        public ReportWrapperWithId Report { get { return _report; } }

        public global::System.Action<ReportWrapperWithId> OpenAction;

        public override void Setup(object data)
        {
            // This cast throws InvalidCastException for non-null data of any other type; the
            // report is stored before base.Setup runs, so it is already in place for whatever the
            // base does.
            _report = (ReportWrapperWithId) data;
            base.Setup(data);
        }

        public override void OpenDetailInfo()
        {
            // An injected OpenAction takes priority and skips both the info tab and
            // base.OpenDetailInfo; with no report, nothing happens.
            if (OpenAction != null && _report != null)
            {
                OpenAction(_report);
            }
            else if (_report != null)
            {
                var infoTab = Game.UI.GetTab<SystemReportInfoTab>(WindowId.SystemReportInfo, 0);
                infoTab.Open(_report);
                base.OpenDetailInfo();
            }
        }

        public object GetTutorialValue() { return this; }

        public string GetReportType()
        {
            // Defaults to the localized name of the report kind; two kinds override it below.
            string reportTypeText = ((ReportKind) _report.Report.ReportKind).GetLocalizedString();

            switch ((ReportKind) _report.Report.ReportKind)
            {
                case ReportKind.ChiefReportMembershipChanged:
                    // Builds the localization key from the membership action, so an action kind
                    // whose text is X looks up "ChiefReport_X_Name".
                    reportTypeText =
                        ScriptLocalization.Get("ChiefReport_" + _report.Report.AllianceMembershipChangeReportForChief.ActionKind +
                                               "_Name");
                    break;
                case ReportKind.CvCStageReportKind:
                    // Chooses the victory or defeat title by the alliance result and formats
                    // either one with the stage number, e.g. stage 3 fills the placeholder with 3.
                    if (_report.Report.StageReport.MyAllianceWon)
                    {
                        reportTypeText = string.Format(ScriptLocalization.CvCReportStageVictory_Title,
                            _report.Report.StageReport.StageNumber.StageNumber);
                    }
                    else
                    {
                        reportTypeText = string.Format(ScriptLocalization.CvCReportStageDefeat_Title,
                            _report.Report.StageReport.StageNumber.StageNumber);
                    }
                    break;
            }

            return reportTypeText;
        }
    }
}
