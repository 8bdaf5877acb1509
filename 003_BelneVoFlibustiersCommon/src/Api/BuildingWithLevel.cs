/*
 * Stores a building type and level pair as a protobuf message, with a static Create that interns
 * instances so each pair is built once and reused. Create looks the pair up through the private
 * BWLProxy struct key and caches new instances in a shared dictionary. The public parameterless
 * constructor stays available for deserialization and bypasses the cache. Equality is by value
 * either way, so interned and deserialized instances compare equal.
 */

namespace BelneVo.Flibustiers.Common.Api
{
    using ProtoBuf;
    using System;
    
    using System.Collections.Generic;

    [ProtoContract]
    public class BuildingWithLevel : IExtensible
    {
        private IExtension _extensionData;

        /// <summary>
        /// Two calls with the same type and level return the same reference; entries are never
        /// removed, so the cache only grows.
        /// </summary>
        public static BuildingWithLevel Create(BuildingType buildingType, int level)
        {
            BuildingWithLevel result;
            var key = new BWLProxy(buildingType, level);

            if (Interned.TryGetValue(key, out result))
            {
                return result;
            }

            result = new BuildingWithLevel(buildingType, level);
            // The returned object is shared by every caller of Create with this pair, so changing
            // its BuildingType or Level affects all of them and leaves it filed under the old key.
            Interned[key] = result;

            return result;
        }

        public BuildingWithLevel()
        {
        }

        private BuildingWithLevel(BuildingType buildingType, int level)
        {
            BuildingType = buildingType;
            Level = level;
        }

        [ProtoMember(1, IsRequired = true)] public BuildingType BuildingType {get; set;}
        [ProtoMember(2, IsRequired = true)] public int Level {get; set;}

        /// <summary>
        /// Pre-sized to 25 entries per BuildingType value to limit rehashing as levels are created.
        /// </summary>
        private static readonly Dictionary<BWLProxy, BuildingWithLevel> Interned= new Dictionary<BWLProxy, BuildingWithLevel>(Enum.GetValues(typeof(BuildingType)).Length * 25);

        /// <summary>
        /// An immutable key kept apart from the mutable BuildingWithLevel, so a key's hash cannot
        /// change after insertion.
        /// </summary>
        private struct BWLProxy
        {
            private readonly BuildingType _buildingType;
            private readonly int _level;

            public BWLProxy(BuildingType buildingType, int level)
            {
                _buildingType = buildingType;
                _level = level;
            }

            public bool Equals(BWLProxy other)
            {
                return Equals(_buildingType, other._buildingType) && _level == other._level;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                return obj is BWLProxy && Equals((BWLProxy)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    return ((int)_buildingType * 397) ^ _level;
                }
            }
        }

        protected bool Equals(BuildingWithLevel other)
        {
            return BuildingType == other.BuildingType && Level == other.Level;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((BuildingWithLevel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: type value 1 and level 3 give 397 ^ 3 = 398.
                return ((int) BuildingType * 397) ^ Level;
            }
        }
        
        public override string ToString()
        {
            return string.Format("{0}[{1}]", BuildingType, Level);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
