/*
 * One entry in a news list, showing an image, a title and a collapsible description. Init stores
 * the entry, notes whether the social manager already has it as read, and gives the image its own
 * material copy so material tweens change only this item. Unless cached is true it starts the
 * image download. InitElementSize then sets the item's height from its width after layout, and
 * either opens an unread item, which marks it read, or animates a read one into the collapsed
 * state. OpenDetailInfo toggles expansion, AnimationPlay tweens every visual part, and OnDestroy
 * frees the objects the item created.
 */
using System;
using System.Collections;
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Material = UnityEngine.Material;
using Vector2 = UnityEngine.Vector2;
using WWW = UnityEngine.WWW;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class NewsItem : APropertyBindableBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private GameObject _spinner;
        [SerializeField] private Transform _arrowTransform;
        [SerializeField] private LayoutElement _layoutElement;
        [SerializeField] private AspectRatioFitter _fitter;
        [SerializeField] private Color _activeColor;
        [SerializeField] private Color _deactiveColor;
        [SerializeField] private CanvasGroup _fullItemCanvasGroup;
        [SerializeField] private VerticalLayoutGroup _textBlockLayoutGroup;

        private NewsEntry _entry;
        private Sprite _sprite;
        private Material _materialCopy;
        /// <summary>
        /// Starts false; each OpenDetailInfo call flips it.
        /// </summary>
        private bool _isDetailedViewOpened;
        private bool _isRead;
        /// <summary>
        /// Full preferred size measured in InitElementSize; the collapsed height is half of its y.
        /// </summary>
        private Vector2 _initialLESize;

        [Bindable]
        private string Time_dd_mm_yyyy { get { return _entry.TimeUtcTicks.ToDayMonthYearString(); } }

        [Bindable]
        private string Title { get { return _entry.Title; } }

        [Bindable]
        private string Description { get { return _entry.FullDescription; } }
        
        [Bindable]
        private bool IsDetailedViewOpened { get { return _isDetailedViewOpened; } }
        
        [Bindable]
        public bool IsReaded { get { return _isRead; } }

        /// <summary>
        /// Returns -1 before Init has supplied an entry.
        /// </summary>
        public long NewsId { get { return _entry == null ? -1 : _entry.NewsId; } }
        
        public void Init(NewsEntry entry, bool cached)
        {
            _entry = entry;

            // Entries already recorded as read start collapsed instead of opening themselves in
            // InitElementSize.
            if (Game.State.SocialManager.IsNewsEntryRead(entry))
            {
               _isRead = true;
            }

            if (_image != null)
            {
                // Created once per item, so repeated Init calls reuse the same copy and OnDestroy
                // has exactly one material to free.
                if (_materialCopy == null)
                {
                    _materialCopy = new Material(_image.material);
                    _image.material = _materialCopy;
                }

                // With cached true, neither the download nor this bind call happens here.
                if (!cached)
                {
                    CoroutineProvider.StartCoroutine(LoadTexture());
                    MakeBindReadyAndRebindAll();
                }
            }

            CoroutineProvider.StartCoroutine(InitElementSize());
        }

        private IEnumerator InitElementSize()
        {
            if (_layoutElement != null)
            {
                // Waits until the end of the frame so layout has given the RectTransform its real
                // width before it is read.
                yield return new WaitForEndOfFrame();
                
                var rect = _layoutElement.gameObject.GetComponent<RectTransform>();
                // Example: a width of 600 with aspectRatio 1.5 gives a preferred height of 400,
                // and 200 when collapsed.
                _layoutElement.preferredHeight = rect.rect.width / _fitter.aspectRatio;
                _initialLESize = new Vector2(_layoutElement.preferredWidth, _layoutElement.preferredHeight);
            }

            // Because _isDetailedViewOpened starts false, OpenDetailInfo flips it to true, so an
            // unread item opens; a read item stays closed and just plays the closed animation.
            if (!_isRead)
            {
                OpenDetailInfo();
            }
            else
            {
                AnimationPlay();
            }
        }

        public void OpenDetailInfo()
        {
            this._isDetailedViewOpened = !this._isDetailedViewOpened;
            RaisePropertyChanged("Description");
            RaisePropertyChanged("IsDetailedViewOpened");

            // Read state is recorded only on opening, and ReadNewsEntry runs at most once per item
            // because _isRead then stays true.
            if (!_isRead && _isDetailedViewOpened)
            {
                 _isRead= true;
                Game.State.SocialManager.ReadNewsEntry(_entry);
            }

            AnimationPlay();
        }

        private void AnimationPlay()
        {
            if (_image != null)
            {
                // Each target's running tweens are killed first, so toggling mid-animation
                // restarts from the current values instead of two tweens fighting.
                _image.DOKill();
                _image.material.DOKill();
                // The bool becomes 1 or 0, so _EffectAmount tweens to 0 when opened and to 1 when
                // closed.
                _image.material.DOFloat(Convert.ToInt32(!this._isDetailedViewOpened), "_EffectAmount", .3f);
                _image.DOColor(_isDetailedViewOpened ? _activeColor : _deactiveColor, .3f);
            }
            
            _arrowTransform.DOKill();
            // Vector3.back * 90 is (0, 0, -90); opened rotates to (0, 0, 90), closed to (0, 0,
            // -90).
            _arrowTransform.DORotate(Vector3.back * 90 * (this._isDetailedViewOpened ? -1 : 1), .3f).SetEase(Ease.InOutSine);

            if (_layoutElement != null)
            {
                _layoutElement.DOKill();
                // Width stays at its measured value; the height tweens between the full measured
                // value and half of it.
                _layoutElement.DOPreferredSize(
                        new Vector2(_initialLESize.x, _isDetailedViewOpened ? _initialLESize.y : _initialLESize.y / 2), .3f)
                    .SetEase(Ease.InOutQuad);
            }

            _textBlockLayoutGroup.enabled = _isDetailedViewOpened;
            
            _fullItemCanvasGroup.DOKill();
            // Opening fades in over 0.3 s after a 0.1 s delay; closing fades out in 0.1 s with no
            // delay, while the Y scale tweens over 0.3 s either way.
            _fullItemCanvasGroup.DOFade(_isDetailedViewOpened ? 1 : 0, _isDetailedViewOpened ? .3f : .1f).SetDelay(_isDetailedViewOpened ? .1f : 0);
            _fullItemCanvasGroup.transform.DOScaleY(_isDetailedViewOpened ? 1 : 0, .3f);
        }

        private IEnumerator LoadTexture()
        {
            // With a null or empty URI nothing happens: no spinner, no image change, no rebind.
            if (!string.IsNullOrEmpty(_entry.ImageUri))
            {
                if (_spinner != null)
                {
                    _spinner.SetActive(true);
                }
                
                var initialColor = _image.color;
                // Hides the image at once; its alpha returns to the original value only after a
                // successful download, so after an error it stays at zero.
                _image.CrossFadeAlpha(0,0, true);
                
                WWW www = new WWW(_entry.ImageUri.Trim());

                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    var tex = www.texture;
                    // The old sprite and texture are destroyed only after the new sprite is
                    // assigned, so the image never points at a destroyed sprite.
                    var oldSprite = _sprite;
                    // The rect covers the whole texture and the pivot sits at its centre.
                    _sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one*.5f);
                    _image.sprite = _sprite;
                    if (oldSprite != null)
                    {
                        UnityEngine.Object.Destroy(oldSprite.texture);
                        UnityEngine.Object.Destroy(oldSprite);
                    }
                    _image.CrossFadeAlpha(initialColor.a, .3f, true);
                }

                // Runs after both success and error, as do the spinner reset and rebind below.
                www.Dispose();
                
                if (_spinner != null)
                {
                    _spinner.SetActive(false);
                }

                RebindAll();
            }
        }

        private void OnDestroy()
        {
            // Releases the material copy and the downloaded sprite and texture this item made.
            if (_materialCopy != null)
            {
                UnityEngine.Object.Destroy(_materialCopy);
            }

            if (_sprite != null)
            {
                UnityEngine.Object.Destroy(_sprite.texture);
                UnityEngine.Object.Destroy(_sprite);
            }
        }
    }
}
