/*
 * A lazily created singleton window that previews a screenshot texture and shares it to Facebook
 * through the game's ScreenshotManager. GetInstance loads the prefab from Resources, stretches it
 * to fill its parent, hides it and keeps it across scene loads. Open and CloseSelf toggle the
 * static instance rather than this object, so GetInstance must have run before they are called.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShareScreenshotWindow : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]private RawImage _preview;
    
    private static ShareScreenshotWindow _instance;
    
    private Texture2D _ssTexture2D;
    public void Open(Texture2D ssTexture)
    {
        // The texture is kept for Share as well as shown in the preview.
        _ssTexture2D = ssTexture;
        _preview.texture = ssTexture;
        Open();
    }

    public void Open()
    {
        _instance.gameObject.SetActive(true);
    }

    public static ShareScreenshotWindow GetInstance()
    {
        if (_instance == null)
        {
            var tmpObj = Resources.Load<GameObject>("ShareScreenshotWindow");
            // The instance is created with no parent.
            var gameObj = GameObject.Instantiate(tmpObj, null);
            _instance = gameObj.GetComponent<ShareScreenshotWindow>();
            _instance.transform.position = new Vector3(0f, 0f, -100f);
            _instance.transform.localScale = Vector3.one;
            _instance.gameObject.SetActive(false);

            var rect = _instance.GetComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
            // The window survives scene changes, so later calls to GetInstance keep returning it.
            DontDestroyOnLoad(_instance.gameObject);
        }
        
        return _instance;
    }

    public void Destroy()
    {
        if (_instance != null)
        {
            DestroyImmediate(_instance.gameObject);
        }
    }

    public void ShareToFacebook()
    {
        Share();
    }

    private void Share()
    {
        // The window closes only when sharing does not throw; on an exception it stays open and an
        // error is logged.
        try
        {
            Game.State.ScreenshotManager.ShareImageToFB(_ssTexture2D);
            CloseSelf();
        }
        catch
        {
            Debug.LogError("Failed share image to FB");
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void CloseSelf()
    {
        _instance.gameObject.SetActive(false);
    }
}
