/*
 * Drives whole fights through the same handler names the prefab buttons call, then reads dialogs,
 * UserModel, ServerData and the battle's entities to check the outcome. Most tests start from
 * EnterMain, which boots a fresh world, skips the guides and grants crickets by id. They then go
 * from the level map to the lineup and into the battle scene with OpenLineup and StartFight.
 * HoldTheFirstRound stops at the first round with the AI off, so a test can release skills or
 * attach buffs by hand. FightToTheEnd and BackToMain wait out the result screen and the way back,
 * each wait bounded by RunUntil and failing with a message if the game stalls.
 */
using System.Linq;
using SydaVan.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Fights: the level map, the lineup, the battle to a winner and its rewards, tapped through the
// handlers the prefab buttons call.
public class FightTests
{
    /// <summary>A player past the guides, in the main scene, with these crickets caught.</summary>
    static void EnterMain(params string[] crickets)
    {
        // Guides are marked finished before entering, so the main scene opens with no guide step
        // in front of the job under test.
        GameRun.Boot();
        GameRun.FinishGuides();
        GameRun.Enter(Constant.MAIN_SCENE);
        // Crickets are granted after the main scene is up, one call per id, so an id repeated
        // three times fills three slots with the same kind.
        foreach (string id in crickets)
        {
            ApiHelper.GetCricketsById(id);
        }
    }

    /// <summary>
    /// Only active objects whose Text matches exactly count, so a hidden toast is not taken as
    /// shown.
    /// </summary>
    static bool OnScreen(string text) =>
        Engine.Objects.Any(go => go.activeInHierarchy && go.GetComponent<Text>()?.text == text);

    /// <summary>The lineup of the current level, through the fight button and the level map.</summary>
    static ReadyBattleDialog OpenLineup()
    {
        GameRun.Tap("MainUiDialog", "ButtonClick", "fight");
        GameRun.Tap("GameLevelDialog", "ButtonClick", "startFight");
        return GameRun.Open<ReadyBattleDialog>();
    }

