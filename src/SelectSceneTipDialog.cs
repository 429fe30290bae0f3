/*
 * Shows the descriptions for one catch scene: the title sprite and one tip widget for each
 * description line, all read from the scene ID the caller passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectSceneTipDialog : BaseDialog
{
    public Image mTittle;
    public Sprite[] mTittleSpites;

    public Transform mScrollRoot;
    public GameObject mTipObj;

    // Use this for initialization
    void Start()
    {
        // The unboxing cast requires the "sceneID" parameter to be a boxed int, which is how
        // SelectItem passes it. IDs are 1-based, as in the sprite index.
        int sceneID = (int)GetParameter("sceneID");
        mTittle.sprite = mTittleSpites[sceneID - 1];

        List<string> catches = StaticDataInterface.CatchDescription.GetCatch(sceneID);
        for (int i = 0; i < catches.Count; i++)
        {
            GameObject newTip = Instantiate(mTipObj);
            newTip.transform.SetParent(mScrollRoot);
            newTip.transform.localScale = Vector3.one;
            newTip.GetComponent<VoiceTipWidget>().InitItem(catches[i]);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
