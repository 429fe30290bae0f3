/*
 * Drives the main courtyard scene. Building sprites and animation objects follow each building's
 * level, decorations unlock from the total of building levels, and an idle-reward icon shows how
 * much idle gold has built up. Start subscribes to building-upgrade and idle-gold messages, whose
 * handler redraws those views, and opens the main UI dialog plus any pending dialog. It also
 * schedules a one-off ads-reward check and a repeating idle-gold refresh. Building clicks go
 * through BuildingClick to OpenBuilding, which opens the upgrade dialog only past level gates and
 * otherwise shows a random tip.
 */
using System.Collections.Generic;
using DG.Tweening;
using SydaVan.Core;
using UnityEngine;
using UnityEngine.UI;

public class MainScene : CustomBehaviour,IMessageHandler
{

    public SpriteRenderer mTreeBg;
    public SpriteRenderer mCountyardBg;

    public GameObject mBuildRoot;
    public SpriteRenderer mHpIcon;
    public SpriteRenderer mAttackIcon;
    public SpriteRenderer mMomentumIcon;
    public SpriteRenderer mRecoverHpIcon;
    public SpriteRenderer mFightAgeIcon;
    public GameObject mHpAnims;
    public GameObject[] mAttackAnims;
    public GameObject[] mMomentumAnims;
    public GameObject[] mRecoverAnims;
    public GameObject[] mFightAgeAnims;
    public SpriteRenderer mOnHookIcon;
    public Sprite[] mOnHookSprites;
    public GameObject mOnHoonAnimRoot;

    public GameObject[] mOrnamentRoots;

    public Transform mFlyRoot;
    public GameObject mFlyObj;
    /// <summary>
    /// Counts down in Update. The first bird comes after 3 seconds, and later ones after a value
    /// from UnityHelper.RandomRange(30, 60).
    /// </summary>
    private float mCurFlyIntervalTimer = 3;

    // 次游戏层级建筑提示
    private List<string> mBuildTip = new List<string>()
    {
        "这里看起来有些破旧",
        "感觉这里可以装饰一下",
        "这里要怎么装饰呢",
        "有时间要好好整理一下",
        "这里好像可以造些什么",
    };

    /// <summary>
    /// Listeners are registered before the first refresh so later upgrades and idle-gold changes
    /// reach MessageCallbackHandler; OnDestroy removes them.
    /// </summary>
    void Start()
    {
        // 建筑
        MessageManager.GetInstance().AddListener(Constant.MSG_NOTIFY_UPGRADE_BUILDING, this);
        MessageManager.GetInstance().AddListener(Constant.MSG_UPDATE_ONHOOK_GOLD, this);

        UpdateOnHookGold();
        // All ornaments start hidden and RefreshBuildIng then turns on only the unlocked ones.
        for (int i = 0; i < mOrnamentRoots.Length; i++)
        {
            mOrnamentRoots[i].SetActive(false);
        }
        RefreshBuildIng();

        // Both branches open MainUiDialog; only the first-entry branch plays the courtyard intro
        // animation before it.
        if (UserModel.Instance.mFirstEntryMainScene)
        {
            PlayAnim();
            DialogManager.Instance.CreateDialog("UI/MainUI/MainUiDialog");
        } 
        else
        {
            DialogManager.Instance.CreateDialog("UI/MainUI/MainUiDialog");
        }

        // The pending dialog opens on top of the main UI and the name is cleared so it opens only
        // once.
        if (!string.IsNullOrEmpty(UserModel.Instance.mNeedOpenDialogName))
        {
            DialogManager.Instance.CreateDialog(UserModel.Instance.mNeedOpenDialogName);
            UserModel.Instance.mNeedOpenDialogName = "";
        } 


        // 进入游戏检测广告奖励
        StartSchedulerOnce(() =>
        {
            // Runs once 0.1 s after Start. It is skipped while a guide step is active or after the
            // ads dialog has been shown. Otherwise the dialog opens once mAdsRewardDownTime
            // exceeds the AdsStayTime config, and the flag is set.
            // UserModel.UpdateAdsRewardDownTime clears that flag when the countdown grows.
            if (GuideManager.Instance.GetCurGuideItem() != null)
            {
                return;
            }
            if (UserModel.Instance.mIsShowAdsReward)
            {
                return;
            }
            if (UserModel.Instance.mAdsRewardDownTime > StaticDataInterface.Configs.GetIntDataById("AdsStayTime"))
            {
                DialogManager.Instance.CreateDialog("UI/AdsReward/AdsRewardDialog");
                UserModel.Instance.mIsShowAdsReward = true;
            }
        } , 0.1f);

       // Re-evaluates the idle-gold icon every ONHOOK_REWARD_INTERVAL even without a message.
       StartScheduler(() =>
        {
            UpdateOnHookGold();
        },Constant.ONHOOK_REWARD_INTERVAL);
        AudioManager.Instance.PlayBgMusic("Sound/mainBgm",true,0.5f);
    }

