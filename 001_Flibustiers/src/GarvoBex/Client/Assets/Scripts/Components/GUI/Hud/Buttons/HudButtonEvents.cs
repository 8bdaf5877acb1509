/*
 * Drives the HUD events button. It binds a countdown built from the calendar's minimum timer and
 * an icon that cycles through calendar events and action-event ladders. Calendar changes only
 * re-raise the ShowEventsTimer binding. A repeating call every 15 seconds steps the icon to the
 * next event, and clicking opens the events tab.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using UnityEngine.UI;
using Graphic = UnityEngine.UI.Graphic;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    public class HudButtonEvents : AHudControl
    {
        /// <summary>
        /// Index of the event whose icon is shown, counted in the combined list from
        /// GetCalendarEventsList; it wraps back to 0 past the end.
        /// </summary>
        private int eventIconIndex;


        [Bindable]
        private bool ShowEventsTimer { get; set; }

        [Bindable]
        private string TimerEventsText
        {
            get { return Game.State.EventsCalendarManager.GetMinTimer().ToTimerStr(true); }
        }

        [Bindable]
        private AsyncSprite EventIcon
        {
            get
            {
                var eventsList = GetCalendarEventsList();

                // The list is never null because GetCalendarEventsList substitutes an empty one.
                // The index check covers a list that shrank after the index advanced; in that case
                // no icon is shown.
                if (eventsList == null || eventIconIndex >= eventsList.Count)
                    return null;

                AsyncSprite resultIcon = null;

                // The icon source depends on the event kind, and any other kind leaves the result
                // null.
                switch (eventsList[eventIconIndex].Kind)
                {
                    case CalendarEventKind.Everyday:
                        resultIcon = IconPreloader.LoadEventIcon(eventsList[eventIconIndex].KingdomEventDerscriptor.Boost.Kind);
                        break;
                    case CalendarEventKind.Monster:
                        resultIcon = IconPreloader.LoadEventMonsterIcon(Data.GetMonsterKindStr(eventsList[eventIconIndex].MonsterKindId));
                        break;
                    case CalendarEventKind.LadderEvent:
                        resultIcon = IconPreloader.LoadEventIcon(eventsList[eventIconIndex].LadderId.DescriptorId.GoalKind);
                        break;
                }

                return resultIcon;
            }
        }

        private void UpdateEventIconIndex()
        {
            eventIconIndex++;

            var ev = GetCalendarEventsList();
            var evcount = ev.Count;

            // Example: with 3 events, index 2 becomes 3, which is not below 3, so it wraps to 0.
            // With an empty list, the index goes to 1 and then back to 0.
            if (eventIconIndex >= evcount)
                eventIconIndex = 0;

            // The binding re-reads EventIcon for the new index.
            RaisePropertyChanged("EventIcon");
        }

        private List<CalendarItemData> GetCalendarEventsList()
        {
            List<CalendarItemData> eventsList = Game.State.EventsCalendarManager.GetEvents() ?? new List<CalendarItemData>();

            // Ordinary events come first and action-event ladders follow, so the icon index runs
            // over both in that order.
            List<CalendarItemData> raidsList = Game.State.EventsCalendarManager.GetLadders(LadderTimeKind.ActionEvent);

            if (raidsList != null)
                eventsList.AddRange(raidsList);
            return eventsList;
        }

        private void OnCalendarChanged()
        {
            RaisePropertyChanged("ShowEventsTimer");
        }


        protected override void OnInitialize()
        {
            Game.State.EventsCalendarManager.ListenEventsCalendarChanged(_lifetime, OnCalendarChanged);

            // The method is looked up by name: the first call comes after 15 s, then one every 15
            // s. Renaming UpdateEventIconIndex would silently stop the cycling.
            InvokeRepeating("UpdateEventIconIndex", 15, 15);

            MakeBindReadyAndRebindAll();
        }

        public void OpenEvents()
        {
            UI.GetTab<Events_Tab>(WindowId.Events).Open();
        }
    }
}
