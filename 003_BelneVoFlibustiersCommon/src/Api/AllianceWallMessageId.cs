/*
 * Identifies an alliance wall message by its alliance id and a numeric id, with value equality so
 * it can serve as a dictionary or set key.
 */
using System;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class AllianceWallMessageId : IExtensible
	{
		private IExtension extensionData;

		protected bool Equals(AllianceWallMessageId other)
		{
			// The static object.Equals handles a null AllianceId on either side before calling
			// AllianceId's own Equals.
			return Equals(AllianceId, other.AllianceId) && Id == other.Id;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires an exact runtime type match, so a subclass instance never equals a base
			// instance even with the same fields.
			if (obj.GetType() != GetType()) return false;
			return Equals((AllianceWallMessageId)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Combines both fields by multiply-then-xor. unchecked lets the product wrap
				// instead of throwing under checked arithmetic.
				return ((AllianceId != null ? AllianceId.GetHashCode() : 0) * 397) ^ Id.GetHashCode();
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public AllianceId AllianceId { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public Int64 Id { get; set; }
	}
}
