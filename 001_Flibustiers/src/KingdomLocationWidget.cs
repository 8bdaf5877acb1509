/*
 * Shows a kingdom location as short text and draws an underline under it. The underline is rebuilt
 * every frame, in edit mode too, from the text generator's character positions. A click opens the
 * location when it lands on any rendered character. Setting KingdomLocation rewrites the text
 * immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.Assets.System.Core.Extensions;

/// <summary>
/// ExecuteInEditMode lets the underline be drawn in the editor as well.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Text), typeof(KingdomLocationBinder))]
public class KingdomLocationWidget : MonoBehaviour, IPointerClickHandler
{
    BelneVo.Flibustiers.Common.Api.KingdomLocation _location;
    [SerializeField]
    Text text;

    RectTransform lineRectTransform;
    Image lineImage;
    /// <summary>
    /// A child "Underline" object, created on the first Update and reused after that.
    /// </summary>
    GameObject lineGameObject;
    public BelneVo.Flibustiers.Common.Api.KingdomLocation KingdomLocation
    {
        get
        {
            return _location;
        }
        set
        {
            // The text updates as soon as the location is set, which relies on text having been
            // assigned in Awake.
            _location = value;
            FillValue();
        }
    }

    void Awake()
    {
        // Replaces the serialized reference with the Text on this object, which RequireComponent
        // guarantees.
        text = GetComponent<Text>();
    }
    void FillValue()
    {
        text.text = _location.ToShortString();
    }

    void Update()
    {

        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        UnityEngine.TextGenerator textGenerator = text.cachedTextGenerator;

        if (lineGameObject == null)
        {
            lineGameObject = new GameObject("Underline");
            // Adding an Image gives the new object a RectTransform, which the next lines use.
            lineImage = lineGameObject.AddComponent<Image>();
        }

        lineImage.color = text.color;
        lineRectTransform = lineGameObject.GetComponent<RectTransform>();

        // Reparented every frame with worldPositionStays false, so its local layout is taken as
        // is.
        lineRectTransform.SetParent(this.transform, false);
        lineRectTransform.anchorMin = rectTransform.pivot;
        lineRectTransform.anchorMax = rectTransform.pivot;

        int startIndex = 0;
        // The guard below needs an entry at endIndex, which is the cursor position just past the
        // last character.
        int endIndex = text.text.Length;

        if (textGenerator.characterCount < 0)
        {
            return;
        }

        UICharInfo[] characterInfoList = textGenerator.GetCharactersArray();

        // Empty text, or characters not yet generated, ends the frame early and leaves the
        // underline as it was last laid out.
        if (endIndex <= startIndex || endIndex >= characterInfoList.Length)
        {
            return; // we can't render
        }

        UILineInfo[] lineInfoList = textGenerator.GetLinesArray();
        if (lineInfoList.Length < 1)
        {
            return;
        }
        float lineHeight = lineInfoList[0].height;

        Canvas canvas = gameObject.GetComponentInParent<Canvas>();
        // Generator positions are in canvas-scaled units, so this factor converts them back. For
        // example, with scaleFactor 2 a cursor x of 200 becomes 100.
        float localScale = 1f / canvas.scaleFactor;

        // The underline is centered between the first cursor and the end cursor, and placed one
        // line height below the first character's cursor.
        lineRectTransform.anchoredPosition = new Vector2(localScale * ((characterInfoList[startIndex].cursorPos.x
            + characterInfoList[endIndex].cursorPos.x) / 2f), localScale * ((characterInfoList[startIndex].cursorPos.y - (lineHeight / 1f))));
        lineRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, localScale * Mathf.Abs(characterInfoList[startIndex].cursorPos.x - characterInfoList[endIndex].cursorPos.x));
        // The thickness is a tenth of the line height, so a 30-unit line gives a 3-unit underline.
        lineRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lineHeight / 10f);

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Vector2 localClickPos;
        // Converts the screen click into the local space of the text's RectTransform.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(text.rectTransform, eventData.position, eventData.pressEventCamera, out localClickPos);

        Canvas canvas = GetComponentInParent<Canvas>();
        Vector2 pixelAdjustedPoint = RectTransformUtility.PixelAdjustPoint(eventData.position, text.rectTransform, canvas);


        // The local point is scaled to match the generator's vertex units. Any hit character index
        // of 0 or more opens the location.
        if (GetIndexOfClick(localClickPos * canvas.scaleFactor) >= 0)
        {
            _location.Open();
        }
    }

    void GoToCoordinates()
    {
        Game.UI.Manager.CloseAll();
        Game.State.MapManager.View.Load((Point)_location);
    }
    /// <summary>
    /// Each character has four vertices: index 0 is the top-left corner and index 2 the
    /// bottom-right. The first character whose box contains the point returns its index, and -1
    /// means no character was hit.
    /// </summary>
    int GetIndexOfClick(Vector3 localClickPos)
    {
        UnityEngine.TextGenerator textGenerator = text.cachedTextGenerator;
        for (int i = 0; i < textGenerator.characterCount; i++)
        {
            Vector2 start = new Vector2(textGenerator.verts[i * 4].position.x, textGenerator.verts[i * 4].position.y);
            Vector2 end = new Vector2(textGenerator.verts[i * 4 + 2].position.x, textGenerator.verts[i * 4 + 2].position.y);
            if (localClickPos.x >= start.x && localClickPos.x <= end.x && localClickPos.y <= start.y && localClickPos.y >= end.y)
            {
                return i;
            }
        }
        return -1;
    }
}
