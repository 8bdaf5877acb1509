/*
 * Lists signed per-unit-type changes to an army. Invert returns a new delta whose list is built
 * from each TroopDelta's own Invert, leaving this list as is.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class ArmyDelta : IExtensible
	{
		private IExtension extensionData;

		public ArmyDelta Invert()
		{
			return new ArmyDelta
			{
				Troops = new List<TroopDelta>(Troops.Select(delta => delta.Invert()))
			};
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1)]
		public List<TroopDelta> Troops { get; set; }

		public ArmyDelta()
		{
			// Starts empty so callers such as ToInvertedDelta can AddRange without a null check.
			Troops = new List<TroopDelta>();
		}
	}
}
