// Stands in for Unity UI Extensions (UnityEngine.UI.Extensions): the base of a scroll view of cells holding data
// of type TData with a shared context of type TContext (the game's own FancyScrollView<TData> builds on it).
namespace UnityEngine.UI.Extensions
{
    public class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
    {
    }
}
