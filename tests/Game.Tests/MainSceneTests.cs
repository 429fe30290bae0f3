/*
 * Checks the main scene's features by calling the same handler methods the prefab buttons call,
 * through GameRun.Tap(object, method, argument). Results are read from UserModel and ServerData,
 * from dialog fields and text on screen, and from the events the app log service records. Most
 * facts start from EnterMain, a player past the guides with three crickets. Some boot on their own
 * instead, to set up ads or time-away state before entering the scene. Restart facts save by
 * sending OnApplicationFocus(false) or by letting the autosave run, then check the restored
 * values. "#n" in an object name picks the nth of several objects with that name.
 */
using System;
using System.Linq;
using ByteDance.Union;
using UnityEngine;
using Xunit;

// The main scene's jobs, tapped through the handlers the prefab buttons call.
public class MainSceneTests
{
    /// <summary>A player past the guides, with the start guide's three crickets, in the main scene.</summary>
    static MainUiDialog EnterMain()
    {
        MainUiDialog main = GameRun.EnterMain(3);
        // The recorded events are cleared, so Sent only sees events caused by the fact's own taps.
        LGSDKCore.AppLogService.Events.Clear();
        return main;
    }

    /// <summary>
    /// True if any recorded event has the given key and its value contains the given text. The
    /// match is on a substring, not a parsed field.
    /// </summary>
    static bool Sent(string eventName, string part) =>
        LGSDKCore.AppLogService.Events.Any(e => e.Key == eventName && e.Value.Contains(part));

    /// <summary>
    /// Looks for active UI Text starting with the given message. Objects with no Text component
    /// count as empty text.
    /// </summary>
    static bool OnScreen(string text) =>
        Engine.Objects.Any(go => go.activeInHierarchy && (go.GetComponent<UnityEngine.UI.Text>()?.text ?? "").StartsWith(text));

    [Fact]
    public void BuildingsUpgradeForGoldRaiseTheCricketsHpAndAdvanceTheTask()
    {
        var main = EnterMain();
        GameRun.Tap("MainScene", "BuildingClick", "hp");
        // Before the task chain has been moved along, tapping the health building opens no upgrade
        // dialog.
        Assert.Null(GameRun.Open<BuildingUpGradeDialog>());
        // The first two tasks claimed, the third asks for the health building at level 1.
        GameRun.Tap("MainUiDialog", "ButtonClick", "task");
        GameRun.Tap("TaskDialog", "ButtonClick", "reward");
        GameRun.Tap("MainUiDialog", "ButtonClick", "passLevel");
        GameRun.Tap("TaskDialog", "ButtonClick", "reward");
        GameRun.Tap("TaskDialog", "ButtonClick", "close");
        // The first cricket's current HP is recorded before the upgrade, so the rise can be
        // checked afterwards.
        MyCricketInfo cricket = ServerData.Instance.mCrickets.Values.First();
        int hp = cricket.curHp;

        GameRun.Tap("MainScene", "BuildingClick", "hp");
        Assert.NotNull(GameRun.Open<BuildingUpGradeDialog>());
        GameRun.Tap("BuildingItemCtrl", "ButtonClick");

        Assert.Equal(550, UserModel.Instance.mGold);
        Assert.Equal(1, UserModel.Instance.mBuildings[BuildingType.UpHp].level);
        Assert.Equal("1", GameRun.Open<BuildingItemCtrl>().mLevel.text);
        Assert.True(cricket.curHp > hp);
        // The task line now shows the building task as 1/1, the number the upgrade moved it to.
        Assert.Equal("将养生堂升到1级 1/1", main.mTaskDes.text);
        Assert.True(Sent("custom_event_upgradebuilding", "UpHp"));
    }

    [Fact]
    public void AnUpgradeIsRefusedWhenTheLevelOrTheGoldIsShort()
    {
        EnterMain();
        GameRun.Tap("MainUiDialog", "ButtonClick", "passLevel");
        GameRun.Tap("MainUiDialog", "ButtonClick", "build");
        // Tapped twice: the first upgrade of the health building goes through and the second is
        // refused by the level check. Its level stays at 1, and the refusal message is on screen.
        GameRun.Tap("BuildingItemCtrl#0", "ButtonClick");
        GameRun.Tap("BuildingItemCtrl#0", "ButtonClick");
        Assert.Equal(1, ServerData.Instance.mBuildings[BuildingType.UpHp].level);
        Assert.True(OnScreen("需通关"));

        // The first upgrade here goes through, and the gold that leaves (100) is too little for
        // the second. So UpMomentum stays at level 0 and the gold message shows.
        GameRun.Tap("BuildingItemCtrl#1", "ButtonClick");
        GameRun.Tap("BuildingItemCtrl#2", "ButtonClick");
        Assert.Equal(100, ServerData.Instance.mGold);
        Assert.Equal(0, ServerData.Instance.mBuildings[BuildingType.UpMomentum].level);
        Assert.True(OnScreen("铜币不足"));
    }

