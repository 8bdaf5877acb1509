using UnityEngine;

/// <summary>
/// Sits on a prefab's root and lists the objects in it that a switcher on the outside
/// (VFXSwitcherTargetComponent) turns on and off.
/// </summary>
public class TargetsComponent : MonoBehaviour
{
    public GameObject[] Target;
}
