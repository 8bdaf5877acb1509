using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

using Text = UnityEngine.UI.Text;

/// <summary>
/// Compact hero panel: avatar, level, experience bar and experience text with a gain suffix. align
/// selects which name label is used. A default (zero) vector leaves both labels untouched,
/// Vector2.left shows the hero name label, and Vector2.right shows the enemy name label. Any other
/// vector changes neither label.
/// </summary>
public class PersonalReportHeroInfoShort : MonoBehaviour
{
    [SerializeField] private Image _imageHeroAvatar;
    [SerializeField] private Text _textHeroName;
    [SerializeField] private Text _textEnemyHeroName;
    [SerializeField] private Text _textLevel;
    [SerializeField] private Text _textExperience;
    [SerializeField] private Slider _sliderExperience;

    private HeroInfo _heroInfo;

    public void Init(HeroInfo heroInfo, ulong exp, long delta = 0, Vector2 align = new Vector2())
    {
        // A null hero leaves the panel as it was.
        if (heroInfo == null)
            return;

        if (align != default(Vector2))
        {
            if (align == Vector2.left)
            {
                _textHeroName.gameObject.SetActive(true);
                _textHeroName.text = heroInfo.NameInfo.Name;
                _textEnemyHeroName.gameObject.SetActive(false);
            }

            if (align == Vector2.right)
            {
                _textEnemyHeroName.gameObject.SetActive(true);
                _textEnemyHeroName.text = heroInfo.NameInfo.Name;
                _textHeroName.gameObject.SetActive(false);
            }
        }

        _imageHeroAvatar.Set(IconPreloader.LoadHeroAvatar(heroInfo));
        _textLevel.text = heroInfo.Level.ToString();

        // The bar uses the hero's progress at the given exp. The text shows the XP within the
        // current level and the passed delta, which defaults to 0.
        _sliderExperience.value = heroInfo.GetXpProgress(exp);

        ulong xpOnLevel = heroInfo.GetXpOnLevel(exp);

        HeroLevelDescriptor descriptor = Game.Data.TryGetHeroDescriptorByLevel(heroInfo.Level);
        _textExperience.text = string.Format("{0}<color=#59C400FF>(+{1})</color>",
                                   heroInfo.GetXpOnLevel(exp).ToCommaString(), delta.ToCommaString());
    }
}
