/*
 * Draws a developer panel with Unity's immediate-mode GUI, rebuilt on every OnGUI call, where
 * OnGUI nests the common, hangar and login groups inside stack panels whose direction follows the
 * screen's aspect ratio. Controls act directly on engine-wide state such as Time.timeScale, the
 * Unity logger switch and Application.stackTraceLogType. Numeric text fields write back into
 * private fields that keep their values between passes. Every Begin call on GUILayout or
 * BeginStackPanel must be matched by its End in the same pass, or the layout groups fall out of
 * balance.
 */
using System;
using UnityEngine;

public class TestTools
{
    private int _missionId;
    private int _notificationId;
    private bool _resetUserEnabled;
    private Vector2 _scrollPositionAddTanks;
    private Vector2 _scrollPositionRemoveTanks;
    private int _tankHPId;
    private int _tankHPSide;
    private int _tankHPValue;
    private bool _addTanksSortByName = true;
    private int _chapterValue = 1;
    private readonly int _contractsBatchValue = 3;
    private int _experienceValue = 9999;
    private int _missionValue = 1;
    private bool _removeTanksSortByName = true;
    private int _tankUpgradesValue = 50;
    private int _ticketValue = 10;
    /// <summary>
    /// OnEnable rebuilds this, so the instance made here is replaced each time the tools are
    /// enabled; Update forwards to it every frame.
    /// </summary>
    public ActionTimeline _timeline = new ActionTimeline(10);
    /// <summary>
    /// Holds the typed custom time scale, which reaches Time.timeScale only when the Custom Value
    /// button is pressed.
    /// </summary>
    private float _timeScaleValue = 1.5f;

    public void OnEnable()
    {
        _timeline = new ActionTimeline(10);
    }

    public void Update()
    {
        _timeline.Update();
    }

    /// <summary>
    /// Child stacks use the same aspect check as this outer one, so in landscape Common, Hangar and
    /// Login sit side by side and in portrait they run top to bottom.
    /// </summary>
    public void OnGUI()
    {
        BeginStackPanel();
        CommonPanel();
        HangarTools();
        LoginTools();
        EndStackPanel();
    }

    private void BattleTools()
    {
        BeginStackPanel();
        {
            GUILayout.FlexibleSpace();
            BattleControlPanel();
            BattleSpeedControl();
            GUILayout.FlexibleSpace();
        }
        EndStackPanel();
    }

    private void LoginTools()
    {
        BeginStackPanel();
        {
            GUILayout.FlexibleSpace();
            {
                LocalizationPanel();
                LogControlPanel();
                GUILayout.BeginVertical("Clear Field", GUI.skin.window);
                GUILayout.EndVertical();
            }
            GUILayout.FlexibleSpace();
        }
        EndStackPanel();
        // This space comes after the login stack closes, so it belongs to the stack opened in
        // OnGUI and pushes the earlier groups toward its start.
        GUILayout.FlexibleSpace();
    }

    private void HangarTools()
    {
        BeginStackPanel();
        {
            GUILayout.FlexibleSpace();
            GUILayout.BeginVertical();
            {
                AccountPanel();
                NotificationsPanel();
            }
            GUILayout.EndVertical();
            GUILayout.BeginVertical();
            {
                PvEPanel();
                ResourcesPanel();
            }
            GUILayout.EndVertical();
            AddTanksPanel();
            RemoveTanksPanel();
            GUILayout.FlexibleSpace();
        }
        EndStackPanel();
    }

