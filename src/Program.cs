using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of starting the game, which Unity plays from its scene files: builds the four
/// scenes' objects, loads StartScene, runs frames, and reads typed commands that stand in for taps:
/// tap Component[#n] Method [arg] | set Component[#n] field value | click GameObject |
/// focus true|false | frames N | show | quit
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Start();
        Engine.RunFrames(10);
        string line;
        while (!Engine.IsQuitting && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
        if (!Engine.IsQuitting)
        {
            Application.Quit();
        }
    }

    /// <summary>Registers the scenes and loads StartScene, as the player does at launch.</summary>
    public static void Start()
    {
        // The world time comes from an NTP server on this machine (NTP_SERVER names another).
        Config.NTP_SERVER_URL_LIST = new List<string>() { Environment.GetEnvironmentVariable("NTP_SERVER") ?? "127.0.0.1" };
        Engine.RegisterScene(Constant.START_SCENE, BuildStartScene);
        Engine.RegisterScene(Constant.MAIN_SCENE, BuildMainScene);
        Engine.RegisterScene(Constant.CATCH_CRICKET_SCENE, BuildCatchCricketScene);
        Engine.RegisterScene(Constant.BATTLE_SCENE, BuildBattleScene);
        Engine.Boot(Constant.START_SCENE, typeof(Program).Assembly);
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static void AddCamera()
    {
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.orthographicSize = 9.6f;
        camera.gameObject.AddComponent<CameraAutoFix>();
    }

    /// <summary>The persistent managers and the UI layer, all under StartScene's root, which it keeps.</summary>
    static void BuildStartScene()
    {
        Transform root = Add<StartScene>("StartScene").transform;
        Add<InitializerComponent>("InitializerComponent", root);
        Add<SchedulerManager>("SchedulerManager", root);
        Add<WorldTimeManager>("WorldTimeManager", root);
        Add<ReflashDataManager>("ReflashDataManager", root);
        Add<AudioManager>("AudioManager", root);
        Add<AdManager>("AdManager", root);
        Add<SaveDataComponent>("SaveDataComponent", root);
        Add<CommonEvent>("CommonEvent", root);
        AddCamera();

        Transform canvas = Add<Canvas>("Canvas", root).transform;
        var loading = Add<LoadingComponent>("LoadingComponent", canvas);
        loading.mRootNode = new GameObject("mRootNode");
        loading.mRootNode.transform.SetParent(loading.transform, false);
        loading.mStartButton = Add<Button>("mStartButton", loading.mRootNode.transform).gameObject;
        loading.mStartButton.SetActive(false);
        Add<DialogManager>("DialogManager", canvas);
        Add<GuideManager>("GuideManager", canvas);
        Add<PopComponent>("PopComponent", canvas);
        var tip = Add<TipComponent>("TipComponent", canvas);
        tip.mTipPrefab = new GameObject("TipPrefab");
        tip.mTipPrefab.transform.SetParent(tip.transform, false);
        tip.mTipPrefab.SetActive(false);
        Add<Text>("TextName", tip.mTipPrefab.transform);
        Add<LoadingCricleComponent>("LoadingCricleComponent", canvas);
        Add<TransitionScene>("TransitionScene", canvas);
        Add<EventSystem>("EventSystem", root);
    }

    static void BuildMainScene()
    {
        AddCamera();
        var main = Add<MainScene>("MainScene");
        main.mOnHookSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "onhook" + i }).ToArray();
    }

    static void BuildCatchCricketScene()
    {
        AddCamera();
        Add<CatchCricketScene>("CatchCricketScene");
        var dialog = Add<CatchDialog>("CatchDialog");
        dialog.mVoiceWidget = new GameObject("VoiceWidget");
        dialog.mVoiceWidget.transform.SetParent(dialog.transform, false);
        dialog.mVoiceWidget.SetActive(false);
        dialog.mVoiceWidget.AddComponent<VoiceCtrl>();
    }

    static void BuildBattleScene()
    {
        AddCamera();
        Add<BattleScene>("BattleScene");
        Add<BattleDialog>("BattleDialog");
    }

    // ---- commands ----

    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "tap":
                Tap(words[1], words[2], words.Length > 3 ? words[3] : null);
                Engine.Frame();
                break;
            case "set":
                Set(words[1], words[2], words.Length > 3 ? words[3] : "");
                break;
            case "click":
                GameObject go = GameObject.Find(words[1]);
                if (go == null)
                {
                    Debug.LogWarning("no object " + words[1]);
                    break;
                }
                EventSystem.Click(go, go.transform.position);
                Engine.Frame();
                break;
            case "focus":
                Engine.SendToAll("OnApplicationFocus", bool.Parse(words[1]));
                break;
            case "frames":
                Engine.RunFrames(int.Parse(words[1]));
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Debug.LogWarning("unknown command: " + line);
                break;
        }
    }

    /// <summary>The active script named Component, or the n-th of them with Component#n.</summary>
    public static MonoBehaviour Find(string name)
    {
        string[] parts = name.Split('#');
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        MonoBehaviour found = Engine.Objects
            .Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<MonoBehaviour>())
            .Where(mb => mb.GetType().Name == parts[0])
            .Skip(index)
            .FirstOrDefault();
        if (found == null)
        {
            Debug.LogWarning("no active " + name);
        }
        return found;
    }

    /// <summary>The call the button or toggle would have made.</summary>
    public static void Tap(string component, string method, string arg = null)
    {
        MonoBehaviour target = Find(component);
        if (target == null)
        {
            return;
        }
        MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        object[] args = m != null && m.GetParameters().Length == 1 ? new[] { Convert(arg, m.GetParameters()[0].ParameterType) } : new object[0];
        Engine.Call(target, method, args);
    }

    /// <summary>What the player types or toggles: a Toggle's isOn, an InputField's text, or a plain value.</summary>
    public static void Set(string component, string field, string value)
    {
        MonoBehaviour target = Find(component);
        FieldInfo f = target?.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (f == null)
        {
            Debug.LogWarning("no field " + component + "." + field);
            return;
        }
        object current = f.GetValue(target);
        if (current is Toggle toggle)
        {
            toggle.isOn = bool.Parse(value);
        }
        else if (current is InputField input)
        {
            input.text = value;
        }
        else
        {
            f.SetValue(target, Convert(value, f.FieldType));
        }
    }

    static object Convert(string value, Type type)
    {
        if (type == typeof(string))
        {
            return value ?? "";
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, value);
        }
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The open dialogs and scene scripts, with the text and buttons that are on screen.</summary>
    public static void Show()
    {
        Console.WriteLine("== " + Engine.ActiveScene);
        foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy))
        {
            ShowTree(go.transform, 0);
        }
    }

    static void ShowTree(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        bool shown = t.GetComponent<BaseDialog>() != null || t.GetComponent<Button>() != null
            || (text != null && !string.IsNullOrEmpty(text.text)) || depth == 0;
        if (shown)
        {
            Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null && text.text != "" ? ": " + text.text : ""));
        }
        foreach (Transform child in t)
        {
            ShowTree(child, shown ? depth + 1 : depth);
        }
    }
}
