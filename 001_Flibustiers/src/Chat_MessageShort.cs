/*
 * Renders a compact one-line chat message from a raw ChatMessageEntry. Init builds the time string
 * and a single rich-text line: the colored sender name followed by the message. It then binds. The
 * strings are computed once, so later changes to the entry are not shown until Init is called
 * again.
 */
using System;
using Binding;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;

public class Chat_MessageShort : APropertyBindableBehaviour
{
    #region Serialize fields

    [SerializeField]
    protected TextEx _text;

    [SerializeField]
    protected Text _time;

    #endregion
    #region Private fields

    private ChatMessageEntry _message;
    private bool _isAlliance;

    private string _textTime = string.Empty;
    private string _textMessage = string.Empty;
    
    #endregion

    #region Bind properties

    [Bindable]
    protected virtual string TimeText
    {
        get { return _textTime; }
    }

    [Bindable]
    protected virtual string Message
    {
        get { return _textMessage; }
    }

    [Bindable]
    protected virtual string VipLevel
    {
        get { return _message.VipLevel.ToString(); }
    }

    [Bindable]
    protected virtual bool IsVip
    {
        get { return _message.VipLevel != 0; }
    }

    [Bindable]
    protected virtual bool IsAlliance { get; set; }

    [Bindable]
    protected virtual AsyncSprite RankIcon
    {
        get { return IconPreloader.LoadAllianceRankSmallIcon(_message.MemberRank); }
    }

    #endregion

    public void Init(ClientChatMessageEntry msg, bool isAlliance = false)
    {
        _message = msg.Message;
        _isAlliance = isAlliance;
        IsAlliance = isAlliance;
        
        _textMessage = GetMessageText();
        _textTime = _message.TimeUtcTicks.ToHourMinutString();
        
        MakeBindReadyAndRebindAll();
    }

    protected string GetMessageText()
    {
        string message = string.Empty;

        // ATTENTION: \0 могут приходить с сервера, иначе текст отображается некорректно
        var name = _message.UserName.Replace("\0", string.Empty); 
        var text = _message.Text.Replace("\0", string.Empty); 
        
        // Line breaks become spaces so the message stays on one line; for example, "hi\r\nall"
        // becomes "hi  all".
        text = text.Replace("\r", " ").Replace("\n", " ");

        // Wraps the name in a Unity rich-text color tag using the hex string from GetNameColor,
        // then appends the text after a space.
        message += string.Format("<color={0}>{1}</color> {2}", 
                                 GetNameColor(),
                                 name, 
                                 text);
        return message;
    }

    private string GetNameColor()
    {
        // The message counts as the player's own when the sender's user id equals the logged-in
        // player's id, which picks the own-name color.
        var isMy = _message.UserId.Equals(Flibustiers.Client.Assets.System.Core.Game.State.StartUserInfo.UserId);
        return (isMy ? Flibustiers.Client.Assets.System.Core.Game.UI.ChatNameMy : Flibustiers.Client.Assets.System.Core.Game.UI.ChatNameOthers).ToRGBHex();
    }
}
