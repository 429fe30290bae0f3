/*
 * Exercise the cricket loop end to end: each test enters the main scene through GameRun, taps
 * buttons by object name, handler and argument, drags the cage with Program.Command, and advances
 * time with World.RunSeconds or Engine.RunUntil before checking UserModel, ServerData and the open
 * dialogs' fields. The private helpers carry the shared steps: EnterCatch pays into the first
 * catch scene, ThrowAtCall waits for a fresh call and aims at it through the Throws table, and
 * OpenStall prepares extra crickets and the two passed levels the stall needs. Gold figures below
 * are traced from the 500 the select dialog shows after GameRun.EnterMain().
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Crickets: choosing where to catch, catching by throwing the cage, the backpack and the stall,
// tapped through the handlers the buttons call.
public class CricketTests
{
    // The drags (screen pixels, from the cage at 540,260) whose throws land on the call points
    // point1_click..point4_click that Program builds into each catch scene.
    static readonly string[] Throws = { "510 620", "570 620", "560 640", "536 660" };

    /// <summary>
    /// Taps Catch and then the entry of the first SelectItem, waits for the catch scene to become
    /// active, then runs five more frames before GameRun.Open fetches the CatchDialog whose fields
    /// the callers read.
    /// </summary>
    static CatchDialog EnterCatch()
    {
        GameRun.EnterMain();
        GameRun.Tap("MainUiDialog", "ButtonClick", "Catch");
        GameRun.Tap("SelectItem", "ButtonClick", "entry");
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.CATCH_CRICKET_SCENE, 500));
        Engine.RunFrames(5);
        return GameRun.Open<CatchDialog>();
    }

    /// <summary>
    /// Matches the whole text exactly, and only on objects active in the hierarchy, so a hidden
    /// object carrying the same words does not count.
    /// </summary>
    static bool OnScreen(string text) =>
        Engine.Objects.Any(go => go.activeInHierarchy && go.GetComponent<Text>()?.text == text);

    /// <summary>
    /// Returns an array, a snapshot that ThrowAtCall compares with a later one to find calls that
    /// appeared in between.
    /// </summary>
    static VoiceCtrl[] Calls() => Engine.Objects.Where(go => go.activeInHierarchy)
        .Select(go => go.GetComponent<VoiceCtrl>()).Where(c => c != null).ToArray();

    /// <summary>Waits for a new call, throws the cage at its point (shifted by dx pixels) and waits for the cage to land.</summary>
    static void ThrowAtCall(int dx = 0)
    {
        VoiceCtrl[] before = Calls();
        // Except against the earlier snapshot finds a call that appeared after it, not one left
        // over from before; the wait is bounded at 1000 and fails with "no call".
        Assert.True(Engine.RunUntil(() => Calls().Except(before).Any(), 1000), "no call");
        string point = Calls().Except(before).First().transform.parent.name;
        // The character at index 5 of the call point's name is its digit: for point3_click, '3' -
        // '1' is 2, which picks Throws[2], "560 640".
        string[] to = Throws[point[5] - '1'].Split(' ');
        // Drags from the cage at 540,260 with dx added to the x of the target only: with dx 20,
        // point1's "510 620" becomes a drag to 530 620.
        Program.Command($"drag CastController 540 260 {int.Parse(to[0]) + dx} {to[1]}");
        World.RunSeconds(2);
    }

    [Fact]
    public void CatchEntersTheChosenSceneForItsFee()
    {
        GameRun.EnterMain();
        GameRun.Tap("MainUiDialog", "ButtonClick", "Catch");
        var select = GameRun.Open<SelectCatchDialog>();
        // The 500 starting gold; the first scene's entry fee later brings it to 400.
        Assert.Equal("500", select.mGoldValue.text);
        // Scene 2 opens after level 2.
        Assert.True(select.mSelectItems[1].mLock.activeSelf);
        // SelectItem#1 is the second scene, still locked, so tapping its entry only shows the
        // unlock prompt.
        GameRun.Tap("SelectItem#1", "ButtonClick", "entry");
        Assert.True(OnScreen("通关初出茅庐第2关解锁"));

        GameRun.Tap("SelectItem", "ButtonClick", "tip");
        // The first scene's tip dialog holds three entries under its scroll root.
        Assert.Equal(3, GameRun.Open<SelectSceneTipDialog>().mScrollRoot.childCount);
        GameRun.Tap("SelectSceneTipDialog", "ButtonClick");
        GameRun.Tap("SelectItem", "ButtonClick", "entry");
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.CATCH_CRICKET_SCENE, 500));
        // 500 - 400 shows a fee of 100 for the first scene, and mCatachSceneID records that scene
        // as 1.
        Assert.Equal(400, UserModel.Instance.mGold);
        Assert.Equal(1, UserModel.Instance.mCatachSceneID);
    }

    [Fact]
    public void ShortOfGoldTheRewardVideoEntersFreeAndAFullBackpackIsRefused()
    {
        GameRun.EnterMain();
        World.RunSeconds(11);
        // 500 - 450 leaves 50, below the fee of 100, so every entry in this test takes the
        // short-of-gold path.
        ApiHelper.UpdateGold(-450);
        // An entry that cannot pay the fee is refused, and no fee is reported.
        ByteDance.Union.LGSDKCore.AppLogService.Events.Clear();
        // The event log is cleared first, so DoesNotContain sees only what this refused EntryScene
        // call logged.
        GameFunction.EntryScene(1, false);
        Assert.DoesNotContain(ByteDance.Union.LGSDKCore.AppLogService.Events, e => e.Key == "ohayoo_game_moneyflow");
        GameRun.Tap("MainUiDialog", "ButtonClick", "Catch");
        GameRun.Tap("SelectItem", "ButtonClick", "entry");
        Assert.True(OnScreen("入场费不足，是否观看广告免费入场?"));
        // Accepting the prompt's reward video enters without a fee: gold stays at 50.
        GameRun.Tap("PopComponent", "ButtonEvent", "ok");
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.CATCH_CRICKET_SCENE, 500));
        Assert.Equal(50, UserModel.Instance.mGold);

        GameRun.EnterMain();
        // Adds crickets until ServerData reports IsEnoughBackpack(3) false; the entry tap must
        // then be refused and leave the main scene active.
        while (ServerData.Instance.IsEnoughBackpack(3))
        {
            ApiHelper.GetCricketsById("1001");
        }
        GameRun.Tap("MainUiDialog", "ButtonClick", "Catch");
        GameRun.Tap("SelectItem", "ButtonClick", "entry");
        Assert.True(OnScreen("蛐蛐太多，出售一部分再抓吧"));
        Assert.Equal(Constant.MAIN_SCENE, Engine.ActiveScene);
    }

    [Fact]
    public void AThrowNearACallCatchesANewCricketUntilTheQuotaEndsTheRound()
    {
        CatchDialog dialog = EnterCatch();
        ThrowAtCall();
        var info = GameRun.Open<CatchCricketInfoDialog>();
        Assert.NotNull(info);
        // Single fails unless exactly one cricket is owned after the first throw.
        MyCricketInfo cricket = UserModel.Instance.mCrickets.Values.Single();
        Assert.Equal(StaticDataInterface.Crickets.GetCricket(cricket.ID).Name, info.mCricketName.text);
        Assert.InRange(cricket.curAttack, StaticDataInterface.Crickets.GetCricket(cricket.ID).MinAttack, StaticDataInterface.Crickets.GetCricket(cricket.ID).MaxAttack);
        Assert.Equal(1, UserModel.Instance.mSampleCrickets[cricket.ID].catchTimes);
        // The new cricket fills lineup slot 0, and the catch counts once toward the task.
        Assert.Equal(cricket.UID, UserModel.Instance.mOnWarCrickets[0].UID);
        Assert.Equal(1, UserModel.Instance.mTaskInfo.curTimes);
        World.RunSeconds(2);
        // Two seconds later the counter reads one of the round's three catches.
        Assert.Equal("1/3", dialog.mCatchNumber.text);

        // caught takes 1 and 2: each pass closes the previous info dialog and throws again, for
        // three catches in all.
        for (int caught = 1; caught < 3; caught++)
        {
            GameRun.Tap("CatchCricketInfoDialog", "ButtonClick");
            ThrowAtCall();
        }
        Assert.Equal(3, UserModel.Instance.mCrickets.Count);
        Assert.Equal(3, UserModel.Instance.mOnWarCrickets.Values.Count(w => UserModel.Instance.mCrickets.ContainsKey(w.UID)));
        // The third catch shows the summary, then leaves for the main scene.
        GameRun.Tap("CatchCricketInfoDialog", "ButtonClick");
        // Catching is already off once the third catch's card is closed, before the next tap
        // closes the summary.
        Assert.False(dialog.mIsCanCatch);
        GameRun.Tap("CatchCricketInfoDialog", "ButtonClick");
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.MAIN_SCENE, 500));
        // Engine counted no exceptions over the whole round.
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void ACatchTheServerRefusesLeavesTheRoundGoingWithTheCageBack()
    {
        CatchDialog dialog = EnterCatch();
        // Fills the backpack until IsEnoughBackpack(1) is false, so the next catch is refused.
        while (ServerData.Instance.IsEnoughBackpack(1))
        {
            ApiHelper.GetCricketsById("1001");
        }
        int owned = UserModel.Instance.mCrickets.Count;
        ThrowAtCall();
        // The refused catch adds nothing, yet the round goes on and the cage object is active
        // again for another throw.
        Assert.Equal(owned, UserModel.Instance.mCrickets.Count);
        Assert.True(dialog.mIsCanCatch);
        Assert.True(dialog.mCastCtrl.mCatchCastObj.gameObject.activeSelf);
    }

    [Fact]
    public void ACallsRingsAndTheSoundRingsLeaveTheSceneOnceFaded()
    {
        EnterCatch();
        // Eight seconds into the round, ring clones from the calls are present and all still
        // visible, with alpha above zero.
        World.RunSeconds(8);
        GameObject[] rings = Engine.Objects.Where(go => go.name == "Ring(Clone)").ToArray();
        Assert.NotEmpty(rings);
        Assert.All(rings, ring => Assert.True(ring.GetComponent<SpriteRenderer>().color.a > 0));

        ShengYinAnim anim = null;
        World.Load(() => anim = new GameObject("ShengYinAnim").AddComponent<ShengYinAnim>());
        World.RunSeconds(8.5f);
        // After 8.5 seconds exactly one clone of the animation's mVoice object exists, which the
        // test takes as the faded clones having left.
        Assert.Single(Engine.Objects, go => go.name == anim.mVoice.name + "(Clone)");
    }

    [Fact]
    public void TheTimerEndsTheRoundUnlessTheRewardVideoRefillsIt()
    {
        CatchDialog dialog = EnterCatch();
        // 61 seconds runs past the round timer, so the extend prompt shows and catching stops.
        World.RunSeconds(61);
        Assert.True(OnScreen("未达到捕捉次数上限，是否要观看广告增加时长?"));
        Assert.False(dialog.mIsCanCatch);
        GameRun.Tap("PopComponent", "ButtonEvent", "ok");
        Assert.True(dialog.mIsCanCatch);
        // The reward video refills the progress bar; the 0.99 floor leaves room for time passed
        // since the refill.
        Assert.InRange(dialog.mCatchProgress.fillAmount, 0.99f, 1f);

        // Running the timer out again and cancelling the second prompt ends the round.
        World.RunSeconds(61);
        GameRun.Tap("PopComponent", "ButtonEvent", "cancel");
        // Nothing caught: straight back to the main scene.
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.MAIN_SCENE, 500));
    }

    [Fact]
    public void TheSuperCageWidensTheCatchAndCloseAsksFirst()
    {
        CatchDialog dialog = EnterCatch();
        World.RunSeconds(11);
        GameRun.Tap("CatchDialog", "ButtonClick", "superCage");
        GameRun.Tap("AdsTipDialog", "ButtonClick", "confirm");
        Assert.True(UserModel.Instance.mIsSuperCage);
        Assert.Equal(1, UserModel.Instance.mSuperCageTimes);
        // The ad-paid super cage swaps the cage icon to the cageGold sprite.
        Assert.Equal("cageGold", dialog.mCastCtrl.mCatchCastObj.mCageIcon.sprite.name);
        // Two units off the call: out of the normal cage's reach, within the super cage's.
        ThrowAtCall(20);
        // The shifted throw still caught, and caught only one cricket.
        Assert.Single(UserModel.Instance.mCrickets);
        Assert.Equal("cageGold", GameRun.Open<CatchCricketInfoDialog>().mLongziIcon.sprite.name);
        // That catch used up the super cage, and the info card shows the gold cage that made it.
        Assert.False(UserModel.Instance.mIsSuperCage);
        GameRun.Tap("CatchCricketInfoDialog", "ButtonClick");

        GameRun.Tap("CatchDialog", "ButtonClick", "close");
        // With catches left, close asks for confirmation first; ok then leaves for the main scene.
        Assert.True(OnScreen("还有抓捕次数，确定要直接退出？"));
        GameRun.Tap("PopComponent", "ButtonEvent", "ok");
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.MAIN_SCENE, 500));
    }

    [Fact]
    public void TheBackpackSortsAndShowsItsCricketsAndFillsALineupSlot()
    {
        GameRun.EnterMain(3);
        ApiHelper.GetCricketsById("1001");
        // The largest UID is taken as the cricket just added; it is the spare that later fills the
        // third lineup slot.
        long spare = UserModel.Instance.mCrickets.Keys.Max();
        GameRun.Tap("MainUiDialog", "ButtonClick", "MyCricket");
        var backpack = GameRun.Open<MyCricketDialog>();
        // listed maps every CricketItem under the scroll root, in display order, through by; the
        // sort checks compare that order with a descending sort of itself.
        int[] listed(System.Func<long, int> by) => backpack.mScrollRoot.GetComponentsInChildren<CricketItem>().Select(c => by(c.mUid)).ToArray();
        // Strongest first, and selected.
        int[] powers = listed(uid => GameFunction.GetMyCricketFightPower(uid));
        // Four: the three crickets EnterMain(3) leaves plus the one just added, matching the 4/20
        // count below.
        Assert.Equal(4, powers.Length);
        Assert.Equal(powers.OrderByDescending(p => p), powers);
        // The first item is the strongest and is selected, so the detail fields show its name,
        // real attack and its pair of fight powers.
        MyCricketInfo first = UserModel.Instance.mCrickets[backpack.mScrollRoot.GetComponentInChildren<CricketItem>().mUid];
        Assert.Equal(StaticDataInterface.Crickets.GetCricket(first.ID).Name, backpack.mName.text);
        Assert.Equal(first.GetRealData().curAttack.ToString(), backpack.mAttack.text);
        Assert.Equal(GameFunction.GetMyCricketFightPower(first.UID) + "/" + GameFunction.GetMyCricketFightPower(first.UID, true), backpack.mFightPower.text);
        Assert.Equal("4/20", backpack.mCricketNumber.text);
        // Sort "3" orders by current fight age, highest first.
        GameRun.Tap("MyCricketDialog", "SortCricket", "3");
        int[] ages = listed(uid => UserModel.Instance.mCrickets[uid].curFightAge);
        Assert.Equal(ages.OrderByDescending(a => a), ages);
        GameRun.Tap("MyCricketDialog", "PropertyClick", "hp");
        Assert.Equal("可承受的伤害量", GameRun.Open<CricketPropertyTipDialog>().mTip.text);
        GameRun.Tap("CricketPropertyTipDialog", "ButtonClick");
        GameRun.Tap("MyCricketDialog", "ButtonClick", "close");

        // The lineup's third slot, from the fight screen, with the spare cricket worn out.
        World.RunSeconds(11);
        // A spare with no fight age left makes putting it on war ask for an ad first.
        UserModel.Instance.mCrickets[spare].curFightAge = 0;
        GameRun.Tap("MainUiDialog", "ButtonClick", "fight");
        GameRun.Tap("GameLevelDialog", "ButtonClick", "startFight");
        // CricketItem#2 is the third slot; its picker lists the spare alone.
        GameRun.Tap("CricketItem#2", "ButtonClick");
        Assert.Equal(new[] { spare }, GameRun.Open<MyCricketDialog>().mScrollRoot.GetComponentsInChildren<CricketItem>().Select(c => c.mUid));
        // The first onWar leads to the ad that restores the fight age to its maximum; only the
        // second onWar puts the spare in slot 2.
        GameRun.Tap("MyCricketDialog", "ButtonClick", "onWar");
        GameRun.Tap("AdsTipDialog", "ButtonClick", "confirm");
        Assert.True(OnScreen("该蛐蛐已恢复斗龄"));
        Assert.Equal(UserModel.Instance.mCrickets[spare].maxFightAge, UserModel.Instance.mCrickets[spare].curFightAge);
        GameRun.Tap("MyCricketDialog", "ButtonClick", "onWar");
        Assert.Equal(spare, UserModel.Instance.mOnWarCrickets[2].UID);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    /// <summary>The stall opens after level 2: the guide's crickets and four more, two levels passed.</summary>
    static StallDialog OpenStall()
    {
        GameRun.EnterMain(3);
        // Four more crickets on top of what EnterMain(3) leaves, so the stall has crickets to
        // list.
        for (int i = 0; i < 4; i++)
        {
            ApiHelper.GetCricketsById("1001");
        }
        GameRun.Tap("MainUiDialog", "ButtonClick", "stall");
        // Before two levels are passed the stall button only shows the unlock prompt.
        Assert.True(OnScreen("通关初出茅庐第2关解锁"));
        ApiHelper.PassGameLevel();
        ApiHelper.PassGameLevel();
        Engine.Frame();
        GameRun.Tap("MainUiDialog", "ButtonClick", "stall");
        return GameRun.Open<StallDialog>();
    }

    [Fact]
    public void AStallIsBoughtAndSellsTheCricketPutOnItWhenItsTimeIsUp()
    {
        OpenStall();
        // StallItem#2 is the third stall slot; buying it raises mShopSlotNumber to 3 and leaves
        // 300 gold.
        GameRun.Tap("StallItem#2", "ButtonClick", "unlockSlot");
        GameRun.Tap("PopComponent", "ButtonEvent", "ok");
        Assert.Equal(3, UserModel.Instance.mShopSlotNumber);
        Assert.Equal(300, UserModel.Instance.mGold);

        GameRun.Tap("StallItem", "ButtonClick", "addShopItem");
        GameRun.Tap("MyCricketDialog", "ButtonClick", "onShop");
        Assert.True(OnScreen("上架成功"));
        // Single: onShop put exactly one cricket on the stall.
        MyCricketInfo listed = UserModel.Instance.mCrickets.Values.Single(c => c.isOnShop);
        var stall = (StallItem)Program.Find("StallItem");
        Assert.Equal(GameFunction.GetTime(listed.sellDownTime), stall.mSellDownTime.text);
        // One second short of sellDownTime the sell button is still hidden; it must appear within
        // RunUntil's bound after that.
        World.RunSeconds(listed.sellDownTime - 1);
        Assert.False(stall.mSellRoot.activeSelf);
        Assert.True(Engine.RunUntil(() => stall.mSellRoot.activeSelf, 500));
        GameRun.Tap("StallItem", "ButtonClick", "sell");
        // Selling raises gold from 300 to 400, removes the cricket and returns the slot to its add
        // state.
        Assert.Equal(400, UserModel.Instance.mGold);
        Assert.False(UserModel.Instance.mCrickets.ContainsKey(listed.UID));
        Assert.True(stall.mAddShopRoot.activeSelf);
    }

    [Fact]
    public void AllTheWeakCricketsGoOnTheStallAndComeOffOrSellAtOnce()
    {
        OpenStall();
        World.RunSeconds(11);
        GameRun.Tap("StallDialog", "ButtonClick", "putOnAllShop");
        // putOnAllShop put one cricket on the stall, the one of ID 1001.
        MyCricketInfo listed = UserModel.Instance.mCrickets.Values.Single(c => c.isOnShop);
        Assert.Equal("1001", listed.ID);
        GameRun.Tap("StallItem", "ButtonClick", "info");
        // Taking it off goes through the info dialog and a confirm prompt.
        GameRun.Tap("CritketInfoDialog", "ButtonClick", "offShop");
        GameRun.Tap("PopComponent", "ButtonEvent", "ok");
        Assert.True(OnScreen("下架成功"));
        Assert.False(listed.isOnShop);

        GameRun.Tap("StallDialog", "ButtonClick", "putOnAllShop");
        // putOnAllSell drives the listed cricket's sellDownTime below zero, so its sell button
        // shows at once without waiting.
        GameRun.Tap("StallDialog", "ButtonClick", "putOnAllSell");
        Assert.True(listed.isOnShop);
        Assert.True(listed.sellDownTime < 0);
        Assert.True(((StallItem)Program.Find("StallItem")).mSellRoot.activeSelf);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
