/*
 * Exposes the alliance name and banner of one side of a report for binding. Init selects that
 * side's user info through IsInitiator before calling the base Init.
 */
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ReportAllianceInfo : AReportSideContent
    {
        private UserReportInfo _userInfo;

        [Bindable]
        public AllianceBanner ClanBanner
        {
            get { return HasClan ? _userInfo.UserInfo.AllianceInfo.AllianceBanner : null; }
        }

        [Bindable]
        public bool HasClan
        {
            // Guard for the other two getters: with no report or no alliance, the banner is null
            // and the name is empty.
            get { return _userInfo != null && _userInfo.UserInfo.AllianceInfo != null; }
        }

        [Bindable]
        public string ClanName
        {
            get { return HasClan ? _userInfo.UserInfo.AllianceInfo.AllianceName : string.Empty; }
        }

        public override void Init(ReportWrapper report)
        {
            _report = report;
            if (_report != null)
            {
                _userInfo = _report.GetUserInfo(IsInitiator);
            }
            base.Init(report);
        }
    }
}
