/*
 * Fills one alliance-hall entry of a personal report from an AllianceHallInfoCropped: flag tint,
 * location, preview, name, an optional status message and the owning alliance. Init must run
 * before OnUserInfoClick, because that handler uses the hall info stored by Init. Most view fields
 * are null-checked so the component works with partial layouts, but the alliance banner and
 * alliance name fields are used without a check.
 */
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs.PersonalReportComponents
{
    using BelneVo.Flibustiers.Common.Utils;
    using BelneVo.Flibustiers.Common.Api;

    public class PersonalReportAHInfo : MonoBehaviour
    {
        [SerializeField] private TextEx _textLocation;
        
        [SerializeField] private Image _imageFlag;
        [SerializeField] private Image _imageAvatar;
        [SerializeField] private Text _textName;
        [SerializeField] private GenericAllianceBannerWidget _allianceBanner;
        [SerializeField] private Text _textAllianceName;
        [SerializeField] private Text _textUserState;

        /// <summary>
        /// Set by Init and reused by OnUserInfoClick.
        /// </summary>
        private AllianceHallInfoCropped _info;

        public void Init(AllianceHallInfoCropped hallInfo, bool winner, string message)
        {
            _info = hallInfo;

            // The flag is tinted opaque black when winner is true and opaque red otherwise.
            if (_imageFlag != null)
            {
                _imageFlag.color = winner
                    ? new Color(0f, 0f, 0f, 1f)
                    : new Color(1f, 0f, 0f, 1f);
            }

            if (_textLocation != null)
            {
                _textLocation.text = _info.Location.ToTagString();
            }
            
            if (_imageAvatar != null)
            {
                _imageAvatar.Set(IconPreloader.LoadAHPreview(_info));
            }

            if (_textName != null)
            {
                _textName.text = _info.GetLocalizedName();
            }

            // The status line is hidden for a null or empty message, so no blank row stays
            // visible.
            if (_textUserState != null)
            {
                if (!StringUtil.IsNullOrEmpty(message))
                {
                    _textUserState.gameObject.SetActive(true);
                    _textUserState.text = message;
                }
                else
                {
                    _textUserState.gameObject.SetActive(false);
                }
            }

            // The hall's alliance data decides whether an owner or the not-captured text is shown.
            FillAllinaceInfo(_info.AllianceInfoCropped);
        }

        /// <summary>
        /// A null alliance means the hall has no owner: the banner is hidden and the name field
        /// shows the localized not-captured string. Otherwise the banner and the name with its tag
        /// are filled from the alliance data.
        /// </summary>
        private void FillAllinaceInfo(AllianceInfoCropped info)
        {
            if (info == null)
            {
                _allianceBanner.gameObject.SetActive(false);
                _textAllianceName.text = I2.Loc.ScriptLocalization.not_captured;
            }
            else
            {
                _allianceBanner.Banner = info.AllianceBanner;
                _textAllianceName.text = info.GetNameWithTag();
            }
        }

        public void OnUserInfoClick()
        {
            _info.ShowInfo();
        }

        /// <summary>
        /// Takes an untyped argument, so only a KingdomLocation is opened and any other value is
        /// ignored.
        /// </summary>
        public void GoToLocation(object obj)
        {
            if (obj is KingdomLocation location)
            {
                location.Open();
            }            
        }
    }
}
