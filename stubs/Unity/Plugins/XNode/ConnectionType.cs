// Stands in for xNode (XNode): whether a port keeps several connections or one.
namespace XNode
{
    public enum ConnectionType
    {
        Multiple,
        Override
    }
}
