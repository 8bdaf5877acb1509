/*
 * Shows one calendar event (a boost, a monster kill or an alliance hall stage) as a bindable list
 * entry. Assigning CalendarEvent stores the item and rebinds. Each bindable property then reads
 * the stored item when it is evaluated, and the text, icon and countdown all branch on its Kind.
 * The getters dereference _calendarEvent without a null check, so an item must be assigned before
 * they are read. A click opens the event info popup with the same item.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Events_TabBoostItem : Binding.APropertyBindableBehaviour {
    private CalendarItemData _calendarEvent;

    [Binding.Bindable]
    private AsyncSprite EventIcon => GetIcon();

    [Binding.Bindable]
    private string EventPercent => _calendarEvent.Kind == CalendarEventKind.Boost ? _calendarEvent.KingdomEventDerscriptor.Boost.GetSignStringValue() : string.Empty;

    [Binding.Bindable]
    private string EventName => GetName();

    [Binding.Bindable]
    private string EventDescription => GetDescription();

    [Binding.Bindable]
    private string EventTimer {
        get {
            // The remaining time is the finish time in ticks minus the current UTC ticks. For
            // example, a finish time 90 minutes from now gives a 1:30:00 span, which ToTimerStr
            // turns into the displayed text.
            var finishTimeSpan = new System.TimeSpan(_calendarEvent.FinishTime()).Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks));
            return finishTimeSpan.ToTimerStr();
        }
    }

    [Binding.Bindable(ReturnType = typeof(CalendarEventKind))]
    private System.Enum EventKind => _calendarEvent.Kind;

    /// <summary>
    /// The property is write-only. Each assignment triggers a full rebind, so every bindable
    /// property is recomputed for the new item.
    /// </summary>
    public CalendarItemData CalendarEvent {
        set {
            _calendarEvent = value;
            MakeBindReadyAndRebindAll();
        }
    }

    public void OnItemClick_ShowEventInfo() {
        Game.UI.OpenPopup(PopupId.EventInfoPopup, _calendarEvent);
    }

    private string GetName() {
        switch (_calendarEvent.Kind) {
            case CalendarEventKind.Boost:
                return I2.Loc.ScriptLocalization.Get("BoostEventDescShort");
            case CalendarEventKind.MonsterKill:
                return I2.Loc.ScriptLocalization.Get("MonsterEventDescShort");
            case CalendarEventKind.AllianceHall:
                // The key is built from the enum name of the cast integer state, wrapped as "AH" +
                // name + "Event_Name". The description and icon use the same state name with a
                // different prefix and suffix.
                var key = $"AH{(AllianceHallState) _calendarEvent.CurrentAllianceHallState}Event_Name";
                return I2.Loc.ScriptLocalization.Get(key);
            default:
                return string.Empty;
        }
    }

    private string GetDescription() {
        switch (_calendarEvent.Kind) {
            case CalendarEventKind.Boost:
                return _calendarEvent.KingdomEventDerscriptor.Boost.GetLocalizedName();
            case CalendarEventKind.MonsterKill:
                return I2.Loc.ScriptLocalization.Get("MonsterEventDesc");
            case CalendarEventKind.AllianceHall:
                var key = $"AH{(AllianceHallState) _calendarEvent.CurrentAllianceHallState}Event_Desc";
                return I2.Loc.ScriptLocalization.Get(key);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Kinds not listed here return null, so the icon binding gets no sprite.
    /// </summary>
    private AsyncSprite GetIcon() {
        switch (_calendarEvent.Kind) {
            case CalendarEventKind.Boost:
                return IconPreloader.LoadEventIcon(_calendarEvent.KingdomEventDerscriptor.Boost.Kind);
            case CalendarEventKind.MonsterKill:
                return IconPreloader.LoadEventMonsterIcon(Game.Data.GetMonsterKindStr(_calendarEvent.MonsterKindId));
            case CalendarEventKind.AllianceHall:
                return IconPreloader.LoadExternalSprite($"ah_{(AllianceHallState) _calendarEvent.CurrentAllianceHallState}_event");
            default:
                return null;
        }
    }
}
