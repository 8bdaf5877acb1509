/*
 * Fills an NPC panel in a personal report: a flag tinted by win or loss, an optional status
 * message, the localized NPC name, an avatar for the NPC type and level, the level number and the
 * location tag. Every widget reference may be left unset in the prefab, and each step is skipped
 * when its widget is null. GoToLocation opens the location only when it is handed a
 * KingdomLocation and ignores any other object.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using JetBrains.Annotations;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs.PersonalReportComponents
{
    public class PersonalReportNpcInfo : MonoBehaviour
    {
        [SerializeField] private Image _imageFlag;
        [SerializeField] private TextEx _textLocation;
        [SerializeField] private Image _imageAvatar;
        [SerializeField] private Text _textLevel;
        [SerializeField] private Text _textName;
        [SerializeField] private Text _textNpcState;

        public void Init([CanBeNull] ReportWrapper report, KingdomCellObjectType npcType, int level,
            KingdomLocation location, bool winner, [CanBeNull] string message = null, bool isNuetral = false)
        {
            // Neutral NPCs keep the flag's authored color. Otherwise the flag is tinted green for
            // a winner and orange-red for a loser.
            if (!isNuetral && _imageFlag != null)
                _imageFlag.color = winner ? new Color(0.35f, 0.77f, 0.0f, 1) : new Color(1, 0.25f, 0.0f, 1);

            if (_textNpcState != null)
            {
                // A null or empty message hides the state text, so no stale text from an earlier
                // Init stays visible.
                if (!StringUtil.IsNullOrEmpty(message))
                {
                    _textNpcState.gameObject.SetActive(true);
                    _textNpcState.text = message;
                }
                else
                {
                    _textNpcState.gameObject.SetActive(false);
                }
            }

            // Without a report, the name still comes from the same extension, called statically
            // with a null report.
            if (_textName != null)
                _textName.text = report != null
                    ? report.GetNPCLocalizedName(npcType)
                    : ReportWrapperEx.GetNPCLocalizedName(null, npcType);

            if (_imageAvatar != null)
                _imageAvatar.Set(IconPreloader.LoadNpcPreview(npcType, level));

            if (_textLevel != null)
                _textLevel.text = level.ToString();

            if (_textLocation != null)
                _textLocation.text = location.ToTagString();
        }

        public void GoToLocation(object obj)
        {
            if (obj is KingdomLocation)
            {
                ((KingdomLocation)obj).Open();
            }
        }
    }
}