    [Fact]
    public void TheAttackAndMomentumBuildingsRaiseTheCricketsAtOnce()
    {
        EnterMain();
        GameRun.Tap("MainUiDialog", "ButtonClick", "passLevel");
        // The backpack is opened and closed once before any building upgrade, so the values
        // checked later are recomputed when it opens again.
        GameRun.Tap("MainUiDialog", "ButtonClick", "MyCricket");
        GameRun.Tap("MyCricketDialog", "ButtonClick", "close");
        GameRun.Tap("MainUiDialog", "ButtonClick", "build");
        GameRun.Tap("BuildingItemCtrl#1", "ButtonClick");
        GameRun.Tap("BuildingItemCtrl#2", "ButtonClick");
        GameRun.Tap("BuildingUpGradeDialog", "ButtonClick", "close");

        GameRun.Tap("MainUiDialog", "ButtonClick", "MyCricket");
        var backpack = GameRun.Open<MyCricketDialog>();
        // The first CricketItem's mUid finds that cricket in UserModel.
        MyCricketInfo cricket = UserModel.Instance.mCrickets[backpack.mScrollRoot.GetComponentInChildren<CricketItem>().mUid];
        // The expected text is the cricket's stored value times 110 / 100 in integer arithmetic.
        // With an attack of 25, for example, that is 2750 / 100 = 27.
        Assert.Equal((cricket.curAttack * 110 / 100).ToString(), backpack.mAttack.text);
        Assert.Equal((cricket.curMomentum * 110 / 100).ToString(), backpack.mMomentum.text);
    }

    [Fact]
    public void IdleGoldIsCollectedDoubledAfterTheRewardVideo()
    {
        EnterMain();
        var main = GameRun.Open<MainScene>();
        Assert.Equal("onhook0", main.mOnHookIcon.sprite.name);
        // Ten minutes away at 5 gold a minute.
        ServerData.Instance.mLastReceiveOnHookTimestamp -= 10 * 60 * 1000;
        // Both models get the same earlier timestamp, so they agree on ten minutes away.
        UserModel.Instance.mLastReceiveOnHookTimestamp = ServerData.Instance.mLastReceiveOnHookTimestamp;
        // One ONHOOK_REWARD_INTERVAL of frames lets the periodic check see gold waiting and switch
        // the icon from onhook0 to onhook1.
        World.RunSeconds(Constant.ONHOOK_REWARD_INTERVAL);
        Assert.Equal("onhook1", main.mOnHookIcon.sprite.name);

        GameRun.Tap("MainScene", "OnHookClick");
        var dialog = GameRun.Open<OnHookRewardDialog>();
        // 10 minutes × 5 gold = 50 is offered. The video path then pays it doubled, which gives
        // the 600 checked next.
        Assert.Equal("50", dialog.mCurGold.text);
        GameRun.Tap("OnHookRewardDialog", "ButtonClick", "adsGetGold");

        Assert.Equal(600, UserModel.Instance.mGold);
        Assert.Null(GameRun.Open<OnHookRewardDialog>());
        Assert.True(Sent("ohayoo_game_moneyflow", "家园收益"));
        GameRun.Tap("MainUiDialog", "ButtonClick", "onhook");
        // Opening the dialog again right after the claim and taking the plain gold leaves the
        // total at 600, since nothing has built up in between.
        GameRun.Tap("OnHookRewardDialog", "ButtonClick", "getGold");
        Assert.Equal(600, ServerData.Instance.mGold);
    }

    [Fact]
    public void IdleGoldWaitingAtTheStartOpensItsDialogOnEntry()
    {
        GameRun.Boot();
        GameRun.FinishGuides();
        // Ten minutes away since the last claim, saved on leaving the app.
        ServerData.Instance.mLastReceiveOnHookTimestamp -= 10 * 60 * 1000;
        // Losing focus saves the earlier timestamp, so after the restart the time away is found
        // when the main scene is entered.
        Engine.SendToAll("OnApplicationFocus", false);
        GameRun.Restart();
        GameRun.Enter(Constant.MAIN_SCENE);
        // The dialog is expected to open by itself within the limit of 500, without any tap.
        Assert.True(Engine.RunUntil(() => GameRun.Open<OnHookRewardDialog>() != null, 500), "the idle gold never showed");
        Assert.Equal("50", GameRun.Open<OnHookRewardDialog>().mCurGold.text);
    }

