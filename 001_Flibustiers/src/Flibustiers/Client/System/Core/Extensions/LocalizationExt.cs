/*
 * Turns game descriptors, enum values and ids into I2 Localization lookup keys and returns the
 * translated text, plus helpers that wrap text in Unity rich-text colour tags. Almost every key is
 * built the same way: the id or the enum value's name, followed by a fixed suffix such as _Name or
 * _Desc. A key prefix or suffix must match the localization table exactly, so renaming an enum
 * member changes the key it looks up.
 */
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Core.Extensions
{
	/// <summary>
	/// Each method makes one or two ScriptLocalization.Get calls and keeps no state, so the order
	/// of calls does not matter.
	/// </summary>
	public static class LocalizationExt
	{
		public static string GetLocalizedName(this ResearchDescriptor desc)
		{
			return I2.Loc.ScriptLocalization.Get($"{desc.ResearchId}_Name");
		}

		public static string GetLocalizedDescription(this ResearchDescriptor desc)
		{
			return I2.Loc.ScriptLocalization.Get($"{desc.ResearchId}_Desc");
		}

		public static string GetLocalizedName(this HeroTalentDescriptor desc)
		{
			return I2.Loc.ScriptLocalization.Get($"{desc.TalentId}_Name");
		}

		public static string GetLocalizedDescription(this HeroTalentDescriptor desc)
		{
			return I2.Loc.ScriptLocalization.Get($"{desc.TalentId}_Desc");
		}

		public static string GetLocalizedName(this BuildingType type)
		{
			return I2.Loc.ScriptLocalization.Get($"{type}_Name");
		}

		public static string GetLocalizedName(this LanguageKind kind)
		{
			return I2.Loc.ScriptLocalization.Get($"{kind}_Name");
		}

		public static string GetLocalizedLocalName(this LanguageKind kind)
		{
			return I2.Loc.ScriptLocalization.Get($"{kind}_LocalName");
		}

		public static string GetLocalizedDescription(this BuildingType type)
		{
			return I2.Loc.ScriptLocalization.Get($"{type}_Desc");
		}

		/// <summary>
		/// Here the suffix is "Short_Desc" with no underscore before it, so a value named Port
		/// would look up "PortShort_Desc".
		/// </summary>
		public static string GetLocalizedShortDescription(this BuildingType type)
		{
			return I2.Loc.ScriptLocalization.Get($"{type}Short_Desc");
		}

		/// <summary>
		/// Two separate entries are joined with one space: for a value named Port the result is
		/// Get("Port_Desc") + " " + Get("Port2_Desc").
		/// </summary>
		public static string GetFullLocalizedDescription(this BuildingType type)
		{
			return I2.Loc.ScriptLocalization.Get($"{type}_Desc") + " " + I2.Loc.ScriptLocalization.Get($"{type}2_Desc");
		}

		/// <summary>
		/// The key comes from the unit type's Name property, not from the descriptor itself.
		/// </summary>
		public static string GetLocalizedName(this CombatUnitDescriptor descriptor)
		{
			return I2.Loc.ScriptLocalization.Get($"{descriptor.UnitType.Name}_Name");
		}

		public static string GetLocalizedDescription(this CombatUnitDescriptor descriptor)
		{
			return I2.Loc.ScriptLocalization.Get($"{descriptor.UnitType.Name}_Desc");
		}

		public static string GetLocalizedName(this ResearchVisualGroup category)
		{
			return I2.Loc.ScriptLocalization.Get($"{category}_Name");
		}

		public static string GetLocalizedDescription(this ResearchVisualGroup category)
		{
			return I2.Loc.ScriptLocalization.Get($"{category}_Desc");
		}
		
		public static string GetLocalizedName(this EquipmentDescriptor desc)
		{
			return I2.Loc.ScriptLocalization.Get($"{desc.CroppedId}_Name");
		}

		public static string GetLocalizedDescription(this EquipmentDescriptor desc)
		{
			return I2.Loc.ScriptLocalization.Get($"{desc.CroppedId}_Desc");
		}

		/// <summary>
		/// Rarity keys put the enum name after a prefix ("Rarity_" + name), unlike the suffix
		/// pattern used elsewhere.
		/// </summary>
		public static string GetLocalizedName(this ItemRarityKind kind)
		{
			return I2.Loc.ScriptLocalization.Get($"Rarity_{kind}");
		}

		/// <summary>
		/// Builds the same rarity text as GetLocalizedName and wraps it in a colour tag. The colour
		/// comes from the UI's rarity colour, converted to hex.
		/// </summary>
		public static string GetLocalizedNameColored(this ItemRarityKind kind)
		{
			return $"<color={Assets.System.Core.Game.UI.GetRarityColor(kind).ToRGBHex()}>{I2.Loc.ScriptLocalization.Get($"Rarity_{kind}")}</color>";
		}
		
		public static string GetRarityColoredText(this ItemRarityKind kind, string text)
		{
			return $"<color={Assets.System.Core.Game.UI.GetRarityColor(kind).ToRGBHex()}>{text}</color>";
		}

		/// <summary>
		/// The Color overload converts to hex with ToRGBHex. The string overload below puts the
		/// given hex text into the tag unchanged.
		/// </summary>
		public static string GetColoredText(this string str, Color color)
		{
			return $"<color={color.ToRGBHex()}>{str}</color>";
		}
		
		public static string GetColoredText(this string str, string hex)
		{
			return $"<color={hex}>{str}</color>";
		}

		public static string GetLocalizedName(this LadderTimeKind type)
		{
			return I2.Loc.ScriptLocalization.Get($"{type}_Name");
		}

		public static string GetLocalizedDesc(this LadderTimeKind type)
		{
			return I2.Loc.ScriptLocalization.Get($"{type}_Desc");
		}

		public static string GetLocalizedCategory(this LadderTimeKind type)
		{
			return I2.Loc.ScriptLocalization.Get($"{type}_Category");
		}

		public static string GetLocalizedName(this LadderParticipantKind type)
		{
			return I2.Loc.ScriptLocalization.Get($"{type}_Name");
		}

		public static string GetLocalizedName(this LadderGoalKind type)
		{
			return I2.Loc.ScriptLocalization.Get($"{type}_Name");
		}

		/// <summary>
		/// Quest trigger keys have both a "Category_" prefix and a "_Name" suffix.
		/// </summary>
		public static string GetLocalizedName(this QuestTrigger type)
		{
			return I2.Loc.ScriptLocalization.Get($"Category_{type}_Name");
		}

		/// <summary>
		/// The enum name on its own is the whole key, with no prefix or suffix; ToLocalizedString
		/// below works the same way.
		/// </summary>
		public static string GetLocalizedName(this PersonalReportBlocksTitles kind)
		{
			return I2.Loc.ScriptLocalization.Get($"{kind}");
		}

		/// <summary>
		/// The integer id goes inside the key, so kingdom 3 looks up "Kingdom3_Name".
		/// </summary>
		public static string GetKingdomLocalizedName(this int kingdomId)
		{
			var key = $"Kingdom{kingdomId}_Name";
			return I2.Loc.ScriptLocalization.Get(key);
		}

		public static string ToLocalizedString(this ErrorMessageId errorMessageId)
		{
			return I2.Loc.ScriptLocalization.Get($"{errorMessageId}");
		}

		/// <summary>
		/// Returns the raw key rather than translated text, so callers can pass it to other
		/// localization code. GetLocalizedName below reuses it, while the description keys are
		/// built inline from the same HallId.Id.
		/// </summary>
		public static string GetNameKey(this AllianceHallInfoCropped allianceHallInfo)
		{
			return $"AllianceHall{allianceHallInfo.HallId.Id}_Name";
		}

		public static string GetLocalizedName(this AllianceHallInfoCropped allianceHallInfo)
		{
			return I2.Loc.ScriptLocalization.Get(allianceHallInfo.GetNameKey());
		}

		public static string GetLocalizedDescription(this AllianceHallInfoCropped allianceHallInfo)
		{
			return I2.Loc.ScriptLocalization.Get($"AllianceHall{allianceHallInfo.HallId.Id}_Desc");
		}

		public static string GetLocalizedCommonDescription(this AllianceHallInfoCropped allianceHallInfo)
		{
			return I2.Loc.ScriptLocalization.Get($"AllianceHallCommon{allianceHallInfo.HallId.Id}_Desc");
		}

		public static string GetLocalizedName(this ProviderKind kind)
		{
			return I2.Loc.ScriptLocalization.Get($"{kind}_Name");
		}

		/// <summary>
		/// Names the boost's source itself where the id says which one it is (the building,
		/// research, talent or hall), and otherwise the kind of source.
		/// </summary>
		public static string GetLocalizedName(this BoostProviderId providerId)
		{
			switch ((ProviderKind)providerId.ProviderKind)
			{
				case ProviderKind.BuildingProvider:
					return providerId.BuildingTypeWithCellId.BuildingType.GetLocalizedName();
				case ProviderKind.ResearchProvider:
					return I2.Loc.ScriptLocalization.Get($"{providerId.ResearchId}_Name");
				case ProviderKind.HeroTalentProvider:
					return I2.Loc.ScriptLocalization.Get($"{providerId.TalentId}_Name");
				case ProviderKind.AllianceHallProvider:
					return I2.Loc.ScriptLocalization.Get($"AllianceHall{providerId.HallId.Id}_Name");
				default:
					return ((ProviderKind)providerId.ProviderKind).GetLocalizedName();
			}
		}

		/// <summary>
		/// Role terms carry a "Role_" prefix: "Role_ChiefRole_Name".
		/// </summary>
		public static string GetLocalizedName(this AllianceMemberRole role)
		{
			return I2.Loc.ScriptLocalization.Get($"Role_{role}_Name");
		}

		/// <summary>
		/// Admission terms read "Alliance_Open_Type".
		/// </summary>
		public static string GetLocalizedName(this AllianceAdmissionType type)
		{
			return I2.Loc.ScriptLocalization.Get($"Alliance_{type}_Type");
		}
	}
}
