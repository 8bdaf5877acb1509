/*
 * Drives the header of a report: background image, date, time and message, set in Init from the
 * report's UTC ticks. It also exposes bindable Icon, IsSuccess and IsAttack values derived from
 * the stored report. Before Init they fall back to no icon, success and not an attack. Container
 * lets other components place blocks under the header, and ClearContainer removes them.
 * GoToLocation opens a KingdomLocation and ignores other objects.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportTopPanel : MonoBehaviour
{
    [SerializeField] private Image _imageBackground;
    [SerializeField] private Transform _itemsContainer;
    [SerializeField] private Text _textMessage;
    [SerializeField] private Text _textDate;
    [SerializeField] private Text _textTime;

    private ReportWrapper _report;

    [Binding.Bindable]
    public AsyncSprite Icon
    {
        get
        {
            // The icon is loaded on each read, based on the report's icon type.
            return _report == null
                ? null
                : IconPreloader.LoadIcon(_report.GetIconType());
        }
    }

    [Binding.Bindable]
    public bool IsSuccess
    {
        get
        {
            return _report == null
                ? true
                : _report.IsSuccess();
        }
    }

    [Binding.Bindable]
    private bool IsAttack
    {
        get
        {
            // A report counts as an attack when it carries attacker user info.
            return _report == null
                ? false
                : _report.GetAttackerUserInfo() != null;
        }
    }

    public Transform Container { get { return _itemsContainer; } }

    public void ClearContainer()
    {
        foreach (Transform r in _itemsContainer)
        {
            // Unity's Destroy only takes effect at the end of the frame. Deactivating first hides
            // each child at once.
            r.gameObject.SetActive(false);
            Destroy(r.gameObject);
        }
    }

    public void Init(ReportWrapper report)
    {
        // The report is stored first, since the bindable properties read it.
        _report = report;

        _imageBackground.Set(report.GetBackgroundImage());
        _textDate.text = report.UtcTicks.ToDayMonthYearString();
        _textTime.text = report.UtcTicks.ToHourMinutString();
        _textMessage.text = report.GetMessage();
    }

    public void GoToLocation(object obj)
    {
        if (obj is KingdomLocation)
        {
            ((KingdomLocation)obj).Open();
        }
    }
}