    [Fact]
    public void AdRewardIsOfferedAndPaysAfterTheVideo()
    {
        GameRun.Boot();
        // The countdown is set on both models before entering, so the offer appears on entry.
        ServerData.Instance.mAdsRewardDownTime = 100;
        UserModel.Instance.mAdsRewardDownTime = 100;
        GameRun.FinishGuides();
        GameRun.Enter(Constant.MAIN_SCENE);
        LGSDKCore.AppLogService.Events.Clear();
        // Offered on entry while the countdown is above the stay time.
        Assert.NotNull(GameRun.Open<AdsRewardDialog>());
        GameRun.Tap("AdsRewardDialog", "ButtonClick", "close");
        var main = GameRun.Open<MainUiDialog>();
        Assert.False(main.mAdsButton.activeSelf);
        // After 45 seconds the ads button is back, and its text is the remaining countdown
        // formatted by GameFunction.GetTime.
        World.RunSeconds(45);
        Assert.True(main.mAdsButton.activeSelf);
        Assert.Equal(GameFunction.GetTime(UserModel.Instance.mAdsRewardDownTime), main.mAdsDowmTime.text);

        GameRun.Tap("MainUiDialog", "ButtonClick", "ads");
        Assert.Equal("50", GameRun.Open<AdsRewardDialog>().mAddGold.text);
        GameRun.Tap("AdsRewardDialog", "ButtonClick", "getGold");

        Assert.Equal(550, UserModel.Instance.mGold);
        // Taking the video's gold adds 50, counts one ad in mAdsTotalNumber and hides the button
        // again.
        Assert.Equal(1, ServerData.Instance.mAdsTotalNumber);
        Assert.False(main.mAdsButton.activeSelf);
        Assert.True(Sent("ohayoo_game_show_end", "每日任务_广告宝箱"));
    }

    [Fact]
    public void AVideoTappedWhileOneLoadsPlaysOnceTheNextLoadIsReady()
    {
        GameRun.Boot();
        // The scheduler's load is still in progress when the player taps a video.
        AdManager.Instance.LoadAd();
        bool paid = false;
        GameFunction.ShowRewardAd("", () => paid = true);
        Assert.True(OnScreen("广告正在加载中"));
        World.RunSeconds(11);
        // After 11 seconds of frames the same call runs the callback, so paid becomes true.
        GameFunction.ShowRewardAd("", () => paid = true);
        Assert.True(paid);
    }

    [Fact]
    public void ACompletedTaskIsClaimedAndTheNextOneShown()
    {
        var main = EnterMain();
        // The first task counts crickets caught, so the guide's three catches already complete it.
        Assert.Equal("捕捉3只蛐蛐 3/3", main.mTaskDes.text);
        Assert.True(main.mTaskAnim.activeSelf);

        GameRun.Tap("MainUiDialog", "ButtonClick", "task");
        var dialog = GameRun.Open<TaskDialog>();
        Assert.Equal("3/3", dialog.mTaskProgress.text);
        GameRun.Tap("TaskDialog", "ButtonClick", "reward");

        Assert.Equal(600, UserModel.Instance.mGold);
        // Claiming moves the chain to task 2. Both the dialog and the main line show it, with
        // progress 0/1.
        Assert.Equal(2, ServerData.Instance.mTaskInfo.taskID);
        Assert.Equal("通关初出茅庐第1关", dialog.mTaskDes.text);
        Assert.Equal("通关初出茅庐第1关 0/1", main.mTaskDes.text);
        Assert.True(Sent("ohayoo_game_task", "捕捉3只蛐蛐"));
        // A second claim of the new, unfinished task leaves the gold at 600 and shows the
        // unfinished-task message.
        GameRun.Tap("TaskDialog", "ButtonClick", "reward");
        Assert.Equal(600, UserModel.Instance.mGold);
        Assert.True(OnScreen("任务还未完成"));
    }

