/*
 * Fills one building row of an upgrade list from the player's saved building level and the static
 * building table, and sends upgrade requests for it. InitItem reads the current level, looks up
 * the entries for that level and the next, and picks a locked, upgradable or built view by
 * toggling the three root objects, tinting the icon and swapping sprites. ButtonClick asks
 * ApiHelper to upgrade. On success it calls InitItem again so the row shows the new level, then
 * plays a short effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingItemCtrl : MonoBehaviour
{
    public Image mIcon;
    public Image mName;
    public Text mLevel;
    public Text mDes;
    public Text mCurValue;
    public Text mNextValue;
    public Image mNextTittle;
    public Text mGoldValue;
    public Text mUnlockDes;

    public GameObject mUpLevelRoot;
    public GameObject mUnlockedRoot;
    public GameObject mAttributeRoot;

    public Image mBuildUPButton;

    public Sprite mBuildNameSprite;

    /// <summary>
    /// Indexed 0 while the building is at level 0 and 1 once it has a level, so it needs at least
    /// two sprites.
    /// </summary>
    public Sprite[] mBuildUp;

    /// <summary>
    /// Set only by InitItem, and ButtonClick sends it to the server, so InitItem has to run before
    /// the button can be used.
    /// </summary>
    private BuildingType mBuildingType;

    public GameObject mAnimObj;
    public Transform  mAnimObjRoot;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitItem(BuildingType buildingType)
    {
        this.mBuildingType = buildingType;
        // Level 0 stands for a building the player has no record of in
        // UserModel.Instance.mBuildings.
        int curLevel = 0;
        if (UserModel.Instance.mBuildings.ContainsKey(buildingType))
        {
            curLevel = UserModel.Instance.mBuildings[buildingType].level;
        }

        Static_Building_t curBuildInfo = StaticDataInterface.Building.GetBuildInfo(buildingType, curLevel);

        UnityHelper.UpdateSprite(Constant.res_path_build + curBuildInfo.ResIcon, mIcon);
        mIcon.SetNativeSize();

        // A RequireGameLevel of -1 on the current-level entry gives a fully hidden row: dark icon,
        // placeholder name and text, only the unlock root visible, and every other field left
        // untouched.
        if (curBuildInfo.RequireGameLevel == -1)
        {
            mIcon.color = new Color32(20, 20, 20, 200);
            mName.sprite = mBuildNameSprite;
            mName.SetNativeSize();

            mDes.text = " ? ? ? ? ? ? ";
            mUnlockDes.text = " ? ? ? ? ? ? ";
            mUpLevelRoot.SetActive(false);
            mAttributeRoot.SetActive(false);
            mUnlockedRoot.SetActive(true);
            return;
        }

        mLevel.text = curLevel.ToString();
        mDes.text = GameFunction.GetBuildingDes(mBuildingType);


        // Entry for the next level; null means the table has no further level, so the cost is
        // blanked and the upgrade root shown.
        Static_Building_t buildInfo =  StaticDataInterface.Building.GetBuildInfo(buildingType, curLevel+1);
        
        if (buildInfo != null)
        {
            mGoldValue.text = buildInfo.UpGradeGold.ToString();

            Static_GameLevel_t gameLevelInfo = StaticDataInterface.GameLevel.GetGameLevelInfo(buildInfo.RequireGameLevel);

            mUnlockDes.text = "通关" + gameLevelInfo.GroupName + gameLevelInfo.LevelName;

            // The requirement is met only when the player's levelID is strictly greater: with a
            // requirement of 5, levelID 5 shows the unlock root and 6 shows the upgrade root.
            // Later steps may override both.
            mUnlockedRoot.SetActive(UserModel.Instance.mGameLevelInfo.levelID <= buildInfo.RequireGameLevel);
            mUpLevelRoot.SetActive(UserModel.Instance.mGameLevelInfo.levelID > buildInfo.RequireGameLevel);
        }
        else
        {
            mGoldValue.text = " ";
            mUnlockedRoot.SetActive(false);
            mUpLevelRoot.SetActive(true);
        }


        int CurLv = curLevel;
        int CurAdd = GameFunction.GetBuildAddAttribute(mBuildingType, CurLv);
        int nextAdd = GameFunction.GetBuildAddAttribute(mBuildingType, CurLv+1);

        // RecoverHp ignores the table values and shows 6% per level, so level 2 displays +12% now
        // and +18% next.
        if (mBuildingType != BuildingType.RecoverHp)
        {
            mCurValue.text = "+" + CurAdd + "%";
            mNextValue.text = "+" + nextAdd + "%";
        }
        else
        {
            mCurValue.text = "+" + 6 * CurLv + "%";
            mNextValue.text = "+" + 6 * (CurLv+1) + "%";
        }
       

        // A next-level bonus of -1 marks the maximum level and overrides the upgrade-root choice
        // made above.
        mUpLevelRoot.SetActive(nextAdd != -1);
        // A built building gets its real name sprite, the second button sprite and the attribute
        // panel. At maximum level the button and next title are hidden and the next value is
        // replaced by a fixed label before returning.
        if (curLevel > 0)
        {
            UnityHelper.UpdateSprite(Constant.res_path_build + curBuildInfo.ResName, mName);
            mName.SetNativeSize();
            mBuildUPButton.sprite = mBuildUp[1];
            mBuildUPButton.SetNativeSize();
            mAttributeRoot.SetActive(true);
            mUnlockedRoot.SetActive(false);
            mIcon.color = new Color32(255, 255, 255, 255);
            if (nextAdd == -1)
            {
                mBuildUPButton.gameObject.SetActive(false);
                mNextTittle.gameObject.SetActive(false);
                mNextValue.text = "已满级";
                return;
            }

        }
        else
        {
            // An unbuilt building uses the first button sprite. The same strictly-greater levelID
            // rule decides between showing the next level's name with the upgrade root, or a dark
            // icon with placeholder text and the unlock root.
            mBuildUPButton.sprite = mBuildUp[0];
            mBuildUPButton.SetNativeSize();
            mAttributeRoot.SetActive(false);
            if (UserModel.Instance.mGameLevelInfo.levelID > buildInfo.RequireGameLevel)
            {
                mIcon.color = new Color32(255, 255, 255, 255);
                UnityHelper.UpdateSprite(Constant.res_path_build + buildInfo.ResName, mName);
                mName.SetNativeSize();
                mUnlockedRoot.SetActive(false);
                mUpLevelRoot.SetActive(true);
            }
            else
            {
                mIcon.color = new Color32(20, 20, 20, 200);
                mDes.text = " ? ? ? ? ? ";
                mName.sprite = mBuildNameSprite;
                mName.SetNativeSize();
                mUnlockedRoot.SetActive(true);
                mUpLevelRoot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Spawns a copy of mAnimObj at the local origin of mAnimObjRoot and destroys it one second
    /// later through CustomAnimCompoent.DelayEvent.
    /// </summary>
    private void PlayAnim()
    {
        GameObject animObj = GameObject.Instantiate(mAnimObj);
        animObj.transform.SetParent(mAnimObjRoot);
        animObj.transform.localPosition = Vector3.zero;
        animObj.transform.localScale = Vector3.one;
        animObj.AddComponent<CustomAnimCompoent>().DelayEvent(1f,()=> { GameObject.Destroy(animObj); });
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        // Only an errCode of 0 counts as success, and other codes do nothing here. On success the
        // row is rebuilt first, and then the new level is read back from UserModel for the
        // analytics call.
        ApiHelper.UpgradeBuilding(mBuildingType, (errCode) =>
        {
            if (errCode == 0)
            {
                DialogManager.Instance.AddTipDialog("升级成功");
                InitItem(mBuildingType);
                PlayAnim();
                
                int level = UserModel.Instance.mBuildings[mBuildingType].level;
                DataAnalyticsManager.Instance.UpgradeBuild(mBuildingType.ToString(), level);
            }
        } );

    }
}
