using System.Linq;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class BoostKindEx
    {
        /// <summary>
        /// The boost kind's name from its "_Name" term, the key the shop and booster lists read.
        /// </summary>
        public static string GetLocalizedName(this BoostKind kind)
        {
            return ScriptLocalization.Get(kind + "_Name");
        }

        /// <summary>
        /// The booster shop category's picture and its background, named after the boost kind.
        /// </summary>
        public static AsyncSprite LoadIcon(this BoostKind kind)
        {
            return IconPreloader.LoadExternalSprite(("boost_" + kind).ToLowerInvariant());
        }

        public static AsyncSprite LoadBackground(this BoostKind kind)
        {
            return IconPreloader.LoadExternalSprite(("boost_background_" + kind).ToLowerInvariant());
        }

        private static readonly string[] MilitaryWords =
        {
            "Attack", "Defence", "Army", "Troop", "March", "Hero", "Train", "Beast", "Spies", "Spy", "Heal",
            "Hospital", "Siege", "Infantry", "Archers", "Cavalry", "Reinforcement", "Monster"
        };

        private static readonly string[] EconomyWords =
        {
            "Production", "Mining", "Building", "Resource", "Food", "Iron", "Silver", "Stone", "Wood", "Craft",
            "Convoy", "Caravan", "Tax"
        };

        /// <summary>
        /// The group a boost kind belongs to, by the words in its name: research kinds first, then
        /// military (armies, heroes, marches), then economy (production, building, resources).
        /// </summary>
        public static BoostType GetBoostType(this BoostKind kind)
        {
            var name = kind.ToString();
            if (name.Contains("Research"))
            {
                return BoostType.Research;
            }
            if (MilitaryWords.Any(name.Contains))
            {
                return BoostType.Military;
            }
            if (EconomyWords.Any(name.Contains))
            {
                return BoostType.Economy;
            }
            return BoostType.Undefined;
        }
    }
}
