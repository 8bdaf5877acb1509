/*
 * Helpers that work on kingdom map cells. One tests whether a cell holds a usable resource
 * deposit. The other converts a cell into the RPC shape sent to a client. The conversion copies
 * most fields one to one, derives two NPC flags from the cell's NPC owner and the caller's user
 * id, and compresses the ruins and satellite data. The city owner comes from the caller rather
 * than from the cell.
 */
using System.Diagnostics.CodeAnalysis;
using BelneVo.Flibustiers.Common.Annotations;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "PartialTypeWithSinglePart")]
    public static class KingdomCellObjectEx
    {
        public static bool IsValidResourceDeposit(this IEssentialKingdomCellObject self)
        {
            // Both conditions must hold: the object level is above zero and the generator kind is
            // not NoResources. A level-0 cell is rejected whatever its generator.
            return self.ObjectLevel > 0 && self.GeneratorKind != ResourceGeneratorKind.NoResources;
        }

        public static KingdomCellObjectRpc ToRpcCell(
            [CanBeNull] this KingdomCellObject self,
            long         myUserId,
            UserId       cityOwnerId)
        {
            // A null cell yields a null RPC cell instead of throwing, so callers can pass missing
            // cells straight through.
            if (self == null)
                return null;

            // This writes back to the source cell, not just to the copy. A QuestHero cell keeps
            // level 1 after the call, whatever level it held before.
            if (self.ObjectType == (int)KingdomCellObjectType.QuestHero)
                self.ObjectLevel = 1;

            // IsMyNpc is true only when the cell has an NPC owner whose Id equals myUserId. IsNpc
            // is true whenever any NPC owner is set. The ruins and satellite data pass through
            // their Compress helpers rather than being copied as they are.
            return new KingdomCellObjectRpc
            {
                ObjectType              = self.ObjectType,
                ObjectLevel             = self.ObjectLevel,
                MonsterKindId           = self.MonsterKindId,
                GeneratorKind           = self.GeneratorKind,
                MonsterHealth           = self.MonsterHealth,
                CityName                = self.CityName,
                ShouldShowCityShield    = self.ShouldShowCityShield,
                LastAttackData          = self.LastAttackData,
                CityAllianceId          = self.CityAllianceId,
                MarchId                 = self.MarchId,
                MarchAllianceId         = self.MarchAllianceId,
                AllianceHallId          = self.AllianceHallId,
                AllianceHallConqueror   = self.AllianceHallConqueror,
                AllianceHallBonusKind   = self.AllianceHallBonusKind,
                ContextAllianceInfoCropped = self.ContextAllianceInfoCropped,
                IsMyNpc                 = self.NpcOwnerUser != null && self.NpcOwnerUser.Id == myUserId,
                RuinsData               = PassiveRuinsDataEx.Compress(self.RuinsData),
                SatelliteData           = SatelliteDataEx.Compress(self.SatelliteData),

                CityOwnerId             = cityOwnerId,
                IsNpc                   = self.NpcOwnerUser != null
            };
        }
    }
}
