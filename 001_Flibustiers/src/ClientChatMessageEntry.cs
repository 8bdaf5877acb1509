/*
 * Client-side wrapper around a server chat message that adds moderation and translation state.
 * Data properties pass through to the wrapped message. The second constructor instead builds a ban
 * notice holding only a user name and the current time. A translation is fetched once and cached;
 * later calls switch between original and cached text, and ResetTranslation clears the cache so
 * the next call fetches again.
 */
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;

public class ClientChatMessageEntry
{
  private readonly ChatMessageEntry _chatMessage;

  public ClientChatMessageEntry(ChatMessageEntry message)
  {
    this._chatMessage = message;
  }

  public ClientChatMessageEntry(UserWithName userWithName)
  {
    this._chatMessage = new ChatMessageEntry()
    {
      UserName = userWithName.Name,
      TimeUtcTicks = TimeSource.Now.Ticks
    };
    // Set only by this constructor; ChatMessageContainer.CreateMessage reads it to choose
    // MessageBan.
    this.IsBanMessage = true;
  }

  [DefaultValue(false)]
  public bool IsBanMessage { get; private set; }

  [DefaultValue(false)]
  public bool IsRemovedByModerator { get; private set; }

  public string Language => this._chatMessage.Language;

  public AllianceMemberRank MemberRank => this._chatMessage.MemberRank;

  public string Text => this._chatMessage.Text;

  public long TimeUtcTicks => this._chatMessage.TimeUtcTicks;

  public UserId UserId => this._chatMessage.UserId;

  public string UserName => this._chatMessage.UserName;

  public uint VipLevel => this._chatMessage.VipLevel;

  public bool Translated { get; private set; }

  public string TranslatedText { get; private set; }

  public ChatMessageEntry Message => this._chatMessage;

  public string GetMessageText()
  {
    string textToTranslate = this.Text;
    if (this.IsRemovedByModerator)
      textToTranslate = ScriptLocalization.ChatModerationMessageRemoved.GetColoredText("#c4b091");
    return textToTranslate;
  }

  public void CheckForModeration(List<UserWithName> banList)
  {
    // Entries without a user id are skipped and keep their current flag.
    if (this.UserId == null)
      return;
    // Ids are compared by their Id value, and the flag is recomputed, so a user missing from the
    // list is cleared.
    this.IsRemovedByModerator = banList.Any<UserWithName>(i => i.UserId.Id == this.UserId.Id);
  }

  public void CheckForModeration(UserWithName bannedUser)
  {
    if (this.UserId == null)
      return;
    // Overwrites the flag, so checking against a different user clears it.
    this.IsRemovedByModerator = this.UserId.Id == bannedUser.UserId.Id;
  }

  public void Translate(Action onTranslate)
  {
    if (string.IsNullOrEmpty(this.TranslatedText))
    {
      // The source language is detected automatically and the target comes from ChatUtils.
      GoogleTranslation.Translate(this.Message.Text, "auto", ChatUtils.GetTranslationLanguage(), res =>
      {
        this.TranslatedText = res;
        // Set rather than toggled, so overlapping requests all land on the translated text.
        this.Translated = !string.IsNullOrEmpty(res);
        Action action = onTranslate;
        if (action == null)
          return;
        action();
      });
    }
    else
    {
      // With a cached translation, no request is made. The first call fetches and shows the
      // translation, the second shows the original, and the third shows the translation again.
      this.Translated = !this.Translated;
      Action action = onTranslate;
      if (action == null)
        return;
      action();
    }
  }

  public void ResetTranslation()
  {
    this.Translated = false;
    this.TranslatedText = null;
  }
}
