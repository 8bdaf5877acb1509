using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    /// <summary>
    /// Shows one system report: its icon, date and text. Opening or showing a report marks it
    /// read; listeners hear each report it shows.
    /// </summary>
    public class SystemReportInfoTab : ATab
    {
        private readonly Signal<ReportWrapperWithId> _onReportSetup =
            new Signal<ReportWrapperWithId>(EternalLifetime.Instance);

        private ReportWrapperWithId _report;

        [Bindable]
        public AsyncSprite Icon => _report == null ? null : _report.GetSystemReportIcon();

        [Bindable]
        public string Date => _report == null ? string.Empty : _report.Report.UtcTicks.ToDayMonthYearString();

        [Bindable]
        public string MessageText => _report == null ? string.Empty : _report.GetLocalizedDescription();

        public ReportWrapperWithId ActiveReport => _report;

        public void Open(ReportWrapperWithId report)
        {
            _report = report;
            OpenWindow();
        }

        /// <summary>
        /// Shows a report in a tab that is already open; a null report is ignored.
        /// </summary>
        public void ShowReport(ReportWrapperWithId report)
        {
            if (report == null)
            {
                return;
            }

            gameObject.SetActive(true);
            _report = report;
            Setup();
        }

        public void ListenReportSetup(Lifetime lifetime, global::System.Action<ReportWrapperWithId> action)
        {
            _onReportSetup.Subscribe(lifetime, action);
        }

        protected override void ActivateCore(object data)
        {
            if (_report != null)
            {
                Setup();
            }
        }

        private void Setup()
        {
            if (!_report.IsRead)
            {
                Game.State.ReportsManager.MarkAsRead(_report);
            }

            MakeBindReadyAndRebindAll();
            _onReportSetup.Fire(_report);
        }
    }
}
