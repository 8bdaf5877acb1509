/*
 * One row in the report list of the mail window. Setup stores the ReportWrapperWithId before the
 * base Setup, and the bindable properties then derive type, location, times, icon, success and
 * message from it, mostly with a fallback when no report is set. Setting IsActive to true replays
 * a fade-in on the animation image. OpenDetailInfo opens the personal report tab for the stored
 * report.
 */
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ReportItem : AMailItem
    {
        [SerializeField] private Image _animationImage;

        private bool _isActive;
        private ReportWrapperWithId _report;

        [Bindable]
        public string Type
        {
            get { return ((ReportIconType)IconType).GetLocalizedString(); }
        }

        [Bindable]
        public string Location
        {
            get { return _report.Report.GetLocation(false).ToString(); }
        }


        [Bindable(ReturnType = typeof(ReportIconType))]
        public global::System.Enum IconType
        {
            // With no report the icon type is None, and Type shows the localized text for None.
            get { return _report == null ? ReportIconType.None : _report.Report.GetIconType(); }
        }

        [Bindable]
        public override string Time_hh_mm
        {
            get { return _report == null ? string.Empty : _report.Report.UtcTicks.ToHourMinutString(); }
        }

        [Bindable]
        public override string Time_dd_mm_yyyy
        {
            get { return _report == null ? string.Empty : _report.Report.UtcTicks.ToDayMonthYearString(); }
        }

        [Bindable]
        public override bool IsRead
        {
            get { return _report != null && _report.IsRead; }
        }

        [Bindable]
        public AsyncSprite Icon
        {
            get { return _report == null ? null : IconPreloader.LoadIcon(_report.Report.GetIconType()); }
        }

        [Bindable]
        public bool IsSuccess
        {
            // A row without a report counts as successful.
            get { return _report == null || _report.Report.IsSuccess(); }
        }

        [Bindable]
        public string Message
        {
            get { return _report == null ? string.Empty : _report.Report.GetMessage(); }
        }

        [Bindable]
        public override bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                if (_isActive)
                {
                    // DOKill stops any fade still running, so a repeated activation restarts from
                    // fully transparent instead of stacking tweens.
                    _animationImage.DOKill();
                    // Alpha is reset to 0 and faded to 1 over half a second; setting IsActive to
                    // false leaves the image as it is.
                    _animationImage.color = new Color(1f, 1f, 1f, 0f);
                    _animationImage.DOFade(1, .5f);
                }
            }
        }

        public ReportWrapperWithId Report
        {
            get { return _report; }
        }

        public override void Setup(object data)
        {
            _report = (ReportWrapperWithId)data;
            base.Setup(data);
        }

        public override void OpenDetailInfo()
        {
            if (_report != null)
            {
                // Nothing happens without a report; otherwise the detail tab opens first and the
                // base handling follows.
                Game.UI.GetTab<Tabs.PersonalReportInfoTab>(WindowId.PersonalReportInfo).Open(_report);
                base.OpenDetailInfo();
            }
        }
    }
}
