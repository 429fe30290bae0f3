/*
 * Battle result dialog: Start fills the UI from the stored battle result, calls
 * ApiHelper.ExitFight and plays the result animation; ButtonClick then leaves for the main scene,
 * naming in UserModel the dialog to open there. Button input is ignored until the animation
 * reports it has finished. On a win the gold buttons first claim the level reward, the second one
 * only after a rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗结算界面
/// </summary>
public class GameOverDialog : BaseDialog
{
    public Text mGoldValue;

    public Image[] mResultIcon;

    public BattleCricketItemCtrl[] mBattleCricketCtrl;

    public GameObject mWinButtons;

    public GameObject mLoseButtons;

    public GameOverAnimCtrl mAnimCtrl;


    // Use this for initialization
    void Start()
    {
        InitUI();

        ApiHelper.ExitFight(null);

        mAnimCtrl.PlayAnim();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void InitUI()
    {
        bool isWin = GameFunction.GetBattleResult() == FightCricketResult.Win;

        // Index 0 is the win icon and index 1 the loss icon; exactly one of them is shown.
        mResultIcon[0].gameObject.SetActive(isWin);
        mResultIcon[1].gameObject.SetActive(!isWin);

        mWinButtons.SetActive(isWin);
        mLoseButtons.SetActive(!isWin);

        if (isWin)
        {
            // The reward shown is the RewardGold of the level being fought, e.g. 50 becomes "+50".
            int gold = StaticDataInterface.GameLevel.GetGameLevelInfo(UserModel.Instance.mFightingLevelID).RewardGold;
            mGoldValue.text = "+" + gold;

            DataAnalyticsManager.Instance.Level(UserModel.Instance.mFightingLevelID, 1);
            DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_LevelReward);
        }
        else
        {
            mGoldValue.text = "0";
            // On a loss the whole gold row, the text's parent, is hidden.
            mGoldValue.transform.parent.gameObject.SetActive(false);

            DataAnalyticsManager.Instance.Level(UserModel.Instance.mFightingLevelID, 2);
        }

        // Each battle cricket control takes the cricket at the same index, so mOnWarCrickets needs
        // at least as many entries as there are controls.
        for(int i = 0; i<mBattleCricketCtrl.Length;i++)
            mBattleCricketCtrl[i].InitItem(i, UserModel.Instance.mOnWarCrickets[i]);
    }


    public void ButtonClick(string parameter)
    {
        // Clicks during the result animation are dropped without the click sound.
        if(!mAnimCtrl.mAnimIsPlayEnd)
        {
            return;
        }
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "close":
                // Each leaving case clears every dialog, starts a fade-out load of the main scene
                // and records which dialog path to open, all in the same call.
                DialogManager.Instance.DestroyAllDialog(null, false);

                GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);

                UserModel.Instance.mNeedOpenDialogName = "UI/GameLevel/GameLevelDialog";
                break;
            // On a non-zero error code the claim callback returns and the dialog stays open.
            case "gold1":
                ApiHelper.ReceiveGameLevelReward(false, (errCode) =>
                {
                    if (errCode != 0)
                    {
                        return;
                    }
                    DialogManager.Instance.DestroyAllDialog(null, false);

                    GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);

                    UserModel.Instance.mNeedOpenDialogName = "UI/GameLevel/GameLevelDialog";
                });
                break;
            case "gold3":
                // The reward is claimed with true only from the ad callback, so the dialog stays
                // if that callback does not run.
                GameFunction.ShowRewardAd(DataConstant.AdPosition_LevelReward, () =>
                {
                    ApiHelper.ReceiveGameLevelReward(true, (errCode) =>
                    {
                        if (errCode != 0)
                        {
                            return;
                        }
                        DialogManager.Instance.DestroyAllDialog(null, false);

                        GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);

                        UserModel.Instance.mNeedOpenDialogName = "UI/GameLevel/GameLevelDialog";
                    });
                });
              
                break;
            case "catch":
                DialogManager.Instance.DestroyAllDialog(null, false);

                GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);

                UserModel.Instance.mNeedOpenDialogName = "UI/CatchCricket/SelectCatchDialog";
                break;
            case "build":
                DialogManager.Instance.DestroyAllDialog(null, false);

                GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);

                UserModel.Instance.mNeedOpenDialogName = "UI/UpgradeBuild/BuildingUpGradeDialog";
                break;

        }



    }

}
