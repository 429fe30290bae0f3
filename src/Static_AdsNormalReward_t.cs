/*
 * Builds one AdsNormalReward row from a column-name-to-value dictionary, turning each of its three
 * columns into an int.
 */
using System.Collections.Generic;
using UnityEngine;

public class Static_AdsNormalReward_t
{
    public int index;

    public int GameLevel;

    public int Gold;

    public Static_AdsNormalReward_t(ref Dictionary<string, string> rValueSet)
    {
        // A missing column makes the indexer throw KeyNotFoundException. An empty value becomes 0,
        // and non-numeric text makes int.Parse throw FormatException.
        string szValue = rValueSet["index"];
        if (szValue == "")
            index = 0;
        else
            index = int.Parse(szValue);

        szValue = rValueSet["GameLevel"];
        if (szValue == "")
            GameLevel = 0;
        else
            GameLevel = int.Parse(szValue);

        szValue = rValueSet["Gold"];
        if (szValue == "")
            Gold = 0;
        else
            Gold = int.Parse(szValue);
    }
}
