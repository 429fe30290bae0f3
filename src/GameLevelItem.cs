/*
 * Shows one level node on a map page. GameLevelPage passes the level ID, its point index and
 * whether it is the group's last level, and InitItem sets the node's name, icon skin, selection
 * marker and label offset from those. While the marker is visible, Update bobs it up and down each
 * frame. A click is accepted only for the player's current level, which closes the map dialog and
 * opens battle preparation; earlier and later levels show a tip instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLevelItem : MonoBehaviour {

    public Image mLevelIcon;
    public Text mLevelName;
    public Image mSelectFlag;

    public Sprite[] mLevelPassIcons;
    public Sprite[] mLevelLastIcons;

    /// <summary>
    /// Phase of the marker's bob; it grows by 0.05 each frame and is never reset.
    /// </summary>
    private float radian;
    int mGameLevelID;
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        if (!mSelectFlag.gameObject.activeSelf)
        {
            return;
        }

        radian += 0.05f;
        float dis = Mathf.Cos(radian) * 0.95f;
        // Adds a cosine step instead of setting a position, so the marker swings about its start
        // by roughly 0.95 / 0.05 = 19 units, one cycle every 2π / 0.05 ≈ 126 frames.
        mSelectFlag.transform.localPosition += new Vector3(0,dis,0);
    }

    public void InitItem(int levelID,int poingIndex,bool isLast)
    {
        mGameLevelID = levelID;
        Static_GameLevel_t gameLevelInfo = StaticDataInterface.GameLevel.GetGameLevelInfo(levelID);

        mLevelName.text = gameLevelInfo.LevelName;

        mSelectFlag.gameObject.SetActive(levelID == UserModel.Instance.mGameLevelInfo.levelID);

        // The skin comes from the player's current group, not from this level's group, and cycles
        // through the icon arrays. mLevelLastIcons must be at least as long as mLevelPassIcons.
        int skinID = UserModel.Instance.mGameLevelInfo.groupID % mLevelPassIcons.Length;

        if(levelID < UserModel.Instance.mGameLevelInfo.levelID)
        {
            mLevelIcon.sprite = mLevelPassIcons[skinID];
            mLevelIcon.SetNativeSize();
        }

        // This runs after the passed-icon check, so the last level shows the last-level icon even
        // when it has been passed.
        if (isLast)
        {
            mLevelIcon.sprite = mLevelLastIcons[skinID];
            mLevelIcon.SetNativeSize();
        }
        // Point indices 6 to 9 mirror the label's parent horizontally, and point 20 moves it down
        // 100 units; other indices keep the prefab placement.
        if(poingIndex >= 6 && poingIndex <= 9)
        {
            Vector3 localPos = mLevelName.transform.parent.localPosition;
            mLevelName.transform.parent.localPosition = new Vector3(-localPos.x, localPos.y,localPos.z);
        }
        else if (poingIndex == 20)
        {
            Vector3 localPos = mLevelName.transform.parent.localPosition;
            mLevelName.transform.parent.localPosition = new Vector3(localPos.x, localPos.y- 100, localPos.z);
        }
    }

    public void ButtonClick()
    {
        if(UserModel.Instance.mGameLevelInfo.levelID > mGameLevelID)
        {
            DialogManager.Instance.AddTipDialog("不能重复挑战关卡");
            return;
        }
        else if(UserModel.Instance.mGameLevelInfo.levelID < mGameLevelID)
        {
            DialogManager.Instance.AddTipDialog("请先通关上一个关卡");
            return;
        }
        DialogManager.Instance.DestroyDialog("UI/GameLevel/GameLevelDialog");
        DialogManager.Instance.CreateDialog("UI/Battle/ReadyBattleDialog");
    }
}