    /// <summary>
    /// Bird timer; AddFlyBird is called and the timer is reset only when it reaches zero.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        mCurFlyIntervalTimer -= Time.deltaTime;
        if (mCurFlyIntervalTimer <= 0)
        {
            AddFlyBird();
            mCurFlyIntervalTimer = UnityHelper.RandomRange(30, 60);
        }
    }

    void OnDestroy()
    {
        MessageManager.GetInstance().RemoveListenerAll(this);
    }

    /// <summary>
    /// maxReward is the idle gold at the cap: speed * MAX_ONHOOK_GRAND_TOTAL / interval. progress
    /// is the current reward as a whole percent of it. Example: speed 10, total 3600 and interval
    /// 60 give 600, so a reward of 300 gives 50, which selects sprite 1. Up to 0 selects sprite 0,
    /// up to 50 sprite 1, below 100 sprite 2, and otherwise sprite 3 with the animation on.
    /// mOnHookSprites needs at least four entries.
    /// </summary>
    private void UpdateOnHookGold()
    {
        int maxReward = ServerData.Instance.GetOnHookRewardAddSpeed() * Constant.MAX_ONHOOK_GRAND_TOTAL / Constant.ONHOOK_REWARD_INTERVAL;
        var seconed =  GameFunction.GetOnHookReward(UserModel.Instance.mLastReceiveOnHookTimestamp);
        int progress = seconed * 100 / maxReward;

        if (progress <= 0)
        {
            mOnHookIcon.sprite = mOnHookSprites[0];
            mOnHoonAnimRoot.SetActive(false);
        }
        else if (progress <= 50)
        {
            mOnHookIcon.sprite = mOnHookSprites[1];
            mOnHoonAnimRoot.SetActive(false);
        }
        else if (progress < 100)
        {
            mOnHookIcon.sprite = mOnHookSprites[2];
            mOnHoonAnimRoot.SetActive(false);
        } else
        {
            mOnHookIcon.sprite = mOnHookSprites[3];
            mOnHoonAnimRoot.SetActive(true);
        }
        
    }

    /// <summary>
    /// The tree background gets a CustomAnimCompoent move between its position and 4.34 units lower
    /// over 0.5. The courtyard and building root then get 0.7 fades, with time = 0.3 passed as
    /// their second argument.
    /// </summary>
    private void PlayAnim()
    {
        float time = 0;

        var treeBgOriglePosition = mTreeBg.transform.position;
        var treeBgTargetPosition = treeBgOriglePosition + new Vector3(0, -4.34f, 0);
        mTreeBg.gameObject.AddComponent<CustomAnimCompoent>()
            .MoveLocalPosition(treeBgTargetPosition, treeBgOriglePosition, 0.5f);
        time += 0.3f;
        mCountyardBg.gameObject.AddComponent<CustomAnimCompoent>()
            .FadeIn(0.7f, time);
        mBuildRoot.AddComponent<CustomAnimCompoent>()
            .FadeInAll(0.7f, time);
    }

    

    /// <summary>
    /// Upgrade messages redraw buildings; idle-gold messages redraw the idle icon.
    /// </summary>
    public void MessageCallbackHandler(string route, object msg, object msg0)
    {
        if (route == Constant.MSG_NOTIFY_UPGRADE_BUILDING)
        {
            RefreshBuildIng();
            return;
        }
        if (route == Constant.MSG_UPDATE_ONHOOK_GOLD)
        {
            UpdateOnHookGold();
        }
    }

    private void AddFlyBird()
    {
    }

    /// <summary>
    /// Every building in mBuildings counts toward the total, which is divided by 5 with integer
    /// math. Levels 3, 4, 2, 5 and 6 sum to 20, so ornaments 0 to 3 show and the rest hide.
    /// </summary>
    private void RefreshBuildIng()
    {
        SetBuildIcon(BuildingType.UpHp);
        SetBuildIcon(BuildingType.UpAttack);
        SetBuildIcon(BuildingType.UpMomentum);
        SetBuildIcon(BuildingType.RecoverHp);
        SetBuildIcon(BuildingType.LowerFightAgeProbability);

        int totalLevel = 0;
        foreach (var item in UserModel.Instance.mBuildings)
        {
            totalLevel += item.Value.level;
        }
        totalLevel /= 5;
        for (int i = 0; i < mOrnamentRoots.Length; i++) 
        {
            mOrnamentRoots[i].SetActive(i < totalLevel);
        }
    }

    /// <summary>
    /// The indexer needs an entry for buildType in mBuildings. animIndex is the last character of
    /// ResMainScene, so that name must end in a digit or int.Parse throws. A name ending in 3
    /// activates only element 2 for attack, momentum and fight age. For RecoverHp, elements 0 to 2
    /// all stay on. UpHp only updates its sprite.
    /// </summary>
    private void SetBuildIcon(BuildingType buildType)
    {
        var level = UserModel.Instance.mBuildings[buildType].level;
        Static_Building_t buildinfo = StaticDataInterface.Building.GetBuildInfo(buildType, level);
        int animIndex = int.Parse(buildinfo.ResMainScene.Substring(buildinfo.ResMainScene.Length-1));
        switch (buildType)
        {
            case BuildingType.UpHp:
                UnityHelper.UpdateSprite(Constant.res_path_build + buildinfo.ResMainScene , mHpIcon);
                break;
            case BuildingType.UpAttack:
                UnityHelper.UpdateSprite(Constant.res_path_build + buildinfo.ResMainScene , mAttackIcon);
                for (int i = 0; i < mAttackAnims.Length; i++)
                {
                    mAttackAnims[i].SetActive(i == (animIndex - 1));
                }
                break;
            case BuildingType.UpMomentum:
                UnityHelper.UpdateSprite(Constant.res_path_build + buildinfo.ResMainScene, mMomentumIcon);
                for (int i = 0; i < mMomentumAnims.Length; i++)
                {
                    mMomentumAnims[i].SetActive(i == (animIndex - 1));
                }
                break;
            case BuildingType.RecoverHp:
                UnityHelper.UpdateSprite(Constant.res_path_build + buildinfo.ResMainScene , mRecoverHpIcon);
                for (int i = 0; i < mRecoverAnims.Length; i++)
                {
                    mRecoverAnims[i].SetActive(i <= (animIndex - 1));
                }
                break;
            case BuildingType.LowerFightAgeProbability:
                UnityHelper.UpdateSprite(Constant.res_path_build + buildinfo.ResMainScene, mFightAgeIcon);
                for (int i = 0; i < mFightAgeAnims.Length; i++) 
                {
                    mFightAgeAnims[i].SetActive(i == (animIndex - 1));
                }
                break;
        }
    }

    public void OnHookClick()
    {
        DialogManager.Instance.CreateDialog("UI/OnHookReward/OnHookRewardDialog");
    }


    /// <summary>
    /// 打开建筑弹窗
    /// </summary>
    /// <param name="buildType"></param>
    private void OpenBuilding(BuildingType buildType)
    {
        // Two gates must pass: levelID above the OpenFunctionBuilding config, and above the
        // level-0 RequireGameLevel of that building. None or a failed gate shows a random tip from
        // mBuildTip instead.
        bool isOpen = UserModel.Instance.mGameLevelInfo.levelID > StaticDataInterface.Configs.GetIntDataById("OpenFunctionBuilding");
        if (buildType == BuildingType.None || !isOpen)
        {
            DialogManager.Instance.AddTipDialog(mBuildTip[UnityHelper.RandomRange(0, mBuildTip.Count)]);
            return;
        }

        Static_Building_t buildinfo = StaticDataInterface.Building.GetBuildInfo(buildType, 0);
        if (UserModel.Instance.mGameLevelInfo.levelID <= buildinfo.RequireGameLevel)
        {
            DialogManager.Instance.AddTipDialog(mBuildTip[UnityHelper.RandomRange(0, mBuildTip.Count)]);
            return;
        }

        // The same upgrade dialog opens for every building type; buildType is not passed to it.
        DialogManager.Instance.CreateDialog("UI/UpgradeBuild/BuildingUpGradeDialog");
    }

    /// <summary>
    /// Maps click parameters, spelled as they stand, to building types; any other string falls back
    /// to None, which shows a tip.
    /// </summary>
    public void BuildingClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "hp":
                OpenBuilding(BuildingType.UpHp); 
                break;
            case "attack":
                OpenBuilding(BuildingType.UpAttack); 
                break;
            case "fightAge":
                OpenBuilding(BuildingType.LowerFightAgeProbability); 
                break;
            case "momentue":
                OpenBuilding(BuildingType.UpMomentum); 
                break;
            case "recover":
                OpenBuilding(BuildingType.RecoverHp); 
                break;
            default:
                OpenBuilding(BuildingType.None);
                break;
        }
    }
}
