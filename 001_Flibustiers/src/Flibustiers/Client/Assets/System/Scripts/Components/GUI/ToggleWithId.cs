namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	using UnityEngine.UI;

	/// <summary>
	/// A toggle that carries the id of what it stands for (e.g. an alliance member role), set in
	/// the inspector.
	/// </summary>
	public class ToggleWithId : Toggle
	{
		public int Id;
	}
}
