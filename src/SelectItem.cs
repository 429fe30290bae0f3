/*
 * One scene card: InitItem fills the background, up to two cricket icons, the cost, and the locked
 * or unlocked state from the scene's static data. Its buttons open the scene tip dialog or enter
 * the scene by ID.
 */
using System.Collections.Generic;
using SydaVan.Core;
using UnityEngine;
using UnityEngine.UI;

public class SelectItem : MonoBehaviour
{
    public Image mBg;
    public Text mGoldScene;
    public GameObject mLock;
    public GameObject mLight;
    public Image mCricketIcon1;
    public Image mCricketIcon2;
    public Text mLockTip;

    private int mSceneID;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitItem(int sceneID)
    {
        mSceneID = sceneID;
        Static_Catch_t catchScene = StaticDataInterface.CatchCricket.GetCatchInfo(sceneID);

        UnityHelper.UpdateSprite(Constant.res_path_select_cricket_bg + catchScene.BgIcon, mBg);
        mBg.SetNativeSize();
        List<string> cricketIDs = new List<string>();
        // Heterogeneous holds cricket IDs separated by ';'. Only the first two are shown, and the
        // second icon is hidden when there is only one.
        Utils.ParseStrings(catchScene.Heterogeneous, ref cricketIDs, ';');

        if (cricketIDs.Count > 0)
        {
            GameFunction.SetCricketInfo(cricketIDs[0], null, mCricketIcon1, null, null, null);
        }
        if (cricketIDs.Count > 1)
        {
            GameFunction.SetCricketInfo(cricketIDs[1], null, mCricketIcon2, null, null, null);
            mCricketIcon2.gameObject.SetActive(true);
        }
        else
        {
            mCricketIcon2.gameObject.SetActive(false);
        }

        // The unlock tip text is set only for scenes that require a level.
        if (catchScene.RequireGameLevel > 0)
        {
            Static_GameLevel_t groupInfo = StaticDataInterface.GameLevel.GetGameLevelInfo(catchScene.RequireGameLevel);
            mLockTip.text = "通关" + groupInfo.GroupName + groupInfo.LevelName;
        }

        mGoldScene.text = catchScene.CostGold.ToString();
        // Exactly one of lock and light is shown. A scene is locked while its required level is at
        // or above the user's levelID; for example, requirement 5 with levelID 5 is locked and
        // with levelID 6 is open.
        mLock.SetActive(catchScene.RequireGameLevel >= UserModel.Instance.mGameLevelInfo.levelID);
        mLight.SetActive(catchScene.RequireGameLevel < UserModel.Instance.mGameLevelInfo.levelID);
    }

    // button callback
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            // 场景提示
            case "tip":
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>
                    {
                        { "sceneID", mSceneID }
                    };
                    DialogManager.Instance.CreateDialog("UI/CatchCricket/SelectSceneTipDialog", dic);
                }
                break;
            case "entry":
                {
                    SelectScene();
                }
                break;
        }
    }

    // 选择场景
    private void SelectScene()
    {
        // Only the scene ID is passed on; the lock state and gold cost are not checked here.
        GameFunction.SelectCatchScene(mSceneID);
    }
}
