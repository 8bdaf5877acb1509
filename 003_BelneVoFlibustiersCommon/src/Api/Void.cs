/*
 * The empty message: the request of a call that takes nothing and the answer of one that returns
 * nothing.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class Void : IExtensible
    {
        public static readonly Void Instance = new Void();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
