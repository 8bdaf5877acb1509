namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom {
	/// <summary>
	/// The alliance halls of a kingdom by their number (AllianceHallId.Id); the term table names
	/// them AllianceHall1 and AllianceHall2.
	/// </summary>
	public enum AllianceHallIndex {
		CityHall = 1,
		B = 2,
	}
}
