using UnityEngine;
using Xunit;

// The start: StartScene boots (SDK, world time, tables, preload, save) and the start button enters the game.
public class StartTests
{
    [Fact]
    public void NewPlayerEntersTheCatchSceneAndAGuidedPlayerTheMainScene()
    {
        GameRun.Boot();
        Assert.Equal(0, Engine.ExceptionCount);
        Assert.True(WorldTimeManager.Instance.IsWorldTimeSafe());
        GameRun.Enter(Constant.CATCH_CRICKET_SCENE);

        GameRun.Boot();
        GameRun.FinishGuides();
        GameRun.Enter(Constant.MAIN_SCENE);
        MainUiDialog main = GameRun.Open<MainUiDialog>();
        Assert.NotNull(main);
        Assert.Equal(UserModel.Instance.mGold.ToString(), main.mGold.text);
    }
}
