/*
 * Keeps a Toggle and an optional linked GameObject in step. Awake subscribes SetToggle to the
 * toggle's changes, and SetToggle sets both isOn and the object's active state; either reference
 * may be null.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericToggleWidget : MonoBehaviour
{
    [SerializeField]
    private Toggle _toggle;

    [SerializeField]
    private GameObject _activeGameObject;


    private void Awake()
    {
        if(_toggle!=null)
        _toggle.onValueChanged.AddListener(SetToggle);
    }

    public void SetToggle(bool value)
    {
        if(_toggle!=null)
        _toggle.isOn = value;
        if(_activeGameObject!=null)
        _activeGameObject.SetActive(value);
    }
}
