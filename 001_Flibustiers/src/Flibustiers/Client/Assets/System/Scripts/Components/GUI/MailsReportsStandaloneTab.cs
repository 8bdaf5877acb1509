/*
 * Shows a paged list of normal reports beside a detail panel and keeps one row selected.
 * ActivateCore sets up the embedded PersonalReportInfoTab, hides it, and shows again any report
 * kept from an earlier activation. The panel's report-setup events reach RefreshReportList, which
 * selects the matching visible row. The selection lives in _storedReport and
 * _currentActiveItemIndex. RequestData recomputes the index after each load, and InitItem marks
 * and opens the row at that index. Clicks, Remove and RemoveCurrentReport move the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class MailsReportsStandaloneTab : MailsReportsTab
    {
        /// <summary>
        /// Detail panel for the selected report; it is hidden and shown through its game object.
        /// </summary>
        [SerializeField]
        private PersonalReportInfoTab _reportTab;
        
        /// <summary>
        /// Position in _items of the selected row. It is Int32.MaxValue when the stored report is
        /// not in the list, so no row index in InitItem matches.
        /// </summary>
        private int _currentActiveItemIndex;
        /// <summary>
        /// Selected report; it survives deactivation and is shown again on the next ActivateCore.
        /// </summary>
        private ReportWrapperWithId _storedReport;
        
        protected override void ActivateCore(object data)
        {
            // The panel is activated once so it is ready, then hidden until a report is shown.
            _reportTab.SetParentWindow(ParentWindow, _reportTab.transform);
            _reportTab.Activate();
            _reportTab.gameObject.SetActive(false);

            // The subscription is bounded by Lifetime.
            _reportTab.ListenReportSetup(Lifetime, RefreshReportList);

            if (_storedReport != null)
            {
                ShowReport(_storedReport);
            }
            
            // The base runs last, so a first-time RequestData (this override) already sees any
            // stored report.
            base.ActivateCore(data);
        }

        /// <summary>
        /// Looks only at rows currently instantiated under the scroll content. A row whose Report
        /// is the given report (compared with ==) is handled like a click.
        /// </summary>
        void RefreshReportList(ReportWrapperWithId report)
        {
            ReportItem[] allLoaded = _infiniteScroll.content.GetComponentsInChildren<ReportItem>();
            if (allLoaded.Length == 0)
            {
                return;
            }

            // Matches the shown rows with == against the given report.
            var loaded = allLoaded.Where(w => w.Report == report).ToList();            
            if (loaded.Count == 0)
            {
                return;
            }
            var item = loaded.First();
            if (item != null)
            {
                OnReportItemClick(item);
            }
            else
            {
                allLoaded.ToList().FindAll(w => w.IsActive == true).ForEach(w =>
                {
                    w.IsActive = false;
                    w.MakeBindReadyAndRebindAll();
                });

                CalculateActiveItemIndex();
            }
        }

        /// <summary>
        /// Reads _storedReport.ReportId, so callers must have a stored report. Example: items [id
        /// 5, id 9, loader] and stored id 9 give 1; stored id 12 gives Int32.MaxValue.
        /// </summary>
        void CalculateActiveItemIndex()
        {
            _currentActiveItemIndex = Int32.MaxValue;
            var result = _items.Where(item =>
            {
                var reportWrapper = item as ReportWrapperWithId;
                return reportWrapper != null && reportWrapper.ReportId == _storedReport.ReportId;
            }).ToList();
            
            if (result.Count() != 0)
            {
                _currentActiveItemIndex = _items.IndexOf(result.First());
            }    
        }
        
        /// <summary>
        /// startIndex is (page − 1) × page size, so page 3 with 20 per page requests from 40. The
        /// item list is then rebuilt from the whole PersonalReportsCache, not only the requested
        /// slice.
        /// </summary>
        public override void RequestData()
        {            
            int count = _itemsPerPage;
            var startIndex = _currentPage * _itemsPerPage - _itemsPerPage;
            Game.State.ReportsManager.LoadReports(ReportsManager.ReportType.normal, startIndex, count)
                .Then(o =>
                {
                    _items.Clear();
                    Game.State.ReportsManager.PersonalReportsCache.ForEach(item => { _items.Add(item); });
                    
                    // With no stored report, the first row becomes the active one.
                    _currentActiveItemIndex = 0;
                    if (_storedReport != null)
                    {                        
                        CalculateActiveItemIndex();                        
                    }
                    
                    if (o.HasMore)
                    {
                        // The loader entry goes last, so the indices of the reports stay
                        // unchanged.
                        _items.Add(new PageLoader.PageLoaderData());
                    }

                    _infiniteScroll.RefreshContent();
                    
                    RebindAll();
                });
        }

        public void ShowReport(ReportWrapperWithId report)
        {
            _reportTab.ShowReport(report);
        }
        
        /// <summary>
        /// The row at the active index is marked active as it is bound.
        /// </summary>
        protected override void InitItem(ReportItem item, int index)
        {                        
            var data = _items[index];
            item.Init(data, ItemIsChecked(data), _currentActiveItemIndex == index);
            item.OnCheckedChanged = isChecked => { OnCheckChange(data, isChecked); };
            // Init drops the row's earlier click handlers, so the row is subscribed again each time.
            item.Click += () => { OnReportItemClick(item); };
            
            // Opens details only when the panel is not already showing this row's report, so a
            // rebind does not open the same report again.
            if (index == _currentActiveItemIndex && _reportTab.ActiveReport != item.Report)
            {
                item.OpenDetailInfo();                
            }          
        }

        /// <summary>
        /// Makes the clicked row the only active one among the instantiated rows, then stores it as
        /// the selection.
        /// </summary>
        void OnReportItemClick(ReportItem item)
        {
            ReportItem[] allLoaded = _infiniteScroll.content.GetComponentsInChildren<ReportItem>();
            if (allLoaded != null && allLoaded.Length > 0)
            {
                foreach (ReportItem i in allLoaded)
                {
                    i.IsActive = i == item;
                    i.MakeBindReadyAndRebindAll();
                }
            }
            else
            {
                item.IsActive = true;
                item.MakeBindReadyAndRebindAll();
            }

            _storedReport = item.Report;
            // IndexOf gives −1 if the report is no longer in _items.
            _currentActiveItemIndex = _items.IndexOf(item.Report);
        }
        
        /// <summary>
        /// Deletes the checked reports on the server. On success it drops them from _items and
        /// moves the selection to the first remaining report.
        /// </summary>
        public void Remove()
        {
            // Each checked entry is cast to ReportWrapperWithId to read its id.
            var listToRemove =  _checkedList.Select(report => (report as ReportWrapperWithId).ReportId).ToList();
            Game.State.ReportsManager.DeleteReports(listToRemove, ReportsManager.ReportType.normal)            
                .Then(ack =>
                {
                    if (ack.Result)
                    {
                        _checkedList.ForEach(i => { _items.Remove(i); });

                        var firstReport = _items.OfType<ReportWrapperWithId>().FirstOrDefault();
                        if (firstReport != null)
                        {
                            // Shows the first remaining report; the loader entry is skipped.
                            _storedReport = firstReport;
                            _currentActiveItemIndex = _items.IndexOf(firstReport);
                            ShowReport(firstReport);                            
                        }
                        else
                        {
                            // No report left: selection is reset and the info panel hidden.
                            _storedReport = null;
                            _currentActiveItemIndex = 0;
                            _reportTab.gameObject.SetActive(false);
                        }
                        
                        _checkedList.Clear();

                        RebindAll();
                        _infiniteScroll.RefreshContent();
                    }
                });           
        }

        /// <summary>
        /// Asks the manager to delete the selected report without waiting for its reply, then moves
        /// the selection up one row. For example, index 3 shows item 2. At index 0, or at an index
        /// out of range, the selection is cleared and the panel hidden.
        /// </summary>
        public void RemoveCurrentReport()
        {
            Game.State.ReportsManager.DeleteReport(_storedReport);

            if (_currentActiveItemIndex > 0 && _currentActiveItemIndex < _items.Count)
            {
                // The prefix decrement updates the stored index before the item is read.
                _storedReport = (ReportWrapperWithId)_items[--_currentActiveItemIndex];                
                ShowReport(_storedReport);
            }
            else
            {
                _storedReport = null;
                _currentActiveItemIndex = 0;
                _reportTab.gameObject.SetActive(false);
            }
                        
            RebindAll();
        }
    }
}
