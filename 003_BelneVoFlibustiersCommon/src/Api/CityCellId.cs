/*
 * Wraps an integer cell number as a protobuf message with value equality and hashing on that
 * number, so it can key dictionaries and be compared inside BuildingWithCell.
 */

namespace BelneVo.Flibustiers.Common.Api
{
    using ProtoBuf;
    using System;
    
    [ProtoContract]
    public class CityCellId : IExtensible
    {
        private IExtension _extensionData;

        public CityCellId()
        {
        }

        public CityCellId(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Throws on a null argument because it reads id.Id directly; the object overload filters
        /// out null first.
        /// </summary>
        public bool Equals(CityCellId id)
        {
            return Id.Equals(id.Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is CityCellId && Equals((CityCellId)obj);
        }


        [ProtoMember(1, IsRequired = true)] public int Id {get; set;}

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            // Renders as CityCellId:7 for Id 7.
            return string.Format("CityCellId:{0}", Id);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
