/*
 * Writes the normal and critical hit counts of a monster battle report.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportMonsterBattleInfo : MonoBehaviour
{
    [SerializeField] private Text _textHitNormal;
    [SerializeField] private Text _textHitCritical;

    public void Init(ReportWrapper report)
    {
        // For any other report kind, Init returns and the texts keep their previous values.
        if (report.ReportKind != (int)ReportKind.MonsterReportKind)
            return;
        _textHitNormal.text = report.MonsterBattleReport.NormalHits.ToString();
        _textHitCritical.text = report.MonsterBattleReport.CriticalHits.ToString();
    }
}
