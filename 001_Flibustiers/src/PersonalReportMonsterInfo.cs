/*
 * Fills the monster panel of a monster battle report: location tag, icon, name, level and two
 * stacked health sliders with a percentage caption. Maximum health comes from the monster
 * descriptor looked up by kind and level in Data. Init does nothing unless the report is of the
 * monster kind. GoToLocation opens a KingdomLocation and ignores other objects.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportMonsterInfo : MonoBehaviour
{
    [SerializeField] private Text _textLocation;
    [SerializeField] private Image _imageMonsterAvatar;
    [SerializeField] private Text _textMonsterName;
    [SerializeField] private Slider _sliderLifeProgressCurrent;
    [SerializeField] private Slider _sliderLifeProgressBefore;
    [SerializeField] private Text _textProgressText;
    [SerializeField] private Text _textLevel;

    public void Init(ReportWrapper report)
    {
        if (report.ReportKind != (int)ReportKind.MonsterReportKind)
            return;
        MonsterBattleReport monsterReport = report.MonsterBattleReport;

        _textLocation.text = monsterReport.MonsterLocation.ToTagString();
        _imageMonsterAvatar.Set(monsterReport.GetIcon());
        _textMonsterName.text = report.GetNPCLocalizedName(KingdomCellObjectType.Monster);
        _textLevel.text = monsterReport.MonsterLevel.ToString();

        var monsterInfo = Data.GetMonsterDescriptor(monsterReport.MonsterKindId, monsterReport.MonsterLevel);

        // Health values are fractions of the maximum. With a maximum of 1000, 800 before the hit
        // and a delta of 300, before is 0.8, current is 0.5 and the damage is 0.3.
        float beforeHealth = monsterReport.MonsterHealthBeforeHit / (float)monsterInfo.Health;
        float currentHealth = (monsterReport.MonsterHealthBeforeHit - monsterReport.MonsterHealthDelta) / (float)monsterInfo.Health;
        float deltaHealth = beforeHealth - currentHealth;
        // The before slider keeps the pre-hit health and the current slider shows what remains.
        // The gap between them marks the damage from this battle.
        _sliderLifeProgressBefore.value = beforeHealth;
        _sliderLifeProgressCurrent.value = currentHealth;

        // The caption shows the pre-hit percentage, followed by the lost percentage in orange,
        // such as the percent strings of 0.8 and 0.3.
        _textProgressText.text = string.Format("{0}<color=#FFA100>(-{1})</color>"
            , beforeHealth.ToPersentString()
            , deltaHealth.ToPersentString());
    }

    public void GoToLocation(object obj)
    {
        if (obj is KingdomLocation)
        {
            ((KingdomLocation)obj).Open();
        }
    }
}
