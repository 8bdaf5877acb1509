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
        /// <summary>
        /// CvcLadder refers to ClanWars before it is declared, which C# allows; it equals 3.
        /// </summary>
        CvcLadder = ClanWars,
        ClanWars = 3,
        ClanWarsTournamentStage = 4,
        ClanWarsCurrentTournamentStage = 5,
        KingdomEvent = 6,
        /// <summary>
        /// Monster, MonsterKill, BossLadder and Alerts all equal MonsterRaid (9), so at run time
        /// they can't be told apart.
        /// </summary>
        Monster = MonsterRaid,
        MonsterKill = MonsterRaid,
        MonsterRaid = 9,
        AllianceHall = 10,
        Boost = KingdomEvent,
        BossLadder = MonsterRaid,
        HeroLadder = Ladder,
        LadderEvent = Ladder,
        DynamicEvent = 15,
        Everyday = KingdomEvent,
        Alerts = MonsterRaid,
        ProtectionLag = 18,
    }
}
