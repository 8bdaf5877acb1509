/*
 * Base for report views that bind to a ReportWrapper. Init stores the report and then makes
 * bindings ready and refreshes them. This makes ReportType readable only after Init.
 */
using System;
using Binding;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public abstract class AReportContent : APropertyBindableBehaviour
    {
        protected ReportWrapper _report;

        [Bindable(ReturnType = typeof(ReportKind))]
        public Enum ReportType
        {
            // The raw ReportKind value on the wrapper is cast to the ReportKind enum.
            get { return (ReportKind)_report.ReportKind; }
        }

        public virtual void Init(ReportWrapper report)
        {
            _report = report;
            MakeBindReadyAndRebindAll();
        }
    }
}
