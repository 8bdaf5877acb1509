/*
 * Shows the large icon of a combat unit type and puts the unit's localized name in the window
 * title. A payload that is not a CombatUnitType gives a null icon and an empty title.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class CombatUnitSkinTab : ATab
    {
        private CombatUnitType _unitType;
		
		[Binding.Bindable]
		public AsyncSprite CombatUnitSkin
		{
			get
			{
				return (_unitType == null) ? null : Flibustiers.Client.System.Scripts.IconPreloader.LoadBigIcon(_unitType);
			}
		}
		
		public void Open(CombatUnitType unitType)
		{
			OpenWindow(unitType);
		}
		
		protected override void ActivateCore(object data)
		{            
			_unitType = data as CombatUnitType;
			
			ParentWindow.SetLocalizedTitle( _unitType == null ? String.Empty : _unitType.GetLocalizedName() );
			MakeBindReadyAndRebindAll();
		}
    }
}
