// Test helper: each test starts from a fresh engine stand-in, a fresh prefs folder and the
// example's scenes, drives them with the example's typed commands, and fails on any script error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine, the prefs path and several game classes keep their state in statics. The constructor
/// therefore rewrites each of them, and the assembly attribute above turns off parallel tests,
/// which would otherwise share that state. Derived tests use the protected helpers to send typed
/// commands, find objects by name and wait for scenes.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// This is static, so scene registration runs once per process even though each test builds a
    /// new instance.
    /// </summary>
    static bool _registered;
    protected readonly List<string> Output = new List<string>();
    /// <summary>
    /// Each test instance gets a new folder. Pointing GAME_DATA_PATH at it keeps saved prefs from
    /// one test out of the next.
    /// </summary>
    readonly string _folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        // Invariant culture keeps formatted numbers, such as the FPS label's 60.00, the same on
        // every machine.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", _folder);
        Environment.SetEnvironmentVariable("DEVICE_LANGUAGE", null);
        if (!_registered) Scenes.Register();
        _registered = true;
        FacebookAndroid.logout();
        FacebookAndroid.AccountName = "Tester";
        Host.Output = Output.Add;
        Host.Reset();
        Localization.Forget();
        // The private static profile is cleared through reflection, so a profile built by an
        // earlier test is not reused.
        typeof(GameController).GetField("_playerProfile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        StartGameMenuController.ActionToPerformOnMenu = ActionToPerform.None;
        LoadingScreen.ScreenToLoad = string.Empty;
    }

    public void Dispose()
    {
        // The folder is removed before the assertion, so it is deleted even when a recorded script
        // error fails the test.
        if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        Assert.Empty(Host.Exceptions);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    protected static GameObject Find(string name) { return Commands.Find(name); }
    protected static T Find<T>(string name) where T : Component { return Commands.Find(name).GetComponent<T>(); }
    protected static string Text(string label) { return Find<UILabel>(label).text; }
    protected static string Scene { get { return Application.loadedLevelName; } }
    protected static bool Shown(string panel) { GameObject g = Find(panel); return g != null && g.GetComponent<UIPanel>().enabled; }
    protected static bool Active(string name) { return Find(name) != null; }
    protected bool Reported(string what) { return Host.Reports.Any(r => r.Contains(what)); }

    /// <summary>Runs frames until the scene is loaded (at most ten seconds of frames).</summary>
    protected static void RunUntilScene(string scene)
    {
        // 600 frames of 1/60 s make ten seconds. If the scene never arrives, the assertion shows
        // which scene was reached instead.
        for (int i = 0; i < 600 && Scene != scene; i++) Host.Frame();
        Assert.Equal(scene, Scene);
    }
}
