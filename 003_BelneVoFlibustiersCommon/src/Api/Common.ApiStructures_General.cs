/*
 * Defines protobuf-net message types for resource amounts, timers, shop and offer descriptors, a
 * movement speed held as distance per tick, and counters for combat, espionage, help, troops and
 * reinforcements. Each type keeps an IExtension field so that unknown fields survive a read and
 * write. Speeds are built from game constants and boosts by the static factories or the army
 * constructor, and TimeRequired and DistanceCrossed then turn them into durations or distances.
 * Statistics merge through ApplyIncrementalSnapshot, which MyAllianceStatistics forwards to each
 * member, and MyUserStatistics.GetShortStatistics reduces a user's lists to a compact profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using BelneVo.Shared;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ResourceWithAmount : IExtensible
    {
        /// <summary>
        /// protobuf-net stores fields it does not recognise here, so a newer sender's extra fields
        /// are kept when this object is serialized again.
        /// </summary>
        private IExtension extensionData;

        /// <summary>
        /// With IsRequired set, protobuf-net writes the value even when it is the default, so a
        /// zero amount still appears on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ResourceType ResourceType { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong Amount { get; set; }

        /// <summary>
        /// Converts the pair into an inventory entry: the count is carried over unchanged and the
        /// resource type is mapped to its item id through ToItemId.
        /// </summary>
        public InventoryItem ToInventoryItem()
        {
            return new InventoryItem { Count = Amount, Itemid = ResourceType.ToItemId() };
        }

        /// <summary>
        /// protobuf-net calls this to reach the stored extension data; createIfMissing lets it
        /// allocate the holder only when unknown fields have to be kept.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
    
    [ProtoContract]
    public class SharedTimerInfo : ITimerInfo, IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Start and finish are raw tick counts; the LocalTicks overload below passes its Ticks
        /// values into the long constructor.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public long StartTime { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long FinishTime { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong BoostSeconds { get; set; }

        /// <summary>
        /// protobuf-net needs this parameterless constructor to create an instance before it fills
        /// in the fields.
        /// </summary>
        public SharedTimerInfo()
        {
        }

        public SharedTimerInfo(long startTime, long finishTime, ulong boostSeconds)
        {
            StartTime = startTime;
            FinishTime = finishTime;
            BoostSeconds = boostSeconds;
        }

        public SharedTimerInfo(LocalTicks startTime, LocalTicks finishTime, ulong boostSeconds) : this(startTime.Ticks,
            finishTime.Ticks, boostSeconds)
        {
        }

        /// <summary>
        /// A null TimerInfo yields null rather than an empty timer, so callers must handle a
        /// missing result.
        /// </summary>
        public static SharedTimerInfo FromTimerInfo(TimerInfo info)
        {
            if (info == null)
            {
                return null;
            }
            return new SharedTimerInfo(info.StartTime, info.FinishTime, info.BoostSeconds);
        }

        /// <summary>
        /// Copies the three values field by field; a null argument throws when its first property
        /// is read.
        /// </summary>
        public SharedTimerInfo(SharedTimerInfo other)
        {
            StartTime = other.StartTime;
            FinishTime = other.FinishTime;
            BoostSeconds = other.BoostSeconds;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class ShopItemDescriptor : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Tags 1 to 8 identify the fields on the wire; renumbering them makes earlier serialized
        /// data read into the wrong properties.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong GoldPrice { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string Shop { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public bool IsEnabled { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public bool EnabledAllianceShop { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public ulong LoyaltyPoints { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public ulong PrestigePoints { get; set; }
        
        [ProtoMember(8, IsRequired = true)]
        public bool IsBasic { get; set; }


        /// <summary>
        /// Used for display and logging; C# concatenation treats a null as empty, so a null Id
        /// gives " - " followed by the shop.
        /// </summary>
        public override string ToString()
        {
            return Id + " - " + Shop;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class SpecialOfferDescriptor : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public string Key { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public PriceTier PriceTier { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int Multiplier { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int HoursAlive { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public string NextIfPurchased { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public string NextIfNotPurchased { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public int PauseIfPurchased { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public int PauseIfNotPurchased { get; set; }

        /// <summary>
        /// protobuf-net constructs through this constructor, so PriceTier starts at Price1 until
        /// the serialized value overwrites it.
        /// </summary>
        public SpecialOfferDescriptor()
        {
            PriceTier = PriceTier.Price1;
        }

        /// <summary>
        /// Arguments are mapped by position onto properties in a different order, so the parameter
        /// names matter more than their sequence here.
        /// </summary>
        public SpecialOfferDescriptor(string key, PriceTier price, int multiplier, int hoursLive,
            string nextIfPurchased, string nextIfNotPuchased, int pauseAfterPurchased, int pauseIfNotPurchased)
        {
            Key = key;
            Multiplier = multiplier;
            PriceTier = price;
            HoursAlive = hoursLive;
            NextIfPurchased = nextIfPurchased;
            NextIfNotPurchased = nextIfNotPuchased;
            PauseIfPurchased = pauseAfterPurchased;
            PauseIfNotPurchased = pauseIfNotPurchased;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class SpeedContainer : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Distance per tick, where one tick is 1/10,000,000 of a second (TimeSpan.TicksPerSecond);
        /// double.MaxValue is used to mean immediate arrival.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double Value { get; set; }

        //value is in boolberd seconds, need to convert to meters : we considered 800m per second
        private const double SpeedCharToDistancePerTickModifier = 800;

        public SpeedContainer()
        {
        }

        /// <summary>
        /// Both boost kinds are passed to the bag together with the base convoy speed. Example: a
        /// boosted speed of 8000 becomes 8000 / 800 = 10 per second, and 10 / 10,000,000 = 0.000001
        /// per tick.
        /// </summary>
        public static SpeedContainer GetTradeConvoySpeedContainer(ISimpleBoostsBag boosts, IGameDataStorage gd)
        {
            var spd = new SpeedContainer();
            var speedChar = boosts.IncreaseByPercent(gd.GetGameConsts().TradeConvoyBaseSpeed,
                BoostKind.ConvoySpeedPercent, BoostKind.OverallSpeedPercent);
            // Divides by the constant first and then by TicksPerSecond, which moves the value from
            // per-second units to per-tick units so it matches TimeSpan.Ticks in TimeRequired.
            spd.Value = speedChar / SpeedCharToDistancePerTickModifier / TimeSpan.TicksPerSecond;
            return spd;
        }

        /// <summary>
        /// Follows the same path as the convoy factory, with the hero base speed and the hero speed
        /// boost in place of the convoy values.
        /// </summary>
        public static SpeedContainer GetHeroMovingSpeed(ISimpleBoostsBag boosts, IGameDataStorage gd)
        {
            var spd = new SpeedContainer();
            var speedChar = boosts.IncreaseByPercent(gd.GetGameConsts().HeroMovingBaseSpeed,
                 BoostKind.HeroSpeedPercent, BoostKind.OverallSpeedPercent);
            spd.Value = speedChar / SpeedCharToDistancePerTickModifier / TimeSpan.TicksPerSecond;
            return spd;
        }

        /// <summary>
        /// Uses the alliance hall constant without any boosts, so player bonuses never change this
        /// speed.
        /// </summary>
        public static SpeedContainer GetAllianceHallMovingSpeed(IGameDataStorage gd)
        {
            var spd = new SpeedContainer();
            var speedChar = gd.GetGameConsts().AllianceHallTradeConvoySpeed;
            spd.Value = speedChar / SpeedCharToDistancePerTickModifier / TimeSpan.TicksPerSecond;
            return spd;
        }

        /// <summary>
        /// With Value at double.MaxValue, TimeRequired for any ordinary distance rounds to zero
        /// ticks, and DistanceCrossed grows very large for any positive duration.
        /// </summary>
        public static SpeedContainer GetImmediateSpeedContainer()
        {
            var spd = new SpeedContainer();
            spd.Value = double.MaxValue;
            return spd;
        }

        /// <summary>
        /// Gives distance per tick directly, without the 800 conversion. Example: 500 over one
        /// second is 500 / 10,000,000 = 0.00005. A zero duration divides a double by zero and
        /// produces infinity.
        /// </summary>
        public SpeedContainer(double distance, TimeSpan duration)
        {
            Value = distance/duration.Ticks;
        }

        internal SpeedContainer(SpeedContainer toCopy)
        {
            Value = toCopy.Value;
        }

        /// <summary>
        /// Like the distance constructor, but the distance is measured between the two locations
        /// with DistanceTo.
        /// </summary>
        public SpeedContainer(KingdomLocation location1, KingdomLocation location2, TimeSpan duration)
        {
            Value = location1.DistanceTo(location2)/duration.Ticks;
        }

        /// <summary>
        /// Army speed is set by its slowest unit. The spy boost is applied to each spy unit before
        /// the minimum is taken, then the march boost is applied once to that minimum. Troops must
        /// not be empty, because Min throws on an empty sequence.
        /// </summary>
        public SpeedContainer(ArmyState armyState, IExtendedBoostsBag boosts, bool withHero, IGameDataStorage gd)
        {
            var minSpeed = armyState.Troops.Min(x =>
            {
                // Every troop entry needs a descriptor for its unit type, since Speed is read from
                // the result with no null check.
                var descr = gd.GetDescriptorForCombatUnit(x.CombatUnitType);
                var speed = descr.Speed;
                if(x.CombatUnitType.Kind==CombatUnitKind.Spies)
                {
                    speed = boosts.IncreaseByPercent(speed, withHero, BoostKind.SpySpeedPercent,
                        BoostKind.OverallSpeedPercent);

                }
                return speed;
            });


            // withHero is passed through to the extended boost bag in both calls, so whether a
            // hero is present can change both the spy and the march boosts.
            var speedChar = boosts.IncreaseByPercent(minSpeed, withHero, BoostKind.MarchSpeedPercent,
                BoostKind.OverallSpeedPercent);

            //value is in boolberd seconds, need to convert to meters : we considered 800m per second
            Value = speedChar / SpeedCharToDistancePerTickModifier / TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// Time equals distance divided by speed, rounded to whole ticks. Example: a distance of
        /// 1000 at 0.000001 per tick gives 1,000,000,000 ticks, which is 100 seconds.
        /// </summary>
        public TimeSpan TimeRequired(KingdomLocation location1, KingdomLocation location2)
        {
            if (location1 == null)
            {
                return TimeSpan.FromTicks(Convert.ToInt64(location2.DistanceTo(location2)/Value));
            }
            // Convert.ToInt64 rounds to the nearest tick, with halves going to the even value, and
            // it throws OverflowException when the quotient is outside the long range, for example
            // when Value is zero.
            return TimeSpan.FromTicks(Convert.ToInt64(location1.DistanceTo(location2)/Value));
        }

        /// <summary>
        /// Same rounding and overflow behaviour as the location overload, applied to a distance the
        /// caller already has.
        /// </summary>
        public TimeSpan TimeRequired(double distance)
        {
            return TimeSpan.FromTicks(Convert.ToInt64(distance/Value));
        }

        /// <summary>
        /// The inverse of TimeRequired, without rounding. Example: 1,000,000,000 ticks at 0.000001
        /// per tick gives 1000.
        /// </summary>
        public double DistanceCrossed(TimeSpan duration)
        {
            return duration.Ticks*Value;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    /// <summary>
    /// Each outcome recorded through IncreaseValues raises Total and exactly one of Successfull or
    /// Failed, so Total equals their sum unless snapshots break that.
    /// </summary>
    [ProtoContract]
    public class AttackStatistics : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public int TotalAttacks { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int SuccessfullAttacks { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int FailedAttacks { get; set; }

        /// <summary>
        /// Adds each counter of the snapshot to this one, so snapshots must hold deltas, not
        /// running totals. A null snapshot throws.
        /// </summary>
        public void ApplyIncrementalSnapshot(AttackStatistics snapshot)
        {
            TotalAttacks += snapshot.TotalAttacks;
            FailedAttacks += snapshot.FailedAttacks;
            SuccessfullAttacks += snapshot.SuccessfullAttacks;
        }

        /// <summary>
        /// Example: three calls with true, true, false leave Total 3, Successfull 2 and Failed 1.
        /// </summary>
        public void IncreaseValues(bool success)
        {
            TotalAttacks++;
            if (success)
            {
                SuccessfullAttacks++;
            }
            else
            {
                FailedAttacks++;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class CompressedResourceStatistics : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// This is the only member here without IsRequired; the parameterless constructor creates
        /// the list so Add never runs on null.
        /// </summary>
        [ProtoMember(1)]
        public List<ResourceChangeStatistics> StatisticsByType { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong TotalTradeConvoysSent { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong TotalTradeConvoysReceived { get; set; }

        /// <summary>
        /// Chains to this() so the list exists before the five entries are added.
        /// </summary>
        public CompressedResourceStatistics(ResourceExchangeByKindStatisticList tradeConvoyData,
            ResourceStatisticsList resourceData) : this()
        {
            TotalTradeConvoysReceived = tradeConvoyData.TotalReceived;
            TotalTradeConvoysSent = tradeConvoyData.TotalSent;
            // The five categories are added in a fixed order, so a reader finds each category by
            // its position in the list; changing the order changes what each position means.
            StatisticsByType.Add(resourceData[ResourceChangeType.ProducedInResourceLocations].DeepClone());
            StatisticsByType.Add(resourceData[ResourceChangeType.ProducedInTown].DeepClone());
            StatisticsByType.Add(resourceData[ResourceChangeType.StolenFromOtherPlayers].DeepClone());
            StatisticsByType.Add(resourceData[ResourceChangeType.ReceivedFromClansmen].DeepClone());
            StatisticsByType.Add(resourceData[ResourceChangeType.SentToAllianceMates].DeepClone());
        }

        public CompressedResourceStatistics()
        {
            StatisticsByType = new List<ResourceChangeStatistics>();
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class DefenseStatistics : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public int TotalDefenses { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int SuccessfullDefenses { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int FailedDefenses { get; set; }

        /// <summary>
        /// Plain field-by-field addition, like the attack version; the snapshot must be non-null.
        /// </summary>
        public void ApplyIncrementalSnapshot(DefenseStatistics snapshot)
        {
            TotalDefenses += snapshot.TotalDefenses;
            SuccessfullDefenses += snapshot.SuccessfullDefenses;
            FailedDefenses += snapshot.FailedDefenses;
        }

        /// <summary>
        /// The flag is the reverse of the attack flag: true means the defense was lost, so it
        /// raises FailedDefenses. Example: defeated = false raises Total and SuccessfullDefenses.
        /// </summary>
        public void IncreaseValues(bool defeated)
        {
            TotalDefenses++;
            if (defeated)
            {
                FailedDefenses++;
            }
            else
            {
                SuccessfullDefenses++;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class EspionageStatistics : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public int TotalEspionages { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int SuccessfullEspionages { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int FailedEspionages { get; set; }

        /// <summary>
        /// Adds the three counters. No method here records a single espionage, so these totals only
        /// change through snapshots or direct setters.
        /// </summary>
        public void ApplyIncrementalSnapshot(EspionageStatistics snapshot)
        {
            TotalEspionages += snapshot.TotalEspionages;
            FailedEspionages += snapshot.FailedEspionages;
            SuccessfullEspionages += snapshot.SuccessfullEspionages;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class HelpStatistics : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public int AskedHelps { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int ProvidedHelps { get; set; }

        public void ApplyIncrementalSnapshot(HelpStatistics snapshot)
        {
            // Unlike the other statistics types, a null snapshot is accepted here and leaves the
            // counters unchanged.
            if (snapshot == null)
            {
                return;
            }
            AskedHelps += snapshot.AskedHelps;
            ProvidedHelps += snapshot.ProvidedHelps;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class MilitaryStatistics : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// ulong counters; each snapshot adds its values to the running totals.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ulong WarriorsTrained { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong WarriorsHealed { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong BeastsTrained { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ulong TroopsLost { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public ulong TroopsKilled { get; set; }
        
        /// <summary>
        /// All five counters are added, in an order that has no effect on the result; the snapshot
        /// must be non-null.
        /// </summary>
        public void ApplyIncrementalSnapshot(MilitaryStatistics snapshot)
        {
            TroopsLost += snapshot.TroopsLost;
            BeastsTrained += snapshot.BeastsTrained;
            TroopsKilled += snapshot.TroopsKilled;
            WarriorsHealed += snapshot.WarriorsHealed;
            WarriorsTrained += snapshot.WarriorsTrained;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class MyAllianceStatistics : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public HelpStatistics HelpStatistics { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ResourceExchangeByKindStatisticList TradeConvoyStats { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ReinforcementsStatistics AllianceMatesReinforcementStatistics { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int ReinforcementSent { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public ulong MaximalRegisteredInfluence { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public AttackStatistics TotalAttackStatistics { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public DefenseStatistics TotalDefenseStatistics { get; set; }

        /// <summary>
        /// Tags 13 and 14 sit between 7 and 8 in the source; protobuf-net matches fields by tag
        /// number, not by where they are declared.
        /// </summary>
        [ProtoMember(13, IsRequired = true)]
        public AttackStatistics TotalJointAttackOffensiveStatistics { get; set; }

        [ProtoMember(14, IsRequired = true)]
        public DefenseStatistics TotalJointAttackDefensiveStatistics { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public AttackStatistics ResourceDepositAttackStatistics { get; set; }

        [ProtoMember(9, IsRequired = true)]
        public DefenseStatistics ResourceDepositDefenseStatistics { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public EspionageStatistics TotalAttackingEspionages { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public EspionageStatistics TotalDefenseEspionages { get; set; }

        [ProtoMember(12, IsRequired = true)]
        public MilitaryStatistics TotalMilitaryStatistics { get; set; }

        /// <summary>
        /// Every nested member is set to a non-null instance, which ApplyIncrementalSnapshot
        /// depends on because it calls into each member without checking.
        /// </summary>
        public static MyAllianceStatistics GetEmptyInstance()
        {
            return new MyAllianceStatistics
            {
                AllianceMatesReinforcementStatistics = new ReinforcementsStatistics(),
                HelpStatistics = new HelpStatistics(),
                MaximalRegisteredInfluence = 0,
                ReinforcementSent = 0,
                ResourceDepositAttackStatistics = new AttackStatistics(),
                ResourceDepositDefenseStatistics = new DefenseStatistics(),
                TotalAttackStatistics = new AttackStatistics(),
                TotalDefenseStatistics = new DefenseStatistics(),
                TotalAttackingEspionages = new EspionageStatistics(),
                TotalDefenseEspionages = new EspionageStatistics(),
                TotalMilitaryStatistics = new MilitaryStatistics(),
                TradeConvoyStats = ResourceExchangeByKindStatisticList.GetEmptyInstance(),
                TotalJointAttackDefensiveStatistics = new DefenseStatistics(),
                TotalJointAttackOffensiveStatistics = new AttackStatistics()
            };
        }

        /// <summary>
        /// Each member forwards the matching part of the snapshot. Apart from HelpStatistics, every
        /// part of the snapshot must be non-null or the forwarded call throws.
        /// MaximalRegisteredInfluence is not changed here.
        /// </summary>
        public void ApplyIncrementalSnapshot(MyAllianceStatistics snapshot)
        {
            HelpStatistics.ApplyIncrementalSnapshot(snapshot.HelpStatistics);
            TradeConvoyStats.ApplyIncrementalSnapshot(snapshot.TradeConvoyStats);
            AllianceMatesReinforcementStatistics.ApplyIncrementalSnapshot(snapshot.AllianceMatesReinforcementStatistics);
            // ReinforcementSent is a plain int on this class, so it is added directly instead of
            // through a nested merge.
            ReinforcementSent += snapshot.ReinforcementSent;
            TotalAttackStatistics.ApplyIncrementalSnapshot(snapshot.TotalAttackStatistics);
            TotalDefenseStatistics.ApplyIncrementalSnapshot(snapshot.TotalDefenseStatistics);
            TotalJointAttackOffensiveStatistics.ApplyIncrementalSnapshot(snapshot.TotalJointAttackOffensiveStatistics);
            TotalJointAttackDefensiveStatistics.ApplyIncrementalSnapshot(snapshot.TotalJointAttackDefensiveStatistics);
            ResourceDepositAttackStatistics.ApplyIncrementalSnapshot(snapshot.ResourceDepositAttackStatistics);
            ResourceDepositDefenseStatistics.ApplyIncrementalSnapshot(snapshot.ResourceDepositDefenseStatistics);
            TotalAttackingEspionages.ApplyIncrementalSnapshot(snapshot.TotalAttackingEspionages);
            TotalDefenseEspionages.ApplyIncrementalSnapshot(snapshot.TotalDefenseEspionages);
            TotalMilitaryStatistics.ApplyIncrementalSnapshot(snapshot.TotalMilitaryStatistics);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class MyUserStatistics : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public ulong MaximumInfluence { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ResourceStatisticsList ResourceStats { get; set; }

        /// <summary>
        /// The list types are built with their own GetEmptyInstance factories in InitEmpty, while
        /// the simple counters are built with new.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public ResourceExchangeByKindStatisticList TradeConvoyStats { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public MilitaryStatistics MilitaryStats { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public AttackStatistics AttackStats { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public DefenseStatistics DefenseStats { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public EspionageStatistics AttackEspionageStats { get; set; }

        [ProtoMember(9, IsRequired = true)]
        public EspionageStatistics DefenseEspionageStats { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public ReinforcementsStatistics ReinforcementsStats { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public TroopByKindStatisticsList TroopsByKindStats { get; set; }

        /// <summary>
        /// Sets every nested member except MaximumInfluence, which stays at its default of zero.
        /// </summary>
        public static MyUserStatistics InitEmpty()
        {
            return new MyUserStatistics
            {
                TroopsByKindStats = TroopByKindStatisticsList.GetEmptyInstance(),
                ResourceStats = ResourceStatisticsList.GetEmptyInstance(),
                AttackEspionageStats = new EspionageStatistics(),
                DefenseEspionageStats = new EspionageStatistics(),
                AttackStats = new AttackStatistics(),
                TradeConvoyStats = ResourceExchangeByKindStatisticList.GetEmptyInstance(),
                ReinforcementsStats = new ReinforcementsStatistics(),
                DefenseStats = new DefenseStatistics(),
                MilitaryStats = new MilitaryStatistics()
            };
        }

        /// <summary>
        /// Builds the profile summary from nested members taken through DeepClone, plus a
        /// CompressedResourceStatistics built from the convoy list and the resource list. It needs
        /// ResourceStats and TradeConvoyStats to be set, as InitEmpty does.
        /// </summary>
        public UserProfileStatistics GetShortStatistics()
        {
            return new UserProfileStatistics
            {
                MaximalRegisteredInfluence = MaximumInfluence,
                MilitaryStatistics = MilitaryStats.DeepClone(),
                TotalAttackStatistics = AttackStats.DeepClone(),
                TotalDefenseStatistics = DefenseStats.DeepClone(),
                CompressedResourceStatistics = new CompressedResourceStatistics(TradeConvoyStats, ResourceStats)
            };
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }

    [ProtoContract]
    public class ReinforcementsStatistics : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// The battle counters are ints and the troop counters are ulongs, the same split used by
        /// the other statistics types.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int BattlesParticipatedIn { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int BattlesWon { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int BattlesLost { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ulong TroopsLost { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public ulong TroopsKilledByReinforcement { get; set; }

        /// <summary>
        /// Adds all five counters from the snapshot; a null snapshot throws. MyAllianceStatistics
        /// calls this for its reinforcement member.
        /// </summary>
        public void ApplyIncrementalSnapshot(ReinforcementsStatistics snapshot)
        {
            BattlesLost += snapshot.BattlesLost;
            BattlesParticipatedIn += snapshot.BattlesParticipatedIn;
            BattlesWon += snapshot.BattlesWon;
            TroopsKilledByReinforcement += snapshot.TroopsKilledByReinforcement;
            TroopsLost += snapshot.TroopsLost;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
