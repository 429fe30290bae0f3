/*
 * Asks the player to confirm watching a rewarded ad for one of three features, chosen by the
 * "tittleName" dialog parameter. Start activates the matching panel and logs the button-show event
 * for that feature's ad position. An unrecognised name shows no panel and logs nothing. Each
 * button runs the action the caller stored under "confirm" or "cancel", then destroys the dialog.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;

public class AdsTipDialog : BaseDialog
{
    public GameObject mBoostMoralerRoot;
    public GameObject mSuperCageRoot;
    public GameObject mFightAgeRoot;

    private void Start()
    {
        string tittleName = (string)GetParameter("tittleName");
        switch (tittleName)
        {
            case "boostMoraler":
                mBoostMoralerRoot.SetActive(true);
                DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_AddPower);
                break;
            case "superCage":
                mSuperCageRoot.SetActive(true);
                DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_SuperCatch);
                break;
            case "recoverFightAge":
                mFightAgeRoot.SetActive(true);
                DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_RecoverAge);
                break;
        }
    }

    
    void Update()
    {
        
    }

    private void ConfirmCallBack()
    {
        var confirm = (System.Action)GetParameter("confirm");
        // The null-conditional call skips a missing action, and the dialog is still destroyed
        // afterwards.
        confirm?.Invoke();

        DialogManager.Instance.DestroyDialog(this);
    }

    private void CancleCallBack()
    {
        var cancel = (System.Action)GetParameter("cancel");
        cancel?.Invoke();

        DialogManager.Instance.DestroyDialog(this);
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "confirm":
                ConfirmCallBack();
                return;
            // The button sends "cancle" while the stored action is read under the key "cancel", so
            // the two strings must stay as they are.
            case "cancle":
                CancleCallBack();
                return;
        }
    }
}
