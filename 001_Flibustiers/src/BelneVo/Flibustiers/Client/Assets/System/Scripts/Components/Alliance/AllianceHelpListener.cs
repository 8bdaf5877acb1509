/*
 * Component whose public Animate method only writes a fixed warning to the Unity log; its timer
 * text field is assigned in the editor.
 */
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.UI;


namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Alliance
{
    using BelneVo.Flibustiers.Common.Api;

    using UnityEngine;
    using UnityEngine.UI;

    public class AllianceHelpListener : MonoBehaviour
    {

        [SerializeField]
        private Text _timerText;

        public void Animate()
        {
            Debug.LogWarning($"########### HELP");
        }
    }
}
