using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hosts the sign-in calendar. InitUI hands each day item its static sign-in entry. The one-tap
/// claim button sends the same sign-in request as tapping a day, then redraws every item and shows
/// a success tip.
/// </summary>
public class SignInDialog : BaseDialog
{
    public GameObject mReceiveButton;

    public List<SignInDayItem> mSignInDays = new List<SignInDayItem>();
    // Start is called before the first frame update
    void Start()
    {
        InitUI();
    }

    private void InitUI()
    {
        Dictionary<int, Static_SignIn_t> staticDatas = StaticDataInterface.SignIn.GetAllData();

        // Static entries are keyed from 1, so item i takes key i + 1. An item with no matching key
        // keeps whatever it showed before.
        for (int i = 0; i < mSignInDays.Count; i ++)
        {
            if (staticDatas.ContainsKey(i + 1))
            {
                mSignInDays[i].InitItem(staticDatas[i + 1]);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "close":               // 关闭
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "reward":              // 一键领取

                ApiHelper.UpdateSignIn(errCode => 
                {
                    if (errCode != 0)
                    {
                        return;
                    }
                    // Re-initialising all days also clears each item's pending-claim flag.
                    InitUI();

                    DialogManager.Instance.AddTipDialog("领取成功");
                });
                break;
        }
    }
}
