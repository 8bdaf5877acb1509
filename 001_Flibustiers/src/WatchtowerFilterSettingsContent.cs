/*
 * Edits the watchtower's quick search filter, which is a location type chosen with toggles and a
 * maximum level chosen on a slider. Show reads the current fast request and loads one remembered
 * slider value per location type from PlayerPrefs, with the current type taking the request's
 * level. It then selects that type, and switching types reloads the slider from this map.
 * SaveFilter stores a new request, and closing writes every remembered value back to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Core = Flibustiers.Client.Assets.System.Core;

public class WatchtowerFilterSettingsContent : PopupContent
{
    [SerializeField] private SmartSlider _levelSlider;
    
    private ELocationType _selectedType;
    private int _selectedLevel;

    private List<ELocationType> _locationTypesList;

    /// <summary>
    /// Keyed by the location type's enum name, which is the same key used in PlayerPrefs.
    /// </summary>
    private Dictionary<string, int> _sliderValueDictionary = new Dictionary<string, int>();

    private const int CITY_LEVEL_STEP = 3;
    private const int MAX_CITY_LEVEL = 21;
    private const int MAX_MAP_OBJECT_LEVEL = 6;


    [Bindable]
    private Collection TogglesButtonCollection => new Collection(_locationTypesList);

    [Bindable]
    private string CurrentLocationName => _selectedType.GetLocalizedName();


    protected override void Show(object data)
    {
        WatchTowerRequest request = Core.Game.State.WatchtowerNavigationManager.FastFilterRequest;

        _selectedType = request.GetFilterLocationType();
        _selectedLevel = request.Range.MaximalLevel;

        InitFilters();
        SetFilter(_selectedType);

        base.Show(data);
    }

    public override void CloseSelf()
    {
        foreach(KeyValuePair<string, int> sliderPair in _sliderValueDictionary)
            PlayerPrefs.SetInt(sliderPair.Key, sliderPair.Value);

        base.CloseSelf();
    }

    /// <summary>
    /// Binding callback for each type toggle. When the object has a Unity Toggle, its state is set
    /// as well, so the visible toggle matches _selectedType.
    /// </summary>
    public void SetupFilterType(GameObject go, object data, bool isNew)
    {
        GenericBindableWidget widget = go.GetComponent<GenericBindableWidget>();

        ELocationType filter = (ELocationType) data;
        widget.SetValue("Icon", IconPreloader.LoadMinimapIconPreview(filter));
        widget.SetValue("Toggle", filter == _selectedType);
        widget.Click = () => { SetFilter(filter); };
        widget.MakeBindReadyAndRebindAll();

        Toggle toggle = go.GetComponent<Toggle>();
        if(toggle != null)
            toggle.isOn = filter == _selectedType;
    }

    private void SetFilter(ELocationType filter)
    {
        _selectedType = filter;
        
        switch(filter)
        {
            case ELocationType.Town:
                // InitFilters must have filled the dictionary first, or this lookup throws. Towns
                // use the MAX_CITY_LEVEL limit (21) and other types use MAX_MAP_OBJECT_LEVEL (6),
                // and the last argument is the remembered value for the type.
                _levelSlider.Init(MAX_CITY_LEVEL, 1, 1, (ulong)_sliderValueDictionary[filter.ToString()]);
                break;

            default:
                _levelSlider.Init(MAX_MAP_OBJECT_LEVEL, 1, 1, (ulong)_sliderValueDictionary[filter.ToString()]);
                break;
        }

        RaisePropertyChanged(nameof(CurrentLocationName));
    }

    public void OnSliderValueChanged()
    {
        // Stores the value under the current type, so switching away and back restores it.
        _sliderValueDictionary[_selectedType.ToString()] = (int) _levelSlider.Value;
    }


    public void SaveFilter()
    {
        // The minimal level is always 1 and the page is reset to 0. InvadersLair is flagged as a
        // monster hideout.
        WatchTowerRequest filterRequest = new WatchTowerRequest()
        {
            GeneratorKind = (int)_selectedType.ToGeneratorKind(),
            ObjectType = (int)_selectedType.ToCellType(),
            GeneratorIsMonsterHideout = _selectedType == ELocationType.InvadersLair,
            PageNumber = 0u,
            Range = new ObjectLevelRange
            {
                MinimalLevel = 1,
                MaximalLevel = (int) _levelSlider.Value,
            },
        };

        Core.Game.State.WatchtowerNavigationManager.SaveFastRequest(filterRequest);

        CloseSelf();
    }


    private void InitFilters()
    {
        _locationTypesList = new List<ELocationType>();
        
        foreach(var type in Enum.GetValues(typeof(ELocationType)))
        {
            if((ELocationType) type == ELocationType.Undefined) continue;

            _locationTypesList.Add((ELocationType) type);

            // Types with no saved value default to 1.
            int value = PlayerPrefs.GetInt(type.ToString(), 1);

            if(type.Equals(_selectedType))
                value = _selectedLevel;

            // Existing keys are overwritten because the dictionary outlives a single Show of the
            // same instance.
            if(_sliderValueDictionary.ContainsKey(type.ToString()))
            {
                _sliderValueDictionary[type.ToString()] = value;
                continue;
            }

            _sliderValueDictionary.Add(type.ToString(), value);
        }
    }

    private void GetCityLevelBounds(int index, out int lowerBound, out int upperBound)
    {
        // For index 2 with a step of 3 this gives levels 4 to 6. An index of 0 or below spans the
        // whole range from 1 to 21.
        lowerBound = index <= 0
         ? 1 : ((index - 1) * CITY_LEVEL_STEP + 1);
        upperBound = index <= 0
         ? MAX_CITY_LEVEL : (index * CITY_LEVEL_STEP);
    }
}
