/*
 * Puts the avatar of a UserShortInfo into a UI Image, making the same social-or-preset choice as
 * the UserInfoCropped binder. Here SocialId is the only social id and the preset comes from
 * UserAvatarInfo. Unlike that binder, Awake leaves the image enabled and Bind never toggles it.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Binding {

	[BindTo(typeof(UserShortInfo))]
	public class UserShortInfoToAvatarBinder : ABinder {

		private Func<UserShortInfo> _getter;

		[SerializeField] private Image _sprite;
		[SerializeField] private bool OnlySocialIcon;
		[SerializeField] private bool smallAvatar;

		private string fbId;

		protected override void Bind(bool init) {
			
			if (_getter() == null) {
				return;
			}

			fbId = string.Empty;

			//use social icon if enabled
			if ((OnlySocialIcon || _getter().UserAvatarInfo.UseSocialIcon) && _getter().SocialId != null) {
				fbId = _getter().SocialId;
				var icon = ResourceProvider.GetSprite(fbId);

				// The cached sprite for the id is set before the prefix check, so for a non-"fb"
				// id it is overwritten right after by the preset avatar.
				_sprite.Set(ResourceProvider.GetSprite(fbId), false);

				if (!fbId.StartsWith("fb")) {
					_sprite.Set(IconPreloader.LoadAvatar(_getter().UserAvatarInfo, smallAvatar), false);
					return;
				}

				if (icon.IsReady) {
					return;
				}

				Game.State.SocialManager.GetSocialTexture2D(fbId, (tex, id) => {
					// Only a texture for the current fbId is used; a result for another id is ignored,
					// and a missing texture shows the preset avatar of the user bound now.
					if (fbId != id) {
						return;
					}
					if (tex != null) {
						var socialSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * .5f);
						socialSprite.name = fbId;

						_sprite.Set(ResourceProvider.GetSprite(socialSprite), false);
					}
					else {
						_sprite.Set(IconPreloader.LoadAvatar(_getter().UserAvatarInfo, smallAvatar), false);
					}
				});
			
			}
			else {
                _sprite.Set(IconPreloader.LoadAvatar(_getter().UserAvatarInfo, smallAvatar), false);
            }
		}

		private void Awake() {
			if (_sprite == null) {
				_sprite = GetComponent<Image>();
			}

			Init(ref _getter, true);
		}
	}
}
