/*
 * Measures frame timing and draws an FPS overlay with scene buttons. The start and end watchers
 * call Internal.SetStart in Update and SetEnd in LateUpdate. The span between those calls is added
 * to _cpuTime, and the span from the previous end to the next start is added to _gpuTime. Every
 * half second, UpdateCounters turns the totals into rates and clears them. All counters are
 * static, and Awake must create the stopwatch before either watcher calls in.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Stopwatch = System.Diagnostics.Stopwatch;

public class PerfTools : MonoBehaviour
{
    [SerializeField]
    private string[] _scenes;

    private const float _measurePeriod = 0.5f;
    private static float _lastMeasureTime = 0;

    public static class Internal
    {
        public static void SetStart()
        {
            _frameStart = (float)_stopWatch.Elapsed.TotalSeconds;
            _gpuTime += _frameStart - _frameEnd;
        }

        public static void SetEnd()
        {
            _framesCount++;
            _frameEnd = (float)_stopWatch.Elapsed.TotalSeconds;
            _cpuTime += _frameEnd - _frameStart;
            UpdateCounters();
        }
    }

    private static Stopwatch _stopWatch;
    private static int _framesCount;
    private static float _cpuTime;
    private static float _gpuTime;
    private static float _fps;
    private static float _cpu;
    private static float _gpu;

    private static float _frameStart;
    private static float _frameEnd;

    private static void UpdateCounters()
    {
        if (Time.realtimeSinceStartup <= _lastMeasureTime + _measurePeriod)
        {
            return;
        }
        _lastMeasureTime = Time.realtimeSinceStartup;

        // Values are truncated to one decimal. For example, 30 frames give 30 / 0.5 × 10 = 600, so
        // 60.0 FPS, and 0.15 s of CPU time gives 0.15 × 10000 / 0.5 = 3000, so 300 ms per second.
        _fps = (int)(_framesCount / _measurePeriod * 10f) / 10f;
        _cpu = (int)(_cpuTime * 10000f / _measurePeriod) / 10f;
        _gpu = (int)(_gpuTime * 10000f / _measurePeriod) / 10f;

        _framesCount = 0;
        _cpuTime = 0f;
        _gpuTime = 0f;
    }

    private void Awake()
    {
        _stopWatch = new Stopwatch();
        _stopWatch.Start();
    }

    private void OnGUI()
    {
        // Screens at least 1200 pixels wide get the GUI drawn at double scale.
        var isBigGUI = Screen.width >= 1200;
        if (isBigGUI)
        {
            GUI.matrix = Matrix4x4.Scale(new Vector3(2f, 2f, 2f));
        }

        GUILayout.Label("FPS: " + _fps);

        if (_scenes == null)
        {
            return;
        }

        GUILayout.BeginVertical(
            "Scenes",
            GUI.skin.window,
            GUILayout.Width(200)
        );
        foreach (var scene in _scenes)
        {
            if (GUILayout.Button(scene))
            {
                SceneManager.LoadScene(scene);
            }
        }
        GUILayout.EndVertical();

        GUI.matrix = Matrix4x4.identity;
    }
}
