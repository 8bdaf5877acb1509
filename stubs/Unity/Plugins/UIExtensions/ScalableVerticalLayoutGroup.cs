// Stands in for Unity UI Extensions (UnityEngine.UI.Extensions): a vertical layout that follows its children's scale.
// Nothing is drawn, so there is no layout to update.
namespace UnityEngine.UI.Extensions
{
    public class ScalableVerticalLayoutGroup : MonoBehaviour
    {
        public void UpdateGroup()
        {
        }
    }
}