    static void StartFight()
    {
        GameRun.Tap("ReadyBattleDialog", "ButtonClick", "startFight");
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.BATTLE_SCENE, 500), "the battle never loaded");
    }

    /// <summary>Runs the rounds until the result screen has played in.</summary>
    static GameOverDialog FightToTheEnd()
    {
        // The fight spans several rounds, hence the long bound; the dialog's play-in must then
        // finish before its texts are read or its buttons tapped.
        Assert.True(Engine.RunUntil(() => GameRun.Open<GameOverDialog>() != null, 30000), "the fight never ended");
        GameOverDialog over = GameRun.Open<GameOverDialog>();
        Assert.True(Engine.RunUntil(() => over.mAnimCtrl.mAnimIsPlayEnd, 500));
        return over;
    }

    static void BackToMain()
    {
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.MAIN_SCENE, 500), "never back in the main scene");
        // The extra frames let the main scene's dialogs open; the reward tests then find the level
        // map there.
        Engine.RunFrames(50);
    }

    /// <summary>The first round's two crickets, their AI off so that the test alone drives them.</summary>
    static (UnitEntity self, UnitEntity enemy) HoldTheFirstRound()
    {
        EnterMain("1011", "1011", "1011");
        OpenLineup();
        StartFight();
        // One unit a side means the first round's pair has been placed; the AI is switched off
        // before the round runs, so no AI step acts before the test takes over.
        Assert.True(Engine.RunUntil(() => BattleContext.Instance?.mEnemyTeamList.Count == 1 && BattleContext.Instance.mSelfTeamList.Count == 1, 1000));
        BattleContext.Instance.mIsAIEnable = false;
        Assert.True(Engine.RunUntil(() => BattleContext.Instance.mIsRunning, 1000));
        return (BattleContext.Instance.mSelfTeamList[0], BattleContext.Instance.mEnemyTeamList[0]);
    }

    static SkillDataObject Skill(SkillConfigBase config)
    {
        // Wraps a bare config in a fresh data object, so a test can release a skill with no asset
        // behind it.
        SkillDataObject skill = ScriptableObject.CreateInstance<SkillDataObject>();
        skill.SkillTemplateConfig = config;
        return skill;
    }

    [Fact]
    public void TheLevelMapOpensTheLineupOnlyFromTheCurrentLevel()
    {
        EnterMain("1001", "1003", "1005");
        GameRun.Tap("MainUiDialog", "ButtonClick", "fight");
        Assert.Equal(new[] { "第1关", "第2关", "第3关", "第4关" }, Engine.Objects.Where(go => go.activeInHierarchy)
            .Select(go => go.GetComponent<GameLevelItem>()).Where(i => i != null).Select(i => i.mLevelName.text));
        // A guide step other than the map's intro (2_2) leaves the page in place.
        GameRun.Tap("GameLevelDialog", "StartGuideEvent", "2_4");
        Assert.Equal(4, Engine.Objects.Count(go => go.activeInHierarchy && go.GetComponent<GameLevelItem>() != null));

        // Item #1, the second level, is not reached yet: the warning toast shows and no lineup
        // opens.
        GameRun.Tap("GameLevelItem#1", "ButtonClick");
        Assert.True(OnScreen("请先通关上一个关卡"));
        Assert.Null(GameRun.Open<ReadyBattleDialog>());

        // The current level's item closes the map and opens the lineup for level one.
        GameRun.Tap("GameLevelItem#0", "ButtonClick");
        Assert.Null(GameRun.Open<GameLevelDialog>());
        Assert.Equal("第1关", GameRun.Open<ReadyBattleDialog>().mLevelName.text);
    }

    [Fact]
    public void ClearingTheLastLevelOfAGroupShowsItsPageAndTheNextGroupsPage()
    {
        EnterMain();
        ApiHelper.PassGameLevel();
        ApiHelper.PassGameLevel();
        ApiHelper.PassGameLevel();
        GameRun.Tap("MainUiDialog", "ButtonClick", "fight");
        GameRun.Tap("GameLevelDialog", "ButtonClick", "close");
        // The fourth pass ends the first group: with four levels to a page, the map now shows that
        // page and the next, 4 + 4 = 8 items, and level 5 is the one to fight.
        ApiHelper.PassGameLevel();

        GameRun.Tap("MainUiDialog", "ButtonClick", "fight");
        GameLevelPage[] pages = GameRun.Open<GameLevelDialog>().mPageRoot.GetComponentsInChildren<GameLevelPage>();
        Assert.Equal(2, pages.Length);
        Assert.Equal(8, pages.Sum(p => p.GetComponentsInChildren<GameLevelItem>().Length));
        Assert.Equal(5, UserModel.Instance.mFightingLevelID);
    }

    [Fact]
    public void TheLineupSwapsSlotsAndTakesACricketPickedInBattleMode()
    {
        EnterMain("1001", "1003", "1005", "1011");
        // The keys are taken in the order the crickets were caught, and the first three fill the
        // lineup.
        long[] caught = ServerData.Instance.mCrickets.Keys.ToArray();
        ReadyBattleDialog ready = OpenLineup();
        Assert.Equal(caught.Take(3), ready.mSelfCrickets.Select(c => c.mUid));

        // The swap is written straight into UserModel's on-war slots, first and second exchanged.
        GameRun.Tap("ReadyBattleDialog", "ButtonClick", "change12");
        Assert.Equal(caught[1], UserModel.Instance.mOnWarCrickets[0].UID);
        Assert.Equal(caught[0], UserModel.Instance.mOnWarCrickets[1].UID);

        ready.mSelfCrickets[0].ButtonClick();
        Engine.RunFrames(5);
        Assert.Equal("1/20", GameRun.Open<MyCricketDialog>().mCricketNumber.text);
        // The asserts expect the fourth cricket caught, the only one outside the lineup, to take
        // slot one, and the dialog to close.
        GameRun.Tap("MyCricketDialog", "ButtonClick", "onWar");
        Engine.RunFrames(50);
        Assert.Equal(caught[3], UserModel.Instance.mOnWarCrickets[0].UID);
        Assert.Equal(caught[3], ready.mSelfCrickets[0].mUid);
        Assert.Null(GameRun.Open<MyCricketDialog>());
    }

    [Fact]
    public void WatchingAnEnemySpendsTheWatchValue()
    {
        EnterMain("1001", "1003", "1005");
        OpenLineup().mEnemyCrickets[1].ButtonClick();
        Engine.RunFrames(5);
        CritketInfoDialog info = GameRun.Open<CritketInfoDialog>();
        // The enemy in slot 1 is shown with the hp the level data holds at the same index.
        Assert.Equal(UserModel.Instance.mGameLevelInfo.gameLevelCrickets[1].curHp.ToString(), info.mHp.text);
        Assert.Equal("10", info.mWatchValue.text);

        GameRun.Tap("CritketInfoDialog", "ButtonClick", "watch");
        // The watch value shown as 10 is left at 5 after one watch.
        Assert.Equal(5, UserModel.Instance.mGameLevelInfo.watchValue);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(2)]     // the third slot empty
    public void BoostingMoraleAfterTheVideoRaisesTheLineup(int crickets)
    {
        // With two crickets the third slot stays empty, and the boost must still apply to the
        // filled slots.
        EnterMain(new[] { "1001", "1003", "1005" }.Take(crickets).ToArray());
        ReadyBattleDialog ready = OpenLineup();
        World.RunSeconds(11);
        GameRun.Tap("ReadyBattleDialog", "ButtonClick", "adsUpPower");
        // Confirming the ad dialog ends with the boost flag set, its button hidden, and the first
        // slot showing a 20% rise.
        GameRun.Tap("AdsTipDialog", "ButtonClick", "confirm");
        World.RunSeconds(1);
        Assert.True(UserModel.Instance.mIsBoostMorale);
        Assert.False(ready.mBoostMoralerButton.activeSelf);
        Assert.Equal("20%", ready.mSelfCrickets[0].mFightPowerChangeValue.text);
    }

    [Fact]
    public void AFightWhoseSlotIsEmptiedMeanwhileEndsOnTheOthersResults()
    {
        EnterMain("1011", "1011", "1011");
        ApiHelper.StartFight();
        ApiHelper.EndRound(0, true);
        ApiHelper.EndRound(1, true);
        // The third cricket, which never fought, is sold before the fight ends.
        ServerData.Instance.SellCricket(ServerData.Instance.mOnWarCrickets[2].UID);
        ApiHelper.EndFight();
        Assert.Equal(2, UserModel.Instance.mGameLevelInfo.levelID);
    }

    [Fact]
    public void AFightIsRefusedWithoutThreeCricketsThatCanFight()
    {
        EnterMain("1001", "1003", "1005");
        // With no fight age left one cricket cannot fight, so the start is refused with a toast,
        // the main scene stays and no fight is recorded.
        ServerData.Instance.mCrickets.Values.First().curFightAge = 0;
        OpenLineup();
        GameRun.Tap("ReadyBattleDialog", "ButtonClick", "startFight");
        Assert.True(OnScreen("请上阵3只蛐蛐"));
        Engine.RunFrames(50);
        Assert.Equal(Constant.MAIN_SCENE, Engine.ActiveScene);
        Assert.False(ServerData.Instance.mFighting);
    }

    [Fact]
    public void TwoCricketsFightARoundToAWinnerWithTheUnitFromTheDataFile()
    {
        EnterMain("1001", "1003", "1005");
        OpenLineup();
        StartFight();
        // The context is null until the battle scene has built it, hence the null check before
        // reading mIsRunning.
        Assert.True(Engine.RunUntil(() => BattleContext.Instance != null && BattleContext.Instance.mIsRunning, 1000));
        UnitEntity[] units = BattleContext.Instance.mSelfTeamList.Concat(BattleContext.Instance.mEnemyTeamList).ToArray();
        Assert.Equal(2, units.Length);
        foreach (UnitEntity unit in units)
        {
            Assert.Equal("Skill_CricketNormalAttack", unit.mSkillList.Single().mSkillData.Id);
            Assert.Equal(80, unit.mAttributeComponent[AttributeType.AttackDesire]);
            Assert.Equal(0.5f, unit.mUnitViewComponent.GetRaduis());
        }

        Assert.True(Engine.RunUntil(() => UserModel.Instance.mOnWarCrickets[0].fightResult != FightCricketResult.None, 10000), "the round never ended");
        BattleDialog hud = GameRun.Open<BattleDialog>();
        bool won = UserModel.Instance.mOnWarCrickets[0].fightResult == FightCricketResult.Win;
        // The loser's hp label starts with "0/": the enemy's when slot one won, its own otherwise.
        Assert.StartsWith("0/", won ? hud.mEnemyHpText.text : hud.mSelfHpText.text);
        Assert.Single(units, u => u.mIsDead);
    }

    [Fact]
    public void TwoCricketsPutOnTheSamePointMidRoundAreKeptApartAndFightToAWinner()
    {
        EnterMain("1001", "1003", "1005");
        OpenLineup();
        StartFight();
        Assert.True(Engine.RunUntil(() => BattleContext.Instance != null && BattleContext.Instance.mIsRunning, 1000));
        UnitEntity[] units = BattleContext.Instance.mSelfTeamList.Concat(BattleContext.Instance.mEnemyTeamList).ToArray();
        Engine.RunFrames(50);
        // Held on one point for two seconds (the unit moves its object), the two would stay there for
        // ever, each sent back to turn toward the other, unless the 2D physics parts them.
        for (int i = 0; i < 100; i++)
        {
            foreach (UnitEntity unit in units)
            {
                // Only x and y are pinned to the origin, with z kept, and this is done for 100
                // frames in a row.
                unit.mPosition = new Vector3(0, 0, unit.mPosition.z);
            }
            Engine.RunFrames(1);
        }

        Assert.True(Engine.RunUntil(() => UserModel.Instance.mOnWarCrickets[0].fightResult != FightCricketResult.None, 10000), "the round never ended");
    }

    [Fact]
    public void ACricketFacingItsFoeWithinReachStandsInsteadOfCircling()
    {
        EnterMain("1001", "1003", "1005");
        OpenLineup();
        StartFight();
        Assert.True(Engine.RunUntil(() => BattleContext.Instance != null && BattleContext.Instance.mIsRunning, 1000));
        UnitEntity self = BattleContext.Instance.mSelfTeamList[0];
        UnitEntity enemy = BattleContext.Instance.mEnemyTeamList[0];
        // 0.2 apart edge to edge, within the attack range of 0.5, between two strikes: the foe
        // straight ahead, then a degree to the left of a cricket turned a degree right (359 and 1).
        foreach (float side in new[] { 0f, 0.02f })
        {
            self.mBehaviorComponent.mCurBehaviorExecution?.EndExecute();
            // An interval of 1 leaves the cricket between two strikes, so only the move toward the
            // foe could still start a behaviour.
            self.mAttackComponent.mAttackIntervalTime = 1;
            self.mPosition = new Vector3(0, -1, self.mPosition.z);
            // Centres 1.2 apart, less two radii of 0.5, leave the 0.2 edge gap.
            enemy.mPosition = new Vector3(-side, 0.2f, enemy.mPosition.z);
            self.mUnitViewComponent.SetRotation(side == 0 ? 0 : -1);
            self.mAIComponent.Update(Time.fixedDeltaTime);
            // One AI step with no behaviour started means the cricket stands rather than circling.
            Assert.Null(self.mBehaviorComponent.mCurBehaviorExecution);
        }
    }

    [Fact]
    public void TheSpeedButtonSpeedsTheBattleUpAndIsKept()
    {
        EnterMain("1001", "1003", "1005");
        OpenLineup();
        StartFight();
        // Each tap steps the scale, 2 to 2.5 to 3, and the index reached, 2, is stored in
        // UserModel, so the next battle starts with it.
        Assert.Equal(2f, BattleScene.Instance.mTimeScale);
        GameRun.Tap("BattleDialog", "ButtonTimeScale");
        Assert.Equal(2.5f, BattleScene.Instance.mTimeScale);
        GameRun.Tap("BattleDialog", "ButtonTimeScale");
        Assert.Equal(3f, BattleScene.Instance.mTimeScale);
        Assert.Equal(2, UserModel.Instance.mBattleTimeScaleIndex);
    }

    [Fact]
    public void TappingTheQtePointsFillsItAndPlaysTheMomentumEffect()
    {
        EnterMain("1011", "1011", "1011");
        ApiHelper.PassGameLevel();
        // Two passes bring level 3, where the QTE shows before the battle.
        ApiHelper.PassGameLevel();
        OpenLineup();
        StartFight();
        QteManagerCtrl qte = BattleScene.Instance.mQteManagerCtrl;
        Assert.True(qte.gameObject.activeSelf);
        // The first active point is tapped every three frames until the battle context exists,
        // meaning the QTE has ended; the 1000 cap keeps a stuck QTE from looping for ever.
        for (int i = 0; i < 1000 && BattleContext.Instance == null; i++)
        {
            QteTapCtrl point = Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<QteTapCtrl>()).FirstOrDefault(p => p != null);
            point?.ButtonClick();
            Engine.RunFrames(3);
        }
        Assert.True(BattleScene.Instance.mQiShiParticle.isPlaying);
        Assert.Equal(3, Engine.Objects.Count(go => go.activeInHierarchy && go.name == "AddCount"));
        // A full QTE on level 3 adds its QTEAddProperty, 8, to the momentum, boost or not.
        GameUnitView self = (GameUnitView)BattleContext.Instance.mSelfTeamList[0].mUnitViewComponent.mUnitView;
        Assert.Equal(UserModel.Instance.mCrickets[self.mCricketUId].GetRealData().curMomentum + 8, self.mCrickInfo.curMomentum);
    }

    [Fact]
    public void AQteSkippedAndStartedAgainWaitsForItsStartDelay()
    {
        EnterMain("1011", "1011", "1011");
        ApiHelper.PassGameLevel();
        ApiHelper.PassGameLevel();
        OpenLineup();
        StartFight();
        Engine.RunFrames(20);
        GameRun.Tap("BattleDialog", "ButtonClick", "skipQTE");
        // Skipping and then starting the items again must not show points at once: none show after
        // 1 s, and some do by 1.2 s.
        BattleScene.Instance.mQteManagerCtrl.InitItem(null, null);
        static bool Points() => Engine.Objects.Any(go => go.activeInHierarchy && go.GetComponent<QteTapCtrl>() != null);
        World.RunSeconds(1);
        Assert.False(Points());
        World.RunSeconds(0.2f);
        Assert.True(Points());
    }

    [Fact]
    public void AFightWonOnTheMajorityPassesTheLevelAndPaysItsReward()
    {
        EnterMain("1011", "1011", "1011");
        OpenLineup();
        StartFight();
        GameOverDialog over = FightToTheEnd();
        // All three slots hold the same kind, so the first two rounds win and settle the majority,
        // and the third round is never fought.
        Assert.Equal(FightCricketResult.Win, GameFunction.GetBattleResult());
        Assert.Equal("+100", over.mGoldValue.text);
        Assert.Equal(2, UserModel.Instance.mGameLevelInfo.levelID);
        // Each fighter paid a fight age (unless its building spared it) and won back half the hp it
        // lost; the third never fought.
        foreach (OnWarCricketInfo slot in ServerData.Instance.mOnWarCrickets.Values)
        {
            MyCricketInfo cricket = ServerData.Instance.mCrickets[slot.UID];
            int maxHp = cricket.GetRealData().maxHp;
            bool fought = slot.index < 2;
            Assert.Equal(fought ? FightCricketResult.Win : FightCricketResult.None, slot.fightResult);
            // A fighter pays one fight age unless isPrevent spared it; the one that never fought
            // pays nothing.
            Assert.Equal(cricket.maxFightAge - (fought && !slot.isPrevent ? 1 : 0), cricket.curFightAge);
            // Half the loss comes back, rounded down: maxHp 100 with bloodLoss 31 gives 100 - 31 +
            // 15 = 84, and Min keeps the result at or under maxHp.
            Assert.Equal(System.Math.Min(maxHp, maxHp - slot.bloodLoss + slot.bloodLoss / 2), cricket.curHp);
        }

        long gold = UserModel.Instance.mGold;
        GameRun.Tap("GameOverDialog", "ButtonClick", "gold1");
        BackToMain();
        Assert.Equal(gold + 100, UserModel.Instance.mGold);
        // The money-flow event must carry the new balance and the level-reward reason.
        Assert.Contains(ByteDance.Union.LGSDKCore.AppLogService.Events, e => e.Key == "ohayoo_game_moneyflow" && e.Value.Contains("\"moneyleft\":" + (gold + 100) + ",\"reason\":\"关卡奖励\""));
        Assert.NotNull(GameRun.Open<GameLevelDialog>());
    }

    [Fact]
    public void OnALaterLevelTheCricketThatNeverFoughtKeepsItsFightAge()
    {
        EnterMain("1011", "1011", "1011");
        ApiHelper.PassGameLevel();
        MyCricketInfo third = ServerData.Instance.mCrickets[ServerData.Instance.mOnWarCrickets[2].UID];
        // Lowered by one before the fight, the unfought cricket must end with the same age, so the
        // fight charges it nothing.
        third.curFightAge -= 1;
        OpenLineup();
        StartFight();
        FightToTheEnd();
        Assert.Equal(FightCricketResult.None, ServerData.Instance.mOnWarCrickets[2].fightResult);
        Assert.Equal(third.maxFightAge - 1, third.curFightAge);
    }

    [Fact]
    public void TheTripleRewardIsPaidAfterTheVideo()
    {
        EnterMain("1011", "1011", "1011");
        OpenLineup();
        StartFight();
        FightToTheEnd();
        World.RunSeconds(11);
        // The balance is read after the 11 seconds, so only the triple reward's 300 counts.
        long gold = UserModel.Instance.mGold;
        GameRun.Tap("GameOverDialog", "ButtonClick", "gold3");
        BackToMain();
        Assert.Equal(gold + 300, UserModel.Instance.mGold);
        Assert.NotNull(GameRun.Open<GameLevelDialog>());
    }

    [Fact]
    public void ALostFightAfterSkippingTheQteKeepsTheLevelAndLeadsToCatching()
    {
        EnterMain("1001", "1001", "1001");
        for (int i = 0; i < 7; i++)
        {
            // Seven passes put the weaker crickets against level 8, which they lose, and the level
            // stays at 8.
            ApiHelper.PassGameLevel();
        }
        OpenLineup();
        // Outmatched, the lineup is offered a morale boost first; declining still starts the fight.
        GameRun.Tap("ReadyBattleDialog", "ButtonClick", "startFight");
        // "cancle" is the handler argument as the dialog spells it; declining the boost still
        // loads the battle.
        GameRun.Tap("AdsTipDialog", "ButtonClick", "cancle");
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == Constant.BATTLE_SCENE, 500));
        Engine.RunFrames(20);
        GameRun.Tap("BattleDialog", "ButtonClick", "skipQTE");
        Assert.False(BattleScene.Instance.mQteManagerCtrl.gameObject.activeSelf);

        GameOverDialog over = FightToTheEnd();
        Assert.Equal(FightCricketResult.Lose, GameFunction.GetBattleResult());
        Assert.True(over.mLoseButtons.activeSelf);
        Assert.False(over.mWinButtons.activeSelf);
        Assert.Equal(8, UserModel.Instance.mGameLevelInfo.levelID);

        // The catch button leaves the result screen for the main scene, with the catching dialog
        // open there.
        GameRun.Tap("GameOverDialog", "ButtonClick", "catch");
        BackToMain();
        Assert.NotNull(GameRun.Open<SelectCatchDialog>());
    }

    [Fact]
    public void AProgressRewardIsReceivedOnceItsLevelIsPassed()
    {
        EnterMain();
        ApiHelper.PassGameLevel();
        ApiHelper.PassGameLevel();
        GameRun.Tap("MainUiDialog", "ButtonClick", "fight");
        GameRun.Tap("GameLevelDialog", "ButtonClick", "reward");
        GameLevelRewardDialog rewards = GameRun.Open<GameLevelRewardDialog>();
        // After two passes the first progress reward is ready to receive and the second is still
        // locked.
        Assert.True(rewards.mGameLevelRewardItems[0].mReceiveRoot.activeSelf);
        Assert.True(rewards.mGameLevelRewardItems[1].mLockRoot.activeSelf);

        long gold = UserModel.Instance.mGold;
        rewards.mGameLevelRewardItems[0].ButtonClick();
        Engine.RunFrames(5);
        Assert.Equal("200", GameRun.Open<GameLevelReceiveRewardDialog>().mGoldValue.text);
        GameRun.Tap("GameLevelReceiveRewardDialog", "ButtonClick", "receive");
        Assert.Equal(gold + 200, UserModel.Instance.mGold);
        Assert.Contains(ByteDance.Union.LGSDKCore.AppLogService.Events, e => e.Key == "ohayoo_game_moneyflow" && e.Value.Contains("\"moneyleft\":" + (gold + 200) + ",\"reason\":\"章节进度奖励\""));
        // The claim is stored under key 1 for the first item; that flag is what refuses the second
        // claim below.
        Assert.True(UserModel.Instance.mGameLevelProgressReward[1]);
        Assert.False(rewards.mGameLevelRewardItems[0].mReceiveRoot.activeSelf);

        // A second claim is refused.
        rewards.mGameLevelRewardItems[0].ButtonClick();
        Engine.RunFrames(5);
        GameRun.Tap("GameLevelReceiveRewardDialog", "ButtonClick", "receive");
        Assert.Equal(gold + 200, UserModel.Instance.mGold);
        Assert.True(OnScreen("已领取过奖励"));
    }

    [Fact]
    public void ABuffsEventsRunPastATagAndPlayAnAnimationWithoutWaitingForIt()
    {
        (UnitEntity self, UnitEntity enemy) = HoldTheFirstRound();
        int hp = enemy.mAttributeComponent[AttributeType.Hp];
        BuffDataObject buff = ScriptableObject.CreateInstance<BuffDataObject>();
        // The tag action must not stop the list, so the 10 damage after it still lands.
        buff.EventDataList.Add(new EventData { ActionList = { new ActionTag { Tag = "hit" }, new ActionUnitDamage {
            TargetType = ActionTargetType.BindUnit, DamageValue = new NumberValue { ConstantNumber = 10 } } } });
        buff.EventDataList.Add(new EventData { ActionList = { new ActionPlayAnimation {
            TargetType = ActionTargetType.BindUnit, AnimationType = AnimationType.ReleaseSkill } } });

        BuffAbilityEntity ability = enemy.AttachBuffAbility<BuffAbilityEntity>(buff);
        ability.mCaster = self;
        // Damage and animation both apply within ActivateAbility, since the asserts follow it with
        // no frame run.
        ability.ActivateAbility();
        Assert.Equal(hp - 10, enemy.mAttributeComponent[AttributeType.Hp]);
        Assert.Equal("Release", enemy.mUnitViewComponent.mGameObject.GetComponentInChildren<Animator>().currentState);
    }

    [Fact]
    public void ASkillBrokenOffDoesNoMoreOnceItsWaitEnds()
    {
        (UnitEntity self, UnitEntity enemy) = HoldTheFirstRound();
        int hp = enemy.mAttributeComponent[AttributeType.Hp];
        int buffs = enemy.mBuffList.Count;
        SkillComponent skills = self.mSkillComponent;
        // Broken at once, the normal attack deals no damage, and the add-buff skill just below
        // adds no buff.
        skills.BreakSkill(skills.ReleaseSkill(Skill(new SkillConfig_NormalAttack()), enemy, enemy.mPosition, null));
        SkillDataObject addBuff = Skill(new SkillConfig_AddBuff { mAddBuff = ScriptableObject.CreateInstance<BuffDataObject>() });
        skills.BreakSkill(skills.ReleaseSkill(addBuff, enemy, enemy.mPosition, null));
        SkillExecution late = skills.ReleaseSkill(addBuff, enemy, enemy.mPosition, null);
        World.RunSeconds(0.3f); // past its hit point, 0.4 s at the battle's double speed
        // The late one is broken after its hit point, so its buff stays: one more than before, and
        // still no hp lost.
        skills.BreakSkill(late);
        World.RunSeconds(1);
        Assert.Equal(hp, enemy.mAttributeComponent[AttributeType.Hp]);
        Assert.Equal(buffs + 1, enemy.mBuffList.Count);
        Assert.True(self.mAttackComponent.mSkillIntervalTime <= 0); // the start's interval long run out, none set anew
    }

    [Fact]
    public void TheDoubleAttacksCritAddsTheCritMultiplierAsAPercentage()
    {
        (UnitEntity self, UnitEntity enemy) = HoldTheFirstRound();
        // A 100 crit chance makes every strike crit, and a multiplier of 50 turns each into 150%.
        self.mAttributeComponent[AttributeType.CritProbabilityBase] = 100;
        self.mAttributeComponent[AttributeType.CritMultiplierBase] = 50;
        self.mAIComponent.mTargetUnit = enemy;
        // Max hp and hp both at 1000 keep the foe alive through both strikes.
        enemy.mAttributeComponent[AttributeType.MaxHPBase] = enemy.mAttributeComponent[AttributeType.HpBase] = 1000;
        // An attack power of 20 gives (20 + 10) * 150 / 100 = 45 a strike, so two strikes leave
        // 910.
        int strike = (self.mAttributeComponent[AttributeType.AttackPower] + 10) * 150 / 100;
        self.mSkillComponent.ReleaseSkill(Skill(new SkillConfig_CricketDoubleAttack { mIsParry = false }), enemy, enemy.mPosition, null);
        World.RunSeconds(3);
        Assert.Equal(1000 - 2 * strike, enemy.mAttributeComponent[AttributeType.Hp]);
    }
}
