using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Utils
{
    /// <summary>
    /// Why a city may not move to another kingdom right now; an empty list means it may.
    /// </summary>
    public static class KingdomMigrationUtils
    {
        /// <summary>
        /// A move to another kingdom needs the card, no march out, the cooldown since the last move over,
        /// and a target kingdom that is not full, not too young, and whose top influence is not below
        /// the player's. The player's own kingdom and the native kingdom are not checked against.
        /// </summary>
        public static List<CantMigrateReason> CheckKingdomMigrationPrerequisites(KingdomInfoCropped kingdom, IInventory inventory,
            int marchesCount, long lastMovedUTCTicks, LocalTicks now, IUserArmyManager army, IGameDataStorage data,
            KingdId currentKingdomId, int nativeKingdomId)
        {
            var consts = data.GetGameConsts();
            var reasons = CheckCommon(inventory, ItemKind.CardMoveToDifferentKingdom, marchesCount, now, army);
            if (lastMovedUTCTicks + consts.KingdomMigrationCooldown.Ticks > now.Ticks)
            {
                reasons.Add(CantMigrateReason.RecentlyMovedReason);
            }
            var stats = kingdom?.Stats;
            if (stats != null && kingdom.KingdomId != nativeKingdomId)
            {
                if (stats.KingdomPopulation >= consts.MaxKingdomPopulationForMigration)
                {
                    reasons.Add(CantMigrateReason.KingdomFullReason);
                }
                if (stats.CreationTimeInUTC + consts.KingdomGracePeriodForMigration.Ticks > now.Ticks)
                {
                    reasons.Add(CantMigrateReason.KingdomTooYoung);
                }
                var influence = inventory.Get(ItemKind.Influence.ToString(), now);
                if (stats.AverageTopInfluence > 0 && influence > (ulong)stats.AverageTopInfluence)
                {
                    reasons.Add(CantMigrateReason.InfluenceTooHighReason);
                }
            }
            return reasons;
        }

        /// <summary>
        /// A move during the clan-war competition needs its own card and no march out.
        /// </summary>
        public static List<CantMigrateReason> CheckKingdomMigrationDuringCvcPrerequisites(IInventory inventory, int marchesCount,
            LocalTicks now, IUserArmyManager army, UserInfoCropped userInfo)
        {
            return CheckCommon(inventory, ItemKind.CvCKingdomTeleportCard, marchesCount, now, army);
        }

        private static List<CantMigrateReason> CheckCommon(IInventory inventory, ItemKind card, int marchesCount, LocalTicks now, IUserArmyManager army)
        {
            var reasons = new List<CantMigrateReason>();
            if (inventory.Get(card.ToString(), now) == 0)
            {
                reasons.Add(CantMigrateReason.NoTeleportCardReason);
            }
            if (marchesCount > 0 || army.UserArmy.OutOfCityTroops.Count > 0)
            {
                reasons.Add(CantMigrateReason.MarchesPresentReason);
            }
            return reasons;
        }
    }
}
