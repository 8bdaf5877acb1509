/*
 * Shows a building's level flag: the red sprite and optional red animation object when
 * requirements are satisfied, the blue sprite otherwise, plus the level as text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.System.Scripts.Components.City
{
    public class BuildingLevelIconComponent : MonoBehaviour
    {
        public Sprite LevelSpriteBlue;
        public Sprite LevelSpriteRed;
        public Text LevelTextNumber;
        public GameObject RedLevelAnimationObject;

        public Image _image;

        public void SetFlagState(bool requirementsSatisfied)
        {
            this._image.sprite = requirementsSatisfied ? LevelSpriteRed : LevelSpriteBlue;
            // The red animation object is optional, so it is toggled only when assigned.
            if (RedLevelAnimationObject != null)
            {
                RedLevelAnimationObject.SetActive(requirementsSatisfied);
            }
        }

        public void SetLevelNumber(int level)
        {
            this.LevelTextNumber.text = level.ToString();
        }
    }
}
