/*
 * Wraps the hero level descriptors in one message. Note that the class is named
 * HeroLevelsDescriptorList, which is not the same as its file name.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HeroLevelsDescriptorList : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public HeroLevelsDescriptorList() {
            // Never null after construction; an empty list is written as nothing under tag 1.
            this.Descriptors = new List<HeroLevelDescriptor>();
        }

        [ProtoMember(1)]
        public List<HeroLevelDescriptor> Descriptors { get; set; }
    }
}
