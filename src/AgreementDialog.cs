/*
 * Privacy and consent dialog made of several sub-panels that are opened and closed by string-keyed
 * button handlers. Start mirrors the saved UserModel.mAdsPush flag into a pair of on/off toggle
 * objects. AdsOpen flips that pair, tells the mediation ad service whether personalized ads are
 * agreed to, and sends the choice to the server through ApiHelper.UpdatePush. The "pricary_all"
 * button opens the external Android policy page instead of a panel. The permission button jumps to
 * the system's settings screen for this app.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;

public class AgreementDialog : BaseDialog
{
    public Image mTittle;
    public GameObject mPricaryAll;
    public GameObject mPricarySimple;
    public GameObject mPersonSetting;
    public GameObject mPersonCheckRoot;
    public GameObject mAdsRoot;
    public GameObject mPersonInfoRoot;
    public GameObject mThirdSDKRoot;
    public GameObject mPersonInfoApproveRoot;
    public GameObject mAdsOpen;
    public GameObject mAdsClose;
    public Text mPersonApprove;

    private void Start()
    {
        // mAdsOpen and mAdsClose are always set to opposite states, so exactly one of them is
        // visible.
        mAdsOpen.SetActive(UserModel.Instance.mAdsPush);
        mAdsClose.SetActive(!UserModel.Instance.mAdsPush);
    }


    void Update()
    {

    }

    public void AdsOpen(bool isOpen)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        mAdsOpen.SetActive(isOpen);
        mAdsClose.SetActive(!isOpen);
        // This is passed through to LGMediationAdService, which inverts it: false blocks
        // personalized ads and true unblocks them.
        LGSDKAd.MediationAdService.AgreePersonalizedAds(isOpen);
        // The server is updated after the local toggle and SDK setting, with the same value.
        ApiHelper.UpdatePush(isOpen);
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "pricary_all":
                OpenUrl();
                break;
            case "pricary_simple":
                mPricarySimple.SetActive(true);
                break;
            case "personSetting":
                mPersonSetting.SetActive(true);
                break;
            case "personCheck":
                mPersonCheckRoot.SetActive(true);
                break;
            case "ads":
                mAdsRoot.SetActive(true);
                break;
            case "personInfo":
                mPersonInfoRoot.SetActive(true);
                break;
            case "sdk":
                mThirdSDKRoot.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The string parameter is ignored; every call goes to the Android permission settings through
    /// PlatformHelper.
    /// </summary>
    public void PersonSettingClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        PlatformHelper.GotoAppPermissionSettings();
    }

    /// <summary>
    /// This opens the approval panel, which is hidden again by "personInfoApprove_close".
    /// </summary>
    public void PersonCheckClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        mPersonInfoApproveRoot.SetActive(true);
    }


    /// <summary>
    /// Opens the same Android policy address that WebViewCtrl stores in URL_ANDROID, through
    /// GameFunction.OpenUrl.
    /// </summary>
    private void OpenUrl()
    {
        GameFunction.OpenUrl("https://privacy.example/policy-android.html");
    }

    /// <summary>
    /// Each "_close" key hides the panel that the matching ButtonClick key showed. Unknown keys do
    /// nothing.
    /// </summary>
    public void CloseButton(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "pricary_all_close":
                OpenUrl();
                break;
            case "pricary_simple_close":
                mPricarySimple.SetActive(false);
                break;
            case "personSetting_close":
                mPersonSetting.SetActive(false);
                break;
            case "personCheck_close":
                mPersonCheckRoot.SetActive(false);
                break;
            case "personInfoApprove_close":
                mPersonInfoApproveRoot.SetActive(false);
                break;
            case "ads_close":
                mAdsRoot.SetActive(false);
                break;
            case "personInfo_close":
                mPersonInfoRoot.SetActive(false);
                break;
            case "sdk_close":
                mThirdSDKRoot.SetActive(false);
                break;
            // Only "close" destroys the dialog itself; the other keys just hide a sub-panel.
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
        }
    }
}
