/*
 * Popup for sending a message with a subject and a body to all alliance members. Show resets both
 * fields and the character counter, and OnTextChanged recounts from the input field and refreshes
 * the counter text. SendMessageToMembers checks the subject first, then the body. For the first
 * empty one it opens an OK dialog with a localized error; if both are filled, it sends the message
 * and closes all popups.
 */
namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
	using global::Flibustiers.Client.Assets.System.Scripts.Components.GUI;
	using BelneVo.Flibustiers.Common.Api;
	using I2.Loc;
	using UnityEngine;
	using UnityEngine.UI;

	public class AllianceMessageToMembersContent : PopupContent
	{
		[SerializeField] private InputField input;

		[Binding.Bindable]
		public string Subject { get; set; }

		[Binding.Bindable]
		public string Body { get; set; }

		private int _charCount = 0;

		[Binding.Bindable]
		public string CharCounterText => $"({this._charCount}/{500})";

		protected override void Show(object data)
		{
			this.Subject = this.Body = string.Empty;
			this._charCount = 0;
			this.MakeBindReadyAndRebindAll();
			base.Show(data);
		}

		public void OnTextChanged(string str)
		{
			// Counts the serialized InputField's current text; the str argument is not used.
			this._charCount = this.input.text.Length;
			this.RaisePropertyChanged(nameof(this.CharCounterText));
		}

		public void SendMessageToMembers()
		{
			if (string.IsNullOrEmpty(this.Subject))
			{
				global::Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.OkDialogPopUp,
					new OkContent.Data { Content = ScriptLocalization.Get("ErrorSubjectIsEmpty") });

				return;
			}

			if (string.IsNullOrEmpty(this.Body))
			{
				global::Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.OkDialogPopUp,
					new OkContent.Data { Content = ScriptLocalization.Get("ErrorMessageIsEmpty") });

				return;
			}

			global::Flibustiers.Client.Assets.System.Core.Game.Rpc.SendAllianceMessage(new AllianceMessageToAllMembers
			{
				MessageSubject = this.Subject,
				MessageBody = this.Body,
			});
			global::Flibustiers.Client.Assets.System.Core.Game.UI.Manager.CloseAllPopups(this);
		}
	}
}
