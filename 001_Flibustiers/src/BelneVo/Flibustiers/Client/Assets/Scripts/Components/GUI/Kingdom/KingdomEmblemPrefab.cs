/*
 * Fills a kingdom emblem from the given info. The back image gets a sprite chosen by the kingdom
 * id and kingdom number, and the front image gets a second sprite tinted with the info's color.
 * Either image may be left unassigned in the inspector, and that part is then skipped.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.Scripts.Components.GUI.Kingdom
{
    public class KingdomEmblemPrefab : UnityEngine.MonoBehaviour
    {
        [SerializeField]
        AsyncImage _image = null;

        [SerializeField]
        AsyncImage _coloredImage = null;

        /// <summary>
        /// Set by Init from the caller's info; it is only read inside Init.
        /// </summary>
        private KingdomInfoCroppedEx _info;

        public void Init(KingdomInfoCroppedEx info)
        {
            _info = info;

            if (_image != null)
            {
                _image.Sprite = _info.Info.KingdomId.GetKingdomBackImage(_info.KingdomNumber);
            }

            if (_coloredImage != null)
            {
                _coloredImage.Sprite = _info.Info.KingdomId.GetKingdomFrontImage(_info.KingdomNumber);
                // The tint is applied only when the image's Graphic is a UnityEngine.UI.Graphic;
                // otherwise the front sprite keeps its own colors.
                UnityEngine.UI.Graphic graphic = _coloredImage.Graphic as UnityEngine.UI.Graphic;
                if (graphic != null)
                {
                    graphic.color = info.Color();
                }
            }
        }
    }
}
