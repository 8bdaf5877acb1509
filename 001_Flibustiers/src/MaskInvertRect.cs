using JetBrains.Annotations;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class MaskInvertRect : UnityEngine.EventSystems.UIBehaviour
{
    #region Fields

    [SerializeField]
    private Texture _texture;

    private RectTransform _rectTransform;

    #endregion

    #region Properties

    public Texture Texture
    {
        get { return _texture; }
        set { _texture = value; }
    }

    public RectTransform RectTransform
    {
        [NotNull]
        get { return  _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
    }

    #endregion

    /// <summary>
    /// Leaves enabled as it is: MaskInvert reads isActiveAndEnabled, so the hole goes while this
    /// rect is inactive and comes back when it is active again.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
    }
}
