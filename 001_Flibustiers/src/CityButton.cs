/*
 * A city-screen button that locks itself by fading, greying and showing a lock icon when set
 * Inactive, and restores itself when set Active. Awake starts it Active and registers it with the
 * game's city buttons manager, which then drives it through SetState. The first Hide collects
 * child Images, MeshRenderers, RawImages and Animators and caches them, so Show can undo the look
 * by setting "_EffectAmount" to zero and re-enabling the animators. A click while inactive opens
 * an OK popup with the lock message, and the hint text comes from a key built from Kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Extensions;
using I2.Loc;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CityButton : APropertyBindableBehaviour, IPointerClickHandler, IHintInfo
{
    /// <summary>
    /// Inspector-set look of the button while it is locked.
    /// </summary>
    [Serializable]
    public class LockedState
    {
        /// <summary>
        /// Chooses the lock icon prefab by enum name; None spawns no icon.
        /// </summary>
        public enum LockButtonImage
        {
            None,
            Big,
            Small
        }

        /// <summary>
        /// Canvas group alpha while locked; 0 also deactivates the whole GameObject.
        /// </summary>
        [Range(0f, 1f)]
        public float Alpha;
        /// <summary>
        /// Written to "_EffectAmount" on the grey materials; at 0.01 or less, Images keep their own
        /// material.
        /// </summary>
        [Range(0f, 1f)]
        public float GrayscaleValue = 1f;
        /// <summary>
        /// Its name is appended to "UIPrefabs/Misc/LockImage", so Small loads
        /// "UIPrefabs/Misc/LockImageSmall".
        /// </summary>
        public LockButtonImage LockImage;
    }


    public ButtonKind Kind;
    [SerializeField] LockedState _lockedState;

    Shader _grayscaleShader;
    CityButtonsManager.CityButtonState _state;

    CanvasGroup _canvasGroup;
    /// <summary>
    /// These caches stay null until the first Hide fills them, which is why Show null-checks each
    /// one.
    /// </summary>
    List<Image> _graphicsList;
    List<MeshRenderer> _meshesList;
    List<RawImage> _rawImagesList;
    List<Animator> _animsList;
    HashSet<Material> _grayMaterials = new HashSet<Material>();
    /// <summary>
    /// The current lock icon under this button; Show and Hide both destroy it, so at most one
    /// exists.
    /// </summary>
    GameObject _lockimage;


    void Awake()
    {
        _grayscaleShader = Shader.Find("VFX/UI/Grayscale");
        _state = CityButtonsManager.CityButtonState.Active;
        Game.State.CityButtonsManager.Register(this);
    }

    void OnEnable()
    {
        // Hide runs again when a button is re-enabled while still Inactive, so one with zero Alpha
        // switches itself off again.
        if (_state == CityButtonsManager.CityButtonState.Inactive)
        {
            Hide();
        }
    }

    public void SetState(CityButtonsManager.CityButtonState newState)
    {
        var prevState = _state;
        _state = newState;
        // Show runs only on a change into Active, but Hide runs on every Inactive call, even a
        // repeated one, and rebuilds the lock icon each time.
        if (newState == CityButtonsManager.CityButtonState.Active && prevState != CityButtonsManager.CityButtonState.Active)
        {
            Show();
        }
        if (newState == CityButtonsManager.CityButtonState.Inactive)
        {
            Hide();
        }
    }

    void Show()
    {
        gameObject.SetActive(true);
        Destroy(_lockimage);
        if(_graphicsList != null)
            _graphicsList.ForEach(i => { if (i != null) i.material.SetFloat("_EffectAmount", 0f); });
        if(_meshesList != null)
            _meshesList.ForEach(i => { i.material.SetFloat("_EffectAmount", 0f); });
        if(_rawImagesList != null)
            _rawImagesList.ForEach(i => { i.material.SetFloat("_EffectAmount", 0f); });
        if (_animsList != null)
            _animsList.ForEach(a => { a.enabled = true; });
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
        }
    }

    void Hide()
    {
        // Hide does not return after deactivating, so the canvas group, icon and caches are still
        // set up while the object is off.
        if (_lockedState.Alpha == 0f)
        {
            gameObject.SetActive(false);
        }
        if (_canvasGroup == null)
        {
            _canvasGroup = gameObject.GetOrAddComponent<CanvasGroup>();
        }
        _canvasGroup.interactable = false;
        _canvasGroup.alpha = _lockedState.Alpha;

        Destroy(_lockimage);
        if (_lockedState.LockImage != LockedState.LockButtonImage.None)
        {
            // The icon is parented with worldPositionStays false, so it takes the button's local
            // space.
            _lockimage = (GameObject)Instantiate(Resources.Load("UIPrefabs/Misc/LockImage" + _lockedState.LockImage));
            _lockimage.transform.SetParent(transform, false);
            _lockimage.GetComponent<RectTransform>().offsetMax = Vector2.one;
            _lockimage.GetComponent<RectTransform>().offsetMin = Vector2.one;
            _lockimage.transform.localScale = Vector3.one;
        }


        // GetComponentsInChildren skips inactive children by default, and children added after the
        // first Hide are never greyed.
        if (_graphicsList == null)
        {
            _graphicsList = new List<Image>();
            _graphicsList = GetComponentsInChildren<Image>().ToList();
        }
        _graphicsList.ForEach(i =>
        {
            // The null check skips Images destroyed since caching. Each Image gets its own
            // material, created once, so the grey value never changes other buttons.
            if (i != null && _lockedState.GrayscaleValue > 0.01f)
            {
                if (!_grayMaterials.Contains(i.material))
                {
                    i.material = new Material(_grayscaleShader);
                    _grayMaterials.Add(i.material);
                }
                i.material.SetFloat("_EffectAmount", _lockedState.GrayscaleValue);
            }
        });
        if (_meshesList == null)
        {
            _meshesList = new List<MeshRenderer>();
            _meshesList = GetComponentsInChildren<MeshRenderer>().ToList();
        }
        _meshesList.ForEach(m =>
        {
            m.material.SetFloat("_EffectAmount", _lockedState.GrayscaleValue);
        });
        if (_rawImagesList == null)
        {
            _rawImagesList = new List<RawImage>();
            _rawImagesList = GetComponentsInChildren<RawImage>().ToList();
        }
        _rawImagesList.ForEach(r =>
        {
            r.material.SetFloat("_EffectAmount", _lockedState.GrayscaleValue);
        });
        if (_animsList == null)
        {
            _animsList = new List<Animator>();
            _animsList = GetComponentsInChildren<Animator>().ToList();
        }
        _animsList.ForEach(a =>
        {
            // Animators stay disabled while locked; Show re-enables them.
            a.enabled = false;
        });
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Only inactive buttons react here; a click on an active button does nothing in this
        // handler.
        if (_state == CityButtonsManager.CityButtonState.Inactive)
        {
            Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data {Content = ScriptLocalization.Campaign_ButtLock_Message});
        }
    }

    public string GetHintText()
    {
        // With Kind set to, say, X, this looks up the key "HINT_X".
        return ScriptLocalization.Get($"HINT_{Kind}");
    }
}
