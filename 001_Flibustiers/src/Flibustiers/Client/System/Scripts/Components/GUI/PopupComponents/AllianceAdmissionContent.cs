/*
 * Popup for switching the user's alliance between open and closed admission. Show reads the
 * current admission type into IsAllianceOpen, and the toggle updates it and raises the change.
 * Save sends a request only when the chosen type differs from the stored one; local state is
 * updated and the popup closed only if the server reports success, so a false result leaves it
 * open.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.System.Scripts.Components.GUI.PopupComponents
{
    public class AllianceAdmissionContent : PopupContent
    {
        [Bindable]
        public bool IsAllianceOpen { get; set; }

        protected override void Show(object data)
        {
            // Any admission type other than Open is shown as closed.
            IsAllianceOpen = Game.State.AlliancesManager.UserAllianceInfo.AdmissionType == AllianceAdmissionType.Open;
            MakeBindReadyAndRebindAll();

            base.Show(data);
        }
        
        public void OnToggleChange(bool value)
        {
            IsAllianceOpen = value;
            RaisePropertyChanged("IsAllianceOpen");
        }

        public void Save()
        {
            AllianceAdmissionType newState = IsAllianceOpen? AllianceAdmissionType.Open : AllianceAdmissionType.Closed;
			if (Game.State.AlliancesManager.UserAllianceInfo.AdmissionType != newState)
			{
			    Game.Rpc.ChangeAllianceAdmissionType(new ChangeAdmissionTypeRequest { AllianceType = newState})
				    .Then(changeResponse =>
				    {
				        if (changeResponse.Result)
				        {
				            Game.State.AlliancesManager.UserAllianceInfo.AdmissionType = newState;
				            CloseSelf();
				        }
				    });
			}
            else
            {
                CloseSelf();
            }
        }
        public void Dismiss()
        {
            CloseSelf();
        }
    }
}
