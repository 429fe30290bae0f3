using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry in the sample collection grid. InitItem sets the cricket's name and icon and shades
/// the icon by whether the player has collected it. A tap opens the sample detail dialog, but only
/// for collected crickets. The tap uses the ID that InitItem stored, so InitItem must run first.
/// </summary>
public class SampleItem : MonoBehaviour
{
    public Image mCricketIcon;                  // 蛐蛐图标
    public Text mCricketName;                   // 蛐蛐名称

    private string mCricketID;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 初始化样将信息
    public void InitItem(string cricketID)
    {
        mCricketID = cricketID;

        mCricketName.text = StaticDataInterface.Crickets.GetCricket(cricketID).Name;

        GameFunction.SetCricketInfo(cricketID, null, mCricketIcon);

        if (UserModel.Instance.mSampleCrickets.ContainsKey(cricketID))
        {
            // Collected crickets show the icon at full colour, while uncollected ones are darkened
            // and partly transparent.
            mCricketIcon.color = new Color32(255, 255, 255, 255);
        }
        else
        {
            mCricketIcon.color = new Color32(20, 20, 20, 200);
        }
    }

    // 展示样本信息
    public void ShowSampleInfo()
    {
        AudioManager.Instance.PlayDefaultClickSound();

        // A tap on an uncollected entry only plays the click sound.
        if (!UserModel.Instance.mSampleCrickets.ContainsKey(mCricketID))
        {
            return;
        }

        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "cricketID", mCricketID }
        };

        // The detail dialog receives the ID under the "cricketID" key.
        DialogManager.Instance.CreateDialog("UI/Sample/SampleInfoDialog", data);
    }
}
