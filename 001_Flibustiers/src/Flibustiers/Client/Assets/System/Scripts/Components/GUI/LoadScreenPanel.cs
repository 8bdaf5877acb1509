/*
 * Runs the loading screen. StartHintsRoutine registers a timeline action that shows a random
 * localized connection hint, and it sets a small starting progress value and the unpacking status.
 * StopHintsRoutine removes that action and clears the hint. Awake builds the delegate once, so the
 * same instance that was added can later be removed from the timeline.
 */
using System;
using static Flibustiers.Client.Assets.System.Core.Game;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public class LoadScreenPanel : MonoBehaviour
  {
    [SerializeField]
    private Slider _loadingProgressBar;
    [SerializeField]
    private Text _versionText;
    [SerializeField]
    private Text _serverText;
    [SerializeField]
    private Text _statusString;
    [SerializeField]
    private Text _connectionProgressHint;
    private Action _setConnectionHintAction;

    private void Awake()
    {
      // Random.Range with int arguments excludes the upper bound, so the hint key suffix runs from
      // 1 to 15.
      _setConnectionHintAction = () => this._connectionProgressHint.text = ScriptLocalization.Get(string.Format("ConnectionProgressHint_" + Random.Range(1, 16)));
    }

    public void StartHintsRoutine()
    {
      Timeline.AddAction(this._setConnectionHintAction, 0.0f, 4f);
      this._loadingProgressBar.normalizedValue = 0.01f;
      this._statusString.text = ScriptLocalization.UnpackingResources;
    }

    public void StopHintsRoutine()
    {
      Timeline.RemoveAllActionOccurrences(this._setConnectionHintAction);
      this._connectionProgressHint.text = string.Empty;
    }

    public void Reset()
    {
      this.StopHintsRoutine();
    }

    public void SetStatus(string status)
    {
      this._statusString.text = status;
    }

    public void SetProgres(float progress, bool add = false)
    {
      this._loadingProgressBar.normalizedValue = progress;
    }
  }
}
