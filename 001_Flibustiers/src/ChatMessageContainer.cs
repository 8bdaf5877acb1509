/*
 * Wraps one client chat entry as a row of the chat list, and decides when it is created whether
 * the row is a message, a day separator or a "load more" placeholder. Each of the three static
 * factories sets EntryType and only the fields that kind of row uses. Message rows get a formatted
 * time and an ownership flag. Separator rows get LineBreakData built from the message's day.
 * Loader rows keep only the message. Display text follows the wrapped entry's translation state,
 * so Translate hands off to ClientChatMessageEntry and the callback tells the caller to refresh.
 */
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using System;

public class ChatMessageContainer
{
  public float CachedHeight;
  private string _translatedText = string.Empty;

  public ClientChatMessageEntry ClientMessage { get; private set; }

  public ChatMessageEntry Message { get; private set; }

  public bool IsMyMessage { get; private set; }

  public bool Translated => ClientMessage.Translated;

  /// <summary>
  /// Reads the flag and text from ClientMessage on every access, so toggling translation there
  /// changes this text without rebuilding the container.
  /// </summary>
  public string MessageText => Translated ? ClientMessage.TranslatedText : Message.Text;

  public string MessageTime { get; private set; }

  public string MessageUserName => Message.UserName;

  /// <summary>
  /// Any nonzero level counts. For example, 0 gives false and 3 gives true.
  /// </summary>
  public bool VipIsActive => Message.VipLevel != 0U;

  public string VipLevel => Message.VipLevel.ToString();

  public LineBreakData LineData { get; private set; }

  public bool IsMessage
  {
    get
    {
      // True for MessageMy, MessageOther and MessageBan; false for LineBreak and Loader rows.
      if (EntryType != ChatEntryType.MessageMy && EntryType != ChatEntryType.MessageOther)
        return EntryType == ChatEntryType.MessageBan;
      return true;
    }
  }

  public ChatEntryType EntryType { get; private set; }

  public static ChatMessageContainer CreateMessage(ClientChatMessageEntry message)
  {
    ChatMessageContainer messageContainer = new ChatMessageContainer();
    messageContainer.ClientMessage = message;
    messageContainer.Message = message.Message;
    messageContainer.MessageTime = message.TimeUtcTicks.ToHourMinutString();
    messageContainer.IsMyMessage = Flibustiers.Client.Assets.System.Core.Game.State.IsPlayer(message.UserId);
    // The ban check comes first, so a ban entry stays MessageBan even when its user is the current
    // player.
    if (message.IsBanMessage)
      messageContainer.EntryType = ChatEntryType.MessageBan;
    else
      messageContainer.EntryType = messageContainer.IsMyMessage ? ChatEntryType.MessageMy : ChatEntryType.MessageOther;
    return messageContainer;
  }

  public static ChatMessageContainer CreateLine(ClientChatMessageEntry message)
  {
    ChatMessageContainer messageContainer = new ChatMessageContainer();
    messageContainer.ClientMessage = message;
    messageContainer.Message = message.Message;
    // The separator text comes from the message's day string, and LineBreakData decides whether
    // that text is a localization key.
    messageContainer.LineData = new LineBreakData(messageContainer.Message.GetDayStr());
    messageContainer.EntryType = ChatEntryType.LineBreak;
    return messageContainer;
  }

  public static ChatMessageContainer CreateLoader(ClientChatMessageEntry message)
  {
    // A loader row has no MessageTime or LineData; the message is kept because ChatPageLoader.Init
    // reads its TimeUtcTicks.
    return new ChatMessageContainer()
    {
      ClientMessage = message,
      Message = message.Message,
      EntryType = ChatEntryType.Loader
    };
  }

  public void Translate(Action onTranslate)
  {
    this.ClientMessage.Translate(onTranslate);
  }
}
