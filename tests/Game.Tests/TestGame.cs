// Helpers the tests share: a fresh engine and a saved game of its own in a temporary folder.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    /// <summary>Resets the engine stand-in and points PlayerPrefs at a new temporary folder.</summary>
    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        Engine.ResourcesRoot = null;
        Engine.Reset();
        return dir;
    }
}
