/*
 * Shows one battle, trade, gathering or espionage report as a stack of UI blocks, and lets the
 * user step through a list of cached reports. Open, OpenClansmenReport and ShowReport each store
 * the report, the viewer's user id and whether it is a personal or alliance report. Setup then
 * destroys the previous blocks, fills new ones through FillReportData, rebinds the bindable
 * properties and notifies listeners. FillReportData picks a layout from the report kind.
 * Participant cards go into the top panel's container, while resource, loss, hero and army blocks
 * are instantiated in order under _content. MoveNext and MoveBack swap _report for a neighbour in
 * the cache that matches the report type and run Setup again.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs.PersonalReportComponents;
using Flibustiers.Client.System;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using LocalizationExt = Flibustiers.Client.System.Core.Extensions.LocalizationExt;
using Random = UnityEngine.Random;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class PersonalReportInfoTab : ATab
    {
        #pragma warning disable 649
        /// <summary>
        /// Parent transform for every block below the top panel. ClearContent empties it on each
        /// Setup, and its RectTransform is reset to the origin there.
        /// </summary>
        [SerializeField] private Transform _content;

        [Header("Static content")]
        [SerializeField] private PersonalReportGeneralInfo _generalInfo;
        /// <summary>
        /// Participant cards (user, monster, NPC, alliance hall, location) are instantiated into
        /// this panel's Container, not into _content.
        /// </summary>
        [SerializeField] private PersonalReportTopPanel _topPanel;

        [Header("Available childs of TopPanel")]        
        [SerializeField] private PersonalReportUserInfo _userInfo;
        [SerializeField] private PersonalReportMonsterInfo _monsterInfo;
        [SerializeField] private PersonalReportLocationInfo _locationInfo;
        [SerializeField] private PersonalReportAHInfo _ahInfo;
        [SerializeField] private PersonalReportNpcInfo _npcInfo;
        [Space(10f)]
        [SerializeField] private PersonalReportResources _rewardInfoHorizontal;
        [SerializeField] private PersonalReportResources _rewardInfoVertical;
        [SerializeField] private PersonalReportLossTroops _lossTroops;
        [SerializeField] private PersonalReportLossTroops _lossTroopsShort;
        [SerializeField] private PersonalReportHeroInfo _heroInfo;
        [SerializeField] private PersonalReportHeroInfoShort _heroInfoShort;
        /// <summary>
        /// Placeholder cloned into the hero panel for a side whose UserReportInfo or HeroInfo is
        /// null.
        /// </summary>
        [SerializeField] private GameObject _heroAbsent;
        [SerializeField] private PersonalReportMonsterBattleInfo _battleInfo;
        [SerializeField] private PersonalReportArmyInfo _armyInfo;
        /// <summary>
        /// Placeholder used by FillLossTroopsShort when a side shown with totals has no army and no
        /// losses. _spiesAbsent below is the spy-report variant.
        /// </summary>
        [SerializeField] private GameObject _armyAbsent;
        [SerializeField] private GameObject _spiesAbsent;
        /// <summary>
        /// Titled block whose Container takes side-by-side children such as hero cards or loss
        /// summaries. Used by FillHorizontalPanelWithTitle.
        /// </summary>
        [SerializeField] private PersonalReportHorizontalBlock _horizontalBlockWithTitle;
        [SerializeField] private PersonalReportHorizontalBlock _horizontalBlock;
        [SerializeField] private PersonalReportReinfocementInfo _reinforcementInfo;
        [SerializeField] private PersonalReportMarchMismatch _marchMismatch;

        [Header("Decor")]
        [SerializeField] private GameObject _horizontalSeparator;

#pragma warning restore 649


        /// <summary>
        /// Callbacks registered through ListenReportSetup. All of them are invoked with the current
        /// report at the end of every Setup.
        /// </summary>
        private readonly List<Action<ReportWrapperWithId>> _reportSetupListeners = new List<Action<ReportWrapperWithId>>();

        private ReportWrapperWithId _report;
        private UserId _myUserId;
        /// <summary>
        /// Selects which cache Items reads, whether Setup may mark the report as read, and whether
        /// alliance membership counts in CanFillFirst.
        /// </summary>
        private ReportsManager.ReportType _reportType;

        /// <summary>
        /// The list that navigation moves through. Personal reports use PersonalReportsCache and
        /// alliance reports use AllianceReportsCache, both read live from the reports manager on
        /// each access.
        /// </summary>
        private List<ReportWrapperWithId> Items =>
            _reportType == ReportsManager.ReportType.normal
                ? Game.State.ReportsManager.PersonalReportsCache
                : Game.State.ReportsManager.AllianceReportsCache;

        /// <summary>
        /// Position of _report in Items, or -1 when no report is set or it is not in the list. For
        /// example, with five cached reports and _report third, this is 2.
        /// </summary>
        [Binding.Bindable]
        int CurrentIndex => _report == null
            ? -1
            : Items.IndexOf(_report);

        /// <summary>
        /// Only personal reports can be deleted. Alliance reports opened through OpenClansmenReport
        /// report false here.
        /// </summary>
        [Binding.Bindable]
        bool CanDelete => _reportType == ReportsManager.ReportType.normal;

        [Binding.Bindable]
        bool CanMoveBack => CurrentIndex > 0;

        /// <summary>
        /// With five items the last index is 4. So this is true for indexes 0 to 3 and false at 4,
        /// which guards MoveNext against stepping past the end.
        /// </summary>
        [Binding.Bindable]
        bool CanMoveNext => CurrentIndex < Items.Count - 1;

        /// <summary>
        /// This is a plain auto-property, so InitTopPanel raises the property change itself after
        /// assigning it.
        /// </summary>
        [Binding.Bindable]
        bool ShowMarchMismatch { get; set; }
        
        /// <summary>
        /// Reads _report, so it is only meaningful once a report has been stored.
        /// </summary>
        [Binding.Bindable]
        string Title => _report.Report.GetIconType().GetLocalizedString();

        public ReportWrapperWithId ActiveReport => _report;
        
        /// <summary>
        /// Stores a personal report and marks it read before the window opens. It then relies on
        /// ActivateCore to build the content, since Setup runs there only when _report is set.
        /// </summary>
        public void Open(ReportWrapperWithId report)
        {
            _myUserId = Game.State.StartUserInfo.UserId;
            _report = report;
            _reportType = ReportsManager.ReportType.normal;

            if (!_report.IsRead)
            {
                Game.State.ReportsManager.MarkAsRead(_report);
            }

            OpenWindow();
        }

        /// <summary>
        /// Stores a clansman's report as an alliance report. Nothing is marked read here, and Setup
        /// also skips marking for this type.
        /// </summary>
        public void OpenClansmenReport(ReportWrapperWithId report)
        {
            _report = report;
            _myUserId = Game.State.StartUserInfo.UserId;
            _reportType = ReportsManager.ReportType.alliance;

            OpenWindow();
        }
        
        /// <summary>
        /// Shows a personal report directly: it activates this object and runs Setup at once
        /// instead of going through OpenWindow. A null report leaves the tab unchanged.
        /// </summary>
        public void ShowReport(ReportWrapperWithId report)
        {
            if (report == null)
                return;

            gameObject.SetActive(true);

            _myUserId = Game.State.StartUserInfo.UserId;
            _report = report;
            _reportType = ReportsManager.ReportType.normal;
            
            if (!_report.IsRead)
            {
                Game.State.ReportsManager.MarkAsRead(_report);
            }
            
            Setup();
        }

        /// <summary>
        /// Builds the content only when a report was stored beforehand. It rebinds whenever a new
        /// report arrives, because CanMoveNext and CanMoveBack depend on the cache contents, which
        /// can change while the tab is open.
        /// </summary>
        protected override void ActivateCore(object data)
        {
            if (_report != null)
            {
                Setup();
                Game.State.ReportsManager.ListenNewReportAdded(Lifetime, (id, type) => RebindAll());
                MakeBindReadyAndRebindAll();
            }
        }

        /// <summary>
        /// Full rebuild for the current _report. Old blocks are removed first so the new layout is
        /// not appended to the previous one. Listeners run last so they see the finished content.
        /// </summary>
        private void Setup()
        {
            ClearContent();

            // Open and ShowReport already mark the report as read, so this matters mostly after
            // MoveNext or MoveBack. Alliance reports are never marked.
            if (!_report.IsRead && _reportType == ReportsManager.ReportType.normal)
            {
                Game.State.ReportsManager.MarkAsRead(_report);
            }

            // Moves the content back to its anchor, so a new report starts from the origin rather
            // than the position the previous one was left at.
            var rect = _content.GetComponent<RectTransform>();
            rect.anchoredPosition = Vector2.zero;
            
            // The localized window title is set only outside the PC build.
            if (!Game.IsPCVersion)
                ParentWindow.SetLocalizedTitle(ScriptLocalization.Get("Report_info"));

            FillReportData();
            RebindAll();
            NotifyReportSetup();
        }
        
        /// <summary>
        /// The stored registration uses a lifetime intersected from the game's lifetime and the
        /// caller's, rather than the caller's alone.
        /// </summary>
        public void ListenReportSetup(Lifetime lifetime, Action<ReportWrapperWithId> action)
        {
            var intersection = Lifetimes.CreateIntersection(Game.Lifetime, lifetime).Lifetime;
            _reportSetupListeners.Add(intersection, action);
        }
        
        /// <summary>
        /// Invokes each registered callback with the current _report through Catch.Error. In the
        /// interpolated message, {{0}} yields a literal {0} placeholder for Catch.Error's format.
        /// </summary>
        private void NotifyReportSetup()
        {
            foreach (var listener in _reportSetupListeners)
            {
                // Copies the loop variable into a local so the lambda captures this listener.
                Action<ReportWrapperWithId> closure = listener;
                Catch.Error(() => closure(_report), $"Exception while firing event {nameof(PersonalReportInfoTab)}->{nameof(NotifyReportSetup)}: {{0}}");
            }
        }

        /// <summary>
        /// Unity's Destroy takes effect later in the frame. Deactivating each child first hides it
        /// immediately, so the old blocks are not visible next to the new ones built in the same
        /// Setup.
        /// </summary>
        private void ClearContent()
        {
            foreach (Transform child in _content)
            {
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Chooses a layout from the report kind. A kind not listed below adds no blocks, leaving
        /// the cleared content and only whatever state the top panel kept. Within each case the
        /// call order is the display order, because every fill method appends a new child.
        /// </summary>
        private void FillReportData()
        {
            ReportWrapper report = _report.Report;

            switch ((ReportKind)report.ReportKind)
            {
                // Mismatch reports show the general info as initiator and the mismatch block, with
                // no participant cards.
                case ReportKind.MarchPurposeMismatchKind:
                    InitGeneralInfo(true);
                    InitTopPanel();
                    _marchMismatch.Init(report.PurposeMismatchReport);
                    
                    break;

                case ReportKind.ResourceGatheringReportKind:
                    InitGeneralInfo(true);
                    InitTopPanel();
                    
                    // The viewer's own start info is shown as attacker. Its winner flag is simply
                    // whether the top panel has a container.
                    FillUserInfo(Game.State.StartUserInfo, _topPanel.Container != null, BattleState.Attacker.GetLocalization());
                    FillLocationInfo(report, report.ResourceYieldReport.Destination);
                    
                    // Uses the vertical resource block with the tax percent, collected tax and tax
                    // flag. It is skipped when the yield has no non-zero item.
                    FillResourcesWithTax(report.ResourceYieldReport.ResourceYield, PersonalReportBlocksTitles.Trophies, report.ResourceYieldReport.TaxPercent,
                        report.ResourceYieldReport.CollectedTax, report.ResourceYieldReport.TaxAppliable);
                    
                    var horBlLoss = FillHorizontalPanelWithTitle(LocalizationExt.GetLocalizedName(PersonalReportBlocksTitles.Losses));
                    // Uses the full loss block with totals, unlike the short loss summaries used
                    // for battles.
                    FillLossTroops(report.ResourceYieldReport.SurvivedArmy, report.ResourceYieldReport.Losses, horBlLoss.Container, true);
                    
                    break;

                case ReportKind.MonsterReportKind:
                    // When PlayerInfo is null, it is rebuilt from ObsoletePlayerInfo and written
                    // back into the report, so later code and later displays can read PlayerInfo.
                    // The trade, reinforcement, siege, espionage, field and joint attack cases
                    // below do the same for their own info fields.
                    if (report.MonsterBattleReport.PlayerInfo == null)
                        report.MonsterBattleReport.PlayerInfo = ReportInfoContainer.FromUserInfo(report.MonsterBattleReport.ObsoletePlayerInfo);
                    
                    InitGeneralInfo(true);
                    InitTopPanel();
                    FillUserInfo(report.MonsterBattleReport.PlayerInfo.UserReportInfo.UserInfo, true, BattleState.Attacker.GetLocalization());
                    FillMonsterInfo();
                    FillResourcesVerical(report.MonsterBattleReport.Rewards, PersonalReportBlocksTitles.Trophies);
                    FillMonsterBattleInfo();
                    
                    break;

                case ReportKind.TradeReportKind:
                case ReportKind.AllianceHallTradeReportKind:
                    if (report.TradeConvoyReport.SenderInfo == null)
                        report.TradeConvoyReport.SenderInfo = ReportInfoContainer.FromUserInfo(report.TradeConvoyReport.ObsoleteSenderInfo);
                    if (report.TradeConvoyReport.ReceiverInfo == null)
                        report.TradeConvoyReport.ReceiverInfo = ReportInfoContainer.FromUserInfo(report.TradeConvoyReport.ObsoleteReceiverInfo);
                    
                    InitGeneralInfo(true);
                    InitTopPanel();
                    // Called without a message, so the sender card has no attacker/defender
                    // caption. Winner is false, which FillUserInfo's default leaves true for the
                    // receiver below.
                    FillInfo(report.TradeConvoyReport.SenderInfo, false);
                    
                    // Report is always shown from receiver's point of view
                    FillUserInfo(report.TradeConvoyReport.ReceiverInfo.UserReportInfo.UserInfo);
                    FillResourcesHorizntal(report.TradeConvoyReport.ReceivedResources, PersonalReportBlocksTitles.Received);
                    
                    break;

                case ReportKind.ReinforcementReportKind:
                    if (report.ReinforcementReport.SenderInfo == null)
                        report.ReinforcementReport.SenderInfo = ReportInfoContainer.FromUserInfo(report.ReinforcementReport.ObsoleteSenderInfo);
                    if (report.ReinforcementReport.ReceiverInfo == null)
                        report.ReinforcementReport.ReceiverInfo = ReportInfoContainer.FromUserInfo(report.ReinforcementReport.ObsoleteReceiverInfo);

                    InitGeneralInfo();
                    InitTopPanel();

                    // Report is always shown from receiver's point of view
                    FillUserInfo(report.ReinforcementReport.ReceiverInfo.UserReportInfo.UserInfo);
                    // Sender card comes second with winner false. The reinforcement block then
                    // shows the sent army together with the sender's hero.
                    FillUserInfo(report.ReinforcementReport.SenderInfo.UserReportInfo.UserInfo, winner: false);
                    FillReinforcementInfo(report.ReinforcementReport.Reinforcement, report.ReinforcementReport.SenderInfo.UserReportInfo.HeroInfo);
                    
                    break;
                
                case ReportKind.RuinSiegeReportKind:
                case ReportKind.NpcRuinSiegeReportKind:
                    var ruinReport = report.RuinSiegeBattleReport;
                    
                    InitGeneralInfo();
                    InitTopPanel();
                    
                    // The attacker is the winner only when the result is AttackersWon. The ruin
                    // card gets the negation, so exactly one side is flagged.
                    bool winner = ruinReport.BattleResult == BattleResult.AttackersWon;
                    
                    FillInfo(ruinReport.AttackerInfo, winner, BattleState.Attacker.GetLocalization());
                    FillNPCInfo(report, KingdomCellObjectType.PassiveRuins, ruinReport.RuinLevel, ruinReport.RuinLocation, !winner, BattleState.Defender.GetLocalization());
                    
                    // Loot is titled Trophies when the attacker won and Result otherwise. The
                    // block is skipped when the loot is empty.
                    if (ruinReport.StolenLoot.IsEmpty() == false)
                        FillResourcesHorizntal(ruinReport.StolenLoot, winner ? PersonalReportBlocksTitles.Trophies : PersonalReportBlocksTitles.Result);

                    // The second side has no UserReportInfo, so the right slot of the hero panel
                    // shows the absent placeholder.
                    FillHeroShortPanel(ruinReport.AttackerInfo.UserReportInfo, null);
                    FillAttackerLosses(ruinReport.SurvivedAttackerArmy, ruinReport.SurvivedDefenderArmy, ruinReport.AttackerLosses, ruinReport.DefenderLosses, winner);
                    
                    break;

                case ReportKind.NpcCitadelJointAttackBattleReport:
                    var jointAttackReport = report.NpcCitadelJointAttackReport;
                    
                    InitGeneralInfo();
                    InitTopPanel();
                    
                    bool attackWon = jointAttackReport.BattleResult == BattleResult.AttackersWon;
                    
                    FillInfo(jointAttackReport.AttackerInfo, attackWon, BattleState.Attacker.GetLocalization());
                    
                    // The defender card always uses the NPCOrcs type, level 1 and the report's own
                    // location, as the joint attack report holds no NPC fields for these.
                    FillNPCInfo(report, KingdomCellObjectType.NPCOrcs, 1, report.GetLocation(), !attackWon, BattleState.Defender.GetLocalization());
                    
                    FillAttackerLosses(jointAttackReport.TotalSurvivedAttackerArmy, jointAttackReport.SurvivedDefenderArmy,
                        jointAttackReport.TotalAttackerLosses, jointAttackReport.DefenderLosses, attackWon);
                    
                    break;
                
                case ReportKind.NPCSiegeReportKind:
                    var npcSiegeReport = report.NPCSiegeReport;
                    
                    InitGeneralInfo();
                    InitTopPanel();
                    
                    bool won = npcSiegeReport.BattleResult == BattleResult.AttackersWon;
                    
                    FillInfo(npcSiegeReport.AttackerInfo, won, BattleState.Attacker.GetLocalization());
                    // NPCType is cast to KingdomCellObjectType. Unlike the ruin case, the NPC type
                    // and level come from the report.
                    FillNPCInfo(report, (KingdomCellObjectType)npcSiegeReport.NPCType, npcSiegeReport.NPCLevel, npcSiegeReport.NPCLocation, !won, BattleState.Defender.GetLocalization());
                    
                    if (npcSiegeReport.StolenLoot.IsEmpty() == false)
                        FillResourcesHorizntal(npcSiegeReport.StolenLoot, won ? PersonalReportBlocksTitles.Trophies : PersonalReportBlocksTitles.Result);

                    FillHeroShortPanel(npcSiegeReport.AttackerInfo.UserReportInfo, null);
                    FillAttackerLosses(npcSiegeReport.SurvivedAttackerArmy, npcSiegeReport.SurvivedDefenderArmy, npcSiegeReport.AttackerLosses, npcSiegeReport.DefenderLosses, won);
                    
                    break;
                
                case ReportKind.SiegeReportKind:
                case ReportKind.AllianceHallSiegeReportKind:
                    if (report.SiegeBattleReport.AttackerInfo == null)
                        report.SiegeBattleReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.SiegeBattleReport.ObsoleteAttackerInfo);
                    
                    if (report.SiegeBattleReport.DefenderInfo == null)
                        report.SiegeBattleReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.SiegeBattleReport.ObsoleteDefenderInfo);
                    
                    var siegeReport = report.SiegeBattleReport;
                    
                    InitGeneralInfo();
                    InitTopPanel();

                    // Chooses the viewpoint. When the attacker is the viewer, or the report is an
                    // alliance one and the attacker is in the viewer's alliance, the attacker
                    // layout is used. Otherwise the defender layout is used.
                    if (CanFillFirst(siegeReport.AttackerInfo.UserReportInfo.UserInfo))
                    {
                        FillAttackerSiegeReport(siegeReport.AttackerInfo, siegeReport.DefenderInfo,
                            siegeReport.AttackerWon, siegeReport.StolenLoot, siegeReport.SurvivedAttackerArmy, siegeReport.SurvivedDefenderArmy,
                            siegeReport.AttackerLosses, siegeReport.DefenderLosses);
                    }
                    else
                    {
                        FillDefenderSiegeReport(siegeReport.AttackerInfo, siegeReport.DefenderInfo,
                            siegeReport.AttackerWon, siegeReport.StolenLoot, siegeReport.SurvivedAttackerArmy, siegeReport.SurvivedDefenderArmy,
                            siegeReport.AttackerLosses, siegeReport.DefenderLosses);
                    }
                    
                    break;

                case ReportKind.RuinEspionageReportKind:
                    var ruinEspionageReport = report.RuinEspionageReport;

                    bool ruinWon = ruinEspionageReport.BattleResult == BattleResult.AttackersWon;
                    
                    InitGeneralInfo();
                    InitTopPanel();
                    
                    FillInfo(ruinEspionageReport.AttackerInfo, ruinWon, BattleState.Attacker.GetLocalization());
                    FillNPCInfo(report, KingdomCellObjectType.PassiveRuins, ruinEspionageReport.RuinLevel, ruinEspionageReport.RuinLocation, !ruinWon, BattleState.Defender.GetLocalization());

                    // Defender resources and army are revealed only when the spies succeeded. The
                    // loss summary is added either way, with spy placeholders.
                    if (ruinWon)
                    {
                        if (ruinEspionageReport.DefenderResources.IsEmpty() == false)
                            FillResourcesHorizntal(ruinEspionageReport.DefenderResources, PersonalReportBlocksTitles.Result);

                        FillArmyInfo(ruinEspionageReport.DefenderArmy, ruinEspionageReport.DefenderLosses);
                    }

                    FillAttackerLosses(ruinEspionageReport.SurvivedAttackerSpies, ruinEspionageReport.SurvivedDefenderSpies, ruinEspionageReport.AttackerLosses,
                        ruinEspionageReport.DefenderLosses, isSpyReport: true, attackerWon: ruinWon);
                    
                    break;

                case ReportKind.NPCEspionageReportKind:
                    var npcEspionageReport = report.NPCEspionageReport;

                    bool npcEspionageWon = npcEspionageReport.BattleResult == BattleResult.AttackersWon;
                    
                    InitGeneralInfo();
                    InitTopPanel();
                    
                    // Unlike the ruin espionage case, the attacker and NPC cards here get no
                    // attacker/defender caption.
                    FillInfo(npcEspionageReport.AttackerInfo, npcEspionageWon);
                    FillNPCInfo(report, (KingdomCellObjectType)npcEspionageReport.NPCType, npcEspionageReport.NPCLevel, npcEspionageReport.NPCLocation, !npcEspionageWon);

                    if (npcEspionageWon)
                    {
                        if (npcEspionageReport.StolenLoot.IsEmpty() == false)
                            FillResourcesHorizntal(npcEspionageReport.StolenLoot, PersonalReportBlocksTitles.Result);

                        FillArmyInfo(npcEspionageReport.DefenderArmy, npcEspionageReport.DefenderLosses);
                    }

                    // The attackerWon argument repeats the comparison already stored in
                    // npcEspionageWon, so both give the same value.
                    FillAttackerLosses(npcEspionageReport.SurvivedAttackerSpies, npcEspionageReport.SurvivedDefenderSpies, npcEspionageReport.AttackerLosses,
                        npcEspionageReport.DefenderLosses, isSpyReport: true, attackerWon: npcEspionageReport.BattleResult == BattleResult.AttackersWon);
                    
                    break;

                case ReportKind.EspionageReportKind:
                case ReportKind.AllianceHallEspionageReportKind:
                    if (report.EspionageReport.AttackerInfo == null)
                        report.EspionageReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.EspionageReport.ObsoleteAttackerInfo);
    
                    if (report.EspionageReport.DefenderInfo == null)
                        report.EspionageReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.EspionageReport.ObsoleteDefenderInfo);
                    
                    var espReport = report.EspionageReport;
                    
                    InitGeneralInfo();
                    InitTopPanel();

                    // Same viewpoint rule as the siege case. Only the attacker layout receives
                    // DefenderArmy, since the defender view shows no spied army block.
                    if (CanFillFirst(espReport.AttackerInfo.UserReportInfo.UserInfo))
                    {
                        FillAttackerEspionageReport(espReport.AttackerInfo, espReport.DefenderInfo,
                            espReport.AttackerWon, espReport.DefenderResources, espReport.SurvivedAttackerSpies, espReport.SurvivedDefenderSpies,
                            espReport.AttackerLosses, espReport.DefenderLosses, espReport.DefenderArmy);
                    }
                    else
                    {
                        FillDefenderEspionageReport(espReport.AttackerInfo, espReport.DefenderInfo,
                            espReport.AttackerWon, espReport.DefenderResources, espReport.SurvivedAttackerSpies, espReport.SurvivedDefenderSpies,
                            espReport.AttackerLosses, espReport.DefenderLosses);
                    }
                    
                    break;
                    
                case ReportKind.FieldReportKind:
                    if (report.FieldBattleReport.AttackerInfo == null)
                        report.FieldBattleReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.FieldBattleReport.ObsoleteAttackerInfo);
    
                    if (report.FieldBattleReport.DefenderInfo == null)
                        report.FieldBattleReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.FieldBattleReport.ObsoleteDefenderInfo);
                    
                    var fbReport = report.FieldBattleReport;

                    InitGeneralInfo();
                    InitTopPanel();

                    // Attacker view: each card is flagged a winner only for its own result. Its
                    // own losses show totals, and the defender's show totals only when the
                    // attacker won.
                    if (CanFillFirst(fbReport.AttackerInfo.UserReportInfo.UserInfo))
                    {
                        FillUserInfo(fbReport.AttackerInfo.UserReportInfo.UserInfo, fbReport.BattleResult == BattleResult.AttackersWon, BattleState.Attacker.GetLocalization());
                        FillUserInfo(fbReport.DefenderInfo.UserReportInfo.UserInfo, fbReport.BattleResult == BattleResult.DefendersWon, BattleState.Defender.GetLocalization());

                        FillHeroShortPanel(fbReport.AttackerInfo.UserReportInfo, fbReport.DefenderInfo.UserReportInfo);

                        var panel = FillHorizontalPanelWithTitle(LocalizationExt.GetLocalizedName(PersonalReportBlocksTitles.Losses));

                        FillLossTroopsShort(fbReport.SurvivedAttackerArmy, fbReport.AttackerLosses, panel.Container, true);
                        FillLossTroopsShort(fbReport.SurvivedDefenderArmy, fbReport.DefenderLosses, panel.Container, fbReport.BattleResult == BattleResult.AttackersWon);
                        
                    }
                    else
                    {
                        // Defender view uses inequality tests instead. With DefendersWon, the
                        // defender is flagged a winner and the attacker is not. With AttackersWon,
                        // the reverse holds.
                        FillUserInfo(fbReport.DefenderInfo.UserReportInfo.UserInfo, fbReport.BattleResult != BattleResult.AttackersWon, BattleState.Defender.GetLocalization());
                        FillUserInfo(fbReport.AttackerInfo.UserReportInfo.UserInfo, fbReport.BattleResult != BattleResult.DefendersWon, BattleState.Attacker.GetLocalization());

                        FillHeroShortPanel(fbReport.DefenderInfo.UserReportInfo, fbReport.AttackerInfo.UserReportInfo);

                        var panel = FillHorizontalPanelWithTitle(LocalizationExt.GetLocalizedName(PersonalReportBlocksTitles.Losses));
                        
                        FillLossTroopsShort(fbReport.SurvivedDefenderArmy, fbReport.DefenderLosses, panel.Container, true);
                        // The attacker's totals are shown only when the defenders won.
                        FillLossTroopsShort(fbReport.SurvivedAttackerArmy, fbReport.AttackerLosses, panel.Container, fbReport.BattleResult == BattleResult.DefendersWon);
                    }
                    break;
                case ReportKind.JointAttackReportKind:
                case ReportKind.AllianceHallJointAttackReportKind:
                    if (report.JointAttackReport.AttackerInfo == null)
                        report.JointAttackReport.AttackerInfo = ReportInfoContainer.FromUserInfo(report.JointAttackReport.ObsoleteAttackerInfo);
    
                    if (report.JointAttackReport.DefenderInfo == null)
                        report.JointAttackReport.DefenderInfo = ReportInfoContainer.FromUserInfo(report.JointAttackReport.ObsoleteDefenderInfo);
                    
                    var jaReport = report.JointAttackReport;

                    InitGeneralInfo();
                    InitTopPanel();

                    // Besides CanFillFirst, the attacker view is also chosen when
                    // IsMeOrSameAlliance is true for the attacker info. So a personal report from
                    // an allied attacker still uses the attacker layout.
                    if (CanFillFirst(jaReport.AttackerInfo.UserReportInfo.UserInfo) ||
                        jaReport.AttackerInfo.IsMeOrSameAlliance())
                    {
                        // Loot is passed as null, so the siege fill methods skip the resource
                        // block. Attacker figures use the totals across all joint participants.
                        FillAttackerSiegeReport(jaReport.AttackerInfo, jaReport.DefenderInfo, jaReport.AttackerWon, null,
                            jaReport.TotalSurvivedAttackerArmy, jaReport.SurvivedDefenderArmy, jaReport.TotalAttackerLosses, jaReport.DefenderLosses);
                    }
                    else
                    {
                        FillDefenderSiegeReport(jaReport.AttackerInfo, jaReport.DefenderInfo, jaReport.AttackerWon, null,
                            jaReport.TotalSurvivedAttackerArmy, jaReport.SurvivedDefenderArmy, jaReport.TotalAttackerLosses, jaReport.DefenderLosses);
                    }
                    break;
            }
        }
        
        
        /// <summary>
        /// A user card is used when UserReportInfo is present, otherwise an alliance hall card from
        /// AHInfoCropped. If both are null, nothing is added.
        /// </summary>
        private void FillInfo(ReportInfoContainer info, bool winner, string message = null)
        {
            if (info.UserReportInfo != null)
                FillUserInfo(info.UserReportInfo.UserInfo, winner, message);
            else if (info.AHInfoCropped != null)
                FillAHInfo(info.AHInfoCropped, winner, message);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads as: the user is me, or (this is an
        /// alliance report and the user is in my alliance).
        /// </summary>
        private bool CanFillFirst(UserInfoCropped userInfo) => userInfo.UserId.Equals(_myUserId) ||
                                                               _reportType == ReportsManager.ReportType.alliance && IsSameAlliance(userInfo);

        private bool IsSameAlliance(UserInfoCropped userInfo) => Game.State.AlliancesManager.IsMyAlliance(userInfo.AllianceInfo);
        
        /// <summary>
        /// Passes the whole report to the general info block. The initiator flag is true only for
        /// the mismatch, gathering, monster and trade cases.
        /// </summary>
        private void InitGeneralInfo(bool initiator = false)
        {
            _generalInfo.Init(_report.Report, initiator);
        }
        
        /// <summary>
        /// Runs before any card is added, since the cards are instantiated into the container that
        /// ClearContainer empties here. It also shows the mismatch block only for mismatch reports
        /// and keeps the bindable ShowMarchMismatch in step with that.
        /// </summary>
        private void InitTopPanel()
        {
            var notMarch = (ReportKind)_report.Report.ReportKind != ReportKind.MarchPurposeMismatchKind;
            _marchMismatch.gameObject.SetActive(notMarch == false);
            _topPanel.ClearContainer();
            _topPanel.Init(_report.Report);
            ShowMarchMismatch = notMarch == false;
            RaisePropertyChanged(nameof(ShowMarchMismatch));
        }

        /// <summary>
        /// With the defaults, the card is marked as winner and has no caption, which is how trade
        /// and reinforcement receivers appear.
        /// </summary>
        private void FillUserInfo(UserInfoCropped userInfo, bool winner = true, string message = null)
        {
            var userInfoPrefab = _userInfo.InstantiatePrefab(_topPanel.Container);
            userInfoPrefab.Init(userInfo, winner, message);
        }
        
        private void FillMonsterInfo()
        {
            var monsterInfoPrefab = _monsterInfo.InstantiatePrefab(_topPanel.Container);
            monsterInfoPrefab.Init(_report.Report);
        }

        /// <summary>
        /// Passes the report, NPC type, level, location, winner flag and caption to the NPC card,
        /// with a trailing false that is always the same at this call.
        /// </summary>
        private void FillNPCInfo(ReportWrapper report, KingdomCellObjectType npcKind, int level, KingdomLocation location, bool won, string message = null)
        {
            var npcInfoPrefab = _npcInfo.InstantiatePrefab(_topPanel.Container);
            npcInfoPrefab.Init(report, npcKind, level, location, won, message, false);
        }
        
        private void FillAHInfo(AllianceHallInfoCropped ah_info, bool winner, string message = null)
        {
            var ahInfoPrefab = _ahInfo.InstantiatePrefab(_topPanel.Container);
            ahInfoPrefab.Init(ah_info, winner, message);
        }
        
        /// <summary>
        /// Builds a panel titled with the hero's name from GetHeroInfo(true). It holds the hero
        /// card, a separator and the battle info in that order.
        /// </summary>
        private void FillMonsterBattleInfo()
        {
            var panel = FillHorizontalPanelWithTitle(_report.Report.GetHeroInfo(true).NameInfo.Name);
            var heroInfo = _heroInfo.InstantiatePrefab(panel.Container);
            heroInfo.Init(_report.Report);
            _horizontalSeparator.InstantiatePrefab(panel.Container);  
            
            var battleInfo = _battleInfo.InstantiatePrefab(panel.Container);
            battleInfo.Init(_report.Report);
        }
        
        private void FillLocationInfo(ReportWrapper report, KingdomLocation location)
        {
            var locationInfo = _locationInfo.InstantiatePrefab(_topPanel.Container);
            locationInfo.Init(report, location);
        }

        /// <summary>
        /// Attacker viewpoint for siege-like reports: cards attacker first, loot titled Trophies on
        /// an attacker win, then the hero panel with the attacker on the left, then losses.
        /// </summary>
        private void FillAttackerSiegeReport(ReportInfoContainer attacker, ReportInfoContainer defender, bool attackerWon,
            LootBag loot, ArmyState survivedAttackerArmy, ArmyState survivedDefenderArmy, ArmyDelta attackerLosses, ArmyDelta defenderLosses)
        {
            FillAttackerPvPPannel(attacker, defender, attackerWon);
            if (loot != null && loot.IsEmpty() == false)
                FillResourcesHorizntal(loot, attackerWon ? PersonalReportBlocksTitles.Trophies : PersonalReportBlocksTitles.Result);
            FillHeroShortPanel(attacker.UserReportInfo, defender.UserReportInfo);
            FillAttackerLosses(survivedAttackerArmy, survivedDefenderArmy, attackerLosses, defenderLosses, attackerWon);
        }
        
        /// <summary>
        /// On a successful spy mission, it adds the defender's resources (when non-empty) and the
        /// defender's army before the loss summary. On failure, only the cards and losses appear.
        /// </summary>
        private void FillAttackerEspionageReport(ReportInfoContainer attacker, ReportInfoContainer defender, bool attackerWon,
            LootBag loot, ArmyState survivedAttackerArmy, ArmyState survivedDefenderArmy, ArmyDelta attackerLosses, ArmyDelta defenderLosses, ArmyState defenderArmy)
        {
            FillAttackerPvPPannel(attacker, defender, attackerWon);
            if (attackerWon)
            {
                if (loot.IsEmpty() == false)
                    FillResourcesHorizntal(loot, PersonalReportBlocksTitles.Result);
                FillArmyInfo(defenderArmy, defenderLosses);
            }
            FillAttackerLosses(survivedAttackerArmy, survivedDefenderArmy, attackerLosses, defenderLosses, attackerWon);
        }
        
        /// <summary>
        /// Defender viewpoint of espionage shows only the two cards and the losses. The loot
        /// parameter is not used here.
        /// </summary>
        private void FillDefenderEspionageReport(ReportInfoContainer attacker, ReportInfoContainer defender, bool attackerWon,
            LootBag loot, ArmyState survivedAttackerArmy, ArmyState survivedDefenderArmy, ArmyDelta attackerLosses, ArmyDelta defenderLosses)
        {
            FillDefenderPvPPannel(attacker, defender, attackerWon);
            FillDefenderLosses(survivedAttackerArmy, survivedDefenderArmy, attackerLosses, defenderLosses, attackerWon);
        }
        
        /// <summary>
        /// Mirror of FillAttackerSiegeReport. Loot is titled Trophies when the attacker lost, and
        /// the defender's hero takes the left slot.
        /// </summary>
        private void FillDefenderSiegeReport(ReportInfoContainer attacker, ReportInfoContainer defender, bool attackerWon,
            LootBag loot, ArmyState survivedAttackerArmy, ArmyState survivedDefenderArmy, ArmyDelta attackerLosses, ArmyDelta defenderLosses)
        {
            FillDefenderPvPPannel(attacker, defender, attackerWon);
            if (loot != null && loot.IsEmpty() == false)
                FillResourcesHorizntal(loot, !attackerWon ? PersonalReportBlocksTitles.Trophies : PersonalReportBlocksTitles.Result);
            FillHeroShortPanel(defender.UserReportInfo, attacker.UserReportInfo);
            FillDefenderLosses(survivedAttackerArmy, survivedDefenderArmy, attackerLosses, defenderLosses, attackerWon);
        }

        /// <summary>
        /// Each side gets its own caption. The winner flags are complementary, so the defender is
        /// flagged when attackerWon is false.
        /// </summary>
        private void FillAttackerPvPPannel(ReportInfoContainer attacker, ReportInfoContainer defender, bool attackerWon)
        {
            FillInfo(attacker, attackerWon, BattleState.Attacker.GetLocalization());
            FillInfo(defender, !attackerWon, BattleState.Defender.GetLocalization());
        }
        
        /// <summary>
        /// Same two cards as FillAttackerPvPPannel in reverse order, so the viewer's side (the
        /// defender) is shown first.
        /// </summary>
        private void FillDefenderPvPPannel(ReportInfoContainer attacker, ReportInfoContainer defender, bool attackerWon)
        {
            FillInfo(defender, !attackerWon, BattleState.Defender.GetLocalization());
            FillInfo(attacker, attackerWon, BattleState.Attacker.GetLocalization());
        }

        /// <summary>
        /// Attacker totals are always shown, and defender totals only when the attacker won. For
        /// example, after a failed attack, the defender block is built with showTotal false.
        /// </summary>
        private void FillAttackerLosses(ArmyState survivedAttackerArmy, ArmyState survivedDefenderArmy, ArmyDelta attackerLosses, ArmyDelta defenderLosses, 
                                        bool attackerWon, bool isSpyReport = false)
        {
            var panel = FillHorizontalPanelWithTitle(LocalizationExt.GetLocalizedName(PersonalReportBlocksTitles.Losses));
            FillLossTroopsShort(survivedAttackerArmy, attackerLosses, panel.Container, true, isSpyReport);
            FillLossTroopsShort(survivedDefenderArmy, defenderLosses, panel.Container, attackerWon, isSpyReport);
        }

        /// <summary>
        /// Defender totals are always shown, and attacker totals only when the attacker lost.
        /// </summary>
        private void FillDefenderLosses(ArmyState survivedAttackerArmy, ArmyState survivedDefenderArmy, ArmyDelta attackerLosses, ArmyDelta defenderLosses, 
                                        bool attackerWon, bool isSpyReport = false)
        {
            var panel = FillHorizontalPanelWithTitle(LocalizationExt.GetLocalizedName(PersonalReportBlocksTitles.Losses));
            FillLossTroopsShort(survivedDefenderArmy, defenderLosses, panel.Container, true, isSpyReport);
            FillLossTroopsShort(survivedAttackerArmy, attackerLosses, panel.Container, !attackerWon, isSpyReport);
        }
        
        /// <summary>
        /// Skips the block for a null bag and for any bag without a non-zero count. All returns
        /// true for an empty Items list, so an empty bag is skipped too.
        /// </summary>
        private void FillResourcesHorizntal(LootBag loot, PersonalReportBlocksTitles kind)
        {
            if (loot == null || loot.Items.All(i => i.Count == 0))
                return;
            
            var lootInfoPrefab = _rewardInfoHorizontal.InstantiatePrefab(_content);
            lootInfoPrefab.Init(loot, kind);
        }
        
        /// <summary>
        /// Same skip rule as the horizontal version, but uses the vertical resource template.
        /// </summary>
        private void FillResourcesVerical(LootBag loot, PersonalReportBlocksTitles kind)
        {
            if (loot == null || loot.Items.All(i => i.Count == 0))
                return;
            
            var lootInfoPrefab = _rewardInfoVertical.InstantiatePrefab(_content);
            lootInfoPrefab.Init(loot, kind);
        }

        private void FillResourcesWithTax(LootBag loot, PersonalReportBlocksTitles kind, int tax, LootBag lootTax, bool canFillTax)
        {
            if (loot == null || loot.Items.All(i => i.Count == 0))
                return;
            
            var lootInfoPrefab = _rewardInfoVertical.InstantiatePrefab(_content);
            lootInfoPrefab.Init(loot, kind, tax, lootTax, canFillTax);
        }
        
        /// <summary>
        /// Full loss block. Used only by the resource gathering case.
        /// </summary>
        private void FillLossTroops(ArmyState army, ArmyDelta loss, Transform parent, bool showTotal)
        {
            var lossTroopsInfoPrefab = _lossTroops.InstantiatePrefab(parent);
            lossTroopsInfoPrefab.Init(army, loss, showTotal);
        }
        
        /// <summary>
        /// The placeholder appears only when all three hold: no army left, no losses, and totals
        /// requested. A side shown with showTotal false always gets the short loss block, even when
        /// empty.
        /// </summary>
        private void FillLossTroopsShort(ArmyState army, ArmyDelta loss, Transform parent, bool showTotal, bool isSpyReport = false)
        {
            if (army.IsEmptyArmy() && loss.WithoutLooses() && showTotal)
            {
                if (isSpyReport)
                    _spiesAbsent.InstantiatePrefab(parent);
                else
                    _armyAbsent.InstantiatePrefab(parent);
            }
            else
            {
                var lossTroopsInfoPrefab = _lossTroopsShort.InstantiatePrefab(parent);
                lossTroopsInfoPrefab.Init(army, loss, showTotal);
            }
        }
        
        private void FillArmyInfo(ArmyState army, ArmyDelta loss)
        {
            var armyInfoPrefab = _armyInfo.InstantiatePrefab(_content);
            armyInfoPrefab.Init(army, loss);
        }
        
        private void FillReinforcementInfo(ArmyState army, HeroInfo hero)
        {
            var armyInfoPrefab = _reinforcementInfo.InstantiatePrefab(_content);
            armyInfoPrefab.Init(army, hero);
        }
        
        /// <summary>
        /// Adds a titled panel with two slots: info1 is aligned with Vector2.left and info2 with
        /// Vector2.right. A null info or hero gives the absent placeholder, so the panel always
        /// holds two children.
        /// </summary>
        private void FillHeroShortPanel(UserReportInfo info1, UserReportInfo info2)
        {
            var panel = FillHorizontalPanelWithTitle(ScriptLocalization.Hero);
            
            if (info1 == null || info1.HeroInfo == null)
            {
                _heroAbsent.InstantiatePrefab(panel.Container);
            }
            else
            {
                var lootInfoPrefab = _heroInfoShort.InstantiatePrefab(panel.Container);
                // GainedHeroExperience is cast to long for Init. Experience before and gained are
                // passed separately to the short hero block.
                lootInfoPrefab.Init(info1.HeroInfo, info1.HeroExperienceBefore, (long)info1.GainedHeroExperience, Vector2.left);
            }
            
            if (info2 == null || info2.HeroInfo == null)
            {
                _heroAbsent.InstantiatePrefab(panel.Container);
            }
            else
            {
                var lootInfoPrefab = _heroInfoShort.InstantiatePrefab(panel.Container);
                lootInfoPrefab.Init(info2.HeroInfo, info2.HeroExperienceBefore, (long)info2.GainedHeroExperience, Vector2.right);
            }
        }
        
        private PersonalReportHorizontalBlock FillHorizontalPanel()
        {
            return _horizontalBlock.InstantiatePrefab(_content);
        }
        
        /// <summary>
        /// Each call appends a new titled block to _content, so the order of calls sets the order
        /// of blocks on screen.
        /// </summary>
        private PersonalReportHorizontalBlock FillHorizontalPanelWithTitle(string title)
        {
            var panel = _horizontalBlockWithTitle.InstantiatePrefab(_content);
            panel.Init(title);
            return panel;
        }

        /// <summary>
        /// Precondition: CanMoveNext must be true, because First throws when Skip leaves nothing.
        /// For example, from index 2, Skip(3).First() picks the item at index 3.
        /// </summary>
        public void MoveNext()
        {
            _report = Items.Skip(CurrentIndex + 1).First();
            Setup();
        }

        /// <summary>
        /// From index 2, Skip(1).First() picks index 1. It is meant to be used when CanMoveBack is
        /// true, that is, the index is above 0.
        /// </summary>
        public void MoveBack()
        {
            _report = Items.Skip(CurrentIndex - 1).First();
            Setup();
        }

        /// <summary>
        /// Deletes the shown report through the reports manager and then leaves this screen with
        /// Back(true).
        /// </summary>
        public void Remove()
        {
            Game.State.ReportsManager.DeleteReport(_report);
            Game.UI.Manager.Back(true);
        }
    }
}
