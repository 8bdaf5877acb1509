/*
 * Fills the general header of a personal report from a ReportWrapper. The icon and the localized
 * message both come from the report's icon type. The location comes from GetLocation, which
 * receives the initiator flag, and date and time are formatted from UtcTicks. Clicking the
 * location opens it when the click data is a KingdomLocation.
 */
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

public class PersonalReportGeneralInfo : MonoBehaviour
{
    [SerializeField] private Image _imageReportIcon;
    [SerializeField] private Text _textMessage;
    [SerializeField] private TextEx _textLocation;
    [SerializeField] private Text _textDate;
    [SerializeField] private Text _textTime;

    public void Init(ReportWrapper report, bool initiator = false)
    {
        // The icon image is optional in the layout, but the text fields are used without a null
        // check.
        if (_imageReportIcon != null)
        {
            _imageReportIcon.Set(IconPreloader.LoadIcon(report.GetIconType()));
        }

        _textMessage.text = report.GetIconType().GetLocalizedString();
        _textLocation.text = report.GetLocation(initiator).ToTagString();
        _textDate.text = report.UtcTicks.ToDayMonthYearString();
        _textTime.text = report.UtcTicks.ToHourMinutString();
    }

    /// <summary>
    /// Any data that is not a KingdomLocation is ignored.
    /// </summary>
    public void OnLocationClick(object data)
    {
        if (data is KingdomLocation location)
        {
            (data as KingdomLocation).Open();
        }
    }
}
