/*
 * Mirrors a toggle's on state onto a set of game objects, activating or hiding all of them
 * together; Start syncs them once, and each onToggleChange call repeats the sync.
 */
using UnityEngine;
using UnityEngine.UI;

public class BindObjectsToToggle : MonoBehaviour
{
    [SerializeField]
    private Toggle _targetToggle;
    [SerializeField]
    private GameObject[] _targets = new GameObject[0];

    public void onToggleChange()
    {
        if (this._targetToggle == null)
            return;
        foreach (GameObject target in this._targets)
            target.SetActive(this._targetToggle.isOn);
    }

    /// <summary>
    /// Uses a Toggle on the same object when none is assigned in the inspector.
    /// </summary>
    private void Awake() => this._targetToggle = this._targetToggle ?? this.GetComponent<Toggle>();

    private void Start() => this.onToggleChange();
}
