using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityTools.Threading;

// Manager that handles reports: it allows to subscribe for unread reports count changes and new report events, handle caches of different types,
// e.g. PersonalReportsCache, SystemReportsCache, AllianceReportsCache. Also it can mark reports as read, delete them, load them (paging) etc.
public class ReportsManager
{
    // The reports can be of three types: normal (from battles, being attacked etc.), system (from admins) and atlliance (from alliance mates)
    public enum ReportType
    {
        normal,
        system,
        alliance
    }

    // These listeners are exactly the methods that should be fired when the unread reports count changes or a report changes
    private readonly List<Action<ulong, ReportType>> _reportsListeners;
    private readonly List<Action> _reportsCountListeners;

    // These variables are the amount of unread reports: the personal ones and the system ones
    private uint _unreadReportsCount;
    private uint _unreadSystemReportsCount;

    // These lists are the respective caches
    private List<ReportWrapperWithId> _reportsList = new List<ReportWrapperWithId>();
    private List<ReportWrapperWithId> _allianceReportsList = new List<ReportWrapperWithId>();
    private List<ReportWrapperWithId> _systemReportsList = new List<ReportWrapperWithId>();

    private readonly Lifetime _lifetime;

    public ReportsManager(Lifetime lifetime)
    {
        _lifetime = lifetime;
        _reportsListeners = new List<Action<ulong, ReportType>>();
        _reportsCountListeners = new List<Action>();
    }

    // Getters
    public uint UnreadReportsTotal { 
        // Sum of two uints; it wraps past uint.MaxValue instead of throwing.
        get{return _unreadReportsCount + _unreadSystemReportsCount;}
    }

    public uint UnreadReports {
        get{return _unreadReportsCount;}
    }

    public uint UnreadSystemReports {
        get{return _unreadSystemReportsCount;}
    }

    /// <summary>
    /// These getters return the live lists, but the LoadReports handlers swap in new list objects,
    /// so a reference kept from earlier can go stale.
    /// </summary>
    public List<ReportWrapperWithId> PersonalReportsCache {
        get{return _reportsList;}
    }

    public List<ReportWrapperWithId> SystemReportsCache {
        get{return _systemReportsList;}
    }

    public List<ReportWrapperWithId> AllianceReportsCache{
        get{return _allianceReportsList;}
    }
    // Reseting the unread reports count to the values in the specified state
    public void SetState(ReportStats state)
    {
        _unreadReportsCount = state.UnreadReports;
        _unreadSystemReportsCount = state.UnreadSystemReports;
    }
    // This method is fired when unread reports count is changed, in order to fire the respective event
    public void UnreadReportsCountChanged(ReportStats state)
    {
        SetState(state);

        // Each listener runs inside Catch.Error, so one that throws does not stop the rest.
        foreach (var action in _reportsCountListeners)
        {
            var a = action;
            Catch.Error(() => { a(); }, "Exception while firing event ReportsManager->UnreadReportsCountChanged: {0}");
        }
    }
    // When a new report is received, the respected event should be fired
    public void ReportAcquired(ReportAcquiredNotification notif)
    {
        UnreadReportsCountChanged(notif.ReportStats);
        // Kinds below 1000 count as normal and 1000 or above as system; 999 is normal and 1000 is
        // system. Alliance reports never arrive through this path.
        ChangeReport(notif.ReportId, CollectionItemState.Added, notif.ReportKind < 1000 ? ReportType.normal : ReportType.system);
    }
    // Methods that allow to subscribe to the events
    public void ListenUnreadReportsChanged(Lifetime lifetime, Action action)
    {
        var totalLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
        this._reportsCountListeners.Add(totalLifetime, action);
    }

    public void ListenNewReportAdded(Lifetime lifetime, Action<ulong, ReportType> action)
    {
        var totalLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
        this._reportsListeners.Add(totalLifetime, action);
    }
    // Updates the cache for the changed report and notifies the listeners
    private void ChangeReport(ulong reportId, CollectionItemState state, ReportType type)
    {
        switch (state)
        {
            case CollectionItemState.Added:
                // An added report is fetched from the server first; listeners fire only after it
                // arrives, and only when its id was not yet cached.
                GetReport(new ReportId() { Id=reportId }).Then(report => {
                    if(!(type == ReportType.normal ? _reportsList : _systemReportsList).Any(r => r.ReportId.Equals(reportId)))
                    {
                        (type == ReportType.normal ? _reportsList : _systemReportsList).Insert(0,report);
                        NotifyReportsChanged(reportId, type);
                    }
                });
            break;
            case CollectionItemState.Removed:
                (type == ReportType.normal ? _reportsList : _systemReportsList).RemoveAll(r => r.ReportId == reportId);
                NotifyReportsChanged(reportId, type);
            break;
            // Updated is used only to mark a report read; listeners fire even when the report is
            // not cached.
            case CollectionItemState.Updated:

                var r = (type == ReportType.normal ? _reportsList : _systemReportsList).Find(rep => rep.ReportId == reportId);
                if(r != null)
                {
                    r.IsRead = true;
                }
                NotifyReportsChanged(reportId, type);
            break;
        }
    }

