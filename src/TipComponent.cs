/*
 * Shows floating toast messages. AddTip clones mTipPrefab under this object, starts it at y 200
 * and puts the text in its TextName child. Update raises every tip at 350 units per second and
 * destroys it once it is 500 units above the prefab's own y. When a new tip lands too close to the
 * one before it, every older tip is pushed up so that neighbours stay at least one prefab height
 * apart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipComponent : MonoBehaviour {
    public GameObject mTipPrefab;

    private List<GameObject> mTipPrefabObjects = new List<GameObject>();
    static TipComponent gManager = null;
    public static TipComponent GetInstance()
    {
        return TipComponent.gManager;
    }

	void Awake () {
        gManager = this;
	}
	
	// Update is called once per frame
	void Update () {
        for (int i = 0;i < mTipPrefabObjects.Count; ++i)
        {
            GameObject obj = mTipPrefabObjects[i];
            Vector3 pos = obj.transform.localPosition;
            obj.transform.localPosition = new Vector3(pos.x, pos.y + Time.deltaTime * 350, pos.z);
            // The prefab's own local y is the reference for how far a tip may rise.
            float defaultPos = mTipPrefab.transform.localPosition.y;
            if (obj.transform.localPosition.y >= defaultPos + 500)
            {
                GameObject.Destroy(obj);
                // Removing shifts later entries down by one, so i steps back to check the same
                // index again.
                mTipPrefabObjects.Remove(obj);
                --i;
            }
        }
	}

    //添加操作提示信息
    public void AddTip(string content)
    {
        GameObject go = GameObject.Instantiate(this.mTipPrefab) as GameObject;
        go.transform.SetParent(gameObject.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition= new Vector3(0, 200, 0);
        go.transform.Find("TextName").GetComponent<Text>().text = content;
        go.SetActive(true);
        mTipPrefabObjects.Add(go);

        SetTipOffPosition();
    }

    //相邻tip间距至少一个单位
    private void SetTipOffPosition()
    {
        // With one tip or none there is no neighbour to keep apart from.
        if (mTipPrefabObjects.Count <= 1)
        {
            return;
        }
        float offset = ((RectTransform)this.mTipPrefab.transform).rect.height;
        GameObject lastTip = mTipPrefabObjects[mTipPrefabObjects.Count - 1];
        GameObject nextLastTip = mTipPrefabObjects[mTipPrefabObjects.Count - 2];
        if(nextLastTip.transform.localPosition.y - lastTip.transform.localPosition.y < offset)
		{
            // Example with a prefab height of 60, the previous tip at 230 and the new one at 200.
            // The gap is 30 < 60, so ofy = 30 and every older tip rises by 30, restoring a gap of
            // 60. Moving all older tips by the same amount keeps their own spacing.
            float ofy = offset - nextLastTip.transform.localPosition.y + lastTip.transform.localPosition.y;
            for (int i = 0;i < mTipPrefabObjects.Count - 1; ++i)
            {
                GameObject obj = mTipPrefabObjects[i];
                Vector3 pos = obj.transform.localPosition;
                obj.transform.localPosition = new Vector3(pos.x, pos.y + ofy, pos.z);
            }
        }
    }
}
