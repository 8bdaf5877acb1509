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
    /// Clears enabled when disabled, so MaskInvert sees enabled as false and removes the hole.
    /// </summary>
    protected override void OnDisable()
    {
        enabled = false;
    }
}