    private void NotifyReportsChanged(ulong reportId, ReportType type)
    {
        foreach (var action in _reportsListeners)
        {
            var a = action;
            Catch.Error(() => { a(reportId, type); }, "Exception while firing event ReportsManager->ChangeReport: {0}");
        }
    }
    // Method handles the marking reports as read and updating appropriate cache
    public IUnityTask<BoolAck> MarkAsRead(ReportWrapperWithId report)
    {
        return Game.Rpc.MarkReportAsRead(new ReportId() { Id = report.ReportId }).Then(responce =>
        {
            if (responce.Result)
            {
                ChangeReport(report.ReportId, CollectionItemState.Updated, GetReportType(report));
            }
            else
            {
                Game.UI.Manager.ShowError(responce.ErrorMessageId);
            }
        });
    }
    // Handles marking multiple reports as read on the server side
    public IUnityTask<BoolAck> MarkReportsAsRead(List<ulong> ids)
    {

        var request = new ReportIds{Ids=ids.ToArray()};
        return Game.Rpc.MarkReportsAsRead(request).Then(ack => {
            if(!ack.Result)
            {
                Game.UI.Manager.ShowError(ack.ErrorMessageId);
            }
        });
    }
    // These methods handles deleding reports on the server side and updating the caches
    public IUnityTask<BoolAck> DeleteReports(List<ulong> ids, ReportType type)
    {
        var request = new ReportIds(){Ids = ids.ToArray()};
        return Game.Rpc.DeleteReports(request).Then(responce =>
        {
            if (responce.Result)
            {
                // Any type other than normal, alliance included, deletes from the system cache.
                var list = type == ReportType.normal ? _reportsList : _systemReportsList;
                foreach (var id in ids)
                {
                    list.RemoveAll(r => r.ReportId == id);
                    NotifyReportsChanged(id, type);
                }
            }
            else
            {
                Game.UI.Manager.ShowError(responce.ErrorMessageId); ;
            }
        });
    }

    public IUnityTask<BoolAck> DeleteReport(ReportWrapperWithId report)
    {
        return Game.Rpc.DeleteReport(new ReportId() { Id = report.ReportId }).Then(responce =>
        {
            if (responce.Result)
            {
                ChangeReport(report.ReportId, CollectionItemState.Removed, GetReportType(report));
            }
            else
            {
                Game.UI.Manager.ShowError(responce.ErrorMessageId);
            }
        });
    }

    public IUnityTask<ReportWrapperWithId> GetReport(ReportId reportId)
    {
        return Game.Rpc.GetReport(reportId);
    }

    private ReportType GetReportType(ReportWrapperWithId report)
    {
        // Uses the same 1000 cutoff as ReportAcquired, so both agree on which cache a report
        // belongs to.
        return report.Report.ReportKind < 1000 ? ReportType.normal : ReportType.system;
    }
    // Clears specified cache
    public void ClearCache(ReportType type)
    {
        switch (type)
        {
            case ReportType.normal:
                _reportsList.Clear();
            break;

            case ReportType.system:
                _systemReportsList.Clear();
            break;

            case ReportType.alliance:
                _allianceReportsList.Clear();
            break;
        }
    }
    // Loads specified type of report and puts it into appropriate cache
    public IUnityTask<ReportContainer> LoadReports(ReportType type, int offset, int limit)
    {
        var request = new ReportRangeRequest(){StartOffset = offset, Limit = limit};
        switch (type)
        {
            case ReportType.normal :
                return Game.Rpc.GetReports(request).Then(container => {
                    container.Reports.RemoveAll(report => _reportsList.Any(item => item.ReportId.Equals(report.ReportId)));
                    _reportsList.AddRange(container.Reports);
                    _reportsList = _reportsList.OrderByDescending(id => id.ReportId).ToList();
                });
            case ReportType.system :
                return Game.Rpc.GetSystemReports(request).Then(container => {
                    container.Reports.RemoveAll(report => _systemReportsList.Any(item => item.ReportId.Equals(report.ReportId)));
                    _systemReportsList.AddRange(container.Reports);
                    _systemReportsList = _systemReportsList.OrderByDescending(id => id.ReportId).ToList();
                });
            case ReportType.alliance :
                return Game.Rpc.GetMyAllianceMatesReports(request).Then(container => {
                    container.Reports.RemoveAll(report => _allianceReportsList.Any(item => item.ReportId.Equals(report.ReportId)));
                    _allianceReportsList.AddRange(container.Reports);
                    _allianceReportsList = _allianceReportsList.OrderByDescending(id => id.ReportId).ToList();
                });
        }
        // An enum value outside the three handled types gives null, not a task.
        return null;
    }
}
