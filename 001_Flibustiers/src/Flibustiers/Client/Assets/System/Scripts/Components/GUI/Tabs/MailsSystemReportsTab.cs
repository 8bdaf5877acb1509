/*
 * A paged list of system reports in an infinite scroll, with check boxes for bulk actions. Only
 * the first activation resets the list: it clears the reports cache, the checked list and the
 * page, rebuilds the scroll and requests data. Every activation subscribes to unread-count and
 * new-report notifications, and either one reloads the list. InitItem links each row's check box
 * to OnCheckChange, which keeps _checkedList and raises the notifications that drive the bottom
 * panel, the counter and the action buttons. MarkAsRead and Remove send the ids of the checked
 * reports to the server and clear the checks on success.
 */
using Flibustiers.Client.Assets.System.Core;
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;

    using Binding;


    using BelneVo.Flibustiers.Common.Api;

    public class MailsSystemReportsTab : AInfinityPagerTab<SystemReportItem>, IMailsItemsManager
    {
        /// <summary>
        /// Holds item objects taken from _items and is searched by Contains; SetCheckedAll never
        /// adds the PageLoader placeholder.
        /// </summary>
        protected List<object> _checkedList = new List<object>();

        /// <summary>
        /// False while OnCheckChange raises notifications, so a binding that writes CheckAll back
        /// during that window cannot trigger SetCheckedAll.
        /// </summary>
        private bool _canCheckBindable = true;

        [Bindable]
        private bool NoMessages => this._items.Count == 0;

        protected override void ActivateCore(object data)
        {
            if (this.IsFirstTimeOpened)
            {
                this.ShowBottomPanel = false;

                // The cache is cleared, so the first RequestData builds the list from fresh data
                // only.
                Game.State.ReportsManager.ClearCache(ReportsManager.ReportType.system);
                this._checkedList.Clear();
                this._currentPage = 1;
                this._infiniteScroll.RebuildContent();
                this.RequestData();
                this.IsFirstTimeOpened = false;
            }

            Game.State.ReportsManager.ListenUnreadReportsChanged(this.Lifetime, this.OnUnreadReportChanged);
            // These subscriptions are added on each activation and end with Lifetime.
            Game.State.ReportsManager.ListenNewReportAdded(this.Lifetime, this.OnReportsChanged);

            base.ActivateCore(data);
        }

        private void OnReportsChanged(ulong reportId, ReportsManager.ReportType type)
        {
            // The report id and type are ignored; any new report reloads the current page.
            this.RequestData();
        }

        private void OnUnreadReportChanged()
        {
            this.RequestData();
        }

        public override uint GetNotificationsCount()
        {
            return Game.State.ReportsManager.UnreadSystemReports;
        }

        public override void RequestData()
        {
            int limit = this._itemsPerPage;
            // Example: page 2 with 10 per page gives skip 10 and limit 10.
            int skip = (this._currentPage * this._itemsPerPage) - this._itemsPerPage;
            Game.State.ReportsManager.LoadReports(ReportsManager.ReportType.system, skip, limit).Then(
                (ReportContainer o) =>
                {
                    this._items.Clear();

                    // The cache can hold more than the current page, and all of it is listed.
                    Game.State.ReportsManager.SystemReportsCache.ForEach((ReportWrapperWithId item) => this._items.Add(item));

                    if (o.HasMore)
                    {
                        // The placeholder row at the end stands for further pages the server
                        // reports.
                        this._items.Add(new PageLoader.PageLoaderData());
                    }

                    this._infiniteScroll.RefreshContent();
                    this.RebindAll();
                },
                null);
        }

        protected override void InitItem(SystemReportItem item, int index)
        {
            object data = this._items[index];
            // Rows in this tab are never shown as active.
            item.Init(data, this.ItemIsChecked(data), false);
            item.OnCheckedChanged = (isChecked) => this.OnCheckChange(data, isChecked);
        }

        public override int GetItemType(int index)
        {
            // Returns 0 for report rows and 1 for anything else, such as the PageLoaderData
            // placeholder.
            return this._items[index].GetType() == typeof(ReportWrapperWithId) ? 0 : 1;
        }

        [Bindable]
        public bool ShowBottomPanel { get; set; }

        [Bindable]
        public bool CheckAll
        {
            get
            {
                // Example: 5 reports plus a loader with 5 checked gives true; an empty list gives
                // false because of the count check.
                return this._checkedList.Count == this.CountInList && this._checkedList.Count > 0;
            }

            set
            {
                if (!this._canCheckBindable)
                {
                    return;
                }

                if (value == false && this._checkedList.Count > 0)
                {
                    this.SetCheckedAll(value);
                }

                if (value == true)
                {
                    // Sets the check on every loaded report, placeholder excluded.
                    this.SetCheckedAll(value);
                }
            }
        }

        public int CountInList => this._items.Where(item => !(item is PageLoader.PageLoaderData)).Count();

        [Bindable]
        public string CheckedCount => this._checkedList.Count.ToString();

        [Bindable]
        public bool CanMarkAsRead
        {
            get
            {
                // Each checked item is cast as a report; true if any of them is unread.
                return this._checkedList.Any(item => !(item as ReportWrapperWithId).IsRead);
            }
        }

        [Bindable]
        public bool CanRemove
        {
            get
            {
                return this._checkedList.Count > 0;
            }
        }

        public void OnCheckChange(object target, bool isChecked)
        {
            // Adds or removes by reference without duplicates; a null target skips the list change
            // but still raises the notifications.
            if (target != null)
            {
                if (!this._checkedList.Contains(target) && isChecked)
                {
                    this._checkedList.Add(target);
                }

                if (this._checkedList.Contains(target) && !isChecked)
                {
                    this._checkedList.Remove(target);
                }
            }

            if (this._checkedList.Count > 0)
            {
                // The panel is only switched on here; Cancel hides it again.
                this.ShowBottomPanel = true;
            }

            this._canCheckBindable = false;
            this.RaisePropertyChanged("ShowBottomPanel");
            this.RaisePropertyChanged("CheckedCount");
            this.RaisePropertyChanged("CheckAll");
            this.RaisePropertyChanged("CanMarkAsRead");
            this.RaisePropertyChanged("CanRemove");
            this._canCheckBindable = true;
        }

        public bool ItemIsChecked(object target)
        {
            return this._checkedList.Contains(target);
        }

        public void SetCheckedAll(bool chackAll)
        {
            // True replaces the checked list with every non-null, non-placeholder item; false
            // empties it. The scroll refresh then redraws the check boxes through ItemIsChecked.
            if (chackAll)
            {
                this._checkedList.Clear();
                this._items.ForEach(item =>
                {
                    if (item != null && !(item is PageLoader.PageLoaderData))
                    {
                        this._checkedList.Add(item);
                    }
                });
            }
            else
            {
                this._checkedList.Clear();
            }

            this.RebindAll();
            this._infiniteScroll.RefreshContent();
        }

        public void MarkAsRead()
        {
            var ids = new List<ulong>();
            // Only unread reports are collected; if all are read, no request is sent.
            for (int i = this._checkedList.Count - 1; i >= 0; --i)
            {
                var item = this._checkedList[i] as ReportWrapperWithId;
                if (item.IsRead)
                {
                    continue;
                }

                ids.Add(item.ReportId);
            }

            if (ids.Count > 0)
            {
                Game.State.ReportsManager.MarkReportsAsRead(ids).Then(
                (BoolAck ack) =>
                {
                    if (ack.Result)
                    {
                        // After success every checked item is flagged as read locally, then the
                        // checks are cleared.
                        this._checkedList.ForEach(item => (item as ReportWrapperWithId).IsRead = true);
                        this._checkedList.Clear();
                        this.RebindAll();
                        this._infiniteScroll.RefreshContent();
                    }
                },
                null);
            }
        }

        public void Remove()
        {
            List<ulong> ids = this._checkedList.Select(report => (report as ReportWrapperWithId).ReportId).ToList();
            Game.State.ReportsManager.DeleteReports(ids, ReportsManager.ReportType.system).Then(
                (BoolAck ack) =>
                {
                    // On success only the checks are cleared and the views refreshed; _items
                    // itself is not edited here.
                    if (ack.Result)
                    {
                        this._checkedList.Clear();
                        this.RebindAll();
                        this._infiniteScroll.RefreshContent();
                    }
                },
                null);
        }

        public void Cancel()
        {
            // Hides the panel, then clears the checks through the CheckAll setter, which acts only
            // when something is checked.
            this.ShowBottomPanel = false;
            this.CheckAll = false;
            this.RebindAll();
        }
    }
}
