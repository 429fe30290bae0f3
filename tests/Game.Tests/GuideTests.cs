/*
 * Drives the guide the way a player would. GameRun boots and enters scenes, Read advances the
 * current guide step, Program.Command performs drags and clicks on named objects, and
 * World.RunSeconds runs frames so timed steps and animations finish. Every Read, drag and catch
 * must line up with the step the guide expects at that moment, so adding or dropping a guide step
 * shifts every later call in these facts. The last fact skips booting and builds its own canvas
 * with World.Load to check the round mask's starting radius.
 */
using System.Linq;
using SydaVan.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The guide: a new player is led through the first catches, and the save begins once that group is done.
public class GuideTests
{
    /// <summary>
    /// Advances one guide step by calling GuideManager's DialogClickEvent, the handler a tap on the
    /// guide's dialog runs.
    /// </summary>
    static void Read() => GameRun.Tap("GuideManager", "DialogClickEvent");

    static void TakeTheCatch()
    {
        // Fails with "nothing caught" if the catch info dialog has not opened within the limit of
        // 500. The two seconds of frames after that run before its button is tapped.
        Assert.True(Engine.RunUntil(() => GameRun.Open<CatchCricketInfoDialog>() != null, 500), "nothing caught");
        World.RunSeconds(2);
        GameRun.Tap("CatchCricketInfoDialog", "ButtonClick");
    }