    [Fact]
    public void SignInPaysOnceADay()
    {
        var main = EnterMain();
        // The red sign-in mark shows while today's sign-in has not been taken.
        Assert.True(main.mRedSignIn.gameObject.activeSelf);
        GameRun.Tap("MainUiDialog", "ButtonClick", "signIn");
        GameRun.Tap("SignInDialog", "ButtonClick", "reward");
        Assert.Equal(600, UserModel.Instance.mGold);
        Assert.False(main.mRedSignIn.gameObject.activeSelf);
        // A second claim the same day pays nothing. mSignInDayIndex stays at 2, the day after the
        // one just claimed.
        GameRun.Tap("SignInDialog", "ButtonClick", "reward");
        Assert.Equal(600, UserModel.Instance.mGold);
        Assert.Equal(2, ServerData.Instance.mSignInDayIndex);
        Assert.True(OnScreen("今日已签到"));

        // The next day ReflashDataManager clears the day's sign-in.
        Assert.True(Sent("ohayoo_game_moneyflow", "\"moneyleft\":600,\"reason\":\"签到奖励\""));
        Engine.SendToAll("OnApplicationFocus", false);
        // 24 × 3600 × 1000 = 86,400,000 ms is one day back. Writing that as the last login time
        // makes the restart see a new day.
        long yesterday = WorldTimeManager.Instance.TimestampNow() - 24L * 3600 * 1000;
        PlayerPrefs.SetString("LASH_LOGIN_TIME_KYE", yesterday.ToString());
        GameRun.Restart();
        GameRun.Enter(Constant.MAIN_SCENE);
        GameRun.Tap("MainUiDialog", "ButtonClick", "signIn");
        // The second day's item is the one lit.
        GameRun.Tap("SignInDayItem#1", "ButtonClick");
        // The second day's item pays 150, taking the gold from 600 to 750, and moves the index to
        // 3.
        Assert.Equal(750, UserModel.Instance.mGold);
        Assert.Equal(3, ServerData.Instance.mSignInDayIndex);
    }

    [Fact]
    public void ADaysSignInThatTheServerRefusesPlaysNothingAndCanBeTappedAgain()
    {
        EnterMain();
        GameRun.Tap("MainUiDialog", "ButtonClick", "signIn");
        var day = GameRun.Open<SignInDayItem>();
        // With mIsSignIn forced true the tap is refused. After a second of frames the item's
        // received flag is still fully transparent, so nothing was shown as claimed.
        ServerData.Instance.mIsSignIn = true;
        GameRun.Tap("SignInDayItem", "ButtonClick");
        Assert.True(OnScreen("今日已签到"));
        World.RunSeconds(1);
        Assert.Equal(0, day.mReceiveFlag.color.a);

        ServerData.Instance.mIsSignIn = false;
        // Once the flag is cleared, the same item can be tapped again and pays.
        GameRun.Tap("SignInDayItem", "ButtonClick");
        Assert.Equal(600, UserModel.Instance.mGold);
    }

    [Fact]
    public void SampleRewardPaysOnceEnoughCricketsAreCollected()
    {
        EnterMain();
        GameRun.Tap("MainUiDialog", "ButtonClick", "sample");
        var dialog = GameRun.Open<SampleDialog>();
        // The first sample goal is three crickets, so the guide's three meet it. Claiming it moves
        // the target to 3/5.
        Assert.Equal("3/3", dialog.mTaskProgress.text);
        GameRun.Tap("SampleDialog", "ButtonClick", "reward");
        Assert.Equal(600, UserModel.Instance.mGold);
        Assert.Equal("3/5", dialog.mTaskProgress.text);
        GameRun.Tap("SampleDialog", "ButtonClick", "reward");
        Assert.Equal(600, UserModel.Instance.mGold);
        Assert.True(OnScreen("未达到领奖条件"));

        // Quality 5 holds the first guide cricket, 1005.
        GameRun.Tap("SampleDialog", "ButtonClick", "next");
        // Next, next, previous, next ends two pages on, at the page the comment above names.
        GameRun.Tap("SampleDialog", "ButtonClick", "next");
        GameRun.Tap("SampleDialog", "ButtonClick", "previous");
        GameRun.Tap("SampleDialog", "ButtonClick", "next");
        GameRun.Tap("SampleItem", "ShowSampleInfo");
        var info = GameRun.Open<SampleInfoDialog>();
        Assert.Equal(StaticDataInterface.Crickets.GetCricket("1005").Name, info.mName.text);
        // The info dialog for 1005 shows one catch.
        Assert.Equal("1", info.mCatchTimes.text);
    }

