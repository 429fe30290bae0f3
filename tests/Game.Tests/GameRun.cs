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

    /// <summary>
    /// A player past the tutorials (the groups of Guide.csv), as ApiHelper records them: the game
    /// enters the main scene and no guide step interrupts the job under test.
    /// </summary>
    public static void FinishGuides()
    {
        foreach (int group in new[] { 1, 2, 3, 8 })
        {
            ApiHelper.AddFinishedGuideGroupID(group, null);
        }
    }

    /// <summary>A player past the guides, with crickets caught as the start guide catches them, in the main scene.</summary>
    public static MainUiDialog EnterMain(int crickets = 0)
    {
        Boot();
        for (int i = 0; i < crickets; i++)
        {
            ApiHelper.CatchCrickets(1);
        }
        FinishGuides();
        Enter(Constant.MAIN_SCENE);
        return Open<MainUiDialog>();
    }

    public static T Open<T>() where T : MonoBehaviour => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>A tap on a handler, then the few frames its dialog takes to show.</summary>
    public static void Tap(string component, string method, string arg = null)
    {
        Program.Tap(component, method, arg);
        Engine.RunFrames(5);
    }

    /// <summary>Quits and starts again on the same device, up to the start button.</summary>
    public static void Restart()
    {
        Application.Quit();
        Engine.Reset();
        PlayerPrefs.Reload();
        ServerData.Instance = null;
        UserModel.instance = null;
        Program.Start();
        Assert.True(Engine.RunUntil(() => Started, 2000), "the start button never showed");
    }
}
