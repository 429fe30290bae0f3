/*
 * Runs the main screen: it shows gold and the current task, listens for gold and task update
 * messages, and opens feature dialogs from named button clicks. Start reads configured values (ad
 * stay time, unlock levels), registers the listeners that OnDestroy removes, and plays the entry
 * animation. After that animation it opens the on-hook reward dialog when the first-entry and
 * on-hook flags are set. Update polls the user model every frame to toggle the ad button, the two
 * lock images and the sign-in red point. The stall and build buttons read those lock images, so
 * their gating follows whatever Update last set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SydaVan.Core;

public class MainUiDialog : BaseDialog, IMessageHandler
{
    //广告冷却时间
    public Text mAdsDowmTime;
    public GameObject mAdsButton;
    /// <summary>
    /// Upper bound for the ad countdown; the ad button is visible only while the user model's
    /// countdown is at or below it.
    /// </summary>
    private int mAdsDownTime; //广告冷却时间
    //金币
    public Text mGold;
    public Text mOnHookGold;
    public Image mOnHookFullIcon;
    /// <summary>
    /// Start passes its PlayAnim a completion callback on first entry, or null on later entries.
    /// </summary>
    public MainUIAnim mMainAnim;

    public GameObject mSignInButton;
    public Image mRedSignIn;
    public Image mLockBuilding;
    public Image mLockStall;
    public Image mGameLevelPass;

    public GameObject mTaskObj;
    public Text mTaskDes;
    public GameObject mTaskAnim;
    public GameObject mGMToolRoot;
    /// <summary>
    /// Read in Start; Update and ButtonClick re-read the same config keys instead of these fields.
    /// </summary>
    private int mLockStallLevel;
    private int mLockBuildingLevel;
    private void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        // Both routes end in MessageCallbackHandler; OnDestroy removes them with
        // RemoveListenerAll.
        MessageManager.GetInstance().AddListener(Constant.MSG_UPDATE_GOLD, this);
        MessageManager.GetInstance().AddListener(Constant.MSG_UPDATE_TASK, this);
        mAdsDownTime = StaticDataInterface.Configs.GetIntDataById("AdsStayTime");
        mLockStallLevel = StaticDataInterface.Configs.GetIntDataById("OpenFunctionStall");
        mLockBuildingLevel = StaticDataInterface.Configs.GetIntDataById("OpenFunctionBuilding");
        UpdateGold();
        UpdateTask();
        Static_SignIn_t info = StaticDataInterface.SignIn.GetSignInInfo(UserModel.Instance.mSignInDayIndex);
        // The sign-in button is shown only when a sign-in entry exists for the current day index.
        mSignInButton.SetActive(info != null);
        // The on-hook reward dialog opens only after the entry animation finishes, and only on the
        // first entry into the main scene with the flag set. The flag is cleared here, after
        // MainScene has read it too, so it opens once.
        if (UserModel.Instance.mFirstEntryMainScene)
        {
            UserModel.Instance.mFirstEntryMainScene = false;
            mMainAnim.PlayAnim(() =>
            {
                if (UserModel.Instance.mOnHookIsOpened)
                {
                    OpenHookUI();
                    // Cleared after opening, so each setting of the flag opens the dialog this way
                    // once.
                    UserModel.Instance.mOnHookIsOpened = false;
                }
            });
        }
        else
        {
            mMainAnim.PlayAnim(null);
        }
        // The level-pass image and the GM tool root start hidden.
        mGameLevelPass.gameObject.SetActive(false);
        mGMToolRoot.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Reads the countdown every frame and formats it with GameFunction.GetTime while the
        // button is shown.
        if (UserModel.Instance.mAdsRewardDownTime <= mAdsDownTime)
        {
            mAdsDowmTime.text = GameFunction.GetTime(UserModel.Instance.mAdsRewardDownTime);
            mAdsButton.SetActive(true);
        }
        else
        {
            mAdsButton.SetActive(false);
        }

        // The lock image stays shown while the current level id is at or below the configured
        // level. Example: with a config of 5, level 5 keeps it shown and level 6 hides it.
        bool isOpenBuild = UserModel.Instance.mGameLevelInfo.levelID <= StaticDataInterface.Configs.GetIntDataById("OpenFunctionBuilding");
        // Comparing with activeSelf first means SetActive is called only when the state changes.
        if (mLockBuilding.gameObject.activeSelf != isOpenBuild)
        {
            mLockBuilding.gameObject.SetActive(isOpenBuild);
        }

        bool isOpenStall = UserModel.Instance.mGameLevelInfo.levelID <= StaticDataInterface.Configs.GetIntDataById("OpenFunctionStall");
        if (mLockStall.gameObject.activeSelf != isOpenStall)
        {
            mLockStall.gameObject.SetActive(isOpenStall);
        }

        // The red point shows while the player has not signed in.
        bool isNotShowRedPoint = !UserModel.Instance.mIsSignIn;
        if (mRedSignIn.gameObject.activeSelf != isNotShowRedPoint)
        {
            mRedSignIn.gameObject.SetActive(isNotShowRedPoint);
        }
    }

    private void OnDestroy()
    {
        MessageManager.GetInstance().RemoveListenerAll(this);
    }

    /// <summary>
    /// Routes other than gold and task updates are ignored.
    /// </summary>
    public void MessageCallbackHandler(string route, object msg, object msg0)
    {
        if (route == Constant.MSG_UPDATE_GOLD)
        {
            UpdateGold();
        }else if (route == Constant.MSG_UPDATE_TASK)
        {
            UpdateTask();
        }
    }


    private void UpdateGold()
    {
        mGold.text = UserModel.Instance.mGold.ToString();
    }

    private void UpdateTask()
    {
        // If no static task exists for the current id, the task panel is hidden entirely.
        var staticData = StaticDataInterface.Task.GetTask(UserModel.Instance.mTaskInfo.taskID);
        if (staticData == null)
        {
            mTaskObj.SetActive(false);
            return;
        }
        // Type 2 tasks show a fixed 0/1 or 1/1, depending only on whether the status is Complete.
        // Other types show progress; for example, 3 done of 5 reads "3/5".
        if(staticData.TaskType == 2)
        {
            if(UserModel.Instance.mTaskInfo.taskStatus == TaskStatus.Complete)
            {
                mTaskDes.text = staticData.Des + " " + "1/1";
            }
            else
            {
                mTaskDes.text = staticData.Des + " " + "0/1";
            }
        }
        else
        {
            mTaskDes.text = staticData.Des + " " +UserModel.Instance.mTaskInfo.curTimes + "/" + staticData.FinishCondition;
        }
        // The highlight runs only while the status is Complete, and the panel is hidden once the
        // status is GetReward.
        mTaskAnim.SetActive(UserModel.Instance.mTaskInfo.taskStatus == TaskStatus.Complete);

        if(UserModel.Instance.mTaskInfo.taskStatus == TaskStatus.GetReward)
        {
            mTaskObj.SetActive(false);
        }
        else
        {
            mTaskObj.SetActive(true);
        }
    }
    private void OpenHookUI()
    {
        DialogManager.Instance.CreateDialog("UI/OnHookReward/OnHookRewardDialog");
    }

    public void ButtonGMClick(int parameter)
    {
        switch (parameter)
        {
            case 10:
                // Each case passes the parameter times 60; for example, 30 becomes 1800. Any other
                // parameter does nothing.
                ServerData.Instance.UpdateOffLineDate(5 * 60 * 2);
                break;
            case 30:
                ServerData.Instance.UpdateOffLineDate(5 * 60 * 2 * 3);
                break;
            case 120:
                ServerData.Instance.UpdateOffLineDate(5 * 60 * 2 * 12);
                break;
            case 240:
                ServerData.Instance.UpdateOffLineDate(5 * 60* 2 * 24);
                break;
        }
    }
    public void ButtonClick(string param)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (param)
        {
            case "task":
                {
                    DialogManager.Instance.CreateDialog("UI/Task/TaskDialog");
                    DataAnalyticsManager.Instance.ButtonClick(DataConstant.ButtonType_Task);
                    break;
                }
            case "onhook":
                {
                    // On-hook and sign-in both refuse to open when WorldTimeManager reports the
                    // world time as not safe, and show a network tip instead.
                    if (!WorldTimeManager.Instance.IsWorldTimeSafe())
                    {
                        DialogManager.Instance.AddTipDialog("该功能需要联网，请检查网络状态");
                        return;
                    }
                    OpenHookUI();
                    break;
                }
            case "signIn":
                {
                    if (!WorldTimeManager.Instance.IsWorldTimeSafe())
                    {
                        DialogManager.Instance.AddTipDialog("该功能需要联网，请检查网络状态");
                        return;
                    }
                    DialogManager.Instance.CreateDialog("UI/SignIn/SignInDialog");
                    DataAnalyticsManager.Instance.ButtonClick(DataConstant.ButtonType_SignIn);
                    break;
                }
            case "ads":
                {
                    DialogManager.Instance.CreateDialog("UI/AdsReward/AdsRewardDialog");
                    break;
                }

            case "Catch":
                {
                    DialogManager.Instance.CreateDialog("UI/CatchCricket/SelectCatchDialog");
                    break;
                }
            case "sample":
                {
                    DialogManager.Instance.CreateDialog("UI/Sample/SampleDialog");
                    break;
                }
            case "MyCricket":
                {
                    DialogManager.Instance.CreateDialog("UI/MyCricket/MyCricketDialog");
                    DataAnalyticsManager.Instance.ButtonClick(DataConstant.ButtonType_CricketList);
                    break;
                }
            case "stall":
                {
                    // Gated on the lock image set by Update. While locked, the tip names the group
                    // and level of the game level whose id equals the configured unlock value.
                    if (!mLockStall.gameObject.activeSelf)
                    {
                        DialogManager.Instance.CreateDialog("UI/Stall/StallDialog");
                        DataAnalyticsManager.Instance.ButtonClick(DataConstant.ButtonType_Sell);
                    }
                    else
                    {
                        int id = StaticDataInterface.Configs.GetIntDataById("OpenFunctionStall");
                        Static_GameLevel_t staticData = StaticDataInterface.GameLevel.GetGameLevelInfo(id);
                        DialogManager.Instance.AddTipDialog("通关" + staticData.GroupName + staticData.LevelName + "解锁");
                    }
                    break;
                }   
            case "build":
                {
                    // Uses the same gating as stall, with the building lock image and the building
                    // unlock config.
                    if (!mLockBuilding.gameObject.activeSelf)
                    {
                        DialogManager.Instance.CreateDialog("UI/UpgradeBuild/BuildingUpGradeDialog");
                        DataAnalyticsManager.Instance.ButtonClick(DataConstant.ButtonType_UpgradeBuild);
                    }
                    else
                    {
                        int id = StaticDataInterface.Configs.GetIntDataById("OpenFunctionBuilding");
                        Static_GameLevel_t staticData = StaticDataInterface.GameLevel.GetGameLevelInfo(id);
                        DialogManager.Instance.AddTipDialog("通关" + staticData.GroupName + staticData.LevelName + "解锁");
                    }
                    break;
                }   
            case "setting":
                {
                    DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog");
                    break;
                }

            case "ChangeName":
                {
                    DialogManager.Instance.CreateDialog("UI/NickName/NickNameDialog");
                    break;
                }

            case "passLevel":
                {
                    // Sends the level-pass request directly, without opening a dialog.
                    ApiHelper.PassGameLevel();
                    break;
                }

            case "fight":
                {
                    DialogManager.Instance.CreateDialog("UI/GameLevel/GameLevelDialog");
                    DataAnalyticsManager.Instance.ButtonClick(DataConstant.ButtonType_Match);
                    break;
                }
        }
    }
}
