using System;
using UnityEngine;
using Xunit;

/// <summary>The game started as the player starts it, through Program's scene builders.</summary>
static class GameRun
{
    /// <summary>A first launch on a fresh device, up to the start button.</summary>
    public static void Boot()
    {
        World.Reset();
        Program.Start();
        Assert.True(Engine.RunUntil(() => Started, 2000), "the start button never showed");
    }

    public static bool Started => GameObject.Find("mStartButton") != null;

    /// <summary>Enters the game from the start button and waits for the scene it leads to.</summary>
    public static void Enter(string scene)
    {
        Program.Tap("StartScene", "EntryGame");
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == scene, 500), "never reached " + scene);
        Engine.RunFrames(50);
    }

    /// <summary>The finished start guide, as ApiHelper records it, so that the game enters the main scene.</summary>
    public static void FinishStartGuide() =>
        ApiHelper.AddFinishedGuideGroupID(StaticDataInterface.Guide.GetStartGuideGroupID(), null);

    public static T Open<T>() where T : MonoBehaviour => UnityEngine.Object.FindObjectOfType<T>();
}
