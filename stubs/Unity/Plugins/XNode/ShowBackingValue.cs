// Stands in for xNode (XNode): when a port's field value is shown in the editor.
namespace XNode
{
    public enum ShowBackingValue
    {
        Never,
        Unconnected,
        Always
    }
}
