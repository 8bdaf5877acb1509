/*
 * Tracks one placed connection: whether it is in use and whether its requirement-done marker is
 * shown; Dispose resets both so the view can be reused.
 */
using UnityEngine;

public class TreeConnectionView : MonoBehaviour
{
    [SerializeField]
    TreeConnectionType _connectionType;

    [SerializeField] private GameObject _requirementDoneObject;

    public TreeConnectionType ConnectionType => _connectionType;

    public bool Used { get; set; }

    public bool IsSatisfied => _requirementDoneObject.activeSelf;

    public void SetSatisfied(bool satisfied = true)
    {
        _requirementDoneObject.SetActive(satisfied);
	}

    public void Dispose()
    {
        Used = false;
        _requirementDoneObject.SetActive(false);
    }
}
