/*
 * Draws wantNum indices in the range 0 to dataCount − 1 from one shared System.Random, and allows
 * repeats by default.
 */
using System.Collections.Generic;

public static class RandomData
{
    private static System.Random random = new System.Random();

    public static List<int> RandomNum(int wantNum, int dataCount, bool duplicate = true)
    {
        int num = wantNum;
        HashSet<int> hashSet = new HashSet<int>();
        List<int> Random_list = new List<int>();

        if (dataCount == 0)
            return Random_list;

        // Without repeats only dataCount distinct values exist, so the count is capped or the loop
        // would never end: wantNum 5 with dataCount 3 yields three indices.
        if (!duplicate && num > dataCount)
            num = dataCount;
        
        while (Random_list.Count < num)
        {
            int i = random.Next(0, dataCount);
            if (duplicate)
            {
                Random_list.Add(i);
            }
            else if (hashSet.Add(i))
            {
                Random_list.Add(i);
            }
        }

        return Random_list;
    }
}
