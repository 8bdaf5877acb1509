/*
 * Map-object panel for the alliance hall tied to a kingdom location. Init asks the alliance hall
 * manager for the hall at that location. If none is found, the panel deactivates itself; otherwise
 * it activates and binds the hall's name, pictogram and coordinates.
 */
using Binding;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using I2.Loc;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom 
{
	public class AllianceHallInfo : APropertyBindableBehaviour, IMapObjectContent
	{

		KingdomLocation _location;
		Lifetime _lifetime;
		AllianceHallEssentialInfo _ahInfo;

		[Bindable]
		string Location { get { return _ahInfo.Info.Location.ToTagString(); } }
		[Bindable]
		AsyncSprite HallIcon { get { return IconPreloader.LoadPictogram(_ahInfo.Info); } }
		[Bindable]
		string HallName { get { return _ahInfo.Info.GetLocalizedName(); } }

		public void Init(KingdomLocation location, Lifetime lifetime)
		{ 
			_location = location;
			_lifetime = lifetime;
			// The early return skips rebinding, so the bindables, which dereference _ahInfo, are
			// refreshed only after a successful lookup.
			if (!Game.State.AllianceHallManager.GetAllianceHallForDeposite(_location, out _ahInfo))
			{
				this.gameObject.SetActive(false);
				return;
			}
			this.gameObject.SetActive(true);
			MakeBindReadyAndRebindAll();
		}
		public void GoToLocation() 
		{ 
			_ahInfo.Info.Location.Open(); 
		}
	}
}
