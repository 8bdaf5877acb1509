using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chat input that sends messages and can add map location tags.
/// </summary>
public class ChatBottomSendPanel : APropertyBindableBehaviour
{
    [Bindable]
    private string InputMessage { get; set; }

    public void SendChatMessage()
    {
        // Empty input is never sent; whitespace-only input is.
        if (string.IsNullOrEmpty(InputMessage))
        {
            return;
        }
        if (OnSendMessage != null)
        {
            OnSendMessage(InputMessage);
        }
    }

    public void ClearInputMessage()
    {
        InputMessage = string.Empty;
    }

    public void AddMarkerToMessage()
    {
        Game.UI.GetTab<Kingdom_MarkersTab>(WindowId.Markers, 0).OpenForSelect(new Action<Point>(OnSelectLOcation));
    }

    public void OnSelectLOcation(Point location)
    {
        // Appends a tag such as "<loc pos=12,34>"; the text already typed is kept.
        InputMessage += string.Format("<loc pos={0},{1}>", location.x, location.y);
    }

    /// <summary>
    /// Receives the text on send; this panel does not clear the input itself.
    /// </summary>
    public Action<string> OnSendMessage;
}
