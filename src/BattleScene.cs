/*
 * Runs one cricket fight round in the scene. InitScene either starts the QTE minigame or skips it,
 * and QteEndEvent turns the QTE result into a momentum bonus before chaining the round's dialog
 * animations. PreBattle rebuilds the MasterEntity world, subscribes EndBattle to game over, and
 * spawns the enemy and then the player cricket, adding that bonus to the player. StartBattle asks
 * the server to start the round and only then sets BattleContext running; EndBattle reports the
 * result and advances the round index. Update ticks MasterEntity with deltaTime multiplied by
 * mTimeScale.
 */
using System;
using DG.Tweening;
using SydaVan.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗场景
/// </summary>
public class BattleScene : CustomBehaviour
{
    /// <summary>
    /// Set by the first instance whose Awake runs and set back to null in OnDestroy.
    /// </summary>
    public static BattleScene Instance;
    /// <summary>
    /// 战斗表演节点
    /// </summary>
    public GameObject mBattleRoot;

    /// <summary>
    /// 开始位置
    /// </summary>
    public GameObject mSelfStartPosition;

    /// <summary>
    /// 开始位置
    /// </summary>
    public GameObject mEnemyStartPosition;

    /// <summary>
    /// 蛐蛐预制体
    /// </summary>
    public GameObject mCricketPrefab;

    /// <summary>
    /// QTE动画
    /// </summary>
    public GameObject mQteAnim;

    /// <summary>
    /// QTE动画
    /// </summary>
    public Animator mQteAnimRoot;

    /// <summary>
    /// -1 means no speed-decay scheduler is active. PlayDaYaAnim starts one only while this is
    /// negative, and QteEndEvent removes it and resets this to -1.
    /// </summary>
    [HideInInspector]
    public long mQteAnimScheduler = -1;

    public QteManagerCtrl mQteManagerCtrl;

    public ParticleSystem mQiShiParticle;

    public SpriteRenderer mQTEResultSprite;

    public BattleDialogAnim mBattleDialogAnim;

    /// <summary>
    /// 回合结束
    /// </summary>
    public System.Action OnBattleEnd;

    /// <summary>
    /// 血量改变事件
    /// </summary>
    public System.Action<long, int, int> OnHpChanged;

    /// <summary>
    /// 伤害
    /// </summary>
    public System.Action<bool, int, bool, bool, Vector3> OnShowDamage;

    /// <summary>
    /// 技能
    /// </summary>
    public System.Action<bool, string, Vector3> OnShowSkill;

    /// <summary>
    /// 动画播放速率
    /// </summary>
    public float mTimeScale = 2;

    /// <summary>
    /// The round passed to PreBattle, used for StartRound, EndRound and PlayRoundAnim, and
    /// incremented at the end of the EndRound callback.
    /// </summary>
    int mRoundIndx;

    public Sprite[] mQteResultSprites;

