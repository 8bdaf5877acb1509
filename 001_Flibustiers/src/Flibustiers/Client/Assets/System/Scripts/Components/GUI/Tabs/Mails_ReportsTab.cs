/*
 * Lists normal reports through the AMailTab base, keyed by ReportId and bound directly to
 * PersonalReportsCache. The first activation clears that cache, sets up the loader and loads page
 * 1. Each LoadNextPage requests the next slice and advances CurrentPage once the reply arrives.
 * Report-added events of the normal type, and unread-count changes, call ClearItemsAndRebindAll.
 * Per-item deletion and mark-as-read go through ReportsManager and then refresh ShowControlPanel.
 */
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class Mails_ReportsTab : AMailTab<ulong>
    {

        [Binding.Bindable]
        public override Binding.Collection Items
        {
            get
            {
                return new Binding.Collection(Game.State.ReportsManager.PersonalReportsCache);
            }
        }

        protected override void ActivateCore(object data)
        {
            // Subscribed on every activation, before the base runs, and bounded by Lifetime.
            Game.State.ReportsManager.ListenUnreadReportsChanged(Lifetime, OnUnreadReportChanged);
            Game.State.ReportsManager.ListenNewReportAdded(Lifetime, OnReportsChanged);

            base.ActivateCore(data);
            if (IsFirstTimeOpened)
            {               
                Game.State.ReportsManager.ClearCache(ReportsManager.ReportType.normal);

                CurrentPage = 1;
                            
                InitLoader();

                LoadNextPage();

                IsFirstTimeOpened = false;
            }
        }

        /// <summary>
        /// data must be a ReportWrapperWithId for the key lookup to work.
        /// </summary>
        protected override ulong GetKey(object data)
        {
            return (data as BelneVo.Flibustiers.Common.Api.ReportWrapperWithId).ReportId;
        }

        /// <summary>
        /// Looks up the report in the cache by id. After the reply the control panel stays shown
        /// only while something is still checked.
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
            return Game.State.ReportsManager.UnreadReports;
        }

        void OnUnreadReportChanged()
        {
            ClearItemsAndRebindAll();
        }

        /// <summary>
        /// Returns null when no cached report has this id.
        /// </summary>
        BelneVo.Flibustiers.Common.Api.ReportWrapperWithId GetReportById(ulong id)
        {
            return Game.State.ReportsManager.PersonalReportsCache.Find(r => r.ReportId == id);
        }

        void OnReportsChanged(ulong reportId, ReportsManager.ReportType type)
        {
            if (type == ReportsManager.ReportType.normal)
                ClearItemsAndRebindAll();
        }

        /// <summary>
        /// Example: CurrentPage 2 with ItemsPerPage 10 requests 10 reports from index 10.
        /// CurrentPage advances only after the reply, so a repeat call made before the reply asks
        /// for the same page.
        /// </summary>
        protected override void LoadNextPage()
        {
            if (_loader != null)
            {
                _loader.SetLoadingState(true);
            }           

            int count = ItemsPerPage;
            var startIndex = CurrentPage * ItemsPerPage - ItemsPerPage;
            Game.State.ReportsManager.LoadReports(ReportsManager.ReportType.normal, startIndex, count)
                .Then(o =>
                {
                    RebindAll();

                    SetLoaderState(o.HasMore);

                    CurrentPage++;                    
                });
        }
        
    }
}
