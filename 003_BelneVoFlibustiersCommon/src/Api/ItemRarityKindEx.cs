/*
 * Maps an item rarity to the matching alliance quest action type.
 */
using System.Diagnostics.CodeAnalysis;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "PartialTypeWithSinglePart")]
    public static class ItemRarityKindEx
    {
        /// <summary>
        /// This is a plain static method, not an extension method, so it has to be called as
        /// ItemRarityKindEx.Convert.
        /// </summary>
        public static AllianceActionType? Convert(ItemRarityKind rarity)
        {
            switch (rarity)
            {
                case ItemRarityKind.Epic:
                    return AllianceActionType.AllianceQuestEpic;
                case ItemRarityKind.Rare:
                    return AllianceActionType.AllianceQuestRare;
                case ItemRarityKind.Legendary:
                    return AllianceActionType.AllianceQuestLegendary;
                case ItemRarityKind.Simple:
                    return AllianceActionType.AllianceQuestSimple;
                case ItemRarityKind.Unusual:
                    return AllianceActionType.AllianceQuestUncommon;
                // The names differ between the two enums: Unusual maps to Uncommon and Usual maps
                // to Common.
                case ItemRarityKind.Usual:
                    return AllianceActionType.AllianceQuestCommon;
            }

            // Any rarity value without a case above returns null, so callers must handle a missing
            // action type.
            return null;
        }
    }
}
