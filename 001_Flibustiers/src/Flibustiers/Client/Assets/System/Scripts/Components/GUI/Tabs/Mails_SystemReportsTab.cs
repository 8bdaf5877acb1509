/*
 * Does the same as the normal reports tab, but for system reports. It uses SystemReportsCache, the
 * system report type and UnreadSystemReports. Each row can also open the report in the
 * SystemReportInfo window. The first activation clears the system cache and loads page 1, and each
 * reply advances CurrentPage. Only report-added events of the system type, and unread-count
 * changes, reset the items.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class Mails_SystemReportsTab : AMailTab<ulong>
    {

        [Binding.Bindable]
        public override Binding.Collection Items
        {
            get
            {
                // Each read wraps the current system cache in a new collection.
                return new Binding.Collection(Game.State.ReportsManager.SystemReportsCache);
            }
        }

        protected override void ActivateCore(object data)
        {
            // Subscriptions are made on every activation and bounded by Lifetime.
            Game.State.ReportsManager.ListenUnreadReportsChanged(Lifetime, OnUnreadReportChanged);
            Game.State.ReportsManager.ListenNewReportAdded(Lifetime, OnReportsChanged);

            base.ActivateCore(data);

            if (IsFirstTimeOpened)
            {
                Game.State.ReportsManager.ClearCache(ReportsManager.ReportType.system);
                
                CurrentPage = 1;
                            
                InitLoader();

                LoadNextPage();

                IsFirstTimeOpened = false;
            }
        }

        protected override ulong GetKey(object data)
        {
            return (data as ReportWrapperWithId).ReportId;
        }

        /// <summary>
        /// After deletion the control panel stays shown only while something is still checked.
        /// </summary>
        protected override void RemoveItem(ulong reportId)
        {
            Game.State.ReportsManager.DeleteReport(GetReportById(reportId))
                .Then(ack =>
                {
                    ShowControlPanel = CheckedAny;
                    RaisePropertyChanged("ShowControlPanel");
                });
        }

        protected override void MarkAsRead(ulong reportId)
        {
            Game.State.ReportsManager.MarkAsRead(GetReportById(reportId))
                .Then(ack =>
                {
                    ShowControlPanel = CheckedAny;
                    RaisePropertyChanged("ShowControlPanel");
                });
        }

        public override uint GetNotificationsCount()
        {
            return Game.State.ReportsManager.UnreadSystemReports;
        }

        void OnUnreadReportChanged()
        {
            ClearItemsAndRebindAll();
        }

        void OnReportsChanged(ulong reportId, ReportsManager.ReportType type)
        {
            // Events for other report types are ignored.
            if (type == ReportsManager.ReportType.system)
                ClearItemsAndRebindAll();
        }

        /// <summary>
        /// Returns null when no cached system report has this id.
        /// </summary>
        BelneVo.Flibustiers.Common.Api.ReportWrapperWithId GetReportById(ulong id)
        {
            return Game.State.ReportsManager.SystemReportsCache.Find(r => r.ReportId == id);
        }        

        /// <summary>
        /// The open handler is attached only when the row object is new, so reused rows keep the
        /// one handler they got at creation.
        /// </summary>
        public override void SetupItem(GameObject obj, object data, bool isNew)
        {
            base.SetupItem(obj, data, isNew);

            var item = obj.GetComponent<SystemReportItem>();
            if (isNew)
            {
                item.OpenAction += ShowDetailInfo;
            }
        }

        /// <summary>
        /// Opens the SystemReportInfo window for the chosen report.
        /// </summary>
        void ShowDetailInfo(ReportWrapperWithId report)
        {
            UI.GetTab<SystemReportInfoTab>(WindowId.SystemReportInfo).Open(report);
        }

        /// <summary>
        /// startIndex is (CurrentPage − 1) × ItemsPerPage; for example, page 3 with 10 per page
        /// starts at 20.
        /// </summary>
        protected override void LoadNextPage()
        {
            if (_loader != null)
            {
                _loader.SetLoadingState(true);
            }
            
            int count = ItemsPerPage;
            var startIndex = CurrentPage * ItemsPerPage - ItemsPerPage;
            Game.State.ReportsManager.LoadReports(ReportsManager.ReportType.system, startIndex, count)
                .Then(o =>
                {
                    RebindAll();

                    SetLoaderState(o.HasMore);

                    CurrentPage++;
                });
        }
        
    }
}
