using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Asks the current event system whether a pointer is over a UI object; with no event system
    /// nothing is.
    /// </summary>
    public static class EventSystemWrapper
    {
        public static bool IsPointerOverGameObject()
        {
            return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
        }

        public static bool IsPointerOverGameObject(int pointerId)
        {
            return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject(pointerId);
        }
    }
}
