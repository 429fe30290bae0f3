/*
 * Builds one AdsReward row from a column-name-to-value dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class Static_AdsReward_t
{
    public int index;

    public int Gold;

    public string Cricket;

    public Static_AdsReward_t(ref Dictionary<string, string> rValueSet)
    {
        // A missing column throws KeyNotFoundException. An empty index or Gold becomes 0, and
        // non-numeric text makes int.Parse throw.
        string szValue = rValueSet["index"];
        if (szValue == "")
            index = 0;
        else
            index = int.Parse(szValue);

        szValue = rValueSet["Gold"];
        if (szValue == "")
            Gold = 0;
        else
            Gold = int.Parse(szValue);

        szValue = rValueSet["Cricket"];
        // Cricket is kept as the raw string, so an empty cell stays "".
        Cricket = szValue;
    }
}
