using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

/// <summary>
/// Shows the hero result of a monster battle report: avatar, name, level, experience gained and
/// energy spent. Init ignores every other report kind. For a monster report it stores the report so
/// that GetCurrentHeroLevel and GetXpBefore can read it. The experience display depends on whether
/// the hero's level stayed the same: the same level shows progress, while a level-up shows a full
/// bar.
/// </summary>
public class PersonalReportHeroInfo : MonoBehaviour
{
    [SerializeField] private Image _imageHeroAvatar;
    [SerializeField] private Text _textHeroName;
    [SerializeField] private Text _textLevel;
    [SerializeField] private Text _textExperience;
    [SerializeField] private Slider _sliderExperience;
    [SerializeField] private Text _textEnergy;
    [SerializeField] private Slider _sliderEnergyBefore;
    [SerializeField] private Slider _sliderEnergyAfter;

    private ReportWrapper _report;
    
    public void Init(ReportWrapper report)
    {
        // Only monster reports carry the hero data read below; other kinds leave the view
        // untouched.
        if (report.ReportKind != (int)ReportKind.MonsterReportKind)
        {
            return;
        }

        _report = report;
        
        uint startHeroLevel = _report.GetHeroStartLevel();
        uint currentHeroLevel = GetCurrentHeroLevel();

        HeroInfo info = report.GetHeroInfo();

        _imageHeroAvatar.Set(IconPreloader.LoadHeroAvatar(info));
        _textHeroName.text = info.NameInfo.Name;
        _textLevel.text = info.Level.ToString();
        
        // When the level did not change, the bar shows progress at total XP plus the gained XP,
        // and the text shows the XP within the level plus the gain. After a level-up the bar is
        // full, and the text shows the XP counted from the start level's threshold.
        if (startHeroLevel == currentHeroLevel)
        {
            _sliderExperience.value = info.GetXpProgress(report.GetTotalHeroXp() + (ulong)report.GetHeroXpDelta());
            _textExperience.text = string.Format("{0}<color=#59C400FF>(+{1})</color>", info.GetXpOnLevel(report.GetTotalHeroXp()).ToCommaString(), report.GetHeroXpDelta().ToCommaString());
        }
        else
        {
            _sliderExperience.value = 1.0f;
            _textExperience.text = string.Format("{0}<color=#59C400FF>(+{1})</color>", GetXpBefore().ToCommaString(), report.GetHeroXpDelta().ToCommaString());
        }

        long energyParamAfter = report.MonsterBattleReport.Energy;
        long energyParamLoss = (long) Mathf.Abs(report.MonsterBattleReport.EnergyDelta.Delta);
        // The maximum is the hero energy max boost, raised to the reported energy if that is
        // larger, so the first ratio never exceeds 1. With energy 80, loss 20 and max 100, the
        // sliders get 0.8 and 0.6.
        long energyParamMax = (long) Mathf.Max(Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue), energyParamAfter);

        _sliderEnergyBefore.value = energyParamAfter / (float) energyParamMax;
        _sliderEnergyAfter.value = (energyParamAfter - energyParamLoss) / (float) energyParamMax;

        _textEnergy.text = string.Format("{0}<color=#BD543FFF>(-{1})</color>", energyParamAfter.ToCommaString(),
            energyParamLoss.ToCommaString());
    }

    /// <summary>
    /// At max level the hero's current level is returned directly. Otherwise it starts from the
    /// start level and climbs while the next level's TotalXP is below start XP plus gain. For
    /// example, with start level 3, XP of 1,500, a level 4 threshold of 1,000 and a level 5
    /// threshold of 2,000, the result is 4.
    /// </summary>
    private uint GetCurrentHeroLevel()
    {
        HeroInfo info = _report.GetHeroInfo();

        if (info.IsMaxLevelReached())
        {
            return info.Level;
        }

        uint level = _report.GetHeroStartLevel();
        ulong xp = _report.GetTotalHeroXp() + (ulong)_report.GetHeroXpDelta();
        
        while ((ulong)Game.Data.GetHeroDescriptorByLevel(level + 1).TotalXP < xp)
            ++level;

        return level;
    }

    /// <summary>
    /// XP earned inside the start level before the battle: total XP minus that level's TotalXP. For
    /// example, 1,500 - 1,000 = 500.
    /// </summary>
    private long GetXpBefore()
    {
        uint prevLevel = _report.GetHeroStartLevel();
        HeroLevelDescriptor heroDescriptor = Game.Data.GetHeroDescriptorByLevel(prevLevel);
        ulong xp = _report.GetTotalHeroXp();

        return (long)xp - heroDescriptor.TotalXP;
    }
}
