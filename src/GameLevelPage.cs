/*
 * Fills one map page with the levels of a group. It enables one background variant chosen by group
 * ID modulo the variant count and collects the point root's children in hierarchy order. It then
 * places an instantiated level item under the point given by each level's PointIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLevelPage : MonoBehaviour {

    public GameObject mGameLevelItem;
    public Transform mLevelPointRoot;


    public GameObject[] mTreeObj;

    private List<Transform> mPoints = new List<Transform>();
	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void InitItem(int levelGroupID) {
        mTreeObj[levelGroupID % mTreeObj.Length].SetActive(true);
        // Cleared first so that a repeated call does not add the points twice; background variants
        // enabled by earlier calls stay active.
        mPoints.Clear();
        foreach (Transform item in mLevelPointRoot)
        {
            mPoints.Add(item);
        }

        var LevelInfoList = StaticDataInterface.GameLevel.GetGroupLevels(levelGroupID);
        for (int i = 0; i < LevelInfoList.Count; i++)
        {
            GameObject gameLevelItemTemp = GameObject.Instantiate(mGameLevelItem);
            // PointIndex is 1-based: index 1 uses the first child of mLevelPointRoot.
            gameLevelItemTemp.transform.SetParent(mPoints[LevelInfoList[i].PointIndex - 1]);

            gameLevelItemTemp.transform.localScale = Vector3.one;
            gameLevelItemTemp.transform.localPosition = Vector3.zero;

            // Only the final entry of the group's list is flagged as last, which switches its
            // icon.
            gameLevelItemTemp.GetComponent<GameLevelItem>().InitItem(LevelInfoList[i].LevelID, LevelInfoList[i].PointIndex, i == LevelInfoList.Count - 1);
        }

    }
}
