namespace UnityEngine.UI
{
    /// <summary>
    /// An input field that tells whether it is the one being typed into.
    /// </summary>
    public class InputFieldEx : InputField
    {
        public bool IsSelected => isFocused;
    }
}
