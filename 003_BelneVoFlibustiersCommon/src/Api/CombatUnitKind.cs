/*
 * The kinds of combat units; a unit type's name is its kind and tier.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CombatUnitKind
    {
        UnknownType = 0,
        Archers = 2,
        Beasts = 4,
        Cavalry = 7,
        ChampionExperienced = 8,
        ChampionLegionary = 9,
        ChampionMilitia = 10,
        ChampionNoble = 11,
        ChampionVeteran = 12,
        Corsair = 14,
        Fighter = 15,
        Gunman = 16,
        Harvester = 17,
        HeavyCavalry = 18,
        Hero = 19,
        Infantry = 21,
        LongRange = 22,
        Pawn = 24,
        Siege = 25,
        Spies = 26,
        Watchtower = 31,
        Worker = 32,
        ArmyResource = UnknownType,
    }
}
