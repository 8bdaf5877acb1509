/*
 * Reads the many per-kind payloads of a ReportWrapper through one set of extension methods, so
 * report screens can ask for a participant, outcome, location, army, reward or localized text
 * without switching on ReportKind themselves. Each getter casts the integer ReportKind to the enum
 * and picks the sub-report that kind fills. Kinds a getter does not list fall to a default of
 * null, zero, an empty sequence or a fixed value. Participant containers are filled on demand from
 * the Obsolete-prefixed fields and written back into the report, so getters that later read those
 * containers directly rely on GetUserInfo or GetReportInfoContainer having run first. Outcome
 * helpers chain: GetBattleResult feeds GetIconType, which drives GetBackgroundImage and IsSuccess,
 * and GetIconType calls IsMeOrSameClan, which reads the shared game State to tell the local player
 * and their alliance from everyone else.
 */
using System.Linq;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using System;
using Flibustiers.Client.Assets.System.Scripts;
using I2.Loc;
using UnityEngine;

namespace Flibustiers.Client.System.Core.Extensions {
    /// <summary>
    /// The class keeps no state of its own. The only state it touches is the report objects, which
    /// several getters change by filling null containers, and the global State for the local
    /// player, alliance, map and names.
    /// </summary>
    public static class ReportWrapperEx {

        /// <summary>
        /// These six wrappers fix the initiator flag: true selects the side that started the action
        /// and false the other side. GetUserId, GetUserInfo and GetReportInfoContainer decide how
        /// each kind resolves that flag.
        /// </summary>
        public static UserId GetAttackerId(this ReportWrapper report) {
            return report.GetUserId(true);
        }

        public static UserId GetDefenderId(this ReportWrapper report) {
            return report.GetUserId(false);
        }

        public static UserReportInfo GetAttackerUserInfo(this ReportWrapper report) {
            return report.GetUserInfo(true);
        }

        public static UserReportInfo GetDefenderUserInfo(this ReportWrapper report) {
            return report.GetUserInfo(false);
        }

        public static ReportInfoContainer GetAttackerInfo(this ReportWrapper report) {
            return report.GetReportInfoContainer(true);
        }

        public static ReportInfoContainer GetDefenderInfo(this ReportWrapper report) {
            return report.GetReportInfoContainer(false);
        }


        /// <summary>
        /// Resolves a participant id per kind. For player-versus-player kinds the id comes from an
        /// id container, with a fallback field. For kinds fought against the map (monster,
        /// gathering, NPC and ruin siege or espionage) the initiator is the local player and the
        /// other side has no id, so null is returned. Trade, reinforcement and every unlisted kind
        /// return null for both sides.
        /// </summary>
        public static UserId GetUserId(this ReportWrapper report, bool initiator) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.JointAttackReportKind:
                case ReportKind.NpcCitadelJointAttackBattleReport:
                // NpcCitadelJointAttackBattleReport reads ids from the JointAttackReport payload,
                // while GetBattleResult reads NpcCitadelJointAttackReport for the same kind.
                return initiator ? GetIdExInternal(report.JointAttackReport.AttackerId, report.JointAttackReport.ObsoleteAttackerId) : GetIdExInternal(report.JointAttackReport.DefenderId, report.JointAttackReport.ObsoleteDefenderId);
                case ReportKind.FieldReportKind:
                    return initiator ? GetIdExInternal(report.FieldBattleReport.AttackerId, report.FieldBattleReport.ObsoleteAttacker) : GetIdExInternal(report.FieldBattleReport.DefenderId, report.FieldBattleReport.ObsoleteDefender);
                case ReportKind.MonsterReportKind:
                case ReportKind.ResourceGatheringReportKind:
                case ReportKind.NPCSiegeReportKind:
                case ReportKind.RuinSiegeReportKind:
                case ReportKind.NPCEspionageReportKind:
                case ReportKind.RuinEspionageReportKind:
                // State.StartUserInfo holds the local player's own info; the report carries no id
                // for the NPC side, so that side gets null.
                return initiator ? State.StartUserInfo.UserId : null;
                case ReportKind.SiegeReportKind:
                    return initiator ? GetIdExInternal(report.SiegeBattleReport.AttackerId, report.SiegeBattleReport.ObsoleteAttackerId) : GetIdExInternal(report.SiegeBattleReport.DefenderId, report.SiegeBattleReport.ObsoleteDefenderId);
                case ReportKind.EspionageReportKind:
                    return initiator ? GetIdExInternal(report.EspionageReport.AttackerId, report.EspionageReport.ObsoleteAttackerId) : GetIdExInternal(report.EspionageReport.DefenderId, report.EspionageReport.ObsoleteDefenderId);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Prefers the container's UserId. The Obsolete-prefixed id is used only when the container
        /// itself is null, so a container whose UserId is null still yields null rather than the
        /// fallback.
        /// </summary>
        static UserId GetIdExInternal(ReportIdContainer attackerId, UserId obsoleteAttackerId) => attackerId != null ? attackerId.UserId : obsoleteAttackerId;

