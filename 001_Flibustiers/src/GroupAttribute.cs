using UnityEngine;

/// <summary>
/// Puts the serialized fields from this one on under a named heading in the inspector.
/// </summary>
public class GroupAttribute : PropertyAttribute
{
    public readonly string Name;

    public GroupAttribute(string name)
    {
        Name = name;
    }
}
