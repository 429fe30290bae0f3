/*
 * Loads ShopSolt.csv into shop-slot records keyed by slot index. It answers the number of free
 * slots, a slot's price and the game level that unlocks it.
 */
using System.Collections.Generic;

public class StaticShopSolt
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "ShopSolt.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init. A duplicate index makes Add throw
        // ArgumentException.
        mDatas = new Dictionary<int, Static_ShopSolt_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_ShopSolt_t data = new Static_ShopSolt_t(ref values);
            mDatas.Add(data.index, data);
        }
        return true;
    }

    public void DeInit()
    {
        mDatas.Clear();
    }

    public int GetCount()
    {
        return mDatas.Count;
    }

    public int GetFreeSlot()
    {
        int freeSlotNumber = 0;
        foreach (KeyValuePair<int, Static_ShopSolt_t> item in mDatas)
        {
            // A price of zero or below counts as free. For example, prices 0, 0, 100 give 2.
            if(item.Value.price <= 0)
            {
                freeSlotNumber++;
            }
        }
        return freeSlotNumber;
    }

    public int GetSlotPrice(int slotIndex)
    {
        if (mDatas.ContainsKey(slotIndex))
        {
            return mDatas[slotIndex].price;
        }
        // An unknown slot also gives 0, the same value as a free slot.
        return 0;
    }

    public int GetSlotUnlockGameLevelID(int slotIndex)
    {
        if (mDatas.ContainsKey(slotIndex))
        {
            return mDatas[slotIndex].RequreGameLevel;
        }
        // An unknown slot gives 0.
        return 0;
    }

    private Dictionary<int, Static_ShopSolt_t> mDatas = new Dictionary<int, Static_ShopSolt_t>();
}