    [Fact]
    public void TheStartGuideLeadsTheFirstCatchesAndTheSaveKeepsThem()
    {
        GameRun.Boot();
        GameRun.Enter(Constant.CATCH_CRICKET_SCENE);
        Read();
        // Drags the GuideDraw1_2 object from (540, 260) to (500, 1670). The three seconds that
        // follow let the drag's result play out before the next Read.
        Program.Command("drag GuideDraw1_2 540 260 500 1670");
        World.RunSeconds(3);
        Read();
        Read();
        TakeTheCatch();
        Program.Command("drag GuideDraw1_5 540 260 500 1670");
        World.RunSeconds(3);
        // The counter only counts: six reads, one for each of the steps 6 through 11.
        for (int i = 6; i <= 11; i++)
        {
            Read();
        }
        // Group 1 must already be recorded as finished here, before the remaining catches of the
        // round.
        Assert.Contains(1, UserModel.Instance.mFinishedGuideGroupList);
        TakeTheCatch();
        // The third call of the guide is caught by the player's own throw.
        Program.Command("drag CastController 540 260 536 660");
        TakeTheCatch();
        // The quota is met: the round's summary, then home.
        TakeTheCatch();
        // After the summary's button the game must load the main scene, and by then the three
        // catches are in UserModel.
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.MAIN_SCENE, 500), "never back in the main scene");
        Assert.Equal(3, UserModel.Instance.mCrickets.Count);
        // Losing focus is how the save is written. The restart then reads it back, so the second
        // count of three checks what was saved, not what stayed in memory.
        Engine.SendToAll("OnApplicationFocus", false);

        GameRun.Restart();
        GameRun.Enter(Constant.MAIN_SCENE);
        Assert.Equal(3, UserModel.Instance.mCrickets.Count);
        // Checks that the engine logged no exception at any point in the run.
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void ACircleStepHighlightsItsTargetThroughTheCircleMask()
    {
        GameRun.Boot();
        GameRun.Enter(Constant.CATCH_CRICKET_SCENE);
        Image circle = GuideManager.Instance.mCricleMaskObject.GetComponent<Image>();
        // The drag step 1_2 with a circle: the circle mask is set up, left clear.
        GameRun.Open<GuideCtrl>().mGuideList[1].mGuideShape = GuideShape.Circle;
        Read();
        Assert.True(circle.gameObject.activeSelf);
        // A fully transparent colour (alpha 0) is expected for this drag step, against alpha 0.6
        // for the click step below.
        Assert.Equal(new Color(0, 0, 0, 0), circle.color);

        // The click step 2_4 on the level map with a circle: the circle mask is set up, darkened.
        GameRun.Boot();
        // Marking group 1 finished before entering the main scene lets FightButton open the level
        // map and its own guide.
        ApiHelper.AddFinishedGuideGroupID(1);
        GameRun.Enter(Constant.MAIN_SCENE);
        Program.Command("click FightButton");
        Engine.RunFrames(5);
        GameRun.Open<GameLevelDialog>().GetComponentInChildren<GuideCtrl>().mGuideList[2].mGuideShape = GuideShape.Circle;
        Read();
        Read();
        World.RunSeconds(3);
        // The Image is fetched again because the reference taken above came from before the second
        // Boot.
        circle = GuideManager.Instance.mCricleMaskObject.GetComponent<Image>();
        Assert.True(circle.gameObject.activeSelf);
        Assert.Equal(new Color(0, 0, 0, 0.6f), circle.color);
    }

    [Fact]
    public void TheFightGuideLeadsFromTheMainScreenThroughTheMapToTheBattle()
    {
        GameRun.Boot();
        foreach (string id in new[] { "1001", "1003", "1005" })
        {
            ApiHelper.GetCricketsById(id);
        }
        ApiHelper.AddFinishedGuideGroupID(1);
        GameRun.Enter(Constant.MAIN_SCENE);
        Program.Command("click FightButton");
        Engine.RunFrames(5);
        // 2_2 lays out the map's five pages, its intro held below until 2_3 is read.
        GameLevelDialog map = GameRun.Open<GameLevelDialog>();
        // Exactly five page children must be active. The root starts 1920 × 5 = 9600 down, one
        // 1920-high page for each.
        Assert.Equal(5, map.mPageRoot.Cast<Transform>().Count(page => page.gameObject.activeSelf));
        Assert.Equal(-1920 * 5, map.mPageRoot.localPosition.y);
        Read();
        World.RunSeconds(2);
        // Two seconds after the first Read the root has not moved, so the intro is still held.
        Assert.Equal(-1920 * 5, map.mPageRoot.localPosition.y);
        Read();
        World.RunSeconds(3);
        // After the second Read and three seconds the root has scrolled up to 0.
        Assert.Equal(0, map.mPageRoot.localPosition.y);
        Program.Command("click GuideLevelArea");
        Engine.RunFrames(5);
        Program.Command("click StartFightButton");
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.BATTLE_SCENE, 500));

        // Twenty seconds into the battle the guide shows a step while the battle is stopped
        // (mIsRunning false). Reading that step restarts the battle and finishes group 2.
        World.RunSeconds(20);
        Assert.NotNull(GuideManager.Instance.GetCurGuideItem());
        Assert.False(BattleContext.Instance.mIsRunning);
        Read();
        Assert.True(BattleContext.Instance.mIsRunning);
        Assert.Contains(2, UserModel.Instance.mFinishedGuideGroupList);
    }

    [Fact]
    public void TheRoundMaskStartsAtTheCanvasCornerFarthestFromTheTarget()
    {
        // Both are assigned inside the builder lambda, so they are declared here and filled in
        // when World.Load runs it.
        CircleGuidance mask = null;
        Image target = null;
        World.Load(() =>
        {
            var canvas = (RectTransform)new GameObject("Canvas").AddComponent<Canvas>().transform;
            canvas.sizeDelta = new Vector2(1080, 1920);
            mask = new GameObject("Mask").AddComponent<CircleGuidance>();
            mask.gameObject.AddComponent<Image>();
            target = new GameObject("Target").AddComponent<Image>();
            // SetParent with false keeps (300, 400) as a position relative to the canvas. The
            // canvas is 1080 × 1920 with the RectTransform's default centred pivot, so its corners
            // lie at ±540 and ±960.
            target.transform.SetParent(canvas, false);
            target.transform.localPosition = new Vector3(300, 400);
        });
        mask.Init(target);
        // The canvas corner (-540, -960) is 840 across and 1360 down from the target's centre.
        Assert.Equal(Mathf.Sqrt(840 * 840 + 1360 * 1360), mask.GetComponent<Image>().material.GetFloat("_Slider"), 1);
    }
}
