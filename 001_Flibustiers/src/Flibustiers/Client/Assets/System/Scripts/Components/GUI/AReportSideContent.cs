/*
 * Decides whether a report panel shows the side that started the event. The panel's serialized
 * side, Left or Right, is combined with the report kind and the report's owner.
 */
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    /// <summary>
    /// Represents single report issue: battle, sak, etc.
    /// </summary>
    public abstract class AReportSideContent : AReportContent
    {

        [SerializeField, Tooltip("Left - Me, Same alliance, Initiator; Right - Enemy, Other")]
        private ReportContentType _type;

        protected bool IsInitiator
        {
            get
            {
                switch ((ReportKind)_report.ReportKind)
                {
                    case ReportKind.BattleAttack:
                    case ReportKind.SakAttack:
                    // For these attack kinds, the left panel is always the initiator.
                    case ReportKind.SakRaid: return _type == ReportContentType.Left;
                }
                // For other kinds, the side is the initiator when Left equals IsMeOrSameClan.
                // Example: a left panel on a report that isn't the user's gives Left true and clan
                // false, so false; a right panel on the same report gives true.
                return !(_type == ReportContentType.Left ^ _report.IsMeOrSameClan(true));
            }
        }

        private enum ReportContentType
        {
            Left,
            Right
        }
    }
}
