/*
 * Shows the details of one cricket, chosen by the "cricketID" dialog parameter. GameFunction fills
 * in the icon, name and quality. Catch, win and streak counts come from UserModel, but only if the
 * player has collected that cricket. The buttons send requests through ApiHelper and close the
 * dialog.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SampleInfoDialog : BaseDialog
{
    public Image mQuality;
    public Text mName;
    public Image mIcon;
    public Text mCatchTimes;
    public Text mWinTimes;
    public Text mContinueWinTimes;
    private string mCricketID;
    public GameObject mGetCricketButton;
    public GameObject mNextCatchCricketButton;

    void Start()
    {
        mCricketID = (string) GetParameter("cricketID");
        Static_Cricket_t CricketInfo = StaticDataInterface.Crickets.GetCricket(mCricketID);
        GameFunction.SetCricketInfo(mCricketID, null, mIcon, mName, mQuality, null);
        // For crickets the player has not collected, the three count texts keep whatever they held
        // before.
        if (UserModel.Instance.mSampleCrickets.ContainsKey(mCricketID))
        {
            SampleCricketInfo sampleInfo = UserModel.Instance.mSampleCrickets[mCricketID];
            mCatchTimes.text = sampleInfo.catchTimes.ToString();
            mWinTimes.text = sampleInfo.winTimes.ToString();
            mContinueWinTimes.text = sampleInfo.continuousWinTimes.ToString();
        }

        // Both action buttons are hidden when the dialog opens.
        mGetCricketButton.SetActive(false);
        mNextCatchCricketButton.SetActive(false);
    }

    void Update()
    {
    }

    public void ButtonClick(string parameter)
    {
        switch (parameter)
        {
            case "close":
                AudioManager.Instance.PlayDefaultClickSound();
                DialogManager.Instance.DestroyDialog(this);
                break;
            // Unlike "close", these cases play no click sound. They close the dialog right after
            // sending the request, without waiting for a response.
            case "getCricketID":
                ApiHelper.GetCricketsById(mCricketID);
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "nextCatchCricketID":
                ApiHelper.NextCatchCricketById(mCricketID);
                DialogManager.Instance.DestroyDialog(this);
                break;
        }
    }
}
