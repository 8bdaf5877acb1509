/*
 * Popup explaining why an onslaught cannot be started: the flags of the passed data are exposed as
 * bindable conditions for the view.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

public class CantOnslaughtContent : PopupContent
{
    private CantOnslaughtContent.CantOnslaughtData _data;

    [Binding.Bindable]
    private bool Condition_1 => this._data.HaveShrineOfWar;

    [Binding.Bindable]
    private bool Condition_2 => this._data.YouInAlliance;

    [Binding.Bindable]
    private bool Condition_3 => this._data.EnemyInAlliance;

    /// <summary>
    /// The getter negates the stored flag, so it is true when the onslaught is not on an alliance
    /// hall.
    /// </summary>
    [Binding.Bindable]
    private bool IsAllianceHallOnslaught => !this._data.IsAllianceHallOnslaught;

    protected override void Show(object data)
    {
        // The data is stored before rebinding because every bindable getter reads it.
        this._data = data as CantOnslaughtContent.CantOnslaughtData;
        this.MakeBindReadyAndRebindAll();
        base.Show(data);
    }

    public class CantOnslaughtData
    {
        public bool HaveShrineOfWar;
        public bool YouInAlliance;
        public bool EnemyInAlliance;
        public bool HasRights;
        public bool IsAllianceHallOnslaught;
    }
}
