using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles write straight into AudioManager; the music volume is only reapplied when the dialog
/// closes.
/// </summary>
public class SettingDialog : BaseDialog
{
    public Toggle mSound;           // 音效开关            
    public Toggle mMusic;           // 音乐开关

    void Start()
    {
        mSound.isOn = AudioManager.Instance.mSoundEnable;
        mMusic.isOn = AudioManager.Instance.mBgmEnable;
    }

    // Update is called once per frame
    void Update()
    {

    }

    // 音效
    public void SoundEvent(bool isOn)
    {
        // Reads the toggle's own state instead of the event argument, so the two must stay in
        // step.
        AudioManager.Instance.mSoundEnable = mSound.isOn;
    }

    // 音乐
    public void MusicEvent(bool isOn)
    {
        AudioManager.Instance.mBgmEnable = mMusic.isOn;
    }

    // 按钮事件
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "close":               // 关闭
                // Applies the music setting chosen while the dialog was open before it goes away.
                AudioManager.Instance.SetMusicVoice();
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "agreement":           // 用户协议
                break;
            case "privacy":             // 隐私政策
                // The privacy entry opens the agreement dialog and closes this one, so only one
                // stays on screen; the music setting is applied as on close.
                AudioManager.Instance.SetMusicVoice();
                DialogManager.Instance.CreateDialog("UI/Agreement/AgreementDialog", null);
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "person":              // 个人数据存储清单与第三方SDK目录
                GameFunction.OpenUrl("https://privacy.example/personal-data-list.html");
                break;
        }
    }
}
