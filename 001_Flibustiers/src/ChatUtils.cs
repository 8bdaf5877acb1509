using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;

/// <summary>
/// Text rules for chat input and the building of the chat list rows: messages oldest first, a day
/// divider before the first message of each day, and the load-older button at the top of history.
/// </summary>
public static class ChatUtils
{
    public static bool MessageIsEmpty(string text)
    {
        return string.IsNullOrWhiteSpace(text);
    }

    public static string NormalizeMessage(string text)
    {
        return text == null ? string.Empty : text.Trim();
    }

    /// <summary>
    /// The client ships no word list, so the text is posted as typed.
    /// </summary>
    public static string WordsCensor(string text)
    {
        return text;
    }

    public static string GetTranslationLanguage()
    {
        return I2.Loc.LocalizationManager.CurrentLanguageCode;
    }

    public static void AddNewMessage(ref List<ChatMessageContainer> items, ClientChatMessageEntry message)
    {
        AddRow(items, ChatMessageContainer.CreateMessage(message));
    }

    /// <summary>
    /// History comes oldest first; it is put before the rows already shown, under a new loader
    /// built from the oldest message, and the day dividers are laid out again.
    /// </summary>
    public static void AddHistoryMessages(ref List<ChatMessageContainer> items, List<ClientChatMessageEntry> messages)
    {
        var result = new List<ChatMessageContainer>();
        result.Add(ChatMessageContainer.CreateLoader(messages[0]));

        foreach (var message in messages)
        {
            AddNewMessage(ref result, message);
        }
        foreach (var item in items)
        {
            if (item.IsMessage)
            {
                AddRow(result, item);
            }
        }

        items = result;
    }

    private static void AddRow(List<ChatMessageContainer> items, ChatMessageContainer row)
    {
        var last = LastMessage(items);
        if (last == null || last.Message.GetDayStr() != row.Message.GetDayStr())
        {
            items.Add(ChatMessageContainer.CreateLine(row.ClientMessage));
        }
        items.Add(row);
    }

    private static ChatMessageContainer LastMessage(List<ChatMessageContainer> items)
    {
        for (var i = items.Count - 1; i >= 0; i--)
        {
            if (items[i].IsMessage)
            {
                return items[i];
            }
        }
        return null;
    }
}
