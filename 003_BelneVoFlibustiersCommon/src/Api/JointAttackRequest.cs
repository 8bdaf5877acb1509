/*
 * Protobuf contracts for joint attacks: a launch request (army, destination, hero flag, start
 * delay and target), the shared attack state, a list of such states, and a notification that pairs
 * an attack id with a count. JointAttackInfo owns its JointAttackParticipant entries and
 * JointAttacksList owns the JointAttackInfo entries, so one list message carries every participant
 * of every attack.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class JointAttackRequest : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public JointAttackRequest()
		{
			// Gives callers who never set StartIn a default start delay. An incoming tag 4
			// replaces it.
			StartIn = JointAttackStartSpan.In10Minutes;
		}

		[ProtoMember(1, IsRequired = true)]
		public ArmyState Army { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public KingdomLocation Destination { get; set; }

		[ProtoMember(3, IsRequired = true)]
		public bool WithHero { get; set; }

		[ProtoMember(4, IsRequired = true)]
		public JointAttackStartSpan StartIn { get; set; }

		[ProtoMember(5, IsRequired = true)]
		public MarchTargetId TargetId { get; set; }
	}

	[ProtoContract]
	public class JointAttackParticipant : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		/// <summary>
		/// Tag 5 is declared before tags 1–4, but the tag numbers fix the wire layout, not the
		/// declaration order. Keep every number unchanged when reordering members or adding new
		/// ones.
		/// </summary>
		[ProtoMember(5, IsRequired = true)]
		public MarchId ParticipantId { get; set; }
		
		[ProtoMember(1, IsRequired = true)]
		public UserInfoCropped ParticipantInfo { get; set; }

		/// <summary>
		/// HeroInfo and ArrivalTimer are optional. They are written only when non-null and stay
		/// null when absent from the message.
		/// </summary>
		[ProtoMember(2, IsRequired = false)]
		public HeroInfo HeroInfo { get; set; }

		[ProtoMember(3, IsRequired = true)]
		public ArmyState ParticipantArmy { get; set; }

		[ProtoMember(4, IsRequired = false)]
		public SharedTimerInfo ArrivalTimer { get; set; }
	}

	[ProtoContract]
	public class JointAttackInfo : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public JointAttackInfo()
		{
			// A new attack starts in PreparingForAttack with an empty, non-null participant list,
			// so participants can be added without extra setup.
			AttackState = JointAttackState.PreparingForAttack;
			Participants = new List<JointAttackParticipant>();
		}

		[ProtoMember(7, IsRequired = true)]
		public MarchId JointAttackId { get; set; }

		[ProtoMember(1, IsRequired = true)]
		public UserInfoCropped InitiatorInfo { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public int MaxNumberOfParticipants { get; set; }

		/// <summary>
		/// Troop limit is a ulong while the participant limit is an int, so the two caps have
		/// different ranges.
		/// </summary>
		[ProtoMember(8, IsRequired = true)]
		public ulong MaxNumberOfTroops { get; set; }
		
		[ProtoMember(3, IsRequired = true)]
		public MarchTargetInfo TargetInfo { get; set; }

		[ProtoMember(4, IsRequired = true)]
		public SharedTimerInfo TimerInfo { get; set; }

		[ProtoMember(5, IsRequired = true)]
		public JointAttackState AttackState { get; set; }

		[ProtoMember(6)]
		public List<JointAttackParticipant> Participants { get; set; }
	}

	[ProtoContract]
	public class JointAttacksList : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public JointAttacksList()
		{
			Infos = new List<JointAttackInfo>();
		}

		[ProtoMember(1)]
		public List<JointAttackInfo> Infos { get; set; }
	}

	[ProtoContract]
	public class JointAttackStateChangedNotification : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		/// <summary>
		/// The id sits on tag 2 and the count on tag 1. Both are always written.
		/// </summary>
		[ProtoMember(2, IsRequired = true)]
		public MarchId JointAttackId { get; set; }
		
		[ProtoMember(1, IsRequired = true)]
		public int CurrentNumberOfAttacks { get; set; }
	}
}
