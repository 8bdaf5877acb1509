/*
 * Turns server and game-state events into ClientNotification objects and keeps them in a small
 * queue that the UI reads. Init has to be called with a listener; it registers one handler per
 * event source on the manager's own lifetime. Each handler filters its event, builds a localized
 * text or reward notification and hands it to Notify, which appends it and fires a payload-free
 * signal. Consumers subscribe to that signal, read the head with GetNextNotification and must
 * remove it themselves with SetNotificationIsReaded. Nothing leaves the queue any other way except
 * Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Map.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ClientNotificationManager
    {
        /// <summary>
        /// Lifetime passed in at construction; it owns the signal and every subscription made in
        /// Subscribe, so handlers stay registered until it ends.
        /// </summary>
        private readonly Lifetime _lifetime;
        /// <summary>
        /// Pending notifications in arrival order; index 0 is the one shown next. Notify caps it at
        /// four entries.
        /// </summary>
        private readonly List<ClientNotification> _queueNotification = new List<ClientNotification>();
        private readonly Signal _onNewNotification;
        /// <summary>
        /// Stored and returned as is; SetNotificationPreferences replaces the whole object rather
        /// than changing its fields.
        /// </summary>
        private NotificationPreferences _notificationPreferences = new NotificationPreferences();

        public ClientNotificationManager(Lifetime lifetime)
        {
            _lifetime = lifetime;
            _onNewNotification = new Signal(lifetime);
        }

        public bool HaveNotifications => _queueNotification.Count > 0;
        public NotificationPreferences NotificationPreferences => _notificationPreferences;

        /// <summary>
        /// The signal carries no data, so a subscriber learns only that something was queued and
        /// must pull it with GetNextNotification. The subscriber's lifetime is separate from the
        /// manager's and ends only that subscription.
        /// </summary>
        public void SubscribeOnNewNotification(Lifetime lifetime, Action action)
        {
            _onNewNotification.Subscribe(lifetime, action);
        }

        /// <summary>
        /// Empties the queue without firing the signal, so subscribers get no call for the removal.
        /// </summary>
        public void Clear()
        {
            _queueNotification.Clear();
        }

        public void SetNotificationPreferences(NotificationPreferences state)
        {
            _notificationPreferences = state;
        }

        /// <summary>
        /// Must run after Game.State's report, campaign and alliance shop managers exist, since
        /// Subscribe reaches them directly. Each call registers another full set of handlers, so
        /// one event would be queued once per call.
        /// </summary>
        public void Init(INotifyServiceListener listener)
        {
            Subscribe(_lifetime, listener);
        }

        /// <summary>
        /// Peeks without removing: repeated calls return the same notification until it is marked
        /// read. Returns null on an empty queue.
        /// </summary>
        public ClientNotification GetNextNotification()
        {
            return _queueNotification.Count > 0 ? _queueNotification[0] : null;
        }

        /// <summary>
        /// Null or unknown notifications are ignored. ClientNotification does not override Equals,
        /// so the lookup and removal match by reference, and only the exact instance returned by
        /// GetNextNotification is removed.
        /// </summary>
        public void SetNotificationIsReaded(ClientNotification notif)
        {
            if (notif != null && _queueNotification.Contains(notif))
                _queueNotification.Remove(notif);
        }

        /// <summary>
        /// Passing null items gives a text-only notification with no reward list and the None
        /// event.
        /// </summary>
        public void ShowCustomTextNotification(string text)
        {
            Notify(new ClientNotification(NotificationEvent.None, text, null));
        }

        public void ShowCustomRewardNotification(NotificationEvent eventType, List<InventoryItem> rewardItems)
        {
            Notify(new ClientNotification(eventType, rewardItems));
        }

        /// <summary>
        /// Every handler funnels through here. The check runs before adding, so the queue grows to
        /// at most four: with three queued the item is added (making four), and with four queued
        /// the new one is dropped silently and no signal fires.
        /// </summary>
        private void Notify(ClientNotification notif)
        {
            if (_queueNotification.Count > 3)
                return;
            _queueNotification.Add(notif);
            _onNewNotification.Fire();
        }

        /// <summary>
        /// Nine handlers come from the server listener and four from Game.State managers, all bound
        /// to the same lifetime.
        /// </summary>
        private void Subscribe(Lifetime lifetime, INotifyServiceListener listener)
        {
            listener.SubscribeDailyQuestStatusChanged(lifetime, OnDailyQuestStatusChanged);
            listener.SubscribeInventoryDelta(lifetime, OnInventoryChanged);
            listener.SubscribeBuildingChanged(lifetime, OnBuildingChanged);
            listener.SubscribeGemFuseQueueChanged(lifetime, OnGemFused);
            listener.SubscribeCraftQueueChanged(lifetime, OnItemCrafted);
            listener.SubscribeResearchChanged(lifetime, OnResearchFinished);
            listener.SubscribeCityArmyChanged(lifetime, OnTrainFinished);

            listener.SubscribeMarchStatusChanged(lifetime, OnMarchChanged);

            listener.SubscribePrivateMailReceived(lifetime, OnPrivateMailRecived);

            Game.State.ReportsManager.ListenNewReportAdded(lifetime, OnReportReceive);
            Game.State.CampaignManager.SubscribeOnQuestCompleted(lifetime, OnCampaignQuestCompleted);
            Game.State.CampaignManager.SubscribeOnActCompleted(lifetime, OnCampaignActCompleted);
            Game.State.AllianceShop.ListenOnPointsChanged(lifetime, OnAllianceShopPointsChanged);
        }

        /// <summary>
        /// An empty loot bag produces nothing, which also lets the GoldShopPurchase case call First
        /// without failing. Kinds not listed in the switch are ignored.
        /// </summary>
        private void OnInventoryChanged(InventoryDeltaNotification notif)
        {
            if (notif.LootBag.IsEmpty())
                return;
            switch (notif.Kind)
            {
                // Several kinds share one event: LootChestOpened, TimerChestPayment and
                // IngameChestUnlocking all become LootChestOpened, and both daily quest escalation
                // and collection become DailyChestOpened.
                case InventoryDeltaKind.LootChestOpened:
                    Notify(new ClientNotification(NotificationEvent.LootChestOpened, notif.LootBag.Items));
                    break;
                case InventoryDeltaKind.DailyQuestCollection:
                    Notify(new ClientNotification(NotificationEvent.DailyQuestCollected, notif.LootBag.Items));
                    break;
                case InventoryDeltaKind.DailyQuestEscalated:
                    Notify(new ClientNotification(NotificationEvent.DailyChestOpened, notif.LootBag.Items));
                    break;
                case InventoryDeltaKind.DailyQuestCollected:
                    Notify(new ClientNotification(NotificationEvent.DailyChestOpened, notif.LootBag.Items));
                    break;
                // Skirmish rewards go through OnLootChestOpened, which adds a localized message on
                // top of the item list.
                case InventoryDeltaKind.SkirmishReward:
                    OnLootChestOpened(notif);
                    break;
                case InventoryDeltaKind.CraftSuccessful:
                    Notify(new ClientNotification(NotificationEvent.ItemCrafted, notif.LootBag.Items));
                    break;
                case InventoryDeltaKind.GemFused:
                    Notify(new ClientNotification(NotificationEvent.GemFused, notif.LootBag.Items));
                    break;
                // Produces one text notification per applied card instead of a single reward
                // entry.
                case InventoryDeltaKind.CardApplied:
                    OnCardApplied(notif);
                    break;
                case InventoryDeltaKind.MarchRewardCollection:
                    Notify(new ClientNotification(NotificationEvent.MarchArrived, notif.LootBag.Items));
                    break;
                case InventoryDeltaKind.MoneyCollectionForReal:
                    Notify(new ClientNotification(NotificationEvent.Purchased, notif.LootBag.Items));
                    break;
                case InventoryDeltaKind.ConvoyCollection:
                    Notify(new ClientNotification(NotificationEvent.ConvoyArrived, notif.LootBag.Items));
                    break;
                case InventoryDeltaKind.GemFusingCollection:
                    Notify(new ClientNotification(NotificationEvent.GemFused, notif.LootBag.Items));
                    break;
                case InventoryDeltaKind.TimerChestPayment:
                    Notify(new ClientNotification(NotificationEvent.LootChestOpened, notif.LootBag.Items));
                    break;
                case InventoryDeltaKind.IngameChestUnlocking:
                    Notify(new ClientNotification(NotificationEvent.LootChestOpened, notif.LootBag.Items));
                    break;
                // Only the first item of the bag is named, in white, inside the localized
                // template; any further items are not mentioned.
                case InventoryDeltaKind.GoldShopPurchase:
                    string consoleString = ScriptLocalization.BoughtForGold_Notif;
                    var boughtItem = notif.LootBag.Items.First();
                    consoleString = string.Format(consoleString,
                        boughtItem.GetLocalizedName().GetColoredText(Color.white));
                    Notify(new ClientNotification(NotificationEvent.Purchased, consoleString));
                    break;
            }
        }

        /// <summary>
        /// Zero means no change and is skipped. The same amount is granted as both loyalty and
        /// prestige points, so an amount of 50 yields two reward items of 50 each.
        /// </summary>
        private void OnAllianceShopPointsChanged(ulong amount)
        {
            if (amount == 0)
                return;
            var items = new List<InventoryItem>()
            {
                new InventoryItem(new ItemId(ItemKind.LoyaltyPoints).ToString(), amount),
                new InventoryItem(new ItemId(ItemKind.PrestigePoints).ToString(), amount)
            };
            Notify(new ClientNotification(NotificationEvent.AllianceMembersHelped, items));
        }

        /// <summary>
        /// Skips senders for whom MapUtility.IsPlayer returns true.
        /// </summary>
        private void OnPrivateMailRecived(PrivateMailNotification notification)
        {
            if (MapUtility.IsPlayer(notification.FromUserId))
                return;
            // If the current window's private chat tab is active and already talking to this
            // sender, the message is on screen and no notification is queued.
            var genericWindow = Game.UI.Manager.GetCurrentController() as GenericWindow;
            if (genericWindow != null)
            {
                var privateTab = genericWindow.GetTab(typeof(Chat_PrivateTab)) as Chat_PrivateTab;
                if (privateTab != null && privateTab.isActiveAndEnabled)
                {
                    if (privateTab.Responder.Equals(notification.FromUserId))
                        return;
                }
            }

            // Text notification formatted as "sender name: message text".
            Notify(new ClientNotification(NotificationEvent.PrivateMailReceived,
                $"{notification.FromUserName}: {notification.Text}"));
        }

        /// <summary>
        /// Only system reports are considered; they are looked up by id in SystemReportsCache, and
        /// a report missing from the cache or already read is skipped.
        /// </summary>
        private void OnReportReceive(ulong reportId, ReportsManager.ReportType reportType)
        {
            ReportWrapperWithId report = null;
            if (reportType == ReportsManager.ReportType.system)
            {
                report = Game.State.ReportsManager.SystemReportsCache.Find(r => r.ReportId == reportId);
            }
            else
            {
                return;
            }

            if (report == null || report.IsRead)
                return;
            switch ((ReportKind) report.Report.ReportKind)
            {
                // Ladder goal reports queue two entries, a text line and then the reward list.
                // Because of the cap in Notify, with three already queued the text gets in as the
                // fourth and the reward is dropped.
                case ReportKind.PersonalEventGoalReportKind:
                    string itemName =
                        ((LadderGoalKind) report.Report.LadderEventReport.EventGoalKind).GetLocalizedName().GetColoredText(Color.white);
                    var consoleString = string.Format(ScriptLocalization.LadderPersonal_Notif, itemName);
                    Notify(new ClientNotification(NotificationEvent.Ladder, consoleString));
                    Notify(new ClientNotification(NotificationEvent.Ladder,
                        report.Report.LadderEventReport.AcquiredReward.Items));
                    break;
                // Same pair of notifications as the personal case, but using the alliance
                // template.
                case ReportKind.AllianceEventGoalReportKind:
                    itemName = ((LadderGoalKind) report.Report.LadderEventReport.EventGoalKind).GetLocalizedName().GetColoredText(Color
                        .white);
                    consoleString = string.Format(ScriptLocalization.LadderAlliance_Notif, itemName);
                    Notify(new ClientNotification(NotificationEvent.Ladder, consoleString));
                    Notify(new ClientNotification(NotificationEvent.Ladder,
                        report.Report.LadderEventReport.AcquiredReward.Items));
                    break;
            }
        }

        /// <summary>
        /// Only the Completed state notifies; every other quest state is ignored.
        /// </summary>
        private void OnDailyQuestStatusChanged(DailyQuestInfo questInfo)
        {
            var status = questInfo.QuestState;
            switch (status)
            {
                case DailyQuestState.Completed:
                    Notify(new ClientNotification(NotificationEvent.DailyQuestCompleted, ScriptLocalization.NotifDailyQuest));
                    break;
            }
        }

        /// <summary>
        /// Built with the three-argument constructor, so the kind is TextNotification even though
        /// the loot items are attached as Reward.
        /// </summary>
        private void OnLootChestOpened(InventoryDeltaNotification notif)
        {
            var msg = ScriptLocalization.Get("NotifLootChestOpened");
            Notify(new ClientNotification(NotificationEvent.LootChestOpened, msg, notif.LootBag.Items));
        }

        /// <summary>
        /// A bag of three cards queues three messages, though Notify may drop some of them if the
        /// queue fills.
        /// </summary>
        private void OnCardApplied(InventoryDeltaNotification notif)
        {
            foreach (var item in notif.LootBag.Items)
            {
                var msg = string.Format(ScriptLocalization.Get("NotifCardApplied"), item.GetLocalizedName());
                Notify(new ClientNotification(NotificationEvent.CardApplied, msg));
            }
        }

        private void OnQuestCompleted(QuestCompletedNotification notif)
        {
            foreach (var quest in notif.CompletedQuests)
            {
                var qd = Game.Data.GetQuestById(quest.Id);
                var msg = ScriptLocalization.NotifQuestCompleted;
                var questTitle = qd.GetLocalizedName();
                msg = string.Format(msg, questTitle);
                Notify(new ClientNotification(NotificationEvent.QuestCompleted, msg));
            }
        }

        /// <summary>
        /// Only level changes count. Level 1 means the building was just built; any higher level
        /// uses the upgrade template with the level, e.g. level 5 gives the upgrade message with
        /// the building name and 5.
        /// </summary>
        private void OnBuildingChanged(BuildingChangedNotification notif)
        {
            if (notif.Action != BuildAction.UpdateLevel)
                return;
            var msg = string.Empty;
            if (notif.Building.Building.Level == 1)
            {
                msg = string.Format(ScriptLocalization.NotifBuildingBuilded,
                    notif.Building.Building.BuildingType.GetLocalizedName());
                Notify(new ClientNotification(NotificationEvent.BuildingBuilded, msg));
            }
            else
            {
                msg = string.Format(ScriptLocalization.NotifBuildingUpgraded,
                    notif.Building.Building.BuildingType.GetLocalizedName(),
                    notif.Building.Building.Level);
                Notify(new ClientNotification(NotificationEvent.BuildingUpgraded, msg));
            }
        }

        /// <summary>
        /// An empty fused gem id means nothing finished. The message is shown only when the queue
        /// has no timer id or the timer is no longer known to Game.Timers, i.e. no fusion is still
        /// counting down.
        /// </summary>
        private void OnGemFused(GemFuseQueueChangeNotification notif)
        {
            if (string.IsNullOrEmpty(notif.FusedGem))
                return;
            if (notif.Queue.TimerId == null || Game.Timers.GetTimerInfo(notif.Queue.TimerId) == null)
            {
                // A one-piece InventoryItem is created just to get the gem's localized name and
                // rarity colour for the message.
                var item = new InventoryItem(notif.FusedGem, 1);
                var msg = string.Format(ScriptLocalization.NotifGemFused,
                    item.Rarity.GetRarityColoredText(item.GetLocalizedName()));
                Notify(new ClientNotification(NotificationEvent.GemFused, msg));
            }
        }

        /// <summary>
        /// Same rule as OnGemFused: requires a crafted equipment id and no live crafting timer, and
        /// the one-piece item is only used to format the coloured name.
        /// </summary>
        private void OnItemCrafted(CraftQueueChangeNotification notif)
        {
            if (string.IsNullOrEmpty(notif.CraftedEquipment))
                return;
            if (notif.Queue.CraftingTimer == null || Game.Timers.GetTimerInfo(notif.Queue.CraftingTimer) == null)
            {
                var item = new InventoryItem(notif.CraftedEquipment, 1);
                var msg = string.Format(ScriptLocalization.NotifItemCrafted,
                    item.Rarity.GetRarityColoredText(item.GetLocalizedName()));
                Notify(new ClientNotification(NotificationEvent.ItemCrafted, msg));
            }
        }

        /// <summary>
        /// Skip actions are ignored. The display name comes from the localization key formed by the
        /// research id plus "_Name".
        /// </summary>
        private void OnResearchFinished(ResearchChangedNotification notif)
        {
            if (notif.ResearchAction == ResearchAction.Skip)
                return;
            var researchInfo = notif.ResearchInfo;
            if (researchInfo.TimerId == null || Game.Timers.GetTimerInfo(researchInfo.TimerId) == null)
            {
                var researchName = ScriptLocalization.Get($"{researchInfo.Research.ResearchId}_Name");
                var msg = string.Format(ScriptLocalization.NotifResearchFinished, researchName);
                Notify(new ClientNotification(NotificationEvent.ResearchFinished, msg));
            }
        }

        /// <summary>
        /// Troop deltas are read up front, but only the training case uses them.
        /// </summary>
        private void OnTrainFinished(CityArmyChangedNotification notif)
        {
            var deltas = notif.Delta.CityDelta.Troops;
            var msg = string.Empty;
            switch (notif.Action)
            {
                case UserArmyStateChangeType.TrainingFinished:
                    // Only a single unit type is announced: if two types finish training together,
                    // the list has two deltas and no notification is queued. The count is
                    // formatted with thousands separators.
                    if (deltas.Count == 1)
                    {
                        var delta = deltas[0];
                        msg = string.Format(ScriptLocalization.NotifTrainFinished, delta.CombatUnitType.GetLocalizedName(),
                            delta.Delta.ToCommaString());
                        Notify(new ClientNotification(NotificationEvent.ArmyTrained, msg));
                    }

                    break;
                case UserArmyStateChangeType.CityArmyHealed:
                    var healDeltas = notif.Delta.HealingQueuesDeltas;
                    // One healing notification is queued however many healing queues report
                    // Finished.
                    if (healDeltas.Any(a => a.ChangeKind == HealingQueueChangeKind.Finished))
                    {
                        msg = ScriptLocalization.NotifHealingFinished;
                        Notify(new ClientNotification(NotificationEvent.ArmyHealed, msg));
                    }

                    break;
                case UserArmyStateChangeType.CityArmyResurrected:
                    msg = ScriptLocalization.NotifResurrectionFinished;
                    Notify(new ClientNotification(NotificationEvent.ArmyResurrected, msg));
                    break;
            }
        }

        /// <summary>
        /// Any march state not listed in the switch produces nothing.
        /// </summary>
        private void OnMarchChanged(MarchInfo notif)
        {
            var msg = string.Empty;
            switch ((MarchState) notif.MarchState)
            {
                case MarchState.Returning:
                    // A returning march notifies only when it has no timer or its timer has
                    // reached 100 percent.
                    if (notif.TimerInfo != null && notif.TimerInfo.PercentsCompleted() < 100)
                        return; // Don't show if abandoned
                    msg = ScriptLocalization.NotifMarchReturned;
                    Notify(new ClientNotification(NotificationEvent.MarchReturned, msg));
                    break;
                case MarchState.Arrived:
                // Arrival, outpost travel and construction, and relocation all share the same
                // destination message.
                case MarchState.OutpostOnTheWay:
                case MarchState.BuildingOutpost:
                case MarchState.Relocate:
                    msg = ScriptLocalization.NotifMarchDestination;
                    Notify(new ClientNotification(NotificationEvent.MarchDestination, msg));
                    break;
            }
        }

        /// <summary>
        /// Rich-text tags are stripped from each task and the text is recoloured with a fixed
        /// colour before being put into the campaign template; each completed quest is queued
        /// separately.
        /// </summary>
        private void OnCampaignQuestCompleted(List<CampaignQuestState> quests)
        {
            foreach (var quest in quests)
            {
                var taskWithoutRich = quest.GetTask().ToNonRichString();
                taskWithoutRich = taskWithoutRich.GetColoredText("#F1E2B4FF");
                var msg = string.Format(ScriptLocalization.Campaign.Campaign_Notification, taskWithoutRich);
                Notify(new ClientNotification(NotificationEvent.CampaignQuestCompleted, msg));
            }
        }

        /// <summary>
        /// Uses the same formatting and template as quest completion, but with its own event for
        /// the act.
        /// </summary>
        private void OnCampaignActCompleted(CampaignActState act)
        {
            var taskWithoutRich = act.GetTask().ToNonRichString();
            taskWithoutRich = taskWithoutRich.GetColoredText("#F1E2B4FF");
            var msg = string.Format(ScriptLocalization.Campaign.Campaign_Notification, taskWithoutRich);
            Notify(new ClientNotification(NotificationEvent.CampaignActCompleted, msg));
        }
    }

    /// <summary>
    /// Immutable after construction. The chosen constructor decides the kind: the message
    /// constructor makes a TextNotification, and the list constructor makes a RewardNotification
    /// whose Message stays null.
    /// </summary>
    public class ClientNotification
    {
        private readonly List<InventoryItem> _items;

        /// <summary>
        /// The item list is optional here; when given, it is kept as Reward alongside the text.
        /// </summary>
        public ClientNotification(NotificationEvent @event, string msg, List<InventoryItem> data = null)
        {
            Message = msg;
            NotificationKind = NotificationKind.TextNotification;
            NotificationEvent = @event;
            if (data == null)
                return;
            // Stores the caller's list reference as it is, so later changes to that list show
            // through Reward.
            _items = data;
        }

        /// <summary>
        /// Reward notifications carry no message text; a null list leaves Reward null.
        /// </summary>
        public ClientNotification(NotificationEvent @event, List<InventoryItem> data)
        {
            NotificationEvent = @event;
            NotificationKind = NotificationKind.RewardNotification;
            if (data == null)
                return;
            _items = data;
        }

        public string Message { get; private set; }
        public NotificationKind NotificationKind { get; private set; }

        public NotificationEvent NotificationEvent { get; private set; }
        /// <summary>
        /// Null when no items were supplied to either constructor.
        /// </summary>
        public List<InventoryItem> Reward => _items;
    }
}
