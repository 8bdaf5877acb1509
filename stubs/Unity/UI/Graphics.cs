// Stands in for the Unity engine: UnityEngine.UI graphics (Graphic, Image, RawImage, Text, masks, effects).
// Nothing is drawn; each keeps what is set on it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    public interface ICanvasElement
    {
        Transform transform { get; }
        void Rebuild(CanvasUpdate executing);
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public interface IMaskable
    {
        void RecalculateMasking();
    }

    public interface IClippable
    {
        GameObject gameObject { get; }
        RectTransform rectTransform { get; }
        void RecalculateClipping();
        void Cull(Rect clipRect, bool validRect);
        void SetClipRect(Rect value, bool validRect);
    }

    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    /// <summary>
    /// Registrations are dropped and nothing ever calls Rebuild, whereas Unity rebuilds registered
    /// elements during each canvas update.
    /// </summary>
    public class CanvasUpdateRegistry
    {
        static readonly CanvasUpdateRegistry Singleton = new CanvasUpdateRegistry();

        public static CanvasUpdateRegistry instance { get { return Singleton; } }

        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element) { }
        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element) { return true; }
        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element) { }
        public static bool TryRegisterCanvasElementForGraphicRebuild(ICanvasElement element) { return true; }
        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element) { }
        public static bool IsRebuildingLayout() { return false; }
        public static bool IsRebuildingGraphics() { return false; }
    }

    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> _verts = new List<UIVertex>();
        readonly List<int> _indices = new List<int>();

        public VertexHelper() { }

        /// <summary>
        /// The mesh is ignored; Unity starts from that mesh's vertices and indices.
        /// </summary>
        public VertexHelper(Mesh m) { }

        public int currentVertCount { get { return _verts.Count; } }
        public int currentIndexCount { get { return _indices.Count; } }

        public void Clear()
        {
            _verts.Clear();
            _indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { _verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 }); }
        public void AddVert(UIVertex v) { _verts.Add(v); }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            _indices.Add(idx0);
            _indices.Add(idx1);
            _indices.Add(idx2);
        }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = _verts.Count;
            _verts.AddRange(verts);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        /// <summary>
        /// Adds vertices but no indices, while Unity also turns each group of three into a
        /// triangle.
        /// </summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { _verts.AddRange(verts); }
        /// <summary>
        /// Copies the vertex list as stored, so a quad yields 4 vertices, whereas Unity expands the
        /// indices into a stream of 6.
        /// </summary>
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(_verts); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = _verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { _verts[i] = vertex; }
        public void FillMesh(Mesh mesh) { }
        public void Dispose() { Clear(); }
    }

    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        Action _dirtyVertices;
        Action _dirtyLayout;
        Action _dirtyMaterial;

        /// <summary>
        /// A new material on each read; Unity hands back one shared default material.
        /// </summary>
        public static Material defaultGraphicMaterial { get { return new Material((Shader)null) { name = "Default UI Material" }; } }

        /// <summary>
        /// Setting color, raycastTarget or material marks nothing dirty here, unlike Unity.
        /// </summary>
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material material { get { return m_Material ?? defaultMaterial; } set { m_Material = value; } }
        public virtual Material materialForRendering { get { return material; } }
        public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
        /// <summary>
        /// Sibling index here; in Unity this is the canvas renderer's absolute depth.
        /// </summary>
        public int depth { get { return transform.GetSiblingIndex(); } }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty() { _dirtyLayout?.Invoke(); }
        public virtual void SetVerticesDirty() { _dirtyVertices?.Invoke(); }
        public virtual void SetMaterialDirty() { _dirtyMaterial?.Invoke(); }

        public void RegisterDirtyLayoutCallback(UnityAction action) { _dirtyLayout += new Action(action); }
        public void UnregisterDirtyLayoutCallback(UnityAction action) { _dirtyLayout -= new Action(action); }
        public void RegisterDirtyVerticesCallback(UnityAction action) { _dirtyVertices += new Action(action); }
        public void UnregisterDirtyVerticesCallback(UnityAction action) { _dirtyVertices -= new Action(action); }
        public void RegisterDirtyMaterialCallback(UnityAction action) { _dirtyMaterial += new Action(action); }
        public void UnregisterDirtyMaterialCallback(UnityAction action) { _dirtyMaterial -= new Action(action); }

        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        public virtual void SetNativeSize() { }
        public virtual void OnCullingChanged() { }

        /// <summary>
        /// Leaves the mesh empty, whereas Unity fills a quad covering the rect.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
        protected virtual void UpdateGeometry() { }
        protected virtual void UpdateMaterial() { }

        /// <summary>
        /// Only checks isActiveAndEnabled; Unity also asks raycast filters and canvas groups up the
        /// hierarchy.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return isActiveAndEnabled; }

        public Vector2 PixelAdjustPoint(Vector2 point) { return point; }
        public Rect GetPixelAdjustedRect() { return rectTransform.rect; }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true); }

        /// <summary>
        /// The colour is applied at once, and the duration and flags are ignored; Unity tweens over
        /// the duration.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            CanvasRenderer r = canvasRenderer;
            if (r != null)
                r.SetColor(targetColor);
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CanvasRenderer r = canvasRenderer;
            if (r != null)
                r.SetAlpha(alpha);
        }
    }

    public abstract class MaskableGraphic : Graphic, IMaskable, IClippable, IMaterialModifier
    {
        [Serializable]
        public class CullStateChangedEvent : UnityEvent<bool>
        {
        }

        public CullStateChangedEvent onCullStateChanged { get; set; } = new CullStateChangedEvent();
        public bool maskable { get; set; } = true;
        public bool isMaskingGraphic { get; set; }

        /// <summary>
        /// Returns the base material unchanged, while Unity swaps in a stencil material when
        /// masked.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
        public virtual void RecalculateClipping() { }
        public virtual void RecalculateMasking() { }
        public virtual void Cull(Rect clipRect, bool validRect) { }
        public virtual void SetClipRect(Rect value, bool validRect) { }
    }

    public class Image : MaskableGraphic, ICanvasRaycastFilter, ILayoutElement
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360
        }

        public enum OriginHorizontal
        {
            Left,
            Right
        }

        public enum OriginVertical
        {
            Bottom,
            Top
        }

        public enum Origin90
        {
            BottomLeft,
            TopLeft,
            TopRight,
            BottomRight
        }

        public enum Origin180
        {
            Bottom,
            Left,
            Top,
            Right
        }

        public enum Origin360
        {
            Bottom,
            Right,
            Top,
            Left
        }

        [SerializeField] Sprite m_Sprite;
        Sprite _overrideSprite;
        float _fillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
        public Sprite overrideSprite { get { return _overrideSprite ?? m_Sprite; } set { _overrideSprite = value; } }
        public Type type { get; set; }
        public bool preserveAspect { get; set; }
        public bool fillCenter { get; set; } = true;
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public bool useSpriteMesh { get; set; }
        /// <summary>
        /// Fixed values; Unity derives pixelsPerUnit from the sprite and canvas and hasBorder from
        /// the sprite's border.
        /// </summary>
        public float pixelsPerUnit { get { return 1f; } }
        public float pixelsPerUnitMultiplier { get; set; } = 1f;
        public bool hasBorder { get { return false; } }
        public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : base.mainTexture; } }

        public virtual float minWidth { get { return 0f; } }
        public virtual float preferredWidth { get { return overrideSprite != null ? overrideSprite.rect.width : 0f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return overrideSprite != null ? overrideSprite.rect.height : 0f; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }

        public override void SetNativeSize()
        {
            if (overrideSprite != null)
                rectTransform.sizeDelta = overrideSprite.rect.size;
        }

        /// <summary>
        /// Always true; Unity tests sprite alpha when alphaHitTestMinimumThreshold is above zero.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; SetAllDirty(); } }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public override Texture mainTexture { get { return m_Texture ?? base.mainTexture; } }

        public override void SetNativeSize()
        {
            // Unity scales this size by uvRect width and height; here the full texture size is
            // used.
            if (m_Texture != null)
                rectTransform.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
        }
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] protected string m_Text = "";
        TextGenerator _generator;
        TextGenerator _layoutGenerator;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v)
                    return;
                m_Text = v;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>
        /// These settings mark nothing dirty when changed, unlike Unity.
        /// </summary>
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool alignByGeometry { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public float pixelsPerUnit { get { return 1f; } }

        public TextGenerator cachedTextGenerator { get { return _generator ?? (_generator = new TextGenerator()); } }
        public TextGenerator cachedTextGeneratorForLayout { get { return _layoutGenerator ?? (_layoutGenerator = new TextGenerator()); } }

        public virtual float minWidth { get { return 0f; } }
        public virtual float preferredWidth { get { return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)); } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, GetGenerationSettings(new Vector2(rectTransform.rect.width, 0f))); } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }

        /// <summary>
        /// Leaves pivot, alignByGeometry and the best-fit fields at their defaults, whereas Unity
        /// copies them from the Text.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                generationExtents = extents,
                font = font,
                fontSize = fontSize,
                fontStyle = fontStyle,
                textAnchor = alignment,
                richText = supportRichText,
                lineSpacing = lineSpacing,
                horizontalOverflow = horizontalOverflow,
                verticalOverflow = verticalOverflow,
                scaleFactor = 1f,
                color = color
            };
        }

        public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
        {
            int i = (int)anchor;
            return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
        }

        public void FontTextureChanged() { }
    }

    public class Mask : UIBehaviour, IMaterialModifier
    {
        public bool showMaskGraphic { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Graphic graphic { get { return GetComponent<Graphic>(); } }
        public virtual bool MaskEnabled() { return IsActive(); }
        /// <summary>
        /// Always true; Unity tests whether the point is inside the mask's rectangle.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return true; }
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
    }

    public class RectMask2D : UIBehaviour
    {
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        /// <summary>
        /// The local rect, not converted into canvas space as in Unity.
        /// </summary>
        public Rect canvasRect { get { return rectTransform.rect; } }
        public Vector4 padding { get; set; }
        public Vector2Int softness { get; set; }
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return true; }
        /// <summary>
        /// Clippables are not tracked and no clipping happens.
        /// </summary>
        public void AddClippable(IClippable clippable) { }
        public void RemoveClippable(IClippable clippable) { }
        public virtual void PerformClipping() { }
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        protected Graphic graphic { get { return GetComponent<Graphic>(); } }
        public virtual void ModifyMesh(Mesh mesh) { }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
        /// <summary>
        /// Adds no offset copies of the mesh, as Unity does, so Outline draws nothing extra either.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class Outline : Shadow
    {
    }

    public class PositionAsUV1 : BaseMeshEffect
    {
        /// <summary>
        /// Leaves uv1 untouched instead of writing vertex positions into it.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects
        {
            None,
            TwoD,
            ThreeD,
            All
        }

        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; }
        public override Camera eventCamera { get { Canvas c = GetComponent<Canvas>(); return c != null ? c.worldCamera : null; } }
        /// <summary>
        /// Never appends results, so no graphic is hit.
        /// </summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink
        }

        /// <summary>
        /// Values are stored only and never applied to the canvas scale.
        /// </summary>
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float dynamicPixelsPerUnit { get; set; } = 1f;
    }
}
