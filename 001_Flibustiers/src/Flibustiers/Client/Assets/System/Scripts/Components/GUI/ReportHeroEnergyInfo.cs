/*
 * Shows the hero's energy before and after a monster battle hit. Init accepts only monster reports
 * and otherwise marks binding unready. Both progress values divide energy by 1000: Energy 600 with
 * Delta -150 gives "450" after the hit and progress 0.6 before and 0.45 after.
 */
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ReportHeroEnergyInfo : AReportContent
    {
        private MonsterBattleReport _monsterReport;

        [Bindable]
        public string HeroEnergyAfterHit
        {
            get { return (_monsterReport.Energy + _monsterReport.EnergyDelta.Delta).ToString(); }
        }

        [Bindable]
        public string HerEnergyDelta
        {
            get { return _monsterReport.EnergyDelta.Delta.ToString(); }
        }

        [Bindable]
        public float HeroEnergyBeforeHitProgress
        {
            get { return (float)_monsterReport.Energy / 1000; }
        }

        [Bindable]
        public float HeroEnergyAfterHitProgress
        {
            get { return (float)(_monsterReport.Energy + _monsterReport.EnergyDelta.Delta) / 1000; }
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
                // Non-monster or null reports leave _monsterReport unset, so binding is switched
                // off instead of reading it.
                MakeBindUnready();
            }
        }
    }
}
