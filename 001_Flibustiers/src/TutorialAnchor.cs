/*
 * Marks a UI element as a tutorial anchor of a given kind. Its button clicks, and toggle changes
 * for ToggleChooseHero anchors only, are sent to NotifyOnTutorialAction, which feeds the running
 * step's OnTutorialAction. It also raises static events when the anchor is enabled or disabled.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class TutorialAnchor : MonoBehaviour
{
    [SerializeField]
    private Button button;
    
    private Toggle toggle;
    
    [SerializeField]
    public TutorialAnchorKind anchorKind;

    public static Action<TutorialAnchor> OnAnchorEnable;
    public static Action<TutorialAnchor> OnAnchorDisable;

    private void Awake()
    {
        // Without a serialized button, it uses a Button on the same GameObject, if there is one.
        if (button == null)
        {
            button = GetComponent<Button>();
        }

        if (button != null)
        {
            button.onClick.AddListener(OnClickButton);
        }

        // Only a ToggleChooseHero anchor listens to its Toggle.
        if (anchorKind == TutorialAnchorKind.ToggleChooseHero)
        {
            toggle = GetComponent<Toggle>();
            if (toggle != null)
            {
                toggle.onValueChanged.AddListener(OnClickToggle);
            }
        }
    }

    /// <summary>
    /// Every value change, including switching the toggle off, counts as a tutorial action.
    /// </summary>
    public void OnClickToggle(bool isOn)
    {
        Game.UI.Manager.NotifyOnTutorialAction(this);
    }
    
    public void OnClickButton()
    {
        Game.UI.Manager.NotifyOnTutorialAction(this);
    }

    void OnEnable()
    {
        // The static event is null-checked because it has no subscriber until one is assigned.
        if (OnAnchorEnable != null)
        {
            OnAnchorEnable.Invoke(this);
        }
    }

    void OnDisable()
    {
        if (OnAnchorDisable != null)
        {
            OnAnchorDisable.Invoke(this);
        }
    }
}
