using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stall slot that shows one of three states: a listed cricket with its countdown or sell
/// button, a free slot that opens the cricket picker, or the next locked slot with its unlock level
/// and price. mCricketUID links the slot to a cricket in the player's model and is -1 for free and
/// locked slots. Update calls InitCricketInfo every frame, so the countdown text refreshes
/// continuously and the sell button appears once the countdown reaches zero. Callbacks passed to
/// other dialogs switch the slot back to the listed or free state.
/// </summary>
public class StallItem : MonoBehaviour
{
    // 蛐蛐ID
    private long mCricketUID;

    public Image mCricketIcon;                      // 蛐蛐图标
    public Text mSellGold;                          // 出售金额
    public Text mSellDownTime;                      // 出售倒计时
    public Text mUnlockDes;                         // 解锁描述
    public Text mUnlockTittle;                      // 解锁等级
    public Text mUnlockPrice;                       // 解锁价格

    public GameObject mAddShopRoot;                 // 加入商店Root
    public GameObject mCricketRoot;                 // 蛐蛐Root
    public GameObject mUnLockSlotRoot;              // 解锁摊位Root
    public GameObject mSellRoot;                    // 出售Root

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Runs every frame and returns at once when mCricketUID is not in the model, as happens
        // with -1.
        InitCricketInfo();
    }

    // 初始化摊位蛐蛐(上架)
    public void InitCricket(long uID)
    {
        mCricketUID = uID;

        // The uID must exist in the model, and that cricket's static ID drives the icon.
        GameFunction.SetCricketInfo(UserModel.Instance.mCrickets[uID].ID, null, mCricketIcon);

        // The unlock root stays active while a cricket is listed, and InitCricketInfo blanks its
        // price text.
        mUnLockSlotRoot.SetActive(true);
        mAddShopRoot.SetActive(false);
        mCricketRoot.SetActive(true);

        mSellRoot.SetActive(false);

        InitCricketInfo();

        ShowSelect(false);
    }

    // 初始化空闲摊位
    public void InitFreeStall()
    {
        mCricketUID = -1;

        mAddShopRoot.SetActive(true);
        mUnLockSlotRoot.SetActive(false);
        mCricketRoot.SetActive(false);

        mSellRoot.SetActive(false);
    }

    // 初始化未解锁摊位
    public void InitLockedStall()
    {
        mCricketUID = -1;

        // Reads data for slot count + 1, the next slot to unlock. For example, with 5 slots
        // unlocked, slot 6's level requirement and price are shown.
        int gameLevelID = StaticDataInterface.ShopSlot.GetSlotUnlockGameLevelID(UserModel.Instance.mShopSlotNumber + 1);
        Static_GameLevel_t item = StaticDataInterface.GameLevel.GetGameLevelInfo(gameLevelID);

        mUnlockDes.text = item.GroupName + item.LevelName;

        mUnlockPrice.text = StaticDataInterface.ShopSlot.GetSlotPrice(UserModel.Instance.mShopSlotNumber + 1).ToString();

        mUnLockSlotRoot.SetActive(true);
        mAddShopRoot.SetActive(false);
        mCricketRoot.SetActive(false);

        mSellRoot.SetActive(false);
    }

    // 初始化摊位上蛐蛐的信息
    private void InitCricketInfo()
    {
        if (!UserModel.Instance.mCrickets.ContainsKey(mCricketUID))
        {
            return;
        }

        MyCricketInfo myCricketInfo = UserModel.Instance.mCrickets[mCricketUID];

        // 倒计时结束，显示出售
        mSellRoot.gameObject.SetActive(myCricketInfo.sellDownTime <= 0); // 如果时间还未到说明未出售

        // 未售出，显示蛐蛐图标
        mCricketIcon.gameObject.SetActive(myCricketInfo.sellDownTime > 0);

        // The sell price comes from the cricket's static data rather than from the player's copy.
        mSellGold.text = StaticDataInterface.Crickets.GetCricket(myCricketInfo.ID).SellPrice.ToString();

        mUnlockPrice.text = "";

        mSellDownTime.gameObject.SetActive(myCricketInfo.sellDownTime > 0);

        // The countdown text is updated even while it is hidden.
        mSellDownTime.text = GameFunction.GetTime(myCricketInfo.sellDownTime);
    }

    // 显示选中
    public void ShowSelect(bool show)
    {

    }

    // 信息按钮点击
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "addShopItem":         // 点击进入上架蛐蛐
                {
                    // The picker receives InitCricket as its callback, so choosing a cricket fills
                    // this slot. The "onShopIndex" value is fixed at 0.
                    Dictionary<string, object> data = new Dictionary<string, object>()
                    {
                        { "callBack", (Action<long>)InitCricket },
                        { "onShopIndex", 0 }
                    };

                    DialogManager.Instance.CreateDialog("UI/MyCricket/MyCricketDialog", data);
                    break;
                }
            case "info":
                {
                    //查看蛐蛐
                    Dictionary<string, object> data = new Dictionary<string, object>()
                    {
                        { "MyCricketInfoID", mCricketUID },
                        { "callBack", (Action)InitFreeStall }
                    };

                    // The info dialog gets this slot's cricket UID and InitFreeStall as its
                    // callback, so it can return the slot to the free state.
                    DialogManager.Instance.CreateDialog("UI/MyCricket/CritketInfoDialog", data);
                    break;
                }
            case "unlockSlot":          // 解锁摊位
                {
                    // The confirmation shows the price of slot count + 1, and its cancel branch
                    // does nothing.
                    int gold = StaticDataInterface.ShopSlot.GetSlotPrice(UserModel.Instance.mShopSlotNumber + 1);
                    string str = string.Format("是否消耗{0}铜币解锁？", gold);
                    DialogManager.Instance.AddPopDialog(str, () =>
                    {
                        // No callback is passed, so this item does not redraw itself after
                        // unlocking. StallDialog rebuilds its pages only on the shop-slot update
                        // message or after its own bulk actions.
                        ApiHelper.UnLockShopSlot();
                    }, 
                    () => 
                    {
                    
                    });
                    break;
                }
            case "sell":                // 出售
                {
                    // On success the slot resets to free and a claim tip is shown; on failure the
                    // slot stays unchanged.
                    ApiHelper.SellShopCricket(mCricketUID, (errCode)=> 
                    {
                        if(errCode != 0)
                        {
                            return;
                        }

                        InitFreeStall();
                        DialogManager.Instance.AddTipDialog("领取成功");
                    });

                    break;
                }
        }
    }
}
