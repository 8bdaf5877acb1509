/*
 * Shows a player's avatar in an Image for a PrivateMailList entry, choosing between a preloaded
 * avatar and a social profile picture. Awake hides the Image until the first Bind that receives
 * non-null data. A social picture is taken from ResourceProvider when it is ready and fetched
 * asynchronously otherwise. _socialId holds the id of the latest request so that a late callback
 * can be checked against it.
 */
using System;

using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Scripts;

using BelneVo.Flibustiers.Common.Api;

using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;
using Flibustiers.Client.Assets.System.Core;

namespace Binding {
    [BindTo(typeof (PrivateMailList))]
    public class PrivateMailListToAvatarBinder : ABinder {
        protected override void Bind(bool init) {
            var info = _getter();
            if (info == null) {
                return;
            }
            
            // Clearing the id first means a fetch still pending from an earlier Bind no longer
            // matches, and the null sprite blanks the image until a new one is chosen.
            _socialId = String.Empty;
            _sprite.enabled = true;
            _sprite.Set(null);

            var userAvatarInfo = info.UserAvatarInfo;

            if (OnlySocialIcon || (userAvatarInfo != null && userAvatarInfo.UseSocialIcon)) {
                _socialId = info.SocialId;
                
                // Ids that are empty or lack the "fb" prefix are not fetched here; the preloaded
                // avatar is shown instead.
                if (String.IsNullOrEmpty(_socialId) || !_socialId.StartsWith("fb")) {
                    _sprite.Set(IconPreloader.LoadAvatar(info.UserAvatarInfo, smallAvatar));
                    
                    return;
                }

                var aspr = ResourceProvider.GetSprite(_socialId);
                
				_sprite.Set(ResourceProvider.GetSprite(_socialId));
                if (aspr.IsReady) {
                    return;
                }

                // When the texture is null and its id still matches _socialId, the callback
                // falls back to the preloaded avatar for whatever the source returns at that
                // moment; a callback whose id no longer matches leaves the image alone.
                Game.State.SocialManager.GetSocialTexture2D(_socialId, (tex, id) => {
                    if (tex != null && _socialId == id) {
                        // The sprite covers the whole texture, has its pivot at the center and is
                        // named after the id.
                        var spr = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.one * 0.5f);
                        spr.name = _socialId;
						_sprite.Set(ResourceProvider.GetSprite(spr));
                    } else if (_socialId == id) {
                        var current = _getter();
                        if (current != null)
						    _sprite.Set(IconPreloader.LoadAvatar(current.UserAvatarInfo, smallAvatar));
                    }
                });
            } else {
                _sprite.Set(IconPreloader.LoadAvatar(info.UserAvatarInfo, smallAvatar));
            }
        }

        void Awake() {
            if (_sprite == null) _sprite = GetComponent<Image>();
			_sprite.enabled = false;
            
            Init(ref _getter);
        }

        #region Binding variables

        private Func<PrivateMailList> _getter;

        [SerializeField]
        private Image _sprite;

        [SerializeField] private bool OnlySocialIcon;
        [SerializeField] private bool smallAvatar;
        #endregion

        private String _socialId;
    }
}
