/*
 * The project's one entry to protobuf-net: every message goes through the default type model.
 */
using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace BelneVo.Flibustiers.Common
{
    public static class OurSerializer
    {
        /// <summary>
        /// Writes the value as its runtime type, so an object-typed request is written whole.
        /// </summary>
        public static void Serialize<T>(Stream destination, T value)
        {
            RuntimeTypeModel.Default.Serialize(destination, value);
        }

        public static T Deserialize<T>(Stream source)
        {
            return Serializer.Deserialize<T>(source);
        }

        public static object Deserialize(Type type, Stream source)
        {
            return RuntimeTypeModel.Default.Deserialize(source, null, type);
        }

        public static void SerializeWithLengthPrefix<T>(Stream destination, T value, PrefixStyle style)
        {
            Serializer.SerializeWithLengthPrefix(destination, value, style);
        }

        public static T DeserializeWithLengthPrefix<T>(Stream source, PrefixStyle style)
        {
            return Serializer.DeserializeWithLengthPrefix<T>(source, style);
        }

        public static T DeepClone<T>(this T value)
        {
            return Serializer.DeepClone(value);
        }

        public static bool CanSerialize(Type type)
        {
            return RuntimeTypeModel.Default.CanSerialize(type);
        }
    }
}
