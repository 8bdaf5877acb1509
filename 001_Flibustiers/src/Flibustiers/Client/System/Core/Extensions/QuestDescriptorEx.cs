/*
 * Builds a quest's translated title and description from its trigger: an upgrade, a unit training
 * or a research. Building and research quests use template keys stored on the QuestInfo tab, which
 * is reached through Game.UI, so that tab must be available.
 */
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

namespace Flibustiers.Client.System.Core.Extensions
{
	public static class QuestDescriptorEx
	{
		public static string GetLocalizedName(this QuestDescriptor @this)
		{
			// For an upgrade quest, a building at level 1 uses the "build" template and any higher
			// level uses the "upgrade" template. The building's name fills {0}.
			switch (@this.TriggerAction)
			{
				case QuestTrigger.Upgrade:
					return string.Format(I2.Loc.ScriptLocalization.Get(@this.TriggerBuilding.Level == 1 ? Game.UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).TemplateBuildNameKey : Game.UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).TemplateUpgradeNameKey), @this.TriggerBuilding.BuildingType.GetLocalizedName());
				case QuestTrigger.Train:
					// The training key contains the unit id, and the count is passed in as
					// comma-formatted text.
					return string.Format(I2.Loc.ScriptLocalization.Get($"Quests_Train{@this.TriggerUnitId}_Name"), @this.TriggerCount.ToCommaString());
				case QuestTrigger.Research:
					return string.Format(I2.Loc.ScriptLocalization.Get(Game.UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).TemplateResearchNameKey), new ItemId(@this.TriggerTech.ResearchId).GetLocalizedName());
				// Any trigger other than these three throws, so adding a new trigger kind needs a
				// new case here and in GetLocalizedDescription.
				default:
					throw new global::System.ArgumentOutOfRangeException();
			}
		}

		public static string GetLocalizedDescription(this QuestDescriptor @this)
		{
			var beforeBoldTag = "<color=#F1E2B4>";
			var afterBoldTag = "</color>";
			switch (@this.TriggerAction)
			{
				case QuestTrigger.Upgrade:
					// Descriptions pass the target level as a second argument ({1}), which the
					// titles do not.
					return string.Format(I2.Loc.ScriptLocalization.Get(@this.TriggerBuilding.Level == 1 ? Game.UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).TemplateBuildDescKey : Game.UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).TemplateUpgradeDescKey), @this.TriggerBuilding.BuildingType.GetLocalizedName(), @this.TriggerBuilding.Level);
				case QuestTrigger.Train:
					// Puts the colour tags around the count inside the format argument, so only
					// the count is coloured.
					return string.Format(I2.Loc.ScriptLocalization.Get($"Quests_Train{@this.TriggerUnitId}_Desc"), beforeBoldTag + @this.TriggerCount.ToCommaString() + afterBoldTag);
				case QuestTrigger.Research:
					return string.Format(I2.Loc.ScriptLocalization.Get(Game.UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).TemplateResearchDescKey), new ItemId(@this.TriggerTech.ResearchId).GetLocalizedName(),  @this.TriggerTech.Level);
				default:
					throw new global::System.ArgumentOutOfRangeException();
			}
		}
	}
}
