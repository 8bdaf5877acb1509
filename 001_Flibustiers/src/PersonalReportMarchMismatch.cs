/*
 * Shows the localized text for a march purpose mismatch by casting the report's Cause code to
 * PurposeMismatchCause. ShortDescription is not written here.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportMarchMismatch : MonoBehaviour
{
    [SerializeField] private Text ShortDescription;
    [SerializeField] private Text FullDescription;

    public void Init(MarchPurposeMismatchReport report)
    {
        FullDescription.text = ((PurposeMismatchCause)report.Cause).GetLocalizedString();
    }
}
