/*
 * Shows the level-up window for the player's hero. Open(level) looks up the hero level descriptor
 * for that level, notifies the UI manager and then opens the window. The bindable properties then
 * show the rewards as strings prefixed with "+". They stay empty until a descriptor has been set.
 * OpenHeroSkillTab closes this window before it opens the hero skills tab.
 */
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public class LevelUpWindow : TopWindow
  {
    private HeroLevelDescriptor _levelDescriptor;

    [Bindable]
    private string HeroName => Game.State.Hero.HeroInfo.NameInfo.Name;

    [Bindable]
    private AsyncSprite HeroSkin => IconPreloader.LoadHeroAvatar(Game.State.Hero.HeroInfo);

    [Bindable]
    private string MainSkillPoints => _levelDescriptor == null ? string.Empty : ToPositiveString(_levelDescriptor.MainSkillPoints);

    [Bindable]
    private string InvaderSkillPoints => _levelDescriptor == null ? string.Empty : ToPositiveString(_levelDescriptor.InvaderSkillPoints);

    [Bindable]
    private string NewLevel => _levelDescriptor == null ? string.Empty : _levelDescriptor.Level.ToString();

    [Bindable]
    private string Influence => _levelDescriptor == null ? string.Empty : ToPositiveString(_levelDescriptor.Influence.ToCommaString());

    [Bindable]
    private string Gold => _levelDescriptor == null ? string.Empty : ToPositiveString(_levelDescriptor.Gold.ToCommaString());

    [Bindable]
    private bool ShowSkillsButton => !TutorialManager.TutorialInProgress;

    public void Open(int level)
    {
      // The descriptor is stored before Open() runs, so the bindings already see the new level's
      // values when the window appears.
      _levelDescriptor = Data.GetHeroDescriptorByLevel((uint) level);
      UI.Manager.NotifyOnTutorialAction(this);
      Open();
    }

    public void OpenHeroSkillTab()
    {
      CloseSelf();
      UI.GetTab<HeroSkillsTreeTab>(WindowId.HeroSkills).Open();
    }

    /// <summary>
    /// Prefixes the value's string form with a plus sign, so 3 becomes "+3".
    /// </summary>
    private string ToPositiveString(object arg) => "+" + arg;
  }
}
