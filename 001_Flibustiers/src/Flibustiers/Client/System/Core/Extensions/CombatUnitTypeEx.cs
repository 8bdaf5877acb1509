/*
 * Derives preview paths, localization keys and icons for combat unit types and kinds by appending
 * fixed suffixes to a type's Name or a kind's enum name. Localized text comes from
 * ScriptLocalization.Get, with keys such as Name + "_name" and Name + "_desc". Icons are requested
 * by sprite name through IconPreloader and come back as AsyncSprite. The small preview path is the
 * Name itself, routed through GetUnitIdPreviewPath so that a caller holding only a unit id string
 * gets the same path.
 */
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.System.Scripts;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class CombatUnitTypeEx
    {
        public static string GetSmallPreviewPath(this CombatUnitType @this)
        {
            return @this.Name.GetUnitIdPreviewPath();
        }

        public static string GetUnitIdPreviewPath(this string @this)
        {
            return @this;
        }

        public static string GetBigPreviewPath(this CombatUnitType @this)
        {
            // For a Name of "X" the big path is "XBig", and GetPreviewPath below gives "XPreview".
            return @this.Name + "Big";
        }

        public static string GetPreviewPath(this CombatUnitType @this)
        {
            return @this.Name + "Preview";
        }

        public static string GetLocalizedName(this CombatUnitType @this)
        {
            return ScriptLocalization.Get(@this.Name + "_name");
        }

        public static string GetLocalizedDescription(this CombatUnitType @this)
        {
            return ScriptLocalization.Get(@this.Name + "_desc");
        }

        public static string GetLocalizedName(this CombatUnitKind @this)
        {
            // The kind key uses the enum member name, so Cavalry reads the key "Cavalry_name".
            return ScriptLocalization.Get(@this.ToString() + "_name");
        }

        public static AsyncSprite LoadIcon(this CombatUnitKind @this)
        {
            switch (@this)
            {
                case CombatUnitKind.Archers:
                    return IconPreloader.LoadExternalSprite("20_archer");
                case CombatUnitKind.Beasts:
                    return IconPreloader.LoadExternalSprite("beasts");
                case CombatUnitKind.Cavalry:
                    return IconPreloader.LoadExternalSprite("18_troops_cavalery");
                case CombatUnitKind.Infantry:
                    return IconPreloader.LoadExternalSprite("17_troops_infantry");
                case CombatUnitKind.Siege:
                    return IconPreloader.LoadExternalSprite("21_troops_castle");
                case CombatUnitKind.Spies:
                    return IconPreloader.LoadExternalSprite("36_spy");

                default:
                    // Kinds not listed above request a sprite with an empty name.
                    return IconPreloader.LoadExternalSprite(string.Empty);
            }
        }
    }
}