        /// <summary>
        /// Returns the UserReportInfo of one side. Each player-versus-player branch first fills any
        /// missing container from its Obsolete-prefixed counterpart and stores it in the report, so
        /// both sides are ready whichever flag the caller passed. ResourceGatheringReportKind has
        /// no branch here and returns null, although GetUserId gives it an initiator id.
        /// </summary>
        public static UserReportInfo GetUserInfo(this ReportWrapper report, bool initiator) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.JointAttackReportKind:
                case ReportKind.NpcCitadelJointAttackBattleReport:
                    // Both containers are filled before one is chosen. GetLocation and
                    // GetHeroXpDelta read either side straight from the payload without this step,
                    // so filling only the requested side would leave the other null for them.
                    if (report.JointAttackReport.AttackerInfo == null) {
                        report.JointAttackReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.JointAttackReport.ObsoleteAttackerInfo);
                    }
                    if (report.JointAttackReport.DefenderInfo == null) {
                        report.JointAttackReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.JointAttackReport.ObsoleteDefenderInfo);
                    }
                    return initiator ? report.JointAttackReport.AttackerInfo.UserReportInfo : report.JointAttackReport.DefenderInfo.UserReportInfo;

                case ReportKind.FieldReportKind:
                    if (report.FieldBattleReport.AttackerInfo == null) {
                        report.FieldBattleReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.FieldBattleReport.ObsoleteAttackerInfo);
                    }
                    if (report.FieldBattleReport.DefenderInfo == null) {
                        report.FieldBattleReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.FieldBattleReport.ObsoleteDefenderInfo);
                    }
                    return initiator ? report.FieldBattleReport.AttackerInfo.UserReportInfo : report.FieldBattleReport.DefenderInfo.UserReportInfo;
                case ReportKind.SiegeReportKind:
                    if (report.SiegeBattleReport.AttackerInfo == null) {
                        report.SiegeBattleReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.SiegeBattleReport.ObsoleteAttackerInfo);
                    }
                    if (report.SiegeBattleReport.DefenderInfo == null) {
                        report.SiegeBattleReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.SiegeBattleReport.ObsoleteDefenderInfo);
                    }
                    return initiator ? report.SiegeBattleReport.AttackerInfo.UserReportInfo : report.SiegeBattleReport.DefenderInfo.UserReportInfo;
                case ReportKind.TradeReportKind:
                case ReportKind.AllianceHallTradeReportKind:
                    if (report.TradeConvoyReport.SenderInfo == null) {
                        report.TradeConvoyReport.SenderInfo = ReportInfoContainer.FromUserInfo(report.TradeConvoyReport.ObsoleteSenderInfo);
                    }
                    if (report.TradeConvoyReport.ReceiverInfo == null) {
                        report.TradeConvoyReport.ReceiverInfo = ReportInfoContainer.FromUserInfo(report.TradeConvoyReport.ObsoleteReceiverInfo);
                    }
                    return initiator ? report.TradeConvoyReport.SenderInfo.UserReportInfo : report.TradeConvoyReport.ReceiverInfo.UserReportInfo;
                case ReportKind.ReinforcementReportKind:
                    if (report.ReinforcementReport.SenderInfo == null) {
                        report.ReinforcementReport.SenderInfo = ReportInfoContainer.FromUserInfo(report.ReinforcementReport.ObsoleteSenderInfo);
                    }
                    if (report.ReinforcementReport.ReceiverInfo == null) {
                        report.ReinforcementReport.ReceiverInfo = ReportInfoContainer.FromUserInfo(report.ReinforcementReport.ObsoleteReceiverInfo);
                    }
                    // For reinforcements the roles depend on Arrived. When it is true the
                    // initiator is the sender and the other side is the receiver; when it is false
                    // the two swap. For example, Arrived=false with initiator=true returns the
                    // receiver's user info.
                    return initiator ? (report.ReinforcementReport.Arrived ? report.ReinforcementReport.SenderInfo.UserReportInfo : report.ReinforcementReport.ReceiverInfo.UserReportInfo) : (report.ReinforcementReport.Arrived ? report.ReinforcementReport.ReceiverInfo.UserReportInfo : report.ReinforcementReport.SenderInfo.UserReportInfo);
                case ReportKind.EspionageReportKind:
                    if (report.EspionageReport.AttackerInfo == null) {
                        report.EspionageReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.EspionageReport.ObsoleteAttackerInfo);
                    }
                    if (report.EspionageReport.DefenderInfo == null) {
                        report.EspionageReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.EspionageReport.ObsoleteDefenderInfo);
                    }
                    return initiator ? report.EspionageReport.AttackerInfo.UserReportInfo : report.EspionageReport.DefenderInfo.UserReportInfo;
                case ReportKind.NPCSiegeReportKind:
                case ReportKind.RuinSiegeReportKind:
                case ReportKind.NPCEspionageReportKind:
                case ReportKind.RuinEspionageReportKind:
                case ReportKind.MonsterReportKind:
                    // A new object is built on every call and the flag is ignored, so both sides
                    // resolve to the local player's StartUserInfo. Changes to the returned object
                    // are not kept in the report.
                    return new UserReportInfo {
                        UserInfo = State.StartUserInfo,
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Uses the same per-kind selection and lazy filling as GetUserInfo but returns the whole
        /// container. The container also carries the alliance hall data (AHInfoCropped), which
        /// IsMeOrSameAlliance, GetLocationName and the container GetLocation check before falling
        /// back to the user info.
        /// </summary>
        public static ReportInfoContainer GetReportInfoContainer(this ReportWrapper report, bool initiator) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.JointAttackReportKind:
                case ReportKind.NpcCitadelJointAttackBattleReport:
                    if (report.JointAttackReport.AttackerInfo == null) {
                        report.JointAttackReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.JointAttackReport.ObsoleteAttackerInfo);
                    }
                    if (report.JointAttackReport.DefenderInfo == null) {
                        report.JointAttackReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.JointAttackReport.ObsoleteDefenderInfo);
                    }
                    return initiator ? report.JointAttackReport.AttackerInfo : report.JointAttackReport.DefenderInfo;

                case ReportKind.FieldReportKind:
                    if (report.FieldBattleReport.AttackerInfo == null) {
                        report.FieldBattleReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.FieldBattleReport.ObsoleteAttackerInfo);
                    }
                    if (report.FieldBattleReport.DefenderInfo == null) {
                        report.FieldBattleReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.FieldBattleReport.ObsoleteDefenderInfo);
                    }
                    return initiator ? report.FieldBattleReport.AttackerInfo : report.FieldBattleReport.DefenderInfo;
                case ReportKind.SiegeReportKind:
                    if (report.SiegeBattleReport.AttackerInfo == null) {
                        report.SiegeBattleReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.SiegeBattleReport.ObsoleteAttackerInfo);
                    }
                    if (report.SiegeBattleReport.DefenderInfo == null) {
                        report.SiegeBattleReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.SiegeBattleReport.ObsoleteDefenderInfo);
                    }
                    return initiator ? report.SiegeBattleReport.AttackerInfo : report.SiegeBattleReport.DefenderInfo;
                case ReportKind.TradeReportKind:
                case ReportKind.AllianceHallTradeReportKind:
                    if (report.TradeConvoyReport.SenderInfo == null) {
                        report.TradeConvoyReport.SenderInfo = ReportInfoContainer.FromUserInfo(report.TradeConvoyReport.ObsoleteSenderInfo);
                    }
                    if (report.TradeConvoyReport.ReceiverInfo == null) {
                        report.TradeConvoyReport.ReceiverInfo = ReportInfoContainer.FromUserInfo(report.TradeConvoyReport.ObsoleteReceiverInfo);
                    }
                    return initiator ? report.TradeConvoyReport.SenderInfo : report.TradeConvoyReport.ReceiverInfo;
                case ReportKind.ReinforcementReportKind:
                    if (report.ReinforcementReport.SenderInfo == null) {
                        report.ReinforcementReport.SenderInfo = ReportInfoContainer.FromUserInfo(report.ReinforcementReport.ObsoleteSenderInfo);
                    }
                    if (report.ReinforcementReport.ReceiverInfo == null) {
                        report.ReinforcementReport.ReceiverInfo = ReportInfoContainer.FromUserInfo(report.ReinforcementReport.ObsoleteReceiverInfo);
                    }
                    // Uses the same Arrived swap as GetUserInfo: with Arrived=true and
                    // initiator=false the receiver's container is returned.
                    return initiator ? (report.ReinforcementReport.Arrived ? report.ReinforcementReport.SenderInfo : report.ReinforcementReport.ReceiverInfo) : (report.ReinforcementReport.Arrived ? report.ReinforcementReport.ReceiverInfo : report.ReinforcementReport.SenderInfo);
                case ReportKind.EspionageReportKind:
                    if (report.EspionageReport.AttackerInfo == null) {
                        report.EspionageReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.EspionageReport.ObsoleteAttackerInfo);
                    }
                    if (report.EspionageReport.DefenderInfo == null) {
                        report.EspionageReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.EspionageReport.ObsoleteDefenderInfo);
                    }
                    return initiator ? report.EspionageReport.AttackerInfo : report.EspionageReport.DefenderInfo;
                case ReportKind.NPCSiegeReportKind:
                case ReportKind.RuinSiegeReportKind:
                case ReportKind.NPCEspionageReportKind:
                case ReportKind.RuinEspionageReportKind:
                case ReportKind.MonsterReportKind:
                    // Builds a new container around the local player's info on each call and does
                    // not store it. ResourceGatheringReportKind again falls to the null default.
                    return new ReportInfoContainer {
                        UserReportInfo = new UserReportInfo {
                            UserInfo = State.StartUserInfo
                        }
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Classifies a report from the local player's point of view. For two-sided kinds the
        /// battle result picks the branch and IsMeOrSameClan picks the wording. If the initiator
        /// won, the icon is the success variant when the initiating side is the player or an ally,
        /// and the defence-failed variant otherwise. If the initiator lost, the test moves to the
        /// defending side. Example: a siege won by a defender who is the player yields
        /// SuccessfulDefence; if neither side is the player or an ally, the same siege yields
        /// FailedAttack.
        /// </summary>
        public static ReportIconType GetIconType(this ReportWrapper report) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.FieldReportKind:
                case ReportKind.SiegeReportKind:
                    return GetBattleResult(report) == BattleResult.InitiatorWon ? (report.IsMeOrSameClan(true) ? ReportIconType.SuccessfulAttack : ReportIconType.FailedDefence) : (report.IsMeOrSameClan(false) ? ReportIconType.SuccessfulDefence : ReportIconType.FailedAttack);
                // Monster reports always show as a success; GetBattleResult is not consulted.
                case ReportKind.MonsterReportKind:
                    return ReportIconType.SuccessfulAttack;
                case ReportKind.ResourceGatheringReportKind:
                    return ReportIconType.SuccessfulGathering;
                case ReportKind.TradeReportKind:
                case ReportKind.AllianceHallTradeReportKind:
                    return ReportIconType.ReceivedTradeConvoy;
                case ReportKind.ReinforcementReportKind:
                    return report.ReinforcementReport.Arrived ? ReportIconType.ReinforcementRecieved : ReportIconType.ReinforcementSend;
                case ReportKind.NPCSiegeReportKind:
                case ReportKind.RuinSiegeReportKind:
                // These kinds make no alliance test, so only the result matters. GetBattleResult
                // reads NpcRuinSiegeReportKind from its own NpcRuinSiegeReport payload.
                case ReportKind.NpcRuinSiegeReportKind:
                    return GetBattleResult(report) == BattleResult.InitiatorWon ? ReportIconType.SuccessfulAttack : ReportIconType.FailedAttack;
                case ReportKind.NPCEspionageReportKind:
                case ReportKind.RuinEspionageReportKind:
                    return GetBattleResult(report) == BattleResult.InitiatorWon ? ReportIconType.SuccessfulEspionage : ReportIconType.FailedEspionage;
                case ReportKind.EspionageReportKind:
                    // Espionage maps its four outcomes to the espionage icons with the same
                    // result-then-side logic as sieges. The payload's Succeeded flag becomes
                    // InitiatorWon or DefenderWon inside GetBattleResult.
                    return GetBattleResult(report) == BattleResult.InitiatorWon ? (report.IsMeOrSameClan(true) ? ReportIconType.SuccessfulEspionage : ReportIconType.SuccessfulDefenceEspionage) : (report.IsMeOrSameClan(false) ? ReportIconType.FailedDefenceEspionage : ReportIconType.FailedEspionage);
                case ReportKind.JointAttackReportKind:
                case ReportKind.NpcCitadelJointAttackBattleReport:
                    // Joint attacks use the same pattern with their own four joint-attack icons;
                    // the citadel variant shares it.
                    return GetBattleResult(report) == BattleResult.InitiatorWon ? (report.IsMeOrSameClan(true) ? ReportIconType.SuccessfulJointAttack : ReportIconType.SuccessfulDefenceJointAttack) : (report.IsMeOrSameClan(false) ? ReportIconType.FailedJointAttack : ReportIconType.FailedDefenceJointAttack);
                case ReportKind.MarchPurposeMismatchKind:
                    return ReportIconType.MarchPurposeMismatchKind;
            }
            // Every kind not listed above ends up as None, including the alliance, ladder and
            // referral notifications. GetBackgroundImage turns None into a null sprite, and
            // IsSuccess counts it as a success.
            return ReportIconType.None;
        }

        /// <summary>
        /// Maps the icon type from GetIconType to a sprite name and loads it through IconPreloader.
        /// Types with no case, such as None, leave the name empty, and the method returns null
        /// instead of loading anything, so callers must handle a null sprite.
        /// </summary>
        public static AsyncSprite GetBackgroundImage(this ReportWrapper report) {
            ReportIconType reportIconType = report.GetIconType();
			string iconName = string.Empty;
			switch (reportIconType)
			{
				case ReportIconType.FailedAttack:
					iconName = "AttackFailedBackground";
					break;
				case ReportIconType.FailedJointAttack:
					iconName = "JointAttackFailBackground";
					break;
				// The failed-defence icons for joint attacks and for regular battles share one
				// background.
				case ReportIconType.FailedDefenceJointAttack:
					iconName = "DefenceFailedBackground";
					break;
				case ReportIconType.FailedDefence:
					iconName = "DefenceFailedBackground";
					break;
				case ReportIconType.FailedEspionage:
						iconName = "ReportEspionageFail";
					break;
				// FailedDefenceEspionage shares the sprite of SuccessfulEspionage, and
				// SuccessfulDefenceEspionage below shares the sprite of FailedEspionage. Renaming
				// one of these sprites therefore changes two icon types at once.
				case ReportIconType.FailedDefenceEspionage:
					iconName = "ReportEspionageSuccess";
					break;
				case ReportIconType.SuccessfulJointAttack:
					iconName = "JointAttackSuccessBackground";
					break;
				case ReportIconType.MarchPurposeMismatchKind:
					iconName = "MarchPurposeMismatchKindBackground";
					break;
				case ReportIconType.SuccessfulAttack:
					iconName = "AttackSuccessBackground"; 
					break;
				case ReportIconType.SuccessfulEspionage:
					iconName = "ReportEspionageSuccess";
					break;
				case ReportIconType.ReinforcementSend:
				// Both reinforcement directions use one background; only the icon type tells sent
				// from received.
				case ReportIconType.ReinforcementRecieved: 
					iconName = "ReinforcementBackground";
					break;
				case ReportIconType.SuccessfulDefence:
				case ReportIconType.SuccessfulDefenceJointAttack: 
					iconName = "DefenceSuccessBackground";
					break;
				case ReportIconType.SuccessfulDefenceEspionage:
					iconName = "ReportEspionageFail";
					break;
				case ReportIconType.ReceivedTradeConvoy:
					iconName = "ReceivedTradeConvoyBackground";
					break;
				case ReportIconType.SuccessfulGathering: 
					iconName = "ResourcesBackground";
					break;
			}
			// IsNullOrEmpty catches the icon types with no case. The name goes to
			// LoadExternalSprite unchanged here, while GetSystemReportIcon passes its names
			// through ToUnderscore first.
			return string.IsNullOrEmpty(iconName) ? null : Scripts.IconPreloader.LoadExternalSprite(iconName);
        }

        /// <summary>
        /// True when the requested side matches the winner. Trace: initiator=false with DefenderWon
        /// gives false == false, so true; initiator=true with the same result gives true == false,
        /// so false. Kinds that GetBattleResult does not list count as initiator wins, so for them
        /// only the initiating side wins.
        /// </summary>
        public static bool IsWinner(this ReportWrapper report, bool initiator) => initiator == (report.GetBattleResult() == BattleResult.InitiatorWon);

        /// <summary>
        /// Reduces every kind to a BattleResult. Most kinds read a BattleResult field from their
        /// own payload. Espionage has only a Succeeded flag, which is mapped to InitiatorWon or
        /// DefenderWon.
        /// </summary>
        public static BattleResult GetBattleResult(this ReportWrapper report) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.FieldReportKind:
                    return report.FieldBattleReport.BattleResult;
                case ReportKind.RuinSiegeReportKind:
                    return report.RuinSiegeBattleReport.BattleResult;
                case ReportKind.RuinEspionageReportKind:
                    return report.RuinEspionageReport.BattleResult;
                case ReportKind.NPCSiegeReportKind:
                    return report.NPCSiegeReport.BattleResult;
                case ReportKind.NpcRuinSiegeReportKind:
                    return report.NpcRuinSiegeReport.BattleResult;
                case ReportKind.NPCEspionageReportKind:
                    return report.NPCEspionageReport.BattleResult;
                case ReportKind.SiegeReportKind:
                    return report.SiegeBattleReport.BattleResult;
                case ReportKind.EspionageReportKind:
                    return report.EspionageReport.Succeeded ? BattleResult.InitiatorWon : BattleResult.DefenderWon;
                case ReportKind.JointAttackReportKind:
                    return report.JointAttackReport.BattleResult;
                case ReportKind.NpcCitadelJointAttackBattleReport:
                    return report.NpcCitadelJointAttackReport.BattleResult;
                // Kinds without a fight (trade, reinforcement, gathering, monster, purpose
                // mismatch and all notifications) report InitiatorWon, so outcome checks treat
                // them as initiator wins.
                default:
                    return BattleResult.InitiatorWon;
            }
        }

        /// <summary>
        /// True when the chosen side is the local player or belongs to the player's alliance, and
        /// purpose-mismatch reports always count as the player's own. Otherwise the id test runs
        /// first and short-circuits. Only for another user is the side's container fetched, which
        /// may fill it from the Obsolete-prefixed data. A kind for which GetReportInfoContainer
        /// returns null gives false.
        /// </summary>
        public static bool IsMeOrSameClan(this ReportWrapper report, bool initiator) {
            if (report.ReportKind == (int)ReportKind.MarchPurposeMismatchKind) {
                return true;
            }
            return State.IsPlayer(initiator ? report.GetAttackerId() : report.GetDefenderId()) ? true : (initiator ? report.GetAttackerInfo() : report.GetDefenderInfo()).IsMeOrSameAlliance();
        }

        /// <summary>
        /// A null container returns false. When alliance hall data is present, its CapturedBy value
        /// is tested instead of the user's alliance, so a hall-side report counts as ours only if
        /// that recorded owner is our alliance.
        /// </summary>
        public static bool IsMeOrSameAlliance(this ReportInfoContainer info) {
            if (info == null) {
                return false;
            }
            if (info.AHInfoCropped != null) {
                return State.AlliancesManager.IsMyAlliance(info.AHInfoCropped.CapturedBy);
            }
            return State.AlliancesManager.IsMyAlliance(info.UserReportInfo.UserInfo.AllianceInfo);
        }

        /// <summary>
        /// Success is the complement of the six failure icons, so None and every non-battle icon
        /// count as successes. FailedDefenceEspionage, which GetIconType sets when the initiator
        /// lost and the defending side is the player's, counts as a failure.
        /// </summary>
        public static bool IsSuccess(this ReportWrapper report) {
            ReportIconType iconType = report.GetIconType();
            switch (iconType) {
                case ReportIconType.FailedAttack:
                case ReportIconType.FailedDefence:
                case ReportIconType.FailedEspionage:
                case ReportIconType.FailedDefenceEspionage:
                case ReportIconType.FailedJointAttack:
                case ReportIconType.FailedDefenceJointAttack:
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the one-line location text for a report by formatting a localized template with
        /// one or two place names. Most kinds use the single-argument location template. Kinds with
        /// no case return an empty string.
        /// </summary>
        public static string GetMessage(this ReportWrapper report)
        {
            switch ((ReportKind)report.ReportKind)
            {
                case ReportKind.TradeReportKind:
				case ReportKind.AllianceHallTradeReportKind:
                    // Only the sender container is filled here, because only its location name is
                    // needed; the receiver container is left as it was.
                    if (report.TradeConvoyReport.SenderInfo == null)
                    {
                        report.TradeConvoyReport.SenderInfo = ReportInfoContainer.FromUserInfo(report.TradeConvoyReport.ObsoleteSenderInfo);
                    }
                    return string.Format(ScriptLocalization.location, new object[] { report.TradeConvoyReport.SenderInfo.GetLocationName() });
                case ReportKind.MonsterReportKind:
                    return string.Format(ScriptLocalization.attack_to, new object[] { report.GetNPCLocalizedName(KingdomCellObjectType.Monster) });
                case ReportKind.ResourceGatheringReportKind:
                    // Invader spots use the monster camp title; every other spot kind is localized
                    // with its enum name as the key.
                    return report.ResourceYieldReport.SpotKind == ResourceSpotKind.InvaderSpot ? string.Format(ScriptLocalization.location, new object[] { ScriptLocalization.monster_camp_title }) : string.Format(ScriptLocalization.location, new object[] { ScriptLocalization.Get(report.ResourceYieldReport.SpotKind.ToString()) });
                case ReportKind.FieldReportKind:
                    return string.Format(ScriptLocalization.location, new object[] { ScriptLocalization.Get(report.FieldBattleReport.DepositKind.ToString()) });
                case ReportKind.NPCSiegeReportKind:
                    // NPCType is stored as an integer and cast to KingdomCellObjectType, so
                    // GetNPCLocalizedName can build the cell object name.
                    return string.Format(ScriptLocalization.location, new object[] { report.GetNPCLocalizedName((KingdomCellObjectType)report.NPCSiegeReport.NPCType) });
                case ReportKind.NPCEspionageReportKind:
                    return string.Format(ScriptLocalization.location, new object[] { report.GetNPCLocalizedName((KingdomCellObjectType)report.NPCEspionageReport.NPCType) });
                // GetNPCLocalizedName returns a fixed key for citadels, so no payload field is
                // read for this kind.
                case ReportKind.NpcCitadelJointAttackBattleReport:
                    return string.Format(ScriptLocalization.location, new object[] { report.GetNPCLocalizedName(KingdomCellObjectType.NpcCitadel) });
                case ReportKind.RuinEspionageReportKind:
                case ReportKind.RuinSiegeReportKind:
                case ReportKind.NpcRuinSiegeReportKind:
                    // All three ruin kinds go through GetNPCLocalizedName with PassiveRuins, which
                    // takes the ruin name from RuinSiegeBattleReport or RuinEspionageReport.
                    return string.Format(ScriptLocalization.location, new object[] { report.GetNPCLocalizedName(KingdomCellObjectType.PassiveRuins) });
                case ReportKind.SiegeReportKind:
                case ReportKind.JointAttackReportKind:
                case ReportKind.EspionageReportKind:
                    // Player-versus-player kinds choose the wording by viewpoint. If the
                    // initiating side is the player or an ally, the player's own action shows only
                    // the target's place, and an ally's action shows from and to. Otherwise, if
                    // the player was the one defending, only the defender's place shows; if not,
                    // attack_to_from lists the defender's place first and then the initiator's.
                    // Example: an ally besieging city B from city A gives attack_from_to with A,
                    // then B.
                    if (report.IsMeOrSameClan(true))
                    {
                        if (State.IsPlayer(report.GetUserId(true)))
                        {
                            // GetDefenderInfo fills the container from the Obsolete-prefixed data
                            // if needed, so no earlier getter call is required for this branch.
                            return string.Format(ScriptLocalization.location, new object[] { report.GetDefenderInfo().GetLocationName() });
                        }
                        return string.Format(ScriptLocalization.attack_from_to, new object[] { report.GetAttackerInfo().GetLocationName(), report.GetDefenderInfo().GetLocationName() });
                    }
                    if (State.IsPlayer(report.GetUserId(false)))
                    {
                        return string.Format(ScriptLocalization.location, new object[] { report.GetDefenderInfo().GetLocationName() });
                    }
                    return string.Format(ScriptLocalization.attack_to_from, new object[] { report.GetDefenderInfo().GetLocationName(), report.GetAttackerInfo().GetLocationName() });
                case ReportKind.ReinforcementReportKind:
                    if (report.ReinforcementReport.SenderInfo == null)
                    {
                        report.ReinforcementReport.SenderInfo = ReportInfoContainer.FromUserInfo(report.ReinforcementReport.ObsoleteSenderInfo);
                    }
                    // Unlike the other branches, this reads the city name straight from the user
                    // info and skips the alliance hall check in GetLocationName.
                    return string.Format(ScriptLocalization.location, new object[] { report.ReinforcementReport.SenderInfo.UserReportInfo.UserInfo.GetCityName() });
                case ReportKind.MarchPurposeMismatchKind:
                    // Mismatch reports show the player's own name, from State.PlayerName, as the
                    // location.
                    return string.Format(ScriptLocalization.location, new object[] { State.PlayerName });
            }
            return String.Empty;
        }

        /// <summary>
        /// Alliance hall data takes precedence over the user's city. IsMeOrSameAlliance and the
        /// container GetLocation below use the same order.
        /// </summary>
        static string GetLocationName(this ReportInfoContainer info) {
            if (info.AHInfoCropped != null) {
                return info.AHInfoCropped.GetLocalizedName();
            }
            return info.UserReportInfo.UserInfo.GetCityName();
        }

        /// <summary>
        /// Monster reports keep the hero on their own PlayerInfo and ignore the flag. Other kinds
        /// go through GetHeroInfo, and a null hero (from any kind it does not cover) gives level 0
        /// through the null-conditional and ?? operators.
        /// </summary>
        public static uint GetHeroStartLevel(this ReportWrapper report, bool initiator = true) {
            if (report.ReportKind == (int)ReportKind.MonsterReportKind) {
                return report.MonsterBattleReport.PlayerInfo.UserReportInfo.HeroInfo.Level;
            }
            return (report.GetHeroInfo(initiator)?.Level ?? 0);
        }

        /// <summary>
        /// Picks the map location for a report. The flag defaults to false, unlike most getters
        /// here, so without an argument the defending or receiving side's place is returned. The
        /// container branches read the participant containers directly without filling them. They
        /// therefore need GetUserInfo or GetReportInfoContainer to have run on the report, or
        /// containers already present in the payload.
        /// </summary>
        public static KingdomLocation GetLocation(this ReportWrapper report, bool initiator = false) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.TradeReportKind:
                case ReportKind.AllianceHallTradeReportKind:
                    return initiator ? report.TradeConvoyReport.SenderInfo.GetLocation() : report.TradeConvoyReport.ReceiverInfo.GetLocation();
                case ReportKind.JointAttackReportKind:
                case ReportKind.NpcCitadelJointAttackBattleReport:
                    return initiator ? report.JointAttackReport.AttackerInfo.GetLocation() : report.JointAttackReport.DefenderInfo.GetLocation();
                // Kinds with a single fixed place ignore the flag and return the location stored
                // in the payload.
                case ReportKind.FieldReportKind:
                    return report.FieldBattleReport.DepositLocation;
                case ReportKind.MonsterReportKind:
                    return report.MonsterBattleReport.MonsterLocation;
                case ReportKind.SiegeReportKind:
                    return initiator ? report.SiegeBattleReport.AttackerInfo.GetLocation() : report.SiegeBattleReport.DefenderInfo.GetLocation();
                case ReportKind.ResourceGatheringReportKind:
                    return report.ResourceYieldReport.Destination;
                case ReportKind.EspionageReportKind:
                    return initiator ? report.EspionageReport.AttackerInfo.GetLocation() : report.EspionageReport.DefenderInfo.GetLocation();
                case ReportKind.ReinforcementReportKind:
                    // Reinforcements always show the sender's location, whatever the flag and
                    // Arrived are.
                    return report.ReinforcementReport.SenderInfo.GetLocation();
                case ReportKind.MarchPurposeMismatchKind:
                    return report.PurposeMismatchReport.Destination;
                case ReportKind.NPCSiegeReportKind:
                    return report.NPCSiegeReport.NPCLocation;
                case ReportKind.NPCEspionageReportKind:
                    return report.NPCEspionageReport.NPCLocation;
                case ReportKind.RuinSiegeReportKind:
                    return report.RuinSiegeBattleReport.RuinLocation;
                case ReportKind.RuinEspionageReportKind:
                    return report.RuinEspionageReport.RuinLocation;
            }
            // Unlisted kinds fall back to the current user's location from the map context.
            return State.MapManager.Context.User.Location;
        }

        /// <summary>
        /// Returns the hall location when AHInfoCropped is set and the user's location otherwise.
        /// info must not be null, because it is dereferenced at once.
        /// </summary>
        static KingdomLocation GetLocation(this ReportInfoContainer info) {
            if (info.AHInfoCropped != null) {
                return info.AHInfoCropped.Location;
            }
            return info.UserReportInfo.UserInfo.UserLocation;
        }

        /// <summary>
        /// Returns the report's main army. Espionage returns the payload's DefenderArmy field.
        /// Every other kind returns the initiating side's surviving army, which is null where
        /// GetArmySurvived has no case.
        /// </summary>
        public static ArmyState GetArmy(this ReportWrapper report) {
            if (report.ReportKind == (int)ReportKind.EspionageReportKind) {
                return report.EspionageReport.DefenderArmy;
            }
            return report.GetArmySurvived(true);
        }

        /// <summary>
        /// Gathering and reinforcement ignore the initiator flag.
        /// </summary>
        public static ArmyState GetArmySurvived(this ReportWrapper report, bool initiator) {
            // Two-sided kinds pick the surviving army by the flag. Joint attacks use a total field
            // for the initiating side and a single field for the defending side. Monster, NPC
            // siege and espionage, trade and notifications return null.
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.JointAttackReportKind:
                case ReportKind.NpcCitadelJointAttackBattleReport:
                    return initiator ? report.JointAttackReport.TotalSurvivedAttackerArmy : report.JointAttackReport.SurvivedDefenderArmy;
                case ReportKind.FieldReportKind:
                    return initiator ? report.FieldBattleReport.SurvivedAttackerArmy : report.FieldBattleReport.SurvivedDefenderArmy;
                case ReportKind.SiegeReportKind:
                    return initiator ? report.SiegeBattleReport.SurvivedAttackerArmy : report.SiegeBattleReport.SurvivedDefenderArmy;
                case ReportKind.ResourceGatheringReportKind:
                    return report.ResourceYieldReport.SurvivedArmy;
                case ReportKind.ReinforcementReportKind:
                    return report.ReinforcementReport.Reinforcement;
                case ReportKind.EspionageReportKind:
                    return initiator ? report.EspionageReport.SurvivedAttackerSpies : report.EspionageReport.SurvivedDefenderSpies;
                case ReportKind.RuinEspionageReportKind:
                    return initiator ? report.RuinEspionageReport.SurvivedAttackerSpies : report.RuinEspionageReport.SurvivedDefenderSpies;
                case ReportKind.RuinSiegeReportKind:
                    return initiator ? report.RuinSiegeBattleReport.SurvivedAttackerArmy : report.RuinSiegeBattleReport.SurvivedDefenderArmy;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns losses per side as ArmyDelta, with the same kind coverage as GetArmySurvived
        /// except reinforcement. Reinforcement has no case here and returns null like the other
        /// unlisted kinds. Gathering ignores the flag.
        /// </summary>
        public static ArmyDelta GetArmyLosses(this ReportWrapper report, bool initiator) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.NpcCitadelJointAttackBattleReport:
                case ReportKind.JointAttackReportKind:
                    return initiator ? report.JointAttackReport.TotalAttackerLosses : report.JointAttackReport.DefenderLosses;
                case ReportKind.FieldReportKind:
                    return initiator ? report.FieldBattleReport.AttackerLosses : report.FieldBattleReport.DefenderLosses;
                case ReportKind.SiegeReportKind:
                    return initiator ? report.SiegeBattleReport.AttackerLosses : report.SiegeBattleReport.DefenderLosses;
                case ReportKind.ResourceGatheringReportKind:
                    return report.ResourceYieldReport.Losses;
                case ReportKind.EspionageReportKind:
                    return initiator ? report.EspionageReport.AttackerLosses : report.EspionageReport.DefenderLosses;
                case ReportKind.RuinSiegeReportKind:
                    return initiator ? report.RuinSiegeBattleReport.AttackerLosses : report.RuinSiegeBattleReport.DefenderLosses;
                case ReportKind.RuinEspionageReportKind:
                    return initiator ? report.RuinEspionageReport.AttackerLosses : report.RuinEspionageReport.DefenderLosses;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the experience gained in the report, widened to long by the cast. Two-sided
        /// kinds read the side's container straight from the payload, so the containers must
        /// already be set (see GetUserInfo). Ruin kinds and monster ignore the flag and read only
        /// the initiating or player side. Unlisted kinds return 0.
        /// </summary>
        public static long GetHeroXpDelta(this ReportWrapper report, bool initiator = true) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.NpcCitadelJointAttackBattleReport:
                case ReportKind.JointAttackReportKind:
                    return (long)(initiator ? report.JointAttackReport.AttackerInfo.UserReportInfo.GainedHeroExperience : report.JointAttackReport.DefenderInfo.UserReportInfo.GainedHeroExperience);
                case ReportKind.FieldReportKind:
                    return (long)(initiator ? report.FieldBattleReport.AttackerInfo.UserReportInfo.GainedHeroExperience : report.FieldBattleReport.DefenderInfo.UserReportInfo.GainedHeroExperience);
                case ReportKind.SiegeReportKind:
                    return (long)(initiator ? report.SiegeBattleReport.AttackerInfo.UserReportInfo.GainedHeroExperience : report.SiegeBattleReport.DefenderInfo.UserReportInfo.GainedHeroExperience);
                case ReportKind.MonsterReportKind:
                    return (long)report.MonsterBattleReport.PlayerInfo.UserReportInfo.GainedHeroExperience;
                case ReportKind.EspionageReportKind:
                    return (long)(initiator ? report.EspionageReport.AttackerInfo.UserReportInfo.GainedHeroExperience : report.EspionageReport.DefenderInfo.UserReportInfo.GainedHeroExperience);
                case ReportKind.RuinSiegeReportKind:
                    return (long)report.RuinSiegeBattleReport.AttackerInfo.UserReportInfo.GainedHeroExperience;
                case ReportKind.RuinEspionageReportKind:
                    return (long)report.RuinEspionageReport.AttackerInfo.UserReportInfo.GainedHeroExperience;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only monster reports return a value: the hero experience held before the fight. Every
        /// listed kind and the default return 0, and the flag is unused.
        /// </summary>
        public static ulong GetTotalHeroXp(this ReportWrapper report, bool initiator = true) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.TradeReportKind:
                case ReportKind.ReinforcementReportKind:
                case ReportKind.FieldReportKind:
                case ReportKind.SiegeReportKind:
                case ReportKind.EspionageReportKind:
                case ReportKind.JointAttackReportKind:
                case ReportKind.RuinSiegeReportKind:
                    return 0;
                case ReportKind.MonsterReportKind:
                    return report.MonsterBattleReport.PlayerInfo.UserReportInfo.HeroExperienceBefore;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the hero of one side. Listed kinds go through GetUserInfo, so they get its lazy
        /// filling and the reinforcement Arrived swap. Monster reports return a hero only for the
        /// initiating side. NPC siege and espionage, gathering, ruin espionage and notifications
        /// return null.
        /// </summary>
        public static HeroInfo GetHeroInfo(this ReportWrapper report, bool initiator = true) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.TradeReportKind:
                case ReportKind.ReinforcementReportKind:
                case ReportKind.FieldReportKind:
                case ReportKind.SiegeReportKind:
                case ReportKind.EspionageReportKind:
                case ReportKind.JointAttackReportKind:
                case ReportKind.NpcCitadelJointAttackBattleReport:
                case ReportKind.RuinSiegeReportKind:
                    // For RuinSiegeReportKind, GetUserInfo returns a new wrapper around the local
                    // player's info, so the hero comes from that wrapper and not from the ruin
                    // payload.
                    return report.GetUserInfo(initiator).HeroInfo;
                case ReportKind.MonsterReportKind:
                    return initiator ? report.MonsterBattleReport.PlayerInfo.UserReportInfo.HeroInfo : null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the items gained or revealed by the report. Siege loot, ruin loot and espionage
        /// resources can be null, so those branches return an empty sequence in that case. Monster,
        /// gathering and trade read Items without that check. Unlisted kinds, including
        /// AllianceHallTradeReportKind, get an empty sequence as the default.
        /// </summary>
        public static IEnumerable<InventoryItem> GetRewards(this ReportWrapper report) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.MonsterReportKind:
                    return report.MonsterBattleReport.Rewards.Items;
                case ReportKind.ResourceGatheringReportKind:
                    return report.ResourceYieldReport.ResourceYield.Items;
                case ReportKind.SiegeReportKind:
                    return report.SiegeBattleReport.StolenLoot == null ? Enumerable.Empty<InventoryItem>() : report.SiegeBattleReport.StolenLoot.Items;
                case ReportKind.TradeReportKind:
                    return report.TradeConvoyReport.ReceivedResources.Items;
                case ReportKind.EspionageReportKind:
					return report.EspionageReport.DefenderResources == null ? Enumerable.Empty<InventoryItem>() : report.EspionageReport.DefenderResources.Items;
                case ReportKind.RuinEspionageReportKind:
                    return report.RuinEspionageReport.DefenderResources == null ? Enumerable.Empty<InventoryItem>() : report.RuinEspionageReport.DefenderResources.Items;
                case ReportKind.RuinSiegeReportKind:
                    return report.RuinSiegeBattleReport.StolenLoot == null ? Enumerable.Empty<InventoryItem>() : report.RuinSiegeBattleReport.StolenLoot.Items;
                default:
                    return Enumerable.Empty<InventoryItem>();
            }
        }

        /// <summary>
        /// True if either side has at least one boost.
        /// </summary>
        public static bool AnyBoosters(this ReportWrapper report) {
            return report.AnyBoosters(true) || report.AnyBoosters(false);
        }

        public static bool AnyBoosters(this ReportWrapper report, bool initiator) {
            ExtendedBoostList boosters = report.GetBoosters(initiator);
            // A null boost list counts as no boosts; Any() stops at the first element.
            return (boosters != null) && boosters.Boosts.Any();
        }

        /// <summary>
        /// Returns the boost list of one side. The is_me flag selects the initiating side when true
        /// and the defending side when false; it is not compared with the local player here.
        /// One-sided kinds (monster, ruin espionage and ruin siege) return null for the other side,
        /// and gathering builds a new list on each call.
        /// </summary>
        public static ExtendedBoostList GetBoosters(this ReportWrapper report, bool is_me) {
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.FieldReportKind:
                    return is_me ? report.FieldBattleReport.AttackerBoosts : report.FieldBattleReport.DefenderBoosts;
                case ReportKind.SiegeReportKind:
                    return is_me ? report.SiegeBattleReport.AttackerBoosts : report.SiegeBattleReport.DefenderBoosts;
                case ReportKind.MonsterReportKind:
                    return is_me ? report.MonsterBattleReport.Boosts : null;
                case ReportKind.ResourceGatheringReportKind:
                    return new ExtendedBoostList();
                case ReportKind.EspionageReportKind:
                    return is_me ? report.EspionageReport.AttackerBoosts : report.EspionageReport.DefenderBoosts;
                case ReportKind.RuinEspionageReportKind:
                    return is_me ? report.RuinEspionageReport.AttackerBoosts : null;
                case ReportKind.RuinSiegeReportKind:
                    return is_me ? report.RuinSiegeBattleReport.AttackerBoosts : null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a cell-object description for kinds whose target is a map object, so the UI can
        /// name or draw it. Only ruin espionage, ruin siege and gathering produce one. Every other
        /// kind sets target to null and returns it.
        /// </summary>
        public static KingdomCellObjectRpc GetKingdomCellObject(this ReportWrapper report) {
            KingdomCellObjectRpc target = new KingdomCellObjectRpc();
            switch ((ReportKind)report.ReportKind) {
                case ReportKind.RuinEspionageReportKind:
                    target.ObjectType = (int)KingdomCellObjectType.PassiveRuins;
                    target.ObjectLevel = report.RuinEspionageReport.RuinLevel;
                    break;
                case ReportKind.RuinSiegeReportKind:
                    target.ObjectType = (int)KingdomCellObjectType.PassiveRuins;
                    target.ObjectLevel = report.RuinSiegeBattleReport.RuinLevel;
                    break;
                case ReportKind.ResourceGatheringReportKind:
                    target.ObjectType = (int)KingdomCellObjectType.ResourceGenerator;
                    target.GeneratorKind = (int)report.ResourceYieldReport.SpotKind;
                    target.ObjectLevel = report.ResourceYieldReport.SpotLevel;
                    // For invader spots, SpotLevel is also copied into MonsterKindId, so the same
                    // number sets both the object level and the monster kind.
                    if (report.ResourceYieldReport.SpotKind == ResourceSpotKind.InvaderSpot) {
                        target.MonsterKindId = report.ResourceYieldReport.SpotLevel;
                    }
                    break;
                default:
                    target = null;
                    break;
            }
            return target;
        }

        /// <summary>
        /// The localization key is the enum member's name as it stands; for example,
        /// SuccessfulAttack looks up "SuccessfulAttack".
        /// </summary>
        public static string GetLocalizedString(this ReportIconType reportType) {

            return ScriptLocalization.Get(reportType.ToString());
        }

        /// <summary>
        /// The key is the cause name followed by "_Report".
        /// </summary>
        public static string GetLocalizedString(this PurposeMismatchCause mismatch) => ScriptLocalization.Get(mismatch.ToString() + "_Report");

        /// <summary>
        /// String concatenation calls the enum's ToString, so FieldReportKind looks up
        /// "FieldReportKind_Name". GetLocalizedDesc below uses the same scheme with "_Desc".
        /// </summary>
        public static string GetLocalizedString(this ReportKind reportKind) => ScriptLocalization.Get(reportKind + "_Name");
        
        public static string GetLocalizedDesc(this ReportKind reportKind) => ScriptLocalization.Get(reportKind + "_Desc");
        
        /// <summary>
        /// Builds the preview text for system and notification reports. The template is the kind's
        /// "_Desc" string, and each branch fills it with values from the matching payload; some
        /// branches swap in a different template. With useColor, each value is wrapped in the
        /// colorWhite rich-text template, some with line breaks added before or after; without it,
        /// the value passes through a plain "{0}" format. Kinds with no case return the template
        /// unfilled.
        /// </summary>
        public static string GetLocalizedDescription(this ReportWrapperWithId _report, bool useColor = false)
        {
            string colorWhite = "<color=#FFFFFFFF>{0}</color>";
            string colorGreen = "<color=#B9D35DFF>{0}</color>";
            string colorRed = "<color=#BD543FFF>{0}</color>";

            string locatePart = string.Empty;
            string text = ((ReportKind)_report.Report.ReportKind).GetLocalizedDesc();

            switch ((ReportKind)_report.Report.ReportKind)
            {
                case ReportKind.PersonalEventGoalReportKind:
                    {
                        // The score comes from PassedPoints through ToCommaString, and the goal
                        // from the goal kind's localized name; they fill {0} and {1} of the
                        // template in that order.
                        string score = string.Format(useColor ? colorWhite : "{0}", _report.Report.LadderEventReport.PassedPoints.ToCommaString());
                        string goal = string.Format(useColor ? colorWhite : "{0}", ((LadderGoalKind)_report.Report.LadderEventReport.EventGoalKind).GetLocalizedName());
                        text = string.Format(text, score, goal);
                        break;
                    }
                case ReportKind.AllianceEventGoalReportKind:
                    {
                        string score = string.Format(useColor ? colorWhite : "{0}", _report.Report.LadderEventReport.PassedPoints.ToCommaString());
                        string goal = string.Format(useColor ? colorWhite : "{0}", ((LadderGoalKind)_report.Report.LadderEventReport.EventGoalKind).GetLocalizedName());
                        text = string.Format(text, score, goal);
                        break;
                    }
                case ReportKind.PersonalLadderWinReportKind:
                    {
                        string score = string.Format(useColor ? colorWhite : "{0}", _report.Report.LadderWinReport.TotalScore.ToCommaString());
                        // The position is formatted without ToCommaString, unlike the score. The
                        // template takes score, position and goal as {0}, {1} and {2}.
                        string pos = string.Format(useColor ? colorWhite : "{0}", _report.Report.LadderWinReport.Position);
                        string goal = string.Format(useColor ? colorWhite : "{0}", ((LadderGoalKind)_report.Report.LadderWinReport.EventGoalKind).GetLocalizedName());
                        text = string.Format(text, score, pos, goal);
                        break;
                    }
                case ReportKind.AllianceLadderWinReportKind:
                    {
                        string score = string.Format(useColor ? colorWhite : "{0}", _report.Report.LadderWinReport.TotalScore.ToCommaString());
                        string pos = string.Format(useColor ? colorWhite : "{0}", _report.Report.LadderWinReport.Position);
                        string goal = string.Format(useColor ? colorWhite : "{0}", ((LadderGoalKind)_report.Report.LadderWinReport.EventGoalKind).GetLocalizedName());
                        text = string.Format(text, score, pos, goal);
                        break;
                    }
                case ReportKind.AllianceMembersMessageReportKind:
                    // The message subject replaces the template entirely, and no formatting is
                    // applied.
                    text = _report.Report.AllianceMembersMessageReport.Subject;
                    break;
                case ReportKind.AllianceInvitationReportKind:
                    {
                        // With color, the name starts on a new line, so the template text and the
                        // alliance name show on separate lines.
                        string name = string.Format(useColor ? "\n" + colorWhite : "{0}", _report.Report.AllianceInvitationReport.InviterAlliance.GetNameWithTag());
                        text = string.Format(text, name);
                        break;
                    }
                case ReportKind.AllianceJoinedReportKind:
                    {
                        string name = string.Format(useColor ? "\n" + colorWhite : "{0}", _report.Report.AllianceJoinedReport.AllianceInfo.GetNameWithTag());
                        text = string.Format(text, name);
                        break;
                    }
                case ReportKind.AllianceExpelledFromReportKind:
                    {
                        // The player's own name goes first with a line break after it, and the
                        // alliance name goes second with a line break before it.
                        string userName = string.Format(useColor ? colorWhite + "\n" : "{0}", State.PlayerName);
                        string name = string.Format(useColor ? "\n" + colorWhite : "{0}", _report.Report.AllianceExpelledFromReport.Alliance.GetNameWithTag());
                        text = string.Format(text, userName, name);
                        break;
                    }
                case ReportKind.AllianceLeftReportKind:
                    {
                        string name = string.Format(useColor ? "\n" + colorWhite : "{0}", _report.Report.AllianceLeftReport.FormerAlliance.GetNameWithTag());
                        text = string.Format(text, name);
                        break;
                    }
                case ReportKind.AllianceRankChangedReportKind:
                    {
                        // The rank's label comes from the key made of NewRank followed by
                        // "_NameSingle".
                        string score = string.Format(useColor ? colorWhite : "{0}", ScriptLocalization.Get(_report.Report.AllianceRankChangedReport.NewRank + "_NameSingle"));
                        List<int> roleIds = _report.Report.AllianceRankChangedReport.AllianceMemberRoles.ToList();
                        if (roleIds.Count > 0)
                        {
                            string effectsText = string.Empty;
                            // Joins role names with ", ", skipping Required. The separator is
                            // added after an entry whenever that entry's index is below the last
                            // index of the whole list. Example: roles [A, Required, B] add "A, "
                            // at index 0, nothing at index 1 and "B" at index 2, giving "A, B".
                            for (int i = 0; i < roleIds.Count; i++)
                            {
                                if (roleIds[i] != (int)AllianceMemberRole.Required)
                                {
                                    effectsText += ((AllianceMemberRole)roleIds[i]).GetLocalizedName();
                                    if (i < roleIds.Count - 1)
                                    {
                                        effectsText += ", ";
                                    }
                                }
                            }
                            // When roles exist, the template switches to the kind name followed by
                            // "Full_Desc", which takes the rank as {0} and the role list as {1}.
                            // Without roles, the short template gets only the rank.
                            text = ScriptLocalization.Get(((ReportKind)_report.Report.ReportKind) + "Full_Desc");
                            text = string.Format(text, score, effectsText);
                        }
                        else
                        {
                            text = string.Format(text, score);
                        }
                        break;
                    }
                case ReportKind.AllianceChiefChangedReportKind:
                    {
                        // The new chief's user name is itself passed to ScriptLocalization.Get as
                        // a key before formatting.
                        string userName = string.Format(useColor ? colorWhite + "\n" : "{0}", ScriptLocalization.Get(_report.Report.AllianceChiefChangedReport.NewChiefInfo.UserName));
                        text = string.Format(text, userName);
                        break;
                    }
                case ReportKind.ChiefReportMembershipChanged:
                    {
                        // The template depends on the membership action: the key is "ChiefReport_"
                        // plus ActionKind plus "_Desc", and the target user's name is its only
                        // argument.
                        locatePart = string.Format(useColor ? "\n" + colorWhite + "\n" : "{0}", _report.Report.AllianceMembershipChangeReportForChief.TargetUser.UserName);
                        text = ScriptLocalization.Get("ChiefReport_" + _report.Report.AllianceMembershipChangeReportForChief.ActionKind + "_Desc");
                        text = string.Format(text, locatePart);
                        break;
                    }
                case ReportKind.AllianceDisbandReportKind:
                    {
                        string name = string.Format(useColor ? "\n" + colorWhite + "\n" : "{0}", _report.Report.AllianceDisbandReport.AllianceName);
                        text = string.Format(text, name);
                        break;
                    }
                case ReportKind.AllianceHallConqueredReportKind:
                    {
                        // When colored, the hall name gets line breaks on both sides.
                        locatePart = string.Format(useColor ? "\n" + colorWhite + "\n" : "{0}", _report.Report.AllianceHallOwnerChangedReport.CurrentAHInfo.GetLocalizedName());
                        if (useColor)
                        {
                            // The whole template is first placed inside colorGreen. Because it is
                            // passed as an argument, its own {0} survives and is filled with the
                            // hall name on the next step. The lost-hall branch does the same with
                            // colorRed.
                            text = string.Format(colorGreen, text);
                        }
                        text = string.Format(text, locatePart);
                        break;
                    }
                case ReportKind.AllianceHallLostReportKind:
                    {
                        locatePart = string.Format(useColor ? "\n" + colorWhite + "\n" : "{0}", _report.Report.AllianceHallOwnerChangedReport.CurrentAHInfo.GetLocalizedName());
                        if (useColor)
                        {
                            text = string.Format(colorRed, text);
                        }
                        text = string.Format(text, locatePart);
                        break;
                    }
                case ReportKind.CvCEventGoalReportKind:
                    {
                        // The CvC branches ignore the "_Desc" template fetched above and use
                        // dedicated ScriptLocalization strings instead.
                        text = string.Format(ScriptLocalization.CvCEventGoalReportKind_Desc, _report.Report.CvCGoalReport.PassedPoints);
                        break;
                    }
                case ReportKind.CvCStageReportKind:
                    {
                        // Victory and defeat use different templates, and both take the stage
                        // number.
                        if (_report.Report.StageReport.MyAllianceWon)
                        {
                            text = string.Format(ScriptLocalization.CvCReportStageVictory_Desc, _report.Report.StageReport.StageNumber.StageNumber);
                        }
                        else
                        {
                            text = string.Format(ScriptLocalization.CvCReportStageDefeat_Desc, _report.Report.StageReport.StageNumber.StageNumber);
                        }
                        break;
                    }
                case ReportKind.CvCTournamentReportKind:
                    {
                        text = string.Format(ScriptLocalization.CvCTournamentReportKind_Desc, _report.Report.TournamentReport.FinalScore);
                        break;
                    }
                case ReportKind.ReferralProgramCompletedByMyCodeReportKind:
                    {
                        // Both referral completion kinds fill the template with the citadel level
                        // from the game constants, not with a value from the report.
                        int maxLevel = Client.Assets.System.Core.Game.Data.GetGameConsts().ReferralRewardCitadelLevel;
                        text = string.Format(text, maxLevel);
                        break;
                    }
                case ReportKind.ReferralProgramCompletedReportKind:
                    {
                        int citadelLvlReward = Client.Assets.System.Core.Game.Data.GetGameConsts().ReferralRewardCitadelLevel;
                        text = string.Format(text, citadelLvlReward);
                        break;
                    }
                case ReportKind.ReferralProgramMilestoneAchievedReportKind:
                    {
                        // The milestone text takes the number of completed referral programs as
                        // {0} and the citadel level as {1}.
                        int cnt = _report.Report.RefProgramMilestoneAchievedReport.AcquiredReward.CompletedReferralPrograms;
                        int citadelLvlReward = Client.Assets.System.Core.Game.Data.GetGameConsts().ReferralRewardCitadelLevel;
                        text = string.Format(ScriptLocalization.ReferralProgramMilestoneAchievedReportKind_Desc, cnt, citadelLvlReward);
                        break;
                    }
            }
            return text;
        }

        /// <summary>
        /// Chooses a list icon for system reports by kind. Event and ladder kinds, and every
        /// unlisted kind, get "MailIconMail", so the name is never empty, unlike in
        /// GetBackgroundImage. The chosen name goes through ToUnderscore before IconPreloader loads
        /// it.
        /// </summary>
        public static AsyncSprite GetSystemReportIcon(this ReportWrapperWithId _report)
        {
            string iconName = string.Empty;
            switch ((ReportKind)_report.Report.ReportKind)
            {
                case ReportKind.AllianceMembersMessageReportKind:
                    iconName = "ClanIconMessageClansmen";
                    break;
                case ReportKind.AllianceWallMessageReportKind:
                    iconName = "ClanIconMessageWall";
                    break;
                case ReportKind.AllianceInvitationReportKind:
                case ReportKind.AllianceJoinedReportKind:
                case ReportKind.AllianceRankChangedReportKind:
                case ReportKind.AllianceDisbandReportKind:
                case ReportKind.AllianceLeftReportKind:
                case ReportKind.AllianceChiefChangedReportKind:
                    iconName = "ClanIconIncomingRequests";
                    break;
                case ReportKind.PersonalEventGoalReportKind:
                case ReportKind.AllianceEventGoalReportKind:
                case ReportKind.PersonalLadderWinReportKind:
                case ReportKind.AllianceLadderWinReportKind:
                    iconName = "MailIconMail";
                    break;
                case ReportKind.CvCEventGoalReportKind:
                    iconName = "130-Alliance-Admission-Rules";
                    break;
                case ReportKind.CvCStageReportKind:
                    iconName = "122-Allince-Sent-Invitations";
                    break;
                case ReportKind.CvCTournamentReportKind:
                    iconName = "31-Unit-Stats-Attack";
                    break;
                default:
                    iconName = "MailIconMail";
                    break;
            }
            return Scripts.IconPreloader.LoadExternalSprite(iconName.ToUnderscore());
        }

        /// <summary>
        /// Returns the display name of the non-player target, with GetName on a
        /// KingdomCellObjectRpc of the given type supplying the generic name. Citadels return a
        /// fixed key before the report is read. Ruins whose stored name is "NPC" get the
        /// unnamed-ruins title, and other ruins use GetName's text with the ruin's name. Monster
        /// reports add the monster kind, so GetName can name it. A null report or any other kind
        /// returns the generic name.
        /// </summary>
        public static string GetNPCLocalizedName(this ReportWrapper _report, KingdomCellObjectType type)
        {
            KingdomCellObjectRpc rpc = new KingdomCellObjectRpc();
            rpc.ObjectType = (int)type;

            if (type == KingdomCellObjectType.NpcCitadel)
                return ScriptLocalization.Get("CCitadelNpc_Name");

            if (_report != null)
            {
                switch ((ReportKind)_report.ReportKind)
                {
                    case ReportKind.RuinSiegeReportKind:
                    case ReportKind.NpcRuinSiegeReportKind:
                        // NpcRuinSiegeReportKind also reads RuinSiegeBattleReport here, while
                        // GetBattleResult reads NpcRuinSiegeReport for that kind.
                        if (_report.RuinSiegeBattleReport.RuinName == "NPC")
                            return ScriptLocalization.Get("UnnamedRuins_Title");

                        // GetName's result is used as a format string, with the ruin's name as its
                        // first argument.
                        return string.Format(rpc.GetName(), _report.RuinSiegeBattleReport.RuinName);
                    case ReportKind.RuinEspionageReportKind:
                        if (_report.RuinEspionageReport.RuinName == "NPC")
                            return ScriptLocalization.Get("UnnamedRuins_Title");

                        return string.Format(rpc.GetName(), _report.RuinEspionageReport.RuinName);
                    case ReportKind.MonsterReportKind:
                        // MonsterKindId is set only here, so the generic fallback below names a
                        // monster without its kind.
                        rpc.MonsterKindId = _report.MonsterBattleReport.MonsterKindId;
                        return rpc.GetName();
                }
            }

            return rpc.GetName();
        }
    }
}
