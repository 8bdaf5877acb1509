/*
 * Fills one row of the alliance members' battle list from a report: a status icon and colored
 * result text, the two players' names, the enemy's avatar, alliance name and banner, an attack or
 * defence arrow, and the report's time and date. Init must be called first, because it stores the
 * report and wires the open button to show the full report before FillData reads that stored
 * report.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class Alliance_ClansmenBattleItem : APropertyBindableBehaviour
{
    [SerializeField] private Image _imageStatusIcon = null;
    [SerializeField] private Text _textName = null;
    [SerializeField] private Text _textBattleStatus = null;
    [SerializeField] private Text _textEnemyName = null;
    [SerializeField] private Text _textEnemyAllianceName = null;
    [SerializeField] private GenericAllianceBannerWidget _enemyAllianceBanner = null;
    [SerializeField] private Text _textTime = null;
    [SerializeField] private Text _textDate = null;
    [SerializeField] private Image _imageEnemyAvatar = null;
    [SerializeField] private Image _imageArrowAttack = null;
    [SerializeField] private Image _imageArrowDefence = null;
    [SerializeField] private Button _buttonOpen = null;

    [SerializeField] private Color _colorSuccess = Color.green;
    [SerializeField] private Color _colorFailed = Color.red;

    /// <summary>
    /// Set by Init and read by FillData, so FillData must not run before Init.
    /// </summary>
    private ReportWrapper _report;

    public void Init(ReportWrapperWithId report)
    {
        _report = report.Report;
        // Clearing the listeners first keeps one handler per Init call, so a row that is
        // initialised again opens only its latest report.
        _buttonOpen.onClick.RemoveAllListeners();
        _buttonOpen.onClick.AddListener(
            delegate
            {
                Game.UI.GetTab<PersonalReportInfoTab>(WindowId.PersonalReportInfo, 0)
                    .OpenClansmenReport(report);
            }
        );

        FillData();
    }

    private void FillData()
    {
        // True when the attacker belongs to the player's alliance. This flag and its negation then
        // choose which side of the report is shown as the clansman and which as the enemy.
        var isSelfAttack = Game.State.AlliancesManager.IsMyAlliance(_report.GetAttackerUserInfo().UserInfo.AllianceInfo);

        _imageStatusIcon.Set(IconPreloader.LoadIcon(_report.GetIconType()));
        _textBattleStatus.text = _report.GetIconType().GetLocalizedString();
        var isSuccess = _report.IsSuccess();
        _textBattleStatus.color = isSuccess ? _colorSuccess : _colorFailed;

        _textName.text = _report.GetUserInfo(isSelfAttack).UserInfo.UserName;
        _textEnemyName.text = _report.GetUserInfo(!isSelfAttack).UserInfo.UserName;

        _imageEnemyAvatar.Set(IconPreloader.LoadAvatar(_report.GetUserInfo(!isSelfAttack).UserInfo));

        var allianceInfo = _report.GetUserInfo(!isSelfAttack).UserInfo.AllianceInfo;
        // A player without an alliance gets an empty name and a null banner instead of a
        // dereference.
        _textEnemyAllianceName.text = allianceInfo == null ? string.Empty : allianceInfo.GetNameWithTag();
        _enemyAllianceBanner.Banner = allianceInfo == null ? null : allianceInfo.AllianceBanner;

        // Exactly one arrow is visible: attack when the player's alliance attacked, defence
        // otherwise.
        _imageArrowAttack.gameObject.SetActive(isSelfAttack);
        _imageArrowDefence.gameObject.SetActive(!isSelfAttack);
        _textTime.text = _report.UtcTicks.ToHourMinutString();
        _textDate.text = _report.UtcTicks.ToDayMonthYearString();
    }
}