    [Fact]
    public void SettingsAreKeptAndThePrivacyDialogSwitchesPersonalisedAds()
    {
        EnterMain();
        GameRun.Tap("MainUiDialog", "ButtonClick", "setting");
        // Program.Set writes the toggle's field before its handler is called with "false", as a
        // real toggle change would.
        Program.Set("SettingDialog", "mSound", "false");
        GameRun.Tap("SettingDialog", "SoundEvent", "false");
        Program.Set("SettingDialog", "mMusic", "false");
        GameRun.Tap("SettingDialog", "MusicEvent", "false");
        GameRun.Tap("SettingDialog", "ButtonClick", "close");
        Assert.Null(GameRun.Open<SettingDialog>());

        GameRun.Tap("MainUiDialog", "ButtonClick", "setting");
        GameRun.Tap("SettingDialog", "ButtonClick", "privacy");
        var agreement = GameRun.Open<AgreementDialog>();
        // The privacy button opens the agreement dialog with its web view pointed at the Android
        // policy page.
        Assert.Equal("https://privacy.example/policy-android.html", GameRun.Open<Kogarasi.WebView.Android.WebViewBehavior>().url);
        GameRun.Tap("AgreementDialog", "ButtonClick", "ads");
        Assert.True(agreement.mAdsRoot.activeSelf);
        Assert.True(agreement.mAdsOpen.activeSelf);
        // Switching ads off sets mAdsPush to false, shows the closed state and blocks personalised
        // ads on the Android ad tools.
        GameRun.Tap("AgreementDialog", "AdsOpen", "false");
        Assert.False(UserModel.Instance.mAdsPush);
        Assert.True(agreement.mAdsClose.activeSelf);
        Assert.True(LGAndroidAdTools.PersonalizedAdsBlocked);
        GameRun.Tap("AgreementDialog", "CloseButton", "ads_close");
        Assert.False(agreement.mAdsRoot.activeSelf);
        GameRun.Tap("AgreementDialog", "CloseButton", "close");

        GameRun.Tap("MainUiDialog", "ButtonClick", "ChangeName");
        // Confirming without entering a name keeps the dialog open and shows the empty-name
        // message.
        GameRun.Tap("NickNameDialog", "ButtonClick", "ok");
        Assert.NotNull(GameRun.Open<NickNameDialog>());
        Assert.True(OnScreen("名字不能为空"));

        // After saving on lost focus and restarting, the sound, music and ads-push flags all come
        // back false.
        Engine.SendToAll("OnApplicationFocus", false);
        GameRun.Restart();
        Assert.False(AudioManager.Instance.mSoundEnable);
        Assert.False(AudioManager.Instance.mBgmEnable);
        Assert.False(ServerData.Instance.mAdsPush);
    }

    [Fact]
    public void GmButtonsPassTheLevelAndAddTimeAway()
    {
        var main = EnterMain();
        ServerData.Instance.mAdsRewardDownTime = 200;
        // This fact's GM handler is called through Program.Tap, not GameRun.Tap. With the
        // countdown at 200 beforehand, UserModel shows 60 afterwards.
        Program.Tap("MainUiDialog", "ButtonGMClick", "30");
        Assert.Equal(60, UserModel.Instance.mAdsRewardDownTime);
        GameRun.Tap("MainUiDialog", "ButtonClick", "passLevel");
        Assert.Equal(2, UserModel.Instance.mGameLevelInfo.levelID);
        // Passing a level makes levelID 2 and hides the building lock.
        Assert.False(main.mLockBuilding.gameObject.activeSelf);
    }

    [Fact]
    public void QuittingAndStartingAgainRestoresTheGameAndCatchesUpTimeAway()
    {
        EnterMain();
        GameRun.Tap("MainUiDialog", "ButtonClick", "task");
        GameRun.Tap("TaskDialog", "ButtonClick", "reward");
        ApiHelper.PassGameLevel();
        ApiHelper.UpgradeBuilding(BuildingType.UpHp);
        // Saved by the 60 s autosave an hour ago.
        ServerData.Instance.mLastReflashTime -= 3600 * 1000;
        ServerData.Instance.mAdsRewardDownTime = 200;
        World.RunSeconds(60);
        GameRun.Restart();

        Assert.Equal(400, ServerData.Instance.mGold);
        Assert.Equal(3, ServerData.Instance.mCrickets.Count);
        Assert.Equal(1, ServerData.Instance.mBuildings[BuildingType.UpHp].level);
        Assert.Equal(2, ServerData.Instance.mTaskInfo.taskID);
        Assert.Equal(TaskStatus.Complete, ServerData.Instance.mTaskInfo.taskStatus);
        // The countdown comes back between 55 and 60 instead of 200, so the hour away was counted
        // against it.
        Assert.InRange(ServerData.Instance.mAdsRewardDownTime, 55, 60);
        GameRun.Enter(Constant.MAIN_SCENE);
        // After entering, the gold label shows the restored 400.
        Assert.Equal("400", GameRun.Open<MainUiDialog>().mGold.text);
    }
}
