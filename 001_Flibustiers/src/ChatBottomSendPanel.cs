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
        RaisePropertyChanged("InputMessage");
    }

    public void AddMarkerToMessage()
    {
        Game.UI.GetTab<Kingdom_MarkersTab>(WindowId.Markers, 0).OpenForSelect(new Action<Point>(OnSelectLOcation));
    }

    public void OnSelectLOcation(Point location)
    {
        // Appends a tag such as "<loc pos=12,34>"; the text already typed is kept, and the input
        // field is rebound to show it.
        InputMessage += string.Format("<loc pos={0},{1}>", location.x, location.y);
        RaisePropertyChanged("InputMessage");
    }

    /// <summary>
    /// Receives the text on send; this panel does not clear the input itself.
    /// </summary>
    public Action<string> OnSendMessage;
}
