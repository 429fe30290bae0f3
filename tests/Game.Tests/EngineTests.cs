using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using SydaVan.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in running the game's own classes: dialogs from Resources, messages, tweens, schedulers,
// coroutines, frame animations, the camera fit and the tracing board.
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
        // Sound is switched off before the dialog is created, and the dialog's sound toggle then
        // reads off.
        AudioManager.Instance.mSoundEnable = false;

        DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog");
        Engine.Frame();
        var setting = DialogManager.Instance.GetComponentInChildren<SettingDialog>();
        Assert.False(setting.mSound.isOn);

        DialogManager.Instance.CreateDialog("UI/NickName/NickNameDialog");
        // Asking for the open SettingDialog again adds no copy: two dialogs exist, and the setting
        // one is moved to the last child, in front of NickNameDialog.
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
        // The action component runs the out tween that DestroyDialog waits for; it gets a mask
        // image to work on.
        var action = setting.gameObject.AddComponent<DialogActionComponent>();
        action.mMaskImage = new GameObject("Mask").AddComponent<Image>();
        Engine.Frame();

        DialogManager.Instance.DestroyDialog(setting);
        // At 0.2 seconds the dialog still exists while its tween runs; by 0.4 it is destroyed and
        // no dialog remains, as the object's implicit bool shows.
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
        // The same key twice yields a single dialog.
        DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog", null, "setting");
        DialogManager.Instance.CreateDialog("UI/Setting/SettingDialog", null, "setting");
        Assert.Single(DialogManager.Instance.GetComponentsInChildren<SettingDialog>());

        DialogManager.Instance.DestroyDialog("setting");
        // One frame after destroying by key, the same key opens a new dialog.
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
            // Removes itself while MessageManager is still dispatching to that route.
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
        // Both handlers get the first message even though the first removed itself mid-dispatch,
        // and neither gets the second.
        Assert.Equal(1, first.mCalls);
        Assert.Equal(1, second.mCalls);
    }

    class Ticker : CustomBehaviour
    {
        /// <summary>
        /// Exposes the protected StartSchedulerOnce to the test.
        /// </summary>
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

        // 0.9 seconds is short of both one-second waits; 0.2 more passes 1.0, and both have run.
        World.RunSeconds(0.9f);
        Assert.False(fired || resumed);
        World.RunSeconds(0.2f);
        Assert.True(fired && resumed);
    }

    [Fact]
    public void FrameAnimationsShowTheFirstFrameOnPlayAndTheFrameAskedOnStop()
    {
        Sprite[] walk = { new Sprite(), new Sprite(), new Sprite() };
        Sprite[] run = { new Sprite(), new Sprite() };
        FrameAnimationComponent ui = null;
        SpriteFrameAnimationComponent effect = null;
        World.Load(() =>
        {
            ui = new GameObject("UiAnim").AddComponent<FrameAnimationComponent>();
            ui.animations = new[] { new FrameAnimationComponent.AnimationInfo { name = "walk", sprites = walk }, new FrameAnimationComponent.AnimationInfo { name = "run", sprites = run } };
            var go = new GameObject("EffectAnim");
            go.AddComponent<SpriteRenderer>();
            effect = go.AddComponent<SpriteFrameAnimationComponent>();
            effect.animations = new[] { new SpriteFrameAnimationComponent.AnimationInfo { name = "walk", sprites = walk }, new SpriteFrameAnimationComponent.AnimationInfo { name = "run", sprites = run } };
        });
        Image image = ui.GetComponent<Image>();
        SpriteRenderer renderer = effect.GetComponent<SpriteRenderer>();
        ui.Play("walk");
        effect.Play("walk");
        // 0.15 seconds in, the UI animation shows the walk's second frame.
        World.RunSeconds(0.15f);
        Assert.Same(walk[1], image.overrideSprite);

        ui.Play("run");
        effect.Play("run");
        // Play switches at once to the new animation's first frame, without waiting for a tick, on
        // both the Image and the SpriteRenderer.
        Assert.Same(run[0], image.overrideSprite);
        Assert.Same(run[0], renderer.sprite);
        // StopAndSetFrame(1) shows the run's second frame on both.
        ui.StopAndSetFrame(1);
        effect.StopAndSetFrame(1);
        Assert.Same(run[1], image.overrideSprite);
        Assert.Same(run[1], renderer.sprite);
    }

    [Fact]
    public void TheCameraFitKeepsABackgroundsOwnScaleOnTheDesignScreen()
    {
        Transform background = null;
        World.Load(() =>
        {
            var fix = new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<CameraAutoFix>();
            background = new GameObject("Background").transform;
            background.localScale = new Vector3(2, 2, 1);
            // background is a private field, so reflection sets it inside the builder.
            typeof(CameraAutoFix).GetField("background", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fix, background);
        });
        // A 2,2,1 scale is unchanged after the fit runs on the design screen.
        Assert.Equal(new Vector3(2, 2, 1), background.localScale);
    }

    [Fact]
    public void ATracedShapePassesOnlyOnceMostOfItsPartsAreTouched()
    {
        DrawWidgetCtrl shape = null;
        World.Load(() => shape = new GameObject("DrawWidget").AddComponent<DrawWidgetCtrl>());
        ColiderController[] parts = Enumerable.Range(0, 10).Select(i =>
        {
            var part = new GameObject("Part" + i);
            // Ten parts go under mShapeRoot without keeping world position, then InitItem picks
            // them up.
            part.transform.SetParent(shape.mShapeRoot, false);
            return part.AddComponent<ColiderController>();
        }).ToArray();
        shape.InitItem();
        // Back and forth over two parts, many drag events each.
        parts[0].PassNumber = 6;
        parts[1].PassNumber = 6;
        Assert.False(shape.IsAllPass());
        foreach (ColiderController part in parts.Take(8))
        {
            part.PassNumber = 1;
        }
        Assert.True(shape.IsAllPass());
    }
}
