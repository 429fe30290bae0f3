using System;
using System.Collections;
using SydaVan.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in running the game's own classes: dialogs from Resources, messages, tweens, schedulers, coroutines.
public class EngineTests
{
    static void DialogScene() => World.Load(() =>
    {
        new GameObject("AudioManager").AddComponent<AudioManager>();
        new GameObject("DialogManager").AddComponent<DialogManager>();
    });

    [Fact]
    public void CreateDialogRunsTheDialogScriptAndBringsAnOpenOneForward()
    {
        DialogScene();
        Engine.Frame();
        AudioManager.Instance.mSoundEnable = false;

        DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog");
        Engine.Frame();
        var setting = DialogManager.Instance.GetComponentInChildren<SettingDialog>();
        Assert.False(setting.mSound.isOn);

        DialogManager.Instance.CreateDialog("UI/NickName/NickNameDialog");
        DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog");
        Transform dialogs = DialogManager.Instance.transform;
        Assert.Equal(2, dialogs.GetComponentsInChildren<BaseDialog>().Length);
        Assert.Same(setting.transform, dialogs.GetChild(dialogs.childCount - 1));
    }

    [Fact]
    public void DestroyDialogWaitsForTheOutTween()
    {
        DialogScene();
        DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog");
        var setting = DialogManager.Instance.GetComponentInChildren<SettingDialog>();
        var action = setting.gameObject.AddComponent<DialogActionComponent>();
        action.mMaskImage = new GameObject("Mask").AddComponent<Image>();
        Engine.Frame();

        DialogManager.Instance.DestroyDialog(setting);
        World.RunSeconds(0.2f);
        Assert.True(setting);
        World.RunSeconds(0.2f);
        Assert.False(setting);
        Assert.False(DialogManager.Instance.IsDialogExist());
    }

    [Fact]
    public void ADialogUnderACustomKeyIsBroughtForwardAndOpensAgainAfterItCloses()
    {
        DialogScene();
        DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog", null, "setting");
        DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog", null, "setting");
        Assert.Single(DialogManager.Instance.GetComponentsInChildren<SettingDialog>());

        DialogManager.Instance.DestroyDialog("setting");
        Engine.Frame();
        DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog", null, "setting");
        Assert.True(DialogManager.Instance.IsDialogExist("setting"));
    }

    class OneShotHandler : IMessageHandler
    {
        public int mCalls;

        public void MessageCallbackHandler(string route, object msg, object msg0)
        {
            mCalls++;
            MessageManager.GetInstance().RemoveListener(route, this);
        }
    }

    [Fact]
    public void AHandlerThatRemovesItselfLeavesTheOthersTheirMessage()
    {
        var first = new OneShotHandler();
        var second = new OneShotHandler();
        MessageManager.GetInstance().AddListener("OneShot", first);
        MessageManager.GetInstance().AddListener("OneShot", second);
        MessageManager.GetInstance().EmitMessage("OneShot");
        MessageManager.GetInstance().EmitMessage("OneShot");
        Assert.Equal(1, first.mCalls);
        Assert.Equal(1, second.mCalls);
    }

    class Ticker : CustomBehaviour
    {
        public void Once(Action callback, float seconds) => StartSchedulerOnce(callback, seconds);
    }

    static IEnumerator WaitThen(float seconds, Action then)
    {
        yield return new WaitForSeconds(seconds);
        then();
    }

    [Fact]
    public void SchedulersAndCoroutinesResumeAfterTheirTime()
    {
        Ticker ticker = null;
        World.Load(() => ticker = new GameObject("Ticker").AddComponent<Ticker>());
        bool fired = false, resumed = false;
        ticker.Once(() => fired = true, 1f);
        ticker.StartCoroutine(WaitThen(1f, () => resumed = true));

        World.RunSeconds(0.9f);
        Assert.False(fired || resumed);
        World.RunSeconds(0.2f);
        Assert.True(fired && resumed);
    }
}
