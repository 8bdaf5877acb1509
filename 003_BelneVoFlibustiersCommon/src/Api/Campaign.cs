/*
 * Defines campaign request messages. CampaignActId wraps a string id with value equality. The two
 * request types name a quest, an act or both, and one also carries the army to send. Both
 * implement ICampaignActOrQuestRequest with QuestId and ActId at proto tags 1 and 2, so those
 * fields share the same wire layout.
 */
using System;
using ProtoBuf;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class CampaignActId : IExtensible
	{
		private IExtension extensionData;

		public CampaignActId()
		{
		}

		public CampaignActId(string id)
		{
			Id = id;
		}

		protected bool Equals(CampaignActId other)
		{
			// The static string.Equals handles null, so two ids with a null Id are equal. This
			// matches GetHashCode returning 0 for them.
			return string.Equals(Id, other.Id);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires an exact runtime type match, which rules out equality between a subclass
			// and its base.
			if (obj.GetType() != GetType()) return false;
			return Equals((CampaignActId)obj);
		}

		public override int GetHashCode()
		{
			return Id?.GetHashCode() ?? 0;
		}

		public override string ToString()
		{
			return "Id: " + Id;
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public string Id { get; set; }
	}

	[ProtoContract]
	public class CampaignActOrQuestRequest : ICampaignActOrQuestRequest, IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		/// <summary>
		/// Neither QuestId nor ActId is marked required, so either may be absent on the wire.
		/// </summary>
		[ProtoMember(1)]
		public CampaignQuestId QuestId { get; set; }

		[ProtoMember(2)]
		public CampaignActId ActId { get; set; }
	}

	[ProtoContract]
	public class CampaignActOrQuestWithArmyRequest : ICampaignActOrQuestRequest, IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1)]
		public CampaignQuestId QuestId { get; set; }

		[ProtoMember(2)]
		public CampaignActId ActId { get; set; }

		/// <summary>
		/// Unlike the two ids, the army is marked required in the contract.
		/// </summary>
		[ProtoMember(3, IsRequired = true)]
		public ArmyState ArmyState { get; set; }
	}
}
