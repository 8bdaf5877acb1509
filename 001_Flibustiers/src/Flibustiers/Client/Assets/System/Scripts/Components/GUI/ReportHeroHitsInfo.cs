/*
 * Shows the normal and critical hit counts from a monster battle report. Init keeps the report and
 * calls base Init only for monster reports, and otherwise marks binding unready.
 */
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ReportHeroHitsInfo : AReportContent
    {
        private MonsterBattleReport _monsterReport;

        [Bindable]
        public string HitsCount
        {
            get { return _monsterReport.NormalHits.ToString(); }
        }

        [Bindable]
        public string CriticalHitsCount
        {
            get { return _monsterReport.CriticalHits.ToString(); }
        }

        public override void Init(ReportWrapper report)
        {
            if (report != null && (ReportKind)report.ReportKind == ReportKind.MonsterReportKind)
            {
                _monsterReport = report.MonsterBattleReport;
                base.Init(report);
            }
            else
            {
                MakeBindUnready();
            }
        }
    }
}
