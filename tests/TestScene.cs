// Shared by the tests: the example's scene, each test with its own PlayerPrefs file, driven by the example's commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

// The engine's state is static: one scene at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestScene
{
    // A first launch on a fresh PlayerPrefs file holding only the given saved values.
    public static void Launch(params (string key, int value)[] saved)
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        Engine.Reset();
        foreach (var (key, value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        LocalAccount.Reset();
        Scene.Build(PlayerPrefs.FilePath);
    }

    // Quits and launches again on the same PlayerPrefs file.
    public static void Restart()
    {
        Scene.Build(PlayerPrefs.FilePath);
    }

    // Typed commands, as the example reads them; returns what they print.
    public static string Run(params string[] lines)
    {
        return string.Join("\n", lines.Select(Program.Execute).Where(output => output.Length > 0));
    }
}
