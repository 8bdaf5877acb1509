/*
 * Shows a reinforcement report. It has an optional hero block with name, localized level and
 * avatar, the total troop count in a localized template, and one troop row per army troop. The
 * rows are created from the _troopItem template, and each is filled through InitReinforcement, so
 * it shows a plain count without loss or slider.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportReinfocementInfo : MonoBehaviour
{
    [SerializeField] private Transform _troopsContent;
    [SerializeField] private PersonalReportTroopItem _troopItem;

    [SerializeField] private Transform _heroContent;
    [SerializeField] private Image _imageHero;
    [SerializeField] private Text _textHeroName;
    [SerializeField] private Text _textHeroLevel;

    [SerializeField] private Text _textTroopsCount;

    public void Init(ArmyState army, HeroInfo hero)
    {
        // A null hero hides the hero block instead of leaving stale values in it.
        if (hero == null)
        {
            _heroContent.gameObject.SetActive(false);
        }
        else
        {
            _heroContent.gameObject.SetActive(true);
            _textHeroName.text = hero.NameInfo.Name;
            // The level number is put into the localized "Lvl" format string.
            _textHeroLevel.text = string.Format(ScriptLocalization.Lvl, hero.Level);
            _imageHero.Set(IconPreloader.LoadHeroAvatar(hero));
        }

        // army.Count is wrapped in a color tag before it goes into the localized template.
        _textTroopsCount.text = string.Format(ScriptLocalization.ReinforcementCount, "<color=#F1E2B4FF>" + army.Count + "</color>");

        // Заполняем юнитами
        foreach (var troop in army.Troops)
        {
            // Rows are appended to whatever _troopsContent already holds.
            var item = Instantiate(_troopItem, _troopsContent, false);
            item.gameObject.SetActive(true);
            item.InitReinforcement(troop.CombatUnitType, troop.Amount);
        }
    }
}
