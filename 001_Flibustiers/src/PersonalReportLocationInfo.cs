/*
 * Shows the report's kingdom cell object as icon, name and level, plus the location tag. Unlike
 * the NPC panel, nothing is null-checked, so the report and every serialized widget must be set.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportLocationInfo : MonoBehaviour
{
    [SerializeField] private TextEx _textLocation;
    [SerializeField] private Image _imageLocation;
    [SerializeField] private Text _textLocationName;
    [SerializeField] private Text _textLevel;

    private KingdomCellObjectRpc _cellObject;

    public void Init(ReportWrapper report, KingdomLocation location)
    {
        // Every widget in this panel is filled from this one cell object.
        var cellObject = report.GetKingdomCellObject();

        _imageLocation.Set(cellObject.GetIcon());
        _textLocationName.text = cellObject.GetName();
        _textLocation.text = location.ToTagString();
        _textLevel.text = cellObject.ObjectLevel.ToString();
    }

    public void GoToLocation(object obj)
    {
        if (obj is KingdomLocation)
        {
            ((KingdomLocation)obj).Open();
        }
    }
}
