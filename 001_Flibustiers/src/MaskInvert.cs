/*
 * Renders an Image through the Unlit/MaskInvert shader and feeds it the position of a linked
 * MaskInvertRect. Each Update measures this image and the mask rect in world space and expresses
 * the mask's edges as 0-to-1 fractions of this image. It then pushes texture, color and that
 * vector into one cached material. Raycast filtering uses the same mask rect, so clicks inside it
 * pass through.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasRenderer))]
public class MaskInvert : Image 
{
    #region Fields

    [SerializeField]
    private MaskInvertRect _maskRectTransform;
    [SerializeField]
    private Color _color;

    private static class ShaderParams
    {
        public const string Mask = "_MainTex";
        public const string Color = "_Color";
        public const string Vector = "_Vector";
    }

    private Material _maskMaterial;
    private RectTransform _rectTransform;
    /// <summary>
    /// World-space size and edges, A for this image and B for the mask rect, recomputed on every
    /// Update.
    /// </summary>
    private float _Aw, _Ah, _Ax1, _Ax2, _Ay1, _Ay2;
    private float _Bw, _Bh, _Bx1, _Bx2, _By1, _By2;
    private Vector4 _vector;


    #endregion

    #region Properties

    [NotNull]
    protected Material MaskMaterial
    {
        // The material is created on first access and cached, so the color setter and Update write
        // to the same instance.
        get { return _maskMaterial ?? (_maskMaterial = new Material(Shader.Find("Unlit/MaskInvert"))); }
    }
    [NotNull]
    protected RectTransform RectTransform
    {
        get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
    }

    public MaskInvertRect MaskRectTransform
    {
        get { return _maskRectTransform; }
        set { _maskRectTransform = value; }
    }

    /// <summary>
    /// Hides Graphic.color; the value goes to the material's _Color rather than to vertex color.
    /// </summary>
    public new Color color
    {
        get { return _color; }
        set
        {
            _color = value;
            MaskMaterial.SetColor(ShaderParams.Color, _color);
        }
    }

    #endregion

    public void Update()
    {
        if (_maskRectTransform != null)
        {
            var m = _maskRectTransform.RectTransform;
            Vector3[] v = new Vector3[4];
            RectTransform.GetWorldCorners(v);
            // Width runs from corner 0 to corner 2 and height from corner 3 to corner 1. The edges
            // are taken around position, so they match the rect only when its pivot is centered.
            _Aw = (v[2] - v[0]).x;
            _Ah = (v[1] - v[3]).y;
            _Ax1 = RectTransform.position.x - _Aw / 2;
            _Ax2 = RectTransform.position.x + _Aw / 2;
            _Ay1 = RectTransform.position.y - _Ah / 2;
            _Ay2 = RectTransform.position.y + _Ah / 2;

            Vector3[] corners = new Vector3[4];
            m.GetWorldCorners(corners);
            _Bw = (corners[2] - corners[0]).x;
            _Bh = (corners[1] - corners[3]).y;
            _Bx1 = m.position.x - _Bw / 2;
            _Bx2 = m.position.x + _Bw / 2;
            _By1 = m.position.y - _Bh / 2;
            _By2 = m.position.y + _Bh / 2;

            if (_maskRectTransform.isActiveAndEnabled)
            {
                // For example, an image spanning x 0 to 200 with the mask at 50 to 100 gives x
                // fractions 0.25 and 0.5.
                _vector.Set((_Bx1 - _Ax1) / _Aw, (_By1 - _Ay1) / _Ah, (_Bx2 - _Ax1) / _Aw, (_By2 - _Ay1) / _Ah);
                if (_maskRectTransform && _maskRectTransform.Texture && _maskRectTransform.Texture.name != "UnityWhite") // UnityWhite == No mask Texture
                    SetParams(_maskRectTransform.Texture, _color, _vector);
                else
                    SetParams(null, _color, _vector);
                   
            }
            else
            {
                // An inactive mask rect sends no texture and a zero vector.
                SetParams(null, _color, Vector4.zero);
            }
        }
        else
        {
            SetParams(null, _color, Vector4.zero);
        }


        // Assigned and marked dirty every frame so new parameters reach the canvas renderer.
        material = MaskMaterial;
        SetMaterialDirty();
    }

    protected void SetParams(Texture texture, Color color, Vector4 vector)
    {
        MaskMaterial.SetTexture(ShaderParams.Mask, texture);
        MaskMaterial.SetColor(ShaderParams.Color, color);
        MaskMaterial.SetVector(ShaderParams.Vector, vector);
    }

    public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // A click passes through only inside the mask rect. When the mask rect is missing or
        // inactive there is no hole, so the image catches every click.
        return !isActiveAndEnabled || _maskRectTransform == null || !_maskRectTransform.isActiveAndEnabled || !RectTransformUtility.RectangleContainsScreenPoint(_maskRectTransform.RectTransform, sp, eventCamera);
    }

}
