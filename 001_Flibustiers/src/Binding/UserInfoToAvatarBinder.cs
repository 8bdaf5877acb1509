/*
 * Puts a user's avatar into a UI Image, preferring a downloaded social picture and falling back to
 * a preset avatar from IconPreloader. Bind reads the bound UserInfoCropped through the getter. Ids
 * beginning with "fb" are looked up in ResourceProvider and, if that sprite is not ready, fetched
 * with SocialManager.GetSocialTexture2D, whose callback may arrive after later Binds. The fbId
 * field ties each callback to the latest Bind.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Binding {

    [BindTo(typeof(UserInfoCropped))]
    public class UserInfoToAvatarBinder : ABinder {

        private Func<UserInfoCropped> _getter;

        [SerializeField] private Image _sprite;
        [SerializeField] private bool OnlySocialIcon;
        [SerializeField] private bool smallAvatar;
        
        private string fbId;

        /// <summary>
        /// A null user leaves the image as it is, so it stays hidden if no earlier Bind has shown
        /// it.
        /// </summary>
        protected override void Bind(bool init) {
            if (_getter() == null) {
                return;
            }

            fbId = string.Empty;
            _sprite.enabled = true;
            _sprite.Set(null, false);
            var avatarInfo = _getter().UserAvatarInfo;

            //use social icon if enabled
            if (OnlySocialIcon || avatarInfo != null && avatarInfo.UseSocialIcon) {
                // FbId() is used when present and SocialId is the fallback.
                fbId = _getter().FbId().IsNullOrEmpty()
                    ? _getter().SocialId
                    : _getter().FbId();
                if (fbId.IsNullOrEmpty() || !fbId.StartsWith("fb")) {
                    _sprite.Set(IconPreloader.LoadAvatar(_getter(), smallAvatar), false);
                    return;
                }

                var icon = ResourceProvider.GetSprite(fbId);
                _sprite.Set(ResourceProvider.GetSprite(fbId), false);

                if (icon.IsReady) {
                    return;
                }

                Game.State.SocialManager.GetSocialTexture2D(fbId, (tex, id) => {
                    // A result whose id no longer equals fbId comes from a download started by an
                    // earlier Bind and is ignored. A missing texture falls back to the preset avatar
                    // of the user bound now.
                    if (fbId != id) {
                        return;
                    }
                    if (tex != null && fbId == id) {
                        var socialSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * .5f);
                        socialSprite.name = fbId;

                        _sprite.Set(ResourceProvider.GetSprite(socialSprite), false);
                    }
                    else {
                        _sprite.Set(IconPreloader.LoadAvatar(_getter(), smallAvatar), false);
                    }
                });
            }
            else {
                _sprite.Set(IconPreloader.LoadAvatar(_getter(), smallAvatar), false);
            }
        }

        private void Awake() {
            
            if (_sprite == null) {
                _sprite = GetComponent<Image>();
            }

            _sprite.enabled = false;

            Init(ref _getter, true);
        }
    }
}
