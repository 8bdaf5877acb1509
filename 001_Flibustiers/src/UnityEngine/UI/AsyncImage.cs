/*
 * Assigning Sprite retains the new handle and registers its release on a fresh lifetime
 * definition. ClearSprite, reached from the setter and from OnDestroy, terminates that definition
 * and stops the indicator. The Image comes from the inspector field or, when that is empty, from
 * the same object on first use.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace UnityEngine.UI
{
    /// <summary>
    /// Shows a sprite handle in the Image beside it. The handle is held while it is assigned and
    /// let go when another is assigned or the object is destroyed. Until the sprite is loaded the
    /// image shows nothing, and a loading indicator, when one is set and wanted, plays over it.
    /// </summary>
    public class AsyncImage : MonoBehaviour
    {
        [SerializeField]
        private Image _image = null;

        [SerializeField]
        private AAsyncPreloader _preloader = null;

        private AsyncSprite _sprite;
        private LifetimeDefinition _spriteDefinition;

        public bool UsePreloader { get; set; } = true;

        public Component Graphic
        {
            get
            {
                // The lookup may still find nothing; SetImageSprite then leaves the display
                // untouched.
                if (_image == null)
                {
                    _image = GetComponent<Image>();
                }
                return _image;
            }
        }

        public AsyncSprite Sprite
        {
            get { return _sprite; }
            set
            {
                // Reassigning the handle already held returns early, so it is not retained a
                // second time and its indicator is not restarted.
                if (_sprite == value)
                {
                    return;
                }
                ClearSprite();
                _sprite = value;
                if (_sprite == null)
                {
                    SetImageSprite(null);
                    return;
                }

                _spriteDefinition = Lifetimes.Define(EternalLifetime.Instance);
                // Captured locally so the release action always releases this handle, whatever
                // _sprite holds by the time the definition is terminated.
                var sprite = _sprite;
                sprite.Retain(this);
                _spriteDefinition.Lifetime.AddAction(() => sprite.Release(this));
                if (sprite.IsReady)
                {
                    SetImageSprite(sprite.Sprite);
                }
                else
                {
                    // Blanks the image so a sprite from the previous handle does not stay visible
                    // while this one loads.
                    SetImageSprite(null);
                    StartPreloader(sprite);
                    sprite.SubscribeOnLoaded(_spriteDefinition.Lifetime, loaded =>
                    {
                        StopPreloader();
                        SetImageSprite(loaded.Sprite);
                    });
                }
            }
        }

        private void OnDestroy()
        {
            ClearSprite();
        }

        private void ClearSprite()
        {
            StopPreloader();
            if (_spriteDefinition != null)
            {
                var definition = _spriteDefinition;
                // The field is cleared before Terminate, so a ClearSprite reached again during
                // termination does not terminate the same definition twice.
                _spriteDefinition = null;
                definition.Terminate();
            }
            _sprite = null;
        }

        private void SetImageSprite(Sprite sprite)
        {
            var image = Graphic as Image;
            if (image != null)
            {
                image.sprite = sprite;
            }
        }

        private void StartPreloader(AsyncSprite sprite)
        {
            // Playing needs both an indicator and UsePreloader. StopPreloader checks only the
            // indicator, so a started indicator is still stopped if UsePreloader changes
            // meanwhile.
            if (_preloader != null && UsePreloader)
            {
                _preloader.SetData(sprite.PreloaderData);
                _preloader.SetTarget(Graphic);
                _preloader.Play();
            }
        }

        private void StopPreloader()
        {
            if (_preloader != null)
            {
                _preloader.Stop();
            }
        }
    }
}
