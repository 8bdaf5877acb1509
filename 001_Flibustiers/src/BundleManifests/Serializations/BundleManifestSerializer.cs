using System.IO;
using System.Text;

namespace BundleManifests.Serializations
{
    /// <summary>
    /// Reads the binary bundle manifest: a format version, the resource count, then for each
    /// resource its name, bundle, hash, resource type and dependency bundle names. No bytes (a
    /// manifest that could not be fetched) give an empty manifest.
    /// </summary>
    public static class BundleManifestSerializer
    {
        private const int Version = 1;

        public static ResourceContainer Deserialize(byte[] bytes)
        {
            var container = new ResourceContainer();
            if (bytes == null || bytes.Length == 0)
            {
                return container;
            }

            using (var reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8))
            {
                var version = reader.ReadInt32();
                if (version != Version)
                {
                    throw new InvalidDataException("Unknown bundle manifest version " + version);
                }

                var count = reader.ReadInt32();
                for (var i = 0; i < count; i++)
                {
                    var resource = new Resource
                    {
                        Name = reader.ReadString(),
                        Bundle = reader.ReadString(),
                        Hash = reader.ReadString(),
                        ResourceType = (BundleResourceType)reader.ReadInt32()
                    };
                    var dependencies = new string[reader.ReadInt32()];
                    for (var j = 0; j < dependencies.Length; j++)
                    {
                        dependencies[j] = reader.ReadString();
                    }
                    resource.Dependencies = dependencies;
                    container.list.Add(resource);
                }
            }
            return container;
        }
    }
}
