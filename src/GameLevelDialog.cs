/*
 * Builds the level map dialog. On start it labels a row of chapter tabs around the player's
 * current group, then creates the map content. That content is either one page for the current
 * group or, when the stored level has moved past the last level of a group, two stacked pages that
 * the finals animation scrolls between. ApiHelper.UpdateFightGameLevelID is called once setup is
 * done. Guide step "2_2" rebuilds the map as five stacked pages with a paused reveal animation,
 * step "2_3" resumes it, and ButtonClick routes the close, start-fight and reward buttons to
 * dialog creation or destruction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLevelDialog : BaseDialog {
    public GameObject mGroupRoot;
    public List<Image> mGroupNameBg;
    public List<Text> mGroupName;
    public List<Text> mGroupID;

    public Transform mPageRoot;
    public GameObject mGameLevelPage;
    /// <summary>
    /// Holds the single page created by InitUI; StartGuideEvent destroys it before building its own
    /// pages. The two-page path in InitLastLevelUI never sets it.
    /// </summary>
    private GameObject mCurGameLevel;

    public GamelevelAnim mGamelevelAnim;

    public GameObject mGuoGuanZhanJiangAnim;

    // Use this for initialization
    void Start () {
        GameLevelInfo curGameLevelInfo = UserModel.Instance.mGameLevelInfo;


        // Tabs start at group 1 until the current group passes 4; then the window slides so the
        // current group stays on the fourth tab. For example, group 7 gives startTab 4, so the
        // tabs show 4 up to 3 plus the tab count.
        int startTab = 1;
        if (curGameLevelInfo.groupID > 4)
        {
            startTab += (curGameLevelInfo.groupID - 4);
        }

        // The three tab lists are indexed together, so mGroupName and mGroupID must be at least as
        // long as mGroupNameBg. mGroupID receives the group's name text and mGroupName its number.
        for (int i = 0; i < mGroupNameBg.Count; i++)
        {
            int index = startTab + i;
            mGroupID[i].text = StaticDataInterface.GameLevel.GetGroupName(index);

            mGroupName[i].text = index.ToString();

            // The current group's tab is drawn at full colour and full scale; the rest are tinted
            // and shrunk to 75%.
            if (UserModel.Instance.mGameLevelInfo.groupID == index)
            {
                mGroupNameBg[i].color = new UnityEngine.Color32(255, 255, 255, 255);
                mGroupNameBg[i].transform.localScale = Vector3.one;
            }
            else
            {
                mGroupNameBg[i].color = new UnityEngine.Color32(156, 148, 128, 255);
                mGroupNameBg[i].transform.localScale = Vector3.one * 0.75f;
            }
        }

        var isLastID = StaticDataInterface.GameLevel.IsLastLevelID(UserModel.Instance.mFightingLevelID);

        // A stored level ID beyond the fighting level, where the fighting level is the last in its
        // data, leads to the two-page transition.
        if (UserModel.Instance.mGameLevelInfo.levelID > UserModel.Instance.mFightingLevelID && isLastID) {
            InitLastLevelUI();
        }
        else {
            InitUI();
        }

        ApiHelper.UpdateFightGameLevelID(null);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void InitUI()
    {
        mCurGameLevel = GameObject.Instantiate(mGameLevelPage);
        mCurGameLevel.transform.SetParent(mPageRoot);
        mCurGameLevel.transform.localScale = Vector3.one;
        mCurGameLevel.transform.localPosition = Vector3.zero;
        mCurGameLevel.GetComponent<GameLevelPage>().InitItem(UserModel.Instance.mGameLevelInfo.groupID);
    }

    void InitLastLevelUI()
    {
        //上一关的组ID
        var lastGameLevelGroup = StaticDataInterface.GameLevel.GetGameLevelInfo(UserModel.Instance.mFightingLevelID).GroupID;
        
        //上一关的下一组关卡数
        var nextGroupCurCount = StaticDataInterface.GameLevel.GetGroupLevels(lastGameLevelGroup + 1).Count;
        // If the next group has no levels there is nothing to scroll to, so the single
        // current-group page is shown instead.
        if (nextGroupCurCount <= 0) {
            InitUI();
            return;
        }

        var pages = 2;
        for (int i = 0; i < pages; i++)
        {
            var curGameLevel = GameObject.Instantiate(mGameLevelPage);
            curGameLevel.transform.SetParent(mPageRoot);
            curGameLevel.transform.localScale = Vector3.one;
            // Pages are stacked 1920 units apart vertically: page 0 is the finished group and page
            // 1 is the next group above it.
            curGameLevel.transform.localPosition = Vector3.zero + new Vector3(0, 1920 * i);
            curGameLevel.GetComponent<GameLevelPage>().InitItem(lastGameLevelGroup + i);
        }
        
        mGamelevelAnim.PlayFinals();
    }

    public void StartGuideEvent(string parameter)
    {
        // Only the single InitUI page is destroyed; pages made by InitLastLevelUI are not kept in
        // mCurGameLevel.
        if (parameter == "2_2" && mCurGameLevel != null)
        {
            GameObject.Destroy(mCurGameLevel);
        }

        if(parameter == "2_2")
        {
            int groupID = UserModel.Instance.mGameLevelInfo.groupID;
            int index = groupID;
            for (int i = 0; i < 5; i++)
            {
                // Page i shows the chapter i after the current one; past the last chapter with
                // levels, the last one is shown again.
                if (StaticDataInterface.GameLevel.GetGroupLevels(groupID + i).Count > 0)
                {
                    index = groupID + i;
                }

                var curGameLevel = GameObject.Instantiate(mGameLevelPage);
                curGameLevel.transform.SetParent(mPageRoot);
                curGameLevel.transform.localScale = Vector3.one;
                curGameLevel.transform.localPosition = Vector3.zero + new Vector3(0, 1920 * i);
                curGameLevel.GetComponent<GameLevelPage>().InitItem(index);
            }

            // The intro plays at once, while PauseAnim builds the map reveal tweens and holds them
            // until EndGuideEvent with "2_3" calls PlayAnim.
            mGamelevelAnim.PlayStartAnim();
            mGamelevelAnim.PauseAnim();
        }
    }

    public void EndGuideEvent(string parameter)
    {
        if(parameter == "2_3")
        {
            mGamelevelAnim.PlayAnim();
        }
    }
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                {
                    DialogManager.Instance.DestroyDialog(this);
                    break;
                }
            case "startFight":
                {
                    DialogManager.Instance.DestroyDialog(this);
                    DialogManager.Instance.CreateDialog("UI/Battle/ReadyBattleDialog");
                    break;
                }
            case "reward":
                {
                    // Opens the reward list on top without closing this dialog.
                    DialogManager.Instance.CreateDialog("UI/GameLevel/GameLevelRewardDialog");
                    break;
                }
            default:
                break;
        }
    }
  

}
