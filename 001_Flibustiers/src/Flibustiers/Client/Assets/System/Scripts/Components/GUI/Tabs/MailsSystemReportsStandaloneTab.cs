/*
 * Extends the system reports list with a side detail panel (_reportTab) and tracks the selected
 * report. On activation the detail tab is attached to the same parent window, hidden, and set to
 * call back when it sets up a report; a report selected earlier is shown again. The selection
 * lives in _storedReport and _currentActiveItemIndex, an index into _items. RequestData and
 * InitItem restore the highlight and the details after a reload. Row clicks move the selection,
 * and deletions pass it to another report or hide the panel.
 */
using Flibustiers.Client.Assets.System.Core;
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using BelneVo.Flibustiers.Common.Api;
    using UnityEngine;
    using UnityEngine.UI;

    public class MailsSystemReportsStandaloneTab : MailsSystemReportsTab
    {
        [SerializeField]
        private SystemReportInfoTab _reportTab;

        /// <summary>
        /// Index into _items of the selected report; int.MaxValue marks a stored report that is not
        /// among the loaded items, so no row matches it in InitItem.
        /// </summary>
        private int _currentActiveItemIndex;

        /// <summary>
        /// Kept across deactivation, so the next activation shows this report again.
        /// </summary>
        private ReportWrapperWithId _storedReport;

        protected override void ActivateCore(object data)
        {
            // Runs before base.ActivateCore, so the detail tab is set up before the base tab
            // reloads the list on first opening.
            this._reportTab.SetParentWindow(this.ParentWindow, this._reportTab.transform, false);
            this._reportTab.Activate(false);
            this._reportTab.gameObject.SetActive(false);
            // Whenever the detail tab sets up a report, RefreshReportList highlights the matching
            // row.
            this._reportTab.ListenReportSetup(this.Lifetime, this.RefreshReportList);
            if (this._storedReport != null)
            {
                this.ShowReport(this._storedReport);
            }

            base.ActivateCore(data);
        }

        private void RefreshReportList(ReportWrapperWithId report)
        {
            // Only rows currently instantiated in the scroll content are searched; if the report
            // is not among them, the selection is left unchanged.
            var items = this._infiniteScroll.content.GetComponentsInChildren<SystemReportItem>();
            if (items == null || items.Length == 0)
            {
                return;
            }

            var itemsWithRequiredReport = items.Where(w => w.Report == report).ToList();
            if (itemsWithRequiredReport.Count == 0)
            {
                return;
            }

            SystemReportItem requiredItem = itemsWithRequiredReport.First();
            if (requiredItem != null)
            {
                this.OnReportItemClick(requiredItem);
            }
            else
            {
                items.ToList().FindAll(w => w.IsActive).ForEach(w =>
                    {
                        w.IsActive = false;
                        w.MakeBindReadyAndRebindAll();
                    });
                this.CalculateActiveItemIndex();
            }
        }

        private void CalculateActiveItemIndex()
        {
            this._currentActiveItemIndex = int.MaxValue;
            // Matches by ReportId and requires _storedReport to be non-null. Example: items [r1,
            // r2, loader] with the stored id equal to r2's give index 1; no match leaves
            // int.MaxValue.
            var screenedItems = this._items.Where(item => item is ReportWrapperWithId report && report.ReportId == this._storedReport.ReportId).ToList();
            if (screenedItems.Count() != 0)
            {
                this._currentActiveItemIndex = this._items.IndexOf(screenedItems.First());
            }
        }

        public override void RequestData()
        {
            int limit = this._itemsPerPage;
            // Example: page 1 with 20 per page gives skip 0, page 3 gives skip 40; limit is always
            // one page.
            int skip = (this._currentPage * this._itemsPerPage) - this._itemsPerPage;
            Game.State.ReportsManager.LoadReports(ReportsManager.ReportType.system, skip, limit).Then(
                (ReportContainer o) =>
                {
                    this._items.Clear();

                    // _items is rebuilt from the whole cache, not only from the page just loaded.
                    Game.State.ReportsManager.SystemReportsCache.ForEach((ReportWrapperWithId item) => this._items.Add(item));
                    // The first row is the default selection; a stored report overrides it.
                    this._currentActiveItemIndex = 0;
                    if (this._storedReport != null)
                    {
                        this.CalculateActiveItemIndex();
                    }

                    if (o.HasMore)
                    {
                        this._items.Add(new PageLoader.PageLoaderData());
                    }

                    this._infiniteScroll.RefreshContent();
                    this.RebindAll();
                },
                null);
        }

        public void ShowReport(ReportWrapperWithId report)
        {
            this._reportTab.ShowReport(report);
        }

        protected override void InitItem(SystemReportItem item, int index)
        {
            object data = this._items[index];
            // The last argument marks the row active when its index is the selected one.
            item.Init(data, this.ItemIsChecked(data), this._currentActiveItemIndex == index);
            item.OnCheckedChanged = (isChecked) => this.OnCheckChange(data, isChecked);

            // Init drops the row's earlier click handlers, so the row is subscribed again each time.
            item.Click += () => this.OnReportItemClick(item);
            // Details open only when the panel shows a different report, so rebinding the selected
            // row does not reload the report already shown.
            if (index == this._currentActiveItemIndex && this._reportTab.ActiveReport != item.Report)
            {
                item.OpenDetailInfo();
            }
        }

        private void OnReportItemClick(SystemReportItem item)
        {
            // Leaves exactly one visible row active; if no rows are found, only the clicked item
            // is marked active.
            var items = this._infiniteScroll.content.GetComponentsInChildren<SystemReportItem>();
            if (items.Length > 0)
            {
                foreach (var x in items)
                {
                    x.IsActive = x == item;
                    x.MakeBindReadyAndRebindAll();
                }
            }
            else
            {
                item.IsActive = true;
                item.MakeBindReadyAndRebindAll();
            }

            this._storedReport = item.Report;
            // IndexOf gives -1 when the report is not in _items.
            this._currentActiveItemIndex = this._items.IndexOf(item.Report);
        }

        public void Remove()
        {
            List<ulong> ids = this._checkedList.Select(report => (report as ReportWrapperWithId).ReportId).ToList();
            Game.State.ReportsManager.DeleteReports(ids, ReportsManager.ReportType.system).Then(
                (BoolAck ack) =>
                {
                    if (ack.Result)
                    {
                        // The local list changes only after the server confirms the deletion.
                        this._checkedList.ForEach(i => this._items.Remove(i));
                        var firstReport = this._items.OfType<ReportWrapperWithId>().FirstOrDefault();
                        if (firstReport != null)
                        {
                            // After deleting, the first remaining report is shown and selected.
                            this._storedReport = firstReport;
                            this._currentActiveItemIndex = this._items.IndexOf(firstReport);
                            this.ShowReport(firstReport);
                        }
                        else
                        {
                            // No report is left, so the selection resets and the detail panel is
                            // hidden.
                            this._storedReport = null;
                            this._currentActiveItemIndex = 0;
                            this._reportTab.gameObject.SetActive(false);
                        }

                        this._checkedList.Clear();
                        this.RebindAll();
                        this._infiniteScroll.RefreshContent();
                    }
                },
                null);
        }

        public void RemoveCurrentReport()
        {
            Game.State.ReportsManager.DeleteReport(this._storedReport);
            // The deletion is not awaited. Example: with active index 3, selection moves to index
            // 2 and that report is shown; at index 0 or an out-of-range index, the panel is hidden
            // instead.
            if (this._currentActiveItemIndex > 0 && this._currentActiveItemIndex < this._items.Count)
            {
                this._storedReport = (ReportWrapperWithId)this._items[--this._currentActiveItemIndex];
                this.ShowReport(this._storedReport);
            }
            else
            {
                this._storedReport = null;
                this._currentActiveItemIndex = 0;
                this._reportTab.gameObject.SetActive(false);
            }

            this.RebindAll();
        }
    }
}
