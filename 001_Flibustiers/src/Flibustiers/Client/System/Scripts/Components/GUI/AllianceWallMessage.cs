/*
 * One alliance wall message with the author's avatar, name and date, the message text, and
 * controls for selection, deletion and translation. Init records the message and the selection
 * callback, then works out whether the player wrote the message and may select it. The Translated
 * property swaps the text for a translation and back.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI
{
	public class AllianceWallMessage : APropertyBindableBehaviour
	{
		private AllianceWallMessageDescriptor _message;

		private bool _isSelected;
		private Action _onSelect;

		private bool _translated;

		private string _text = string.Empty;

		[Bindable]
		public bool IsOwnMessage { get; set; }

		[Bindable]
		public bool IsSelectable { get; set; }

		[Bindable]
		public bool IsSelected
		{
			get { return _isSelected; }
			// Calls the selection callback on every assignment, even when the value does not
			// change.
			set
			{
				_isSelected = value;

				if (_onSelect != null)
				{
					_onSelect();
				}
			}
		}

		[Bindable]
		public AsyncSprite AuthorAvatar => IconPreloader.LoadAvatar(_message.Author, false);

		[Bindable]
		public string AuthorName => _message.Author.UserName;
		
		[Bindable]
		public string MessageDate => _message.Date.ToDateTimeString();
		
		[Bindable]
		public string Text => _text;

		[Bindable]
		protected virtual bool Translated
		{
			get { return _translated; }
			set 
			{
				// The text swap is requested before the flag itself changes.
				Translate(value);
				_translated = value;
			}
		}

		public AllianceWallMessageId MessageId => _message.AllianceMessageId;

		public void Init(AllianceWallMessageDescriptor message, Action onSelect)
		{
			_message = message;
			_onSelect = onSelect;

			_text = _message.Text;

			var myId = Game.State.StartUserInfo;

			// IsOwnMessage is only ever set to true here, never cleared.
			if (myId.UserId.Equals(_message.Author.UserId))
			{
				IsOwnMessage = true;
			}

			// A message is selectable when the player may manage the wall and it belongs to their
			// own alliance, or when they wrote it.
			IsSelectable = Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AllianceWall) &&
			                   Game.State.AlliancesManager.IsMyAlliance(message.AllianceMessageId.AllianceId);

			IsSelectable |= IsOwnMessage;

			MakeBindReadyAndRebindAll();
		}

		public void DeleteMessage()
		{
			if (_message == null)
			{
				return;
			}
			
			// The id set is built now, and the delete request is sent only if the player confirms.
			var messageToDelete = new AllianceWallMessageIds()
			{
				AllianceId = _message.AllianceMessageId.AllianceId,
				MessageIds = new[] { _message.AllianceMessageId.Id }
			};

			Game.UI.Manager.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data()
			{
				Title = ScriptLocalization.AttentionTitle,
				Content = ScriptLocalization.Get("DeleteWallMessageConfirm"),
				AcceptEvent = () =>
				{
					Game.Rpc.DeleteAllianceWallMessage(messageToDelete);
				}
			});
		}

		public void ShowUserInfo()
		{
			var myId = Game.State.StartUserInfo;

			// Opens the author's info only for other players.
			if (!myId.UserId.Equals(_message.Author.UserId))
			{
				_message.Author.ShowInfo();
            }
		}

		protected virtual void Translate(bool translated)
		{
			// The translation arrives through a callback, which then refreshes Text; switching off
			// restores the original text at once.
			if (translated)
			{
				 I2.Loc.GoogleTranslation.Translate(_message.Text, "auto", ChatUtils.GetTranslationLanguage(), translatedText =>
				{
					_text = translatedText;
					RaisePropertyChanged("Text");
				});
			}
			else
			{
				_text = _message.Text;
				RaisePropertyChanged("Text");
			}
		}
	}
}
