/*
 * Shows the avatar for a chat message in an Image. When the entry asks for a social icon, or
 * OnlySocialIcon forces one, an id starting with "fb" is looked up through ResourceProvider. If
 * that sprite is not ready yet, SocialManager fetches the picture asynchronously. Every other
 * case, and every failed fetch, falls back to the entry's own LoadAvatar picture, small or not
 * according to smallAvatar.
 */
using System;
using BelneVo.Flibustiers.Common.Api;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using UnityEngine;
using UnityEngine.UI;
using BelneVo.Flibustiers.Common.Utils;
using Flibustiers.Client.Assets.System.Core;

namespace Binding {
    [BindTo(typeof(ChatMessageEntry))]
    public class ChatMessageEntryToAvatarBinder : ABinder {
        private Func<ChatMessageEntry> _getter;
        [SerializeField] private Image _sprite;
        [SerializeField] private bool OnlySocialIcon;
        [SerializeField] private bool smallAvatar;

        private string fbId;
        
        protected override void Bind(bool init) {
            // With no entry the image is left untouched, so it stays hidden by Awake until a real
            // message arrives.
            if(_getter() == null) {
                return;
            }
            // Resetting fbId and clearing the sprite stops a previous message's picture from
            // showing while the new one loads.
            fbId = string.Empty;
            _sprite.enabled = true;
            _sprite.Set(null);
            var avatarInfo = _getter().AvatarInfo;
            if (OnlySocialIcon || (avatarInfo != null && avatarInfo.UseSocialIcon)) {
                fbId = _getter().FbId();
                // An empty id, or one without the "fb" prefix, cannot be fetched socially, so the
                // ordinary avatar is used instead.
                if (fbId.IsNullOrEmpty() || !fbId.StartsWith("fb")) {
                    _sprite.Set(_getter().LoadAvatar(smallAvatar));
                    return;
                }
                var sprite = ResourceProvider.GetSprite(fbId);
                _sprite.Set(ResourceProvider.GetSprite(fbId));
                if (sprite.IsReady) {
                    return;
                }

                Game.State.SocialManager.GetSocialTexture2D(fbId, (tex, id) => {
                    // fbId is a field that a later Bind overwrites. A reply for an earlier message
                    // therefore fails this check and leaves the current entry's image alone; a
                    // missing texture gives the entry's own avatar.
                    if (tex != null && fbId == id) {
                        var socialSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.one * 0.5f);
                        socialSprite.name = fbId;
                        _sprite.Set(ResourceProvider.GetSprite(socialSprite));
                    } else if (fbId == id) {
                        _sprite.Set(_getter().LoadAvatar(smallAvatar));
                    }
                });
                return;
            }
            _sprite.Set(_getter().LoadAvatar(smallAvatar));
        }

        private void Awake() {
            if(_sprite == null){
                _sprite = GetComponent<Image>();
            }
            _sprite.enabled = false;
            Init(ref _getter);
        }
    }
}
