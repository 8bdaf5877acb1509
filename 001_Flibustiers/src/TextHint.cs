/*
 * Hover hints. AHint sends both the collider mouse callbacks (OnMouseEnter/Exit) and the
 * EventSystem pointer events to ShowHint and HideHint. TextHint shows its text through
 * Game.UI.Manager: either a localized string looked up by key, or the text from an IHintInfo
 * component on a target object. Hiding resets the hint.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using I2.Loc;
using Flibustiers.Client.Assets.System.Core;

public enum HintSource
{
    GameObject,
    HintInfoObject
}
public abstract class AHint : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private void Awake()
    {
        // Pointer events only reach behaviours that are active and enabled.
        enabled = true;
    }

    private void OnMouseEnter()
    {
        ShowHint();
    }

    private void OnMouseExit()
    {
        HideHint();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ShowHint();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HideHint();
    }

    protected abstract void ShowHint();

    protected abstract void HideHint();
}

public class TextHint : AHint
{
    /// <summary>
    /// Picks which field is read: HintLocalizedKey for GameObject, HintInfoTarget for
    /// HintInfoObject.
    /// </summary>
    [SerializeField] public HintSource HintSource;
    [SerializeField] private string HintLocalizedKey = string.Empty;
    [SerializeField] public GameObject HintInfoTarget;

    /// <summary>
    /// An empty key, a missing target or a target without an IHintInfo component shows nothing.
    /// </summary>
    protected override void ShowHint()
    {
        if (HintSource == HintSource.GameObject)
        {
            if (string.IsNullOrEmpty(HintLocalizedKey))
                return;

            Game.UI.Manager.ShowHint(ScriptLocalization.Get(HintLocalizedKey));
        }
        if (HintSource == HintSource.HintInfoObject)
        {
            if (HintInfoTarget == null || HintInfoTarget.GetComponent<IHintInfo>() == null)
                return;

            Game.UI.Manager.ShowHint(HintInfoTarget.GetComponent<IHintInfo>().GetHintText());
        }
    }

    protected override void HideHint()
    {
        Game.UI.Manager.ResetHint();
    }
}

public class HintPopup : AHint
{
    [SerializeField] private IHintInfo hintTarget;

    protected override void ShowHint()
    {
        if (hintTarget == null)
            return;

        var hintText = hintTarget.GetHintText();

        if (string.IsNullOrEmpty(hintText))
            return;
    }

    protected override void HideHint()
    {
    }
}
