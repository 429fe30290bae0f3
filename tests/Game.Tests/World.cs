using System;
using System.IO;
using UnityEngine;

/// <summary>A fresh world for a test: no objects, no loaded player, player data in a new temporary folder.</summary>
static class World
{
    public static void Reset()
    {
        Engine.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "cricket-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PLAYER_DATA_DIR", dir);
        PlayerPrefs.Reload();
        ServerData.Instance = null;
        UserModel.instance = null;
    }

    /// <summary>Builds a scene from the objects the builder makes, as a scene file would hold them.</summary>
    public static void Load(Action build)
    {
        Reset();
        Engine.RegisterScene("TestScene", build);
        Engine.LoadSceneNow("TestScene");
    }

    public static void RunSeconds(float seconds) => Engine.RunFrames((int)Math.Round(seconds / Engine.FrameTime));
}
