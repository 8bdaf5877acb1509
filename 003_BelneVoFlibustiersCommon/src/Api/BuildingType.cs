/*
 * Every kind of building.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BuildingType
    {
        /// <summary>
        /// None is 0, the value an unset field holds, so it stands for no building.
        /// </summary>
        None = 0,
        /// <summary>
        /// The numbers are sparse (1, then 6, 7, 9): gaps have no name, and casting an int from a
        /// gap gives an unnamed value rather than failing.
        /// </summary>
        Academy = 1,
        /// <summary>
        /// The wire carries these numbers, so renumbering a value breaks data already stored or
        /// exchanged.
        /// </summary>
        Barracks = 6,
        Brewery = 7,
        Campaign = 9,
        Citadel = 10,
        CityCore = 11,
        Dragon_Pit = 12,
        ExpeditionRewards = 14,
        Fabric = 15,
        Farm = 16,
        Forge = 18,
        Fortress = 20,
        Foundry = 21,
        Garrison = 22,
        HeroHouse = 25,
        Hospital = 27,
        HudHero = 29,
        Kollector = 33,
        Marches = 36,
        Market = 37,
        Menagerie = 40,
        MilitaryAcademy = 42,
        Mine = 43,
        Palace = 44,
        ProfileHouse = 45,
        Quarry = 46,
        ResourceFlaxField = 49,
        ResourceLumberMill = 50,
        ResourceQuarry = 51,
        ResourceStoneMason = 52,
        Sawmill = 53,
        /// <summary>
        /// The three shard collectors are separate types, 55 to 57.
        /// </summary>
        ShardCollector1 = 55,
        ShardCollector2 = 56,
        ShardCollector3 = 57,
        ShipYard = 58,
        ShrineOfWar = 60,
        Staff = 62,
        StoreHouse = 64,
        Tavern = 67,
        Temple = 68,
        Trap = 73,
        Villa = 75,
        Walls = 76,
        Warehouse = 78,
        WatchTower = 79,
        Workshop = 82,
    }
}
