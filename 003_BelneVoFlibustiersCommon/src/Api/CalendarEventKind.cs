/*
 * The kinds of events in the events calendar.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CalendarEventKind
    {
        Ladder = 1,
        CvcLadder = 2,
        ClanWars = 3,
        ClanWarsTournamentStage = 4,
        ClanWarsCurrentTournamentStage = 5,
        KingdomEvent = 6,
        Monster = 7,
        MonsterKill = 8,
        MonsterRaid = 9,
        AllianceHall = 10,
        Boost = 11,
        BossLadder = 12,
        HeroLadder = 13,
        LadderEvent = 14,
        DynamicEvent = 15,
        Everyday = 16,
        Alerts = 17,
        ProtectionLag = 18,
    }
}
