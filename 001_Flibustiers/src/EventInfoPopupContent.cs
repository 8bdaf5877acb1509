/*
 * Shows details for one calendar event and fills a sprite, title, long and short description, plus
 * a countdown, according to the event kind. Open takes the event data, sets the bound text and
 * icon once per kind, then binds and opens the base popup. Only the timer is computed on each
 * rebind, from the stored event's finish time against the current UTC clock.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using JetBrains.Annotations;
using AsyncSprite = UnityEngine.AsyncSprite;

public class EventInfoPopupContent : PopupContent
{
    /// <summary>
    /// Kept so that EventInfoTimer can recompute the remaining time after Open returns.
    /// </summary>
    private CalendarItemData _event;


    [Bindable]
    private AsyncSprite EventInfoSprite { get; set; }

    [Bindable]
    private string EventInfoTitle { get; set; }

    [Bindable]
    private string EventInfoDescription { get; set; }

    [Bindable]
    private string EventInfoDescriptionShort { get; set; }

    [Bindable]
    private string EventInfoTimer
    {
        get
        {
            if (_event == null)
            {
                return string.Empty;
            }

            // FinishTime() is taken as a tick count and the current UTC ticks are subtracted, so
            // an event that has already ended yields a negative span.
            TimeSpan diff;
            TimeSpan finish = new TimeSpan(_event.FinishTime());
            diff = finish.Subtract(new TimeSpan(DateTime.UtcNow.Ticks));
            return diff.ToTimerStr();
        }
    }

    public override void Open(object data = null)
    {
        CalendarItemData eventData = data as CalendarItemData;
        // Data that is not a CalendarItemData stops here without opening the popup.
        if (eventData == null)
        {
            return;
        }

        _event = eventData;

        // A kind without a case leaves the bound properties with whatever values a previous Open
        // set.
        switch (eventData.Kind)
        {
            case CalendarEventKind.KingdomEvent:
                SimpleBoostValue badge = _event.KingdomEventDerscriptor.Boost;
                EventInfoSprite = IconPreloader.LoadEventIcon(badge.Kind);
                // The boost value is divided as an integer, e.g. 150 becomes 15 and 155 also
                // becomes 15, before being placed into the localized format string.
                EventInfoTitle = string.Format(badge.GetLocalizedEventDescription(), badge.Value / 10);
                EventInfoDescription = string.Format(badge.GetLocalizedDescription1(), badge.Value / 10);
                EventInfoDescriptionShort = ScriptLocalization.Get("BoostEventDescShort");
                // Each case also sets the inherited _titleText to a fixed per-kind string.
                _titleText = "bonus_info";
                break;
            case CalendarEventKind.Alerts:
                EventInfoSprite = IconPreloader.LoadEventMonsterIcon(Game.Data.GetMonsterKindStr(_event.MonsterKindId));
                EventInfoTitle = ScriptLocalization.Get("MonsterEventDesc");
                EventInfoDescription = ScriptLocalization.Get("MonsterEventDescFull");
                EventInfoDescriptionShort = ScriptLocalization.Get("MonsterEventDescShort");
                _titleText = "Invaders_Name";
                break;
            case CalendarEventKind.AllianceHall:
                // The alliance hall state is inserted into the sprite name and each localization
                // term, so every state needs matching entries for all four.
                EventInfoSprite = IconPreloader.LoadExternalSprite(string.Format("ah_{0}_event", _event.CurrentAllianceHallState));
                EventInfoTitle = ScriptLocalization.Get(string.Format("AH{0}Event_Name", _event.CurrentAllianceHallState));
                EventInfoDescription = ScriptLocalization.Get(string.Format("AH{0}Event_DescFull", _event.CurrentAllianceHallState));
                EventInfoDescriptionShort = ScriptLocalization.Get(string.Format("AH{0}Event_Desc", _event.CurrentAllianceHallState));
                _titleText = "AHEvent_Name";
                break;
        }
        MakeBindReadyAndRebindAll();
        base.Open(data);
    }
}
