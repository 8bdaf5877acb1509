/*
 * Display model for one private mail message. It keeps its own translation cache instead of
 * handing off to another object. Ownership is decided once at construction by comparing the sender
 * with the logged-in user's id, and the time string is formatted then too. Translate fetches on
 * first use and afterwards switches between original and cached text, calling the callback either
 * way.
 */
using System;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.Scripts.Components.GUI.Tabs.Chats
{
    public class PrivateMessageContainer
    {
        private string _translatedText = string.Empty;

        public PrivateMessageContainer(PrivateMailEntry message)
        {
            this.Message = message;
            this.IsMyMessage = State.StartUserInfo.UserId.Equals(message.SenderUserId);
            Translated = false;
            MessageTime = message.TimeUtcTicks.ToHourMinutString();
        }

        public PrivateMailEntry Message { get; private set; }

        public bool IsMyMessage { get; private set; }

        public bool Translated { get; private set; }

        public string MessageTime { get; private set; }

        public float CachedHeight { get; set; }

        /// <summary>
        /// Falls back to the original text until a translation has been set and switched on.
        /// </summary>
        public string MessageText => Translated ? this._translatedText : Message.Text;

        public void Translate(Action onTranslate)
        {
            if (string.IsNullOrEmpty(this._translatedText))
            {
                     I2.Loc.GoogleTranslation.Translate(this.Message.Text, "auto", ChatUtils.GetTranslationLanguage(), res =>
              {
                  _translatedText = res;
                  // Sets rather than flips, so overlapping requests all land on the translated text.
                  Translated = !string.IsNullOrEmpty(res);
                  onTranslate?.Invoke();
              });
                // Returning here keeps a fetch from also flipping the flag below.
                return;
            }

            Translated = !Translated;
            onTranslate?.Invoke();
        }

    }
}
