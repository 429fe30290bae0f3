using System;
using System.Collections.Generic;
using SydaVan.Core;
using UnityEngine;

/// <summary>
/// Fills one page of stall items from the player's unlocked slot count and listed crickets.
/// InitPageItem takes its page index from StallDialog and works out how many slots and crickets
/// fall on that page. It shows that many items, initialises the ones holding crickets, and turns
/// the first unused item into the locked slot when more slots remain to unlock. InitItem is a
/// simpler path that takes the count and this page's cricket IDs directly.
/// </summary>
public class StallPage : MonoBehaviour
{
    public List<StallItem> mShopItems;      // 商店Item

    // Start is called before the first frame update
    void Start()
    {
        // Reports a quick-sell ad button impression when more than 3 crickets are listed. Every
        // page instance reports this in its own Start.
        if(GameFunction.GetOnShopCricketNumber().Count > 3)
        {
            DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_QuickSell);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 初始化页面
    public void InitPageItem(int pageIndex)
    {
        // 判断是否有未解锁摊位
        bool hasLocked = false;

        // 获取解锁的摊位数量
        int unlockShopSlotNumber = UserModel.Instance.mShopSlotNumber;

        // 获取这一页的解锁销售数量
        int slotNumber;
        // With 9 items per page and 13 unlocked slots, page 0 ends at 9 ≤ 13 and is full. Page 1
        // ends at 18 > 13 and gets 13 % 9 = 4 slots.
        if (pageIndex * mShopItems.Count + mShopItems.Count <= unlockShopSlotNumber)
        {
            slotNumber = mShopItems.Count;
        }
        else
        {
            slotNumber = unlockShopSlotNumber % mShopItems.Count;
            // Only a partial page can hold the locked slot, and its remainder is below the item
            // count, so the index used for the locked item stays in range.
            hasLocked = unlockShopSlotNumber < StaticDataInterface.ShopSlot.GetCount();
        }

        // 获取上架的蛐蛐ID
        List<long> onShopCricketIds = GameFunction.GetOnShopCricketNumber();

        int onShopCricketCount = onShopCricketIds.Count;
        // 获取这一页的已上架蛐蛐数量
        int cricketNumber;
        if (pageIndex * mShopItems.Count + mShopItems.Count <= onShopCricketCount)
        {
            cricketNumber = mShopItems.Count;
        }
        else
        {
            // The count left after earlier pages goes through Utils.CompareNumber before the
            // per-page remainder is taken.
            onShopCricketCount = Utils.CompareNumber(0, onShopCricketCount, onShopCricketCount - pageIndex * mShopItems.Count);
            cricketNumber = onShopCricketCount % mShopItems.Count;
        }


        // 初始化解锁或者未解锁摊位
        for (int i = 0; i < mShopItems.Count; i++)
        {
            // 如果小于该值，说明这个摊位是需要显示的
            mShopItems[i].gameObject.SetActive(i < slotNumber);

            // 如果小于该值，说明这个索引下有蛐蛐
            if (i < cricketNumber)
            {
                // Maps the item to the global list; with 9 items per page, page 1 item 2 reads
                // index 11. Items that are shown but lie beyond cricketNumber are not initialised
                // here.
                int index = pageIndex * mShopItems.Count + i;

                // 初始化蛐蛐
                mShopItems[i].InitCricket(onShopCricketIds[index]);
            }
        }

        // 摊位为解锁
        if (hasLocked)
        {
            // The locked item is the one directly after the last unlocked slot on this page.
            mShopItems[slotNumber].gameObject.SetActive(true);
            mShopItems[slotNumber].InitLockedStall();
        }
    }

    // 初始化子物体
    // 解锁的和未解锁的，0~slotNumber开启，其余关闭
    // 上架的初始化(如果解锁数大于上架数，那么上架数之后的格子关闭)
    public void InitItem(int itemCount, List<long> cricketIDs)
    {
        // cricketIDs is indexed from 0 here, so the caller must pass only this page's IDs. Shown
        // items beyond that list keep their current state.
        for (int i = 0; i < mShopItems.Count; i ++)
        {
            // 如果小于该值，说明这个摊位是需要显示的
            mShopItems[i].gameObject.SetActive(i < itemCount);

            // 如果小于该值，说明这个索引下有蛐蛐
            if (i < cricketIDs.Count)
            {
                // 初始化蛐蛐
                mShopItems[i].InitCricket(cricketIDs[i]);
            }
        }
    }
}
