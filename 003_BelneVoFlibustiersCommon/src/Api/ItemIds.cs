/*
 * Provides ready-made ids for single-token item kinds, plus a check and a list for the five basic
 * resources. Each id is built from its enum name, so its Kind reads back as its own value. These
 * ids carry no uid or number, so Number is 0 and Rarity is the rarity enum's zero value.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public static class ItemIds
    {
        public static readonly ItemId Unknown = new ItemId(ItemKind.Unknown);

        public static readonly ItemId Food = new ItemId(ItemKind.Food);
        public static readonly ItemId Stone = new ItemId(ItemKind.Stone);
        public static readonly ItemId Iron = new ItemId(ItemKind.Iron);
        public static readonly ItemId Wood = new ItemId(ItemKind.Wood);
        public static readonly ItemId Silver = new ItemId(ItemKind.Silver);

        /// <summary>
        /// Gold and the entries after it are not basic resources, so IsResourceType is false for
        /// them.
        /// </summary>
        public static readonly ItemId Gold = new ItemId(ItemKind.Gold);
        public static readonly ItemId Drafts = new ItemId(ItemKind.Drafts);
        public static readonly ItemId XP = new ItemId(ItemKind.XP);
        public static readonly ItemId Energy = new ItemId(ItemKind.Energy);
        public static readonly ItemId Influence = new ItemId(ItemKind.Influence);
        public static readonly ItemId VipPoints = new ItemId(ItemKind.VipPoints);
        public static readonly ItemId HeroSkillPoints = new ItemId(ItemKind.HeroSkillPoints);
        public static readonly ItemId HeroInvaderSkillPoints = new ItemId(ItemKind.HeroSkillPointsInvaders);

        public static readonly ItemId CardRefreshDailyQuest = new ItemId(ItemKind.CardRefreshDailyQuest);
        public static readonly ItemId CardRefreshClanQuest = new ItemId(ItemKind.CardRefreshClanQuest);
        public static readonly ItemId CardRefreshVipQuest = new ItemId(ItemKind.CardRefreshVipQuest);
        public static readonly ItemId CardDeleteBuilding = new ItemId(ItemKind.CardDeleteBuilding);
        public static readonly ItemId CardChangeHeroName = new ItemId(ItemKind.CardChangeHeroName);
        public static readonly ItemId CardChangePlayerName = new ItemId(ItemKind.CardChangePlayerName);
        public static readonly ItemId CardChangePlayerAvatar = new ItemId(ItemKind.CardChangePlayerAvatar);
        public static readonly ItemId CardChangeCityName = new ItemId(ItemKind.CardChangeCityName);
        public static readonly ItemId CardRecallMarch = new ItemId(ItemKind.CardRecallMarch);
        public static readonly ItemId CardTeleportCity = new ItemId(ItemKind.CardTeleport);
        public static readonly ItemId CardMoveToDifferentKingdom = new ItemId(ItemKind.CardMoveToDifferentKingdom);
        public static readonly ItemId LoyaltyPoints = new ItemId(ItemKind.LoyaltyPoints);
        public static readonly ItemId PrestigePoints = new ItemId(ItemKind.PrestigePoints);
        public static readonly ItemId CvCKingdomTeleportCard = new ItemId(ItemKind.CvCKingdomTeleportCard);
        public static readonly ItemId CvCKingdomReturnCard = new ItemId(ItemKind.CvCKingdomReturnCard);
        /// <summary>
        /// Compares only Kind, so uid, rarity and amount parts are ignored and "Food_3K" still
        /// counts as a resource.
        /// </summary>
        public static bool IsResourceType(ItemId itemId)
        {
            return itemId.Kind == ItemKind.Food ||
                itemId.Kind == ItemKind.Wood ||
                itemId.Kind == ItemKind.Stone ||
                itemId.Kind == ItemKind.Iron ||
                itemId.Kind == ItemKind.Silver;
        }

        /// <summary>
        /// Returns a new array on each read, so a caller may change it without affecting other
        /// callers; it holds the same five kinds IsResourceType checks.
        /// </summary>
        public static ItemKind[] Resources
        {
            get
            {
                return new[]
                {
                    ItemKind.Food,
                    ItemKind.Wood,
                    ItemKind.Iron,
                    ItemKind.Stone,
                    ItemKind.Silver
                };
            }
        }
    }
}
