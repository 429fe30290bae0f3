/*
 * Shows one building's level, upgrade cost, unlock requirement and bonus, and sends upgrade
 * requests. Start reads the building type passed in as the dialog parameter, then InitUI fills
 * every field from the player's model and from the static building and game-level tables. A
 * successful upgrade reruns InitUI, so the same fields then show the new level. The close and
 * all-buildings buttons both destroy this dialog; the all-buildings button also opens the building
 * upgrade list in its place.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingInfoDialog : BaseDialog
{
    public Image mBuildingIcon;                         // 建筑图标
    public Image mBuildName;                            // 建筑名称
    public Text mCostGold;                              // 升级花费铜币
    public Text mBuildingLevel;                         // 建筑等级
    public Text mBuildingCondition;                     // 开启条件
    public Text mUpAttributeDes;                        // 加成属性描述
    public Text mBuildAddValue;                         // 加成属性值

    public Sprite[] mBuildSprites;                      // 建筑图标
    public Sprite[] mBuildNameSprites;                  // 建筑名称

    public Image[] mButtonUP;                           // 升级按钮

    private BuildingType mBuildingType;

    // Start is called before the first frame update
    void Start()
    {
        // The caller must supply "buildingType" when it creates the dialog, because InitUI reads
        // this field right after.
        mBuildingType = (BuildingType)GetParameter("buildingType");

        InitUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void InitUI()
    {
        // The sprite arrays are indexed from zero while building type values are offset by one, so
        // a type whose integer value is 1 uses element 0. Both arrays must therefore be ordered by
        // type.
        mBuildingIcon.sprite = mBuildSprites[(int)mBuildingType - 1];

        mBuildName.sprite = mBuildNameSprites[(int)mBuildingType - 1];

        // The player's buildings are indexed by type, so an entry for this type must exist.
        int buildingLevel = UserModel.Instance.mBuildings[mBuildingType].level;

        mBuildingLevel.text = buildingLevel.ToString();

        // The static row for the current level supplies both the upgrade cost and the game level
        // needed to upgrade from it.
        Static_Building_t buildInfo = StaticDataInterface.Building.GetBuildInfo(mBuildingType, buildingLevel);

        mCostGold.text = buildInfo.UpGradeGold.ToString();

        // 显示条件
        mBuildingCondition.gameObject.SetActive(UserModel.Instance.mGameLevelInfo.levelID < buildInfo.RequireGameLevel);

        // The requirement text is filled even when it is hidden, and names the group and level
        // that must be cleared.
        Static_GameLevel_t gameLevelInfo = StaticDataInterface.GameLevel.GetGameLevelInfo(buildInfo.RequireGameLevel);

        mBuildingCondition.text = "通关" + gameLevelInfo.GroupName + gameLevelInfo.LevelName;

        // 加成属性
        int value = GameFunction.GetBuildAddAttribute(mBuildingType, buildingLevel);
        // The next level's bonus decides the display. A value of zero or less is read as no
        // further level, so the max-level suffix replaces the next value.
        int nextValue = GameFunction.GetBuildAddAttribute(mBuildingType, buildingLevel + 1);

        mUpAttributeDes.text = GameFunction.GetBuildingDes(mBuildingType);

        // Health recovery shows a plain number, and every other building shows a percentage. For
        // example, values 5 and 8 render as 5% followed by 8% marked as the next level.
        if (mBuildingType == BuildingType.RecoverHp)
        {
            if (nextValue <= 0)
            {
                mBuildAddValue.text = string.Format("<color=#FFB14C>{0}</color><color=#FF4949>(已满级)</color>", value);
            }
            else
            {
                mBuildAddValue.text = string.Format("<color=#FFB14C>{0}</color> - <color=#FF4949>{1}(下一级)</color>", value, nextValue);
            }
        }
        else
        {
            if (nextValue <= 0)
            {
                mBuildAddValue.text = string.Format("<color=#FFB14C>{0}%</color><color=#FF4949>(已满级)</color>", value);
            }
            else
            {
                mBuildAddValue.text = string.Format("<color=#FFB14C>{0}%</color> - <color=#FF4949>{1}%(下一级)</color>", value, nextValue);
            }
        }

        
        // 升级按钮的状态
        if (UserModel.Instance.mGameLevelInfo.levelID < buildInfo.RequireGameLevel)
        {
            // Both upgrade button images drop to half alpha while the requirement is unmet. Only
            // their colour changes here.
            mButtonUP[0].color = new Color(1, 1, 1, 0.5f);
            mButtonUP[1].color = new Color(1, 1, 1, 0.5f);
        }
        else
        {

            mButtonUP[0].color = new Color(1, 1, 1, 1f);
            mButtonUP[1].color = new Color(1, 1, 1, 1f);
        }
    }

    // 按钮点击
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "close":           // 关闭
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "upgrade":         // 升级
                // A nonzero error code ends the callback with no change. On success, InitUI
                // rereads the model and static data, so the dialog shows whatever level the model
                // then holds.
                ApiHelper.UpgradeBuilding(mBuildingType, (errCode) => 
                {
                    if(errCode != 0)
                    {
                        return;
                    }

                    DialogManager.Instance.AddTipDialog("升级成功");

                    InitUI();
                });
                break;
            case "allBuild":        // 所有建筑
                DialogManager.Instance.DestroyDialog(this);
                DialogManager.Instance.CreateDialog("UI/UpgradeBuild/BuildingUpGradeDialog");
                break;
        }
    }
}