    private void CommonPanel()
    {
        BeginStackPanel();
        GUILayout.BeginVertical("Common", GUI.skin.window);
        {
            if (Application.isPlaying)
            {
                GUILayout.BeginHorizontal();
                if (GUI.changed)
                {
                }
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndVertical();
        // Outside play mode only the Common window frame is drawn; the localization, log and
        // time-scale controls are skipped.
        if (!Application.isPlaying)
        {
            EndStackPanel();
            return;
        }
        GUILayout.BeginVertical();
        {
            LocalizationPanel();
            LogControlPanel();
        }
        GUILayout.EndVertical();
        TimeScalePanel();
        GUILayout.FlexibleSpace();
        EndStackPanel();
    }

    private void LocalizationPanel()
    {
    }


    private void AccountPanel()
    {
        GUILayout.BeginVertical("Account", GUI.skin.window);
        {
            GUILayout.BeginHorizontal();

            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();

            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            // First step of a two-step reset: each press shows or hides the RESET ACCOUNT button
            // below.
            if (GUILayout.Button("Reset"))
                _resetUserEnabled = !_resetUserEnabled;
            GUILayout.EndHorizontal();

            // Pressing the confirm button hides it again, so every reset needs Reset pressed
            // first.
            if (_resetUserEnabled && GUILayout.Button("RESET ACCOUNT"))
                _resetUserEnabled = false;
        }
        GUILayout.EndVertical();
    }

    private void ResourcesPanel()
    {
        GUILayout.BeginVertical("Resources", GUI.skin.window);
        {
            GUILayout.BeginHorizontal();
            {
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(3.0f);
            GUILayout.BeginHorizontal();
            {
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(3.0f);
            GUILayout.BeginHorizontal();
            {
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            // A failed parse sets the out value to 0, so clearing the field or typing letters
            // stores 0 and the field shows "0" on the next pass.
            int.TryParse(GUILayout.TextField(_experienceValue.ToString(), GUILayout.Width(35)), out _experienceValue);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            {
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            int.TryParse(GUILayout.TextField(_ticketValue.ToString(), GUILayout.Width(35)), out _ticketValue);
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
    }

    private void TimeScalePanel()
    {
        // The title includes the live Time.timeScale, so it shows a button's change on the next
        // GUI pass.
        GUILayout.BeginVertical("Time Scale: " + Time.timeScale, GUI.skin.window, GUILayout.MaxWidth(160));
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Reset"))
                Time.timeScale = 1.0f;
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("0.1"))
                Time.timeScale = 0.1f;
            if (GUILayout.Button("0.25"))
                Time.timeScale = 0.25f;
            if (GUILayout.Button("0.5"))
                Time.timeScale = 0.5f;
            if (GUILayout.Button("x2"))
                Time.timeScale = 2.0f;
            if (GUILayout.Button("x5"))
                Time.timeScale = 5.0f;
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            // The button is drawn before the field, so it applies the value parsed on the previous
            // pass; if that text did not parse, e.g. "-", the value is 0 and pressing this stops
            // the game clock.
            if (GUILayout.Button("Custom Value:"))
                Time.timeScale = _timeScaleValue;
            // The text goes through ToString and float.TryParse in the current culture; typing
            // 0.75 stores 0.75f, while an empty field stores 0.
            float.TryParse(GUILayout.TextField(_timeScaleValue.ToString(), GUILayout.Width(32)), out _timeScaleValue);
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
    }

    private void LogControlPanel()
    {
        GUILayout.BeginVertical("Log Control: ", GUI.skin.window);
        // The button style makes this toggle look like a push button; switching it off turns off
        // output through Debug.unityLogger.
        Debug.unityLogger.logEnabled = GUILayout.Toggle(Debug.unityLogger.logEnabled, "Enabled", GUI.skin.button);
        GUILayout.Space(3.0f);
        GUILayout.BeginVertical();
        {
            // The grid index is used as the enum value: StackTraceLogType's values run 0, 1, 2 and
            // Enum.GetNames lists names in value order, so index 2 maps to Full.
            var selected = (int) Application.stackTraceLogType;
            var values = Enum.GetNames(typeof(StackTraceLogType));
            selected = GUILayout.SelectionGrid(selected, values, 1);
            Application.stackTraceLogType = (StackTraceLogType) selected;
        }
        GUILayout.EndVertical();
        GUILayout.EndVertical();
    }

    private void BattleSpeedControl()
    {
        GUILayout.BeginVertical("Battle Speed Control", GUI.skin.window);
        GUILayout.EndVertical();
    }

    private void BattleControlPanel()
    {
        GUILayout.BeginVertical("Battle", GUI.skin.window);
        GUILayout.EndVertical();
    }

    private void PvEPanel()
    {
        GUILayout.BeginVertical("PvE", GUI.skin.window);
        GUILayout.BeginHorizontal();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Go to →"))
        {
        }
        // Chapter and mission numbers share one row, and each 20-pixel field falls back to 0 on a
        // failed parse.
        int.TryParse(GUILayout.TextField(_chapterValue.ToString(), GUILayout.Width(20)), out _chapterValue);
        int.TryParse(GUILayout.TextField(_missionValue.ToString(), GUILayout.Width(20)), out _missionValue);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Go to mission →"))
        {
        }
        int.TryParse(GUILayout.TextField(_missionId.ToString(), GUILayout.Width(20)), out _missionId);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    private void NotificationsPanel()
    {
        GUILayout.BeginVertical("GameEvents", GUI.skin.window);
        GUILayout.BeginHorizontal();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Activate Event ID"))
        {
        }
        int.TryParse(GUILayout.TextField(_notificationId.ToString(), GUILayout.Width(20)), out _notificationId);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    private void AddTanksPanel()
    {
        GUILayout.BeginVertical("Add Tanks", GUI.skin.window, GUILayout.MaxWidth(175));
        GUILayout.EndVertical();
    }

    private void AddAllTanks()
    {
    }

    private void RemoveTanksPanel()
    {
    }

    private void RemoveAllTanks()
    {
    }

    private int GetExpToNextLevel()
    {
        // Always returns 0.
        return 0;
    }

    /// <summary>
    /// Slider and text field edit the same ref value in turn: the slider clamps to min..max, but
    /// typed text is parsed without clamping, at most 3 characters are accepted, and a failed parse
    /// sets 0.
    /// </summary>
    private void DrawSlider(ref float value, string label, string tooltip, float min, float max)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent(label, tooltip));
        GUILayout.FlexibleSpace();
        value = GUILayout.HorizontalSlider(value, min, max, GUILayout.Width(85));
        float.TryParse(GUILayout.TextField(value.ToString(), 3, GUILayout.Width(32)), out value);
        GUILayout.EndHorizontal();
    }

    public void BeginStackPanel(GUIStyle style)
    {
        BeginStackPanel(null, style);
    }

    /// <summary>
    /// Opens a horizontal group when the screen is wider than tall, e.g. 1920x1080, and a vertical
    /// one otherwise, square screens included; a null style becomes GUIStyle.none, so the group
    /// draws no background.
    /// </summary>
    public void BeginStackPanel(string title = null, GUIStyle style = null)
    {
        if (style == null) style = GUIStyle.none;
        if (Screen.width > Screen.height)
            GUILayout.BeginHorizontal(title, style);
        else
            GUILayout.BeginVertical(title, style);
    }

    /// <summary>
    /// Repeats the aspect check to pick the matching End call, so it must run in the same pass as
    /// its BeginStackPanel.
    /// </summary>
    public void EndStackPanel()
    {
        if (Screen.width > Screen.height)
            GUILayout.EndHorizontal();
        else
            GUILayout.EndVertical();
    }
}