    //QTE增加的属性
    int mAddCricketPropertyByQte;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        MasterEntity.Destroy();
        Instance = null;
    }

    /// <summary>
    /// The battle world advances by scaled time, so mTimeScale 2 with a 0.016 s frame passes 0.032
    /// to MasterEntity.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (MasterEntity.Instance != null)
        {
            MasterEntity.Instance.Update(Time.deltaTime * mTimeScale);
        }
    }

    public void InitScene()
    {
        // The QTE only opens when levelID is strictly above the OpenFunctionQTE config. Otherwise
        // the root scale is reset and QteEndEvent(-1) runs directly, so the round intro animations
        // still play and no QTE bonus is set.
        if (UserModel.Instance.mGameLevelInfo.levelID > StaticDataInterface.Configs.GetIntDataById("OpenFunctionQTE"))
        {
            mBattleDialogAnim.InitQteUI();
            mQteManagerCtrl.InitItem(QteClickEvent, QteEndEvent);
        }
        else
        {
            mBattleRoot.transform.localScale = Vector3.one;
            QteEndEvent(-1);
        }
    }

    /// <summary>
    /// 准备战斗
    /// </summary>
    public void PreBattle(int roundIndex)
    {
        mRoundIndx = roundIndex;
        // Destroying before creating gives each round a fresh MasterEntity with a new
        // ViewComponent on mBattleRoot.
        MasterEntity.Destroy();
        MasterEntity.Create();
        MasterEntity.Instance.AddComponent<ViewComponent>(mBattleRoot);
        BattleContext.Instance.mIsRunning = false;
        BattleContext.Instance.OnGameOver += EndBattle;
        MyCricketInfo selfCricket = UserModel.Instance.mCrickets[UserModel.Instance.mOnWarCrickets[roundIndex].UID];
        EnemyCricketInfo enemyCricket = UserModel.Instance.mGameLevelInfo.gameLevelCrickets[roundIndex];
        // Boost and QTE changes below are applied to the Copy() result, not to the object
        // GetRealData() returns.
        CricketProperty tempCrickinfo = selfCricket.GetRealData().Copy();
        if (UserModel.Instance.mIsBoostMorale)
        {
            // Percentages use integer math. With add = 20 and maxHp 500, addHp is 100, so maxHp
            // and curHp both become 600. Momentum 50 becomes 50 * 120 / 100 = 60, and attack 33
            // becomes 39 (39.6 truncated).
            int add = StaticDataInterface.Configs.GetIntDataById("AdsAddFightPowerValue");
            int addHp = tempCrickinfo.maxHp * add / 100;
            tempCrickinfo.maxHp += addHp;
            tempCrickinfo.curHp = tempCrickinfo.maxHp;
            tempCrickinfo.curMomentum = tempCrickinfo.curMomentum * (100 + add) / 100;
            tempCrickinfo.curAttack = tempCrickinfo.curAttack * (100 + add) / 100;
        }
        // The QTE momentum bonus is added with or without the boost, after its percent scaling.
        tempCrickinfo.curMomentum += mAddCricketPropertyByQte;
        // Keeps the player cricket from entering the fight with zero or negative hp.
        if (tempCrickinfo.curHp <= 0)
        {
            tempCrickinfo.curHp = 1;
        }
        // The enemy uses its real data with no boost or QTE bonus. It is created first, so
        // OnHpChanged listeners see the enemy's hp before the player's.
        CreateCricket(enemyCricket.GetRealData(), enemyCricket.UID, enemyCricket.ID, false);
        CreateCricket(tempCrickinfo, selfCricket.UID, selfCricket.ID, true);
    }

    private void QteClickEvent(QteClickType clickType)
    {

    }

    /// <summary>
    /// Each call raises the QTE animator speed by 0.5 until it reaches 3. The first call sets 0.2
    /// and starts the decay scheduler, then adds 0.5 to reach 0.7. Without decay, repeated calls go
    /// 0.7, 1.2 … 2.7, 3.2, and then stop adding.
    /// </summary>
    public void PlayDaYaAnim()
    {
        if (!mQteAnim.activeSelf)
        {
            mQteAnim.SetActive(true);
        }

        if (mQteAnimScheduler < 0)
        {
            mQteAnimScheduler = StartScheduler(QteUpdateSpeed, 0);
            mQteAnimRoot.speed = 0.2f;
        }

        if (mQteAnimRoot.speed >= 3)
        {
            return;
        }

        mQteAnimRoot.speed += 0.5f;
    }

    /// <summary>
    /// Runs from the scheduler started with interval 0 and lowers speed by 0.5 per second. The
    /// floor is checked before subtracting, so speed can end slightly below 0.2.
    /// </summary>
    private void QteUpdateSpeed()
    {
        if (mQteAnimRoot.speed < 0.2f)
        {
            return;
        }

        mQteAnimRoot.speed -= Time.deltaTime * 0.5f;
    } 

    /// <summary>
    /// Result 1 gives the full QTEAddProperty of the current level and plays the particle, result 2
    /// gives half, and any other positive result gives 0. A zero or negative result returns without
    /// touching mAddCricketPropertyByQte. Example: with addValue 15 and result 2, the bonus is
    /// (int)7.5 = 7.
    /// </summary>
    private void AddCricketProperty(int resultIndex)
    {
        if (resultIndex <= 0)
        {
            return;
        }
        float rate;
        if (resultIndex == 1)
        {
            rate = 1;
            mQiShiParticle.Play();
        }
        else if (resultIndex == 2)
        {
            rate = 0.5f;
        }
        else
        {
            rate = 0;
        }

        int addValue = StaticDataInterface.GameLevel.GetGameLevelInfo(UserModel.Instance.mGameLevelInfo.levelID).QTEAddProperty;
        mAddCricketPropertyByQte = (int)(addValue * rate);
    }

    /// <summary>
    /// Called by QteManagerCtrl when the QTE ends, and from InitScene with -1 when the QTE is
    /// locked. It stops the speed scheduler first. Then each dialog animation returns a time that
    /// is fed into the next one, so PlayRoundAnim is timed after EndQteAnim and PlayUIAinm.
    /// </summary>
    private void QteEndEvent(int resultIndex)
    {
        RemoveScheduler(mQteAnimScheduler);
        mQteAnimScheduler = -1;
        mQteAnim.SetActive(false);

        AddCricketProperty(resultIndex);

        float t1 = mBattleDialogAnim.EndQteAnim(resultIndex);
        t1 = mBattleDialogAnim.PlayUIAinm(t1);
        mBattleDialogAnim.PlayRoundAnim(t1, mRoundIndx);
    }

    /// <summary>
    /// Raises the first self-team unit's momentum by value percent, so 20 on momentum 50 gives 60.
    /// Values of zero or less change nothing.
    /// </summary>
    private void AddSelfCricketMomentum(float value)
    {
        if (value <= 0)
        {
            return;
        }

        CricketProperty cricket = ((BattleContext.Instance.mSelfTeamList[0].mUnitViewComponent.mUnitView) as GameUnitView).mCrickInfo;
        cricket.curMomentum += (int)(cricket.curMomentum * value / 100);
    }

    /// <summary>
    /// True while guide step "2_6" runs. StartBattle does nothing until EndGuideEvent with the same
    /// parameter clears it and calls StartBattle itself.
    /// </summary>
    public bool mIsHasGuide = false;
    /// <summary>
    /// 开始引导
    /// </summary>
    public void StartGuideEvent(string parameter)
    {
        if (parameter == "2_6")
        {
            mIsHasGuide = true;
        }
    }

    /// <summary>
    /// 结束引导
    /// </summary>
    public void EndGuideEvent(string parameter)
    {
        if (parameter == "2_6")
        {
            mIsHasGuide = false;
            StartBattle();
        }
    }


    /// <summary>
    /// 开始战斗
    /// </summary>
    public void StartBattle()
    {
        if (mIsHasGuide)
        {
            return;
        }
        // The context is marked running only when the StartRound callback runs, whatever errCode
        // it receives.
        ApiHelper.StartRound(mRoundIndx, (errCode) =>
        {
            BattleContext.Instance.mIsRunning = true;
        });
    }

    private void EndBattle(bool isWin)
    {
        // After EndRound, a non-None battle result means the whole fight is over, so EndFight runs
        // before OnBattleEnd. Otherwise OnBattleEnd fires immediately, before mRoundIndx is
        // incremented below.
        ApiHelper.EndRound(mRoundIndx, isWin, (errCode) =>
        {
            // == 游戏不可后退 ==
            if (GameFunction.GetBattleResult() != FightCricketResult.None)
            {
                ApiHelper.EndFight((err) =>
                {
                    OnBattleEnd?.Invoke();
                });
            } 
            else
            {
                OnBattleEnd?.Invoke();
            }
            mRoundIndx++;
        });
    }

    /// <summary>
    /// 创建蛐蛐
    /// </summary>
    private void CreateCricket(CricketProperty cricketInfo, long UID, string id, bool isSelf)
    {
        // 1、创建基本节点
        GameObject cricket = GameObject.Instantiate<GameObject>(mCricketPrefab);
        GameUnitView gameUnitView = cricket.GetComponent<GameUnitView>();
        gameUnitView.mCrickInfo = cricketInfo;
        gameUnitView.mCricketUId = UID;
        gameUnitView.mCricketID = id;

        // 2、创建模型
        Static_Cricket_t crickInfoData = StaticDataInterface.Crickets.GetCricket(id);
        // The model prefab path comes from the cricket's ConfigResId. If the load returns null,
        // the error is logged and the cricket is still parented and placed, just without
        // UpdateMode.
        string guestPath = string.Format("Prefab/Cricket/{0}", crickInfoData.ConfigResId);
        var gest = ResourceManager.Instance.LoadResource<GameObject>(guestPath);
        gameUnitView.mGroupType = isSelf ? GroupType.FriendSide : GroupType.OppoSide;

        if (gest == null)
        {
            Debug.LogError("蛐蛐预制体资源不存在：" + id);
        }
        else
        {
            gameUnitView.UpdateMode(gest);
        }

        cricket.transform.SetParent(mBattleRoot.transform);
        // The side picks which start marker supplies both world position and rotation.
        cricket.transform.position = isSelf ? mSelfStartPosition.transform.position : mEnemyStartPosition.transform.position;
        cricket.transform.rotation = isSelf ? mSelfStartPosition.transform.rotation : mEnemyStartPosition.transform.rotation;
        // Reports the starting hp so the hp UI is filled as soon as each cricket exists.
        OnHpChanged?.Invoke(UID, cricketInfo.curHp, cricketInfo.maxHp);
    }

    /// <summary>
    /// Takes effect on the next Update, since the multiplier is read every frame.
    /// </summary>
    public void UpdateGameTimeScale(float timeScale)
    {
        mTimeScale = timeScale;
    }


    public void SkipQte()
    {
        mQteManagerCtrl.SkipQte();
    }

    public int GetCricketBaseFightPower(int maxHp, int momentum, int attack)
    {
        return GameFunction.GetCricketBaseFightPower(maxHp, momentum, attack);

    }
}
