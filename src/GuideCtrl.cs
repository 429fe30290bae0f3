/*
 * Each frame, every GuideItem in mGuideList is offered to GuideManager and added when its
 * CheckGuide accepts it; UpdateGuideData reloads static guide data before notifying each item.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideCtrl : MonoBehaviour
{
    public List<GuideItem> mGuideList;

    public void UpdateGuideData()
    {
        StaticGuide.ReloadData();

        foreach(GuideItem guideItem in mGuideList )
        {
            guideItem.OnGroupChanged();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        foreach (GuideItem guideItem in mGuideList)
        {
            CheckGuide(guideItem);
        }
    }

    private void CheckGuide(GuideItem guideItem)
    {
        if (!GuideManager.Instance.CheckGuide(guideItem))
            return;
        GuideManager.Instance.AddGuide(guideItem);
    }
}
