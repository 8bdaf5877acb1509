/*
 * Protobuf contracts for a watchtower search. WatchTowerRequest names an object type and may
 * narrow it by generator kind, a monster-hideout flag, a page number and an ObjectLevelRange. It
 * also carries two always-written flags for default filtering and descending level order. Each
 * optional scalar keeps a nullable backing field with a ShouldSerialize/Reset pair, so unset
 * fields stay off the wire.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class ObjectLevelRange : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		/// <summary>
		/// Both bounds are ints and always written.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public int MinimalLevel { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public int MaximalLevel { get; set; }
	}

	[ProtoContract]
	public class WatchTowerRequest : IExtensible
	{
		private IExtension extensionData;
		/// <summary>
		/// Null means not set: the getter returns the default and ShouldSerialize returns false. A
		/// page number explicitly set to 0 is therefore sent, while an unset one is not.
		/// </summary>
		private int? generatorKind;
		private bool? generatorIsMonsterHideout;
		private uint? pageNumber;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public int ObjectType { get; set; }

		[ProtoMember(2, IsRequired = false)]
		public int GeneratorKind
		{
			get { return generatorKind.GetValueOrDefault(); }
			set { generatorKind = value; }
		}

		public bool ShouldSerializeGeneratorKind()
		{
			return generatorKind.HasValue;
		}

		public void ResetGeneratorKind()
		{
			generatorKind = null;
		}

		/// <summary>
		/// Tag 4 is declared between tags 2 and 3; wire order follows the tag numbers.
		/// </summary>
		[ProtoMember(4, IsRequired = false)]
		public bool GeneratorIsMonsterHideout
		{
			get { return generatorIsMonsterHideout.GetValueOrDefault(); }
			set { generatorIsMonsterHideout = value; }
		}

		public bool ShouldSerializeGeneratorIsMonsterHideout()
		{
			return generatorIsMonsterHideout.HasValue;
		}

		public void ResetGeneratorIsMonsterHideout()
		{
			generatorIsMonsterHideout = null;
		}

		[ProtoMember(3, IsRequired = false)]
		public uint PageNumber
		{
			get { return pageNumber.GetValueOrDefault(); }
			set { pageNumber = value; }
		}

		public bool ShouldSerializePageNumber()
		{
			return pageNumber.HasValue;
		}

		public void ResetPageNumber()
		{
			pageNumber = null;
		}

		/// <summary>
		/// A reference-type member, so null already means absent and it needs no
		/// ShouldSerialize/Reset pair.
		/// </summary>
		[ProtoMember(5, IsRequired = false)]
		public ObjectLevelRange Range { get; set; }

		[ProtoMember(6, IsRequired = true)]
		public bool IsDefaultFilter { get; set; }

		[ProtoMember(7, IsRequired = true)]
		public bool IsDescendingLevelOrder { get; set; }
	}
}
