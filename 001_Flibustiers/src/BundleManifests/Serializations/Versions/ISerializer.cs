/*
 * Turns a ResourceContainer into a byte array, and a byte array back into one.
 */
namespace BundleManifests.Serializations.Versions
{
  public interface ISerializer
  {
    ResourceContainer Deserialize( byte[] bytes );
    byte[] Serialize( ResourceContainer container );
  }
}
