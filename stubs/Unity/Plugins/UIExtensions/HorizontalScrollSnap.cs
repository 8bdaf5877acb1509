// Stands in for Unity UI Extensions (UnityEngine.UI.Extensions): a horizontal list of pages that snaps to one page.
// The pages are the children of its object; nothing is drawn, so changing page is at once.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public UnityEvent<int> OnSelectionPageChangedEvent = new UnityEvent<int>();

        public int CurrentPage { get; private set; }

        public GameObject[] ChildObjects
        {
            get { return Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i).gameObject).ToArray(); }
        }

        public void AddChild(GameObject go)
        {
            go.transform.SetParent(transform, false);
        }

        public void RemoveChild(int index, out GameObject childRemoved)
        {
            childRemoved = null;
            if (index < 0 || index >= transform.childCount)
                return;
            childRemoved = transform.GetChild(index).gameObject;
            childRemoved.transform.SetParent(null, false);
        }

        public void UpdateLayout()
        {
        }

        public void GoToScreen(int screenIndex)
        {
            CurrentPage = screenIndex;
            OnSelectionPageChangedEvent.Invoke(screenIndex);
        }
    }
}
