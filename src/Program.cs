using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of starting the game, which Unity plays from its scene files: builds the four
/// scenes' objects, loads StartScene, runs frames, and reads typed commands that stand in for taps:
/// tap Component[#n] Method [arg] | set Component[#n] field value | click GameObject |
/// drag GameObject x1 y1 x2 y2 | focus true|false | frames N | show | quit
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
        // CommonEvent notes the time of leaving before SaveDataComponent saves on the same focus loss.
        Add<CommonEvent>("CommonEvent", root);
        Add<SaveDataComponent>("SaveDataComponent", root);
        AddCamera();

        var canvas = (RectTransform)Add<Canvas>("Canvas", root).transform;
        canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
        var loading = Add<LoadingComponent>("LoadingComponent", canvas);
        loading.mRootNode = new GameObject("mRootNode");
        loading.mRootNode.transform.SetParent(loading.transform, false);
        loading.mStartButton = Add<Button>("mStartButton", loading.mRootNode.transform).gameObject;
        loading.mStartButton.SetActive(false);
        Add<DialogManager>("DialogManager", canvas);
        BuildGuideManager(canvas);
        // The pop-up's title, text and buttons sit under rootNode, hidden until AddPopDialog shows it.
        var pop = Add<PopComponent>("PopComponent", canvas);
        pop.rootNode = Node("rootNode", pop.transform).gameObject;
        pop.rootNode.SetActive(false);
        pop.tittle = Add<Text>("tittle", pop.rootNode.transform);
        pop.content = Add<Text>("content", pop.rootNode.transform);
        pop.textOk = Add<Text>("textOk", Add<Button>("okBtn", pop.rootNode.transform).transform);
        pop.cancelBtn = Add<Button>("cancelBtn", pop.rootNode.transform).gameObject;
        pop.textCancel = Add<Text>("textCancel", pop.cancelBtn.transform);
        var tip = Add<TipComponent>("TipComponent", canvas);
        tip.mTipPrefab = new GameObject("TipPrefab");
        tip.mTipPrefab.transform.SetParent(tip.transform, false);
        tip.mTipPrefab.SetActive(false);
        Add<Text>("TextName", tip.mTipPrefab.transform);
        Add<LoadingCricleComponent>("LoadingCricleComponent", canvas);
        Add<ShowRewardComponent>("ShowRewardComponent", canvas);
        Add<TransitionScene>("TransitionScene", canvas);
        Add<EventSystem>("EventSystem", root);
    }

    /// <summary>The guide layer: masks, tip, dialogue, hand and the full-screen blocker, hidden until a step shows them.</summary>
    static void BuildGuideManager(RectTransform canvas)
    {
        var guide = Add<GuideManager>("GuideManager", canvas);
        ((RectTransform)guide.transform).sizeDelta = canvas.sizeDelta;
        guide.mCricleMaskObject = Hidden(Add<CircleGuidance>("mCricleMaskObject", guide.transform)).gameObject;
        guide.mCricleMaskObject.AddComponent<Image>();
        guide.mRectMaskObject = Hidden(Add<RectGuidance>("mRectMaskObject", guide.transform)).gameObject;
        guide.mRectMaskObject.AddComponent<Image>();
        guide.mOperationMask = Hidden(Add<Image>("mOperationMask", guide.transform)).gameObject;
        guide.mTipCtrl = Hidden(Add<TipCtrl>("mTipCtrl", guide.transform));
        guide.mDialogueGuideCtrl = Hidden(Add<GuideDialogue>("mDialogueGuideCtrl", guide.transform));
        guide.mGuideHand = Hidden(Add<GuideHand>("mGuideHand", guide.transform));
    }

    /// <summary>A guide step as a scene's GuideCtrl holds it: its row in Guide.csv, its kind, the scene calls it makes.</summary>
    static GuideItem Step(int group, int index, GuideType type, UnityAction onStart = null, UnityAction onEnd = null, float delay = 0)
    {
        var item = new GuideItem()
        {
            mGuideID = group,
            mGuideIndex = index,
            mGuideType = type,
            mDelayTime = delay,
            mOnGuideStart = new UnityEvent(),
            mOnGuideEnd = new UnityEvent(),
        };
        if (onStart != null)
        {
            item.mOnGuideStart.AddListener(onStart);
        }
        if (onEnd != null)
        {
            item.mOnGuideEnd.AddListener(onEnd);
        }
        return item;
    }

    /// <summary>A drag step: drag the marker at from (a screen point) to the one at to.</summary>
    static GuideItem DrawStep(int group, int index, Transform canvas, Vector3 from, Vector3 to, UnityAction onStart, UnityAction onEnd)
    {
        GuideItem item = Step(group, index, GuideType.Draw, onStart, onEnd);
        item.mClickImage = Add<Image>("GuideDraw" + group + "_" + index, canvas);
        item.mClickImage.transform.position = from;
        item.mDrawStart = item.mClickImage.gameObject;
        item.mDrawEnd = new GameObject("GuideDrawEnd" + group + "_" + index);
        item.mDrawEnd.transform.SetParent(canvas, false);
        item.mDrawEnd.transform.position = to;
        return item;
    }

    static void AddGuides(Transform parent, params GuideItem[] steps)
    {
        Add<GuideCtrl>("GuideCtrl", parent).mGuideList = steps.ToList();
    }

    /// <summary>
    /// The start guide (group 1): calls placed for the player, two guided throws (drag from the cage
    /// to the call), a third call to catch alone; and the catch scene's part of group 3 (the other
    /// steps of groups 2 and 3 sit in the dialogs' prefab files, where their taps are).
    /// </summary>
    static void CatchSceneGuides(CatchDialog dialog, CastController cast, Transform guidePoint)
    {
        var canvas = (RectTransform)Add<Canvas>("GuideCanvas").transform;
        canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
        Camera camera = Camera.main;
        Vector3 from = camera.WorldToScreenPoint(cast.transform.position);
        Vector3 to = camera.WorldToScreenPoint(guidePoint.position);
        AddGuides(null,
            Step(1, 1, GuideType.Dialogue, () => dialog.StartGuideIndex("1_1")),
            DrawStep(1, 2, canvas, from, to, null, () => cast.EndGuideIndex("1_2")),
            Step(1, 3, GuideType.Dialogue, delay: 2),
            Step(1, 4, GuideType.Dialogue),
            DrawStep(1, 5, canvas, from, to, () => dialog.StartGuideIndex("1_5"), () => cast.EndGuideIndex("1_5")),
            Step(1, 6, GuideType.Dialogue, delay: 2),
            Step(1, 7, GuideType.Dialogue), Step(1, 8, GuideType.Dialogue), Step(1, 9, GuideType.Dialogue),
            Step(1, 10, GuideType.Dialogue),
            Step(1, 11, GuideType.Dialogue, () => dialog.StartGuideIndex("1_11")),
            Step(3, 4, GuideType.Dialogue),
            Step(3, 5, GuideType.Dialogue, () => dialog.StartGuideIndex("3_5")),
            Step(3, 6, GuideType.Dialogue),
            Step(3, 7, GuideType.Dialogue, null, () => dialog.EndGuideIndex("3_7")));
    }

    /// <summary>
    /// The fight's rules (2_6), which hold the first round until they are read, and the QTE's guide
    /// (group 8) on the QTE layer, its steps started by the QTE's own trigger commands.
    /// </summary>
    static void BattleSceneGuides(BattleScene scene, QteManagerCtrl qte)
    {
        AddGuides(null, Step(2, 6, GuideType.Dialogue, () => scene.StartGuideEvent("2_6"), () => scene.EndGuideEvent("2_6"), 3));
        GuideItem click = Step(8, 2, GuideType.Dialogue, () => qte.StartGuideEvent("8_2"));
        click.mTriggerCommand = GuideCommand.Click;
        GuideItem batter = Step(8, 4, GuideType.Dialogue, null, () => qte.EndGuideEvent("8_4"));
        batter.mTriggerCommand = GuideCommand.Batter;
        AddGuides(qte.transform,
            Step(8, 1, GuideType.Dialogue, () => qte.StartGuideEvent("8_1"), () => qte.EndGuideEvent("8_1")),
            click,
            Step(8, 3, GuideType.Dialogue, null, () => qte.EndGuideEvent("8_3")),
            batter,
            Step(8, 5, GuideType.Dialogue, null, () => qte.EndGuideEvent("8_5")),
            Step(8, 6, GuideType.Dialogue, () => qte.StartGuideEvent("8_6"), () => qte.EndGuideEvent("8_5")));
    }

    static T Hidden<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    static void BuildMainScene()
    {
        AddCamera();
        var main = Add<MainScene>("MainScene");
        main.mOnHookSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "onhook" + i }).ToArray();
    }

    /// <summary>
    /// The catch round. World units: the camera shows x -5.4..5.4, y -9.6..9.6 (0.01 a screen pixel).
    /// The cage waits at (0, -7); a throw lands where CastController's last dot is: for a drag of
    /// (dx, dy) pixels, at (0.1046 dx, 0.1046 dy - 27.76) from the cage. The call points of each catch
    /// scene are the landings of the drags (-30, 360), (30, 360), (20, 380) and (-4, 400); the last one
    /// takes the start guide's calls and its scripted throw (CastController.EndGuideIndex).
    /// </summary>
    static void BuildCatchCricketScene()
    {
        AddCamera();
        var scene = Add<CatchCricketScene>("CatchCricketScene");
        var dialog = Add<CatchDialog>("CatchDialog");
        dialog.mCatchCricketScene = scene;
        // The call template is a prefab in Unity, out of the scene: here an active object under a
        // hidden holder, so that its copies are active.
        Transform templates = Node("Templates", dialog.transform);
        templates.gameObject.SetActive(false);
        dialog.mVoiceWidget = Node("VoiceWidget", templates).gameObject;
        dialog.mVoiceWidget.AddComponent<Animator>();
        var voice = dialog.mVoiceWidget.AddComponent<VoiceCtrl>();
        voice.mVoice = Add<SpriteRenderer>("Ring", voice.transform);
        voice.mVoice.gameObject.SetActive(false);
        voice.mSelectObj = Node("Select", voice.transform).gameObject;
        voice.mSelectObj.SetActive(false);

        // One root per catch scene (by ID), shown by CatchDialog, holding its call points.
        Vector3[] points = { new Vector3(-3.1f, 2.9f), new Vector3(3.1f, 2.9f), new Vector3(2.1f, 5f), new Vector3(-0.4f, 7.1f) };
        dialog.mSceneRoots = new List<Transform>();
        dialog.mScenePoints = new List<Transform>();
        dialog.mSceneNameSprite = new Sprite[4];
        for (int i = 0; i < 4; i++)
        {
            Transform root = Node("Scene" + (i + 1), scene.transform);
            root.gameObject.SetActive(false);
            Transform pointRoot = Node("Points", root);
            for (int n = 0; n < points.Length; n++)
            {
                Node("point" + (n + 1) + "_click", pointRoot).position = points[n];
            }
            dialog.mSceneRoots.Add(root);
            dialog.mScenePoints.Add(pointRoot);
            dialog.mSceneNameSprite[i] = new Sprite { name = "sceneName" + (i + 1) };
        }

        // The round's UI: the timer bar and the super cage light sit in roots the guide hides.
        dialog.mCatchProgress = Add<Image>("mCatchProgress", Node("ProgressRoot", dialog.transform));
        dialog.mButtonClose = Add<Button>("mButtonClose", dialog.transform).gameObject;
        dialog.mSuperCageButton = Add<Button>("mSuperCageButton", dialog.transform).gameObject;
        dialog.mSuperCageLight = Add<Image>("mSuperCageLight", dialog.mSuperCageButton.transform);
        dialog.mCatchCricketIcons = new Image[3];
        for (int i = 0; i < dialog.mCatchCricketIcons.Length; i++)
        {
            dialog.mCatchCricketIcons[i] = Add<Image>("mCatchCricketIcon" + i, dialog.transform);
            dialog.mCatchCricketIcons[i].gameObject.SetActive(false);
        }

        // The cage and the dots of its throw.
        var cast = Add<CastController>("CastController");
        cast.transform.position = new Vector3(0f, -7f);
        cast.mCatchDialog = dialog;
        dialog.mCastCtrl = cast;
        cast.mCatchCastObj = Add<CastItemCtrl>("Cage", cast.transform);
        cast.mCatchCastObj.mCageSprites = new[] { new Sprite { name = "cageGold" }, new Sprite { name = "cageNormal" } };
        cast.mDotParentRoot = Node("Dots", cast.transform).gameObject;
        cast.mDotObj = Add<SpriteRenderer>("Dot", cast.mDotParentRoot.transform).gameObject;
        CatchSceneGuides(dialog, cast, dialog.mScenePoints[0].GetChild(points.Length - 1));
    }

    /// <summary>
    /// The battle view (start points, the cricket template with its unit data), the battle dialog
    /// with its HUD and round banner, and the QTE layer.
    /// </summary>
    static void BuildBattleScene()
    {
        AddCamera();
        var scene = Add<BattleScene>("BattleScene");
        Transform templates = Node("Templates", scene.transform);
        templates.gameObject.SetActive(false);
        scene.mBattleRoot = Node("mBattleRoot", scene.transform).gameObject;
        // The crickets face each other: rotation 0 looks up.
        scene.mSelfStartPosition = Node("mSelfStartPosition", scene.mBattleRoot.transform, new Vector3(0, -2, 0), 0).gameObject;
        scene.mEnemyStartPosition = Node("mEnemyStartPosition", scene.mBattleRoot.transform, new Vector3(0, 2, 0), 180).gameObject;
        scene.mCricketPrefab = CricketPrefab(templates);

        var dialog = Add<BattleDialog>("BattleDialog");
        dialog.mSelfCrickets = Enumerable.Range(0, 3).Select(i => CricketSlot("mSelfCricket" + i, dialog.transform)).ToList();
        dialog.mEnemyCrickets = Enumerable.Range(0, 3).Select(i => CricketSlot("mEnemyCricket" + i, dialog.transform)).ToList();
        dialog.mBattleScaleSprites = Sprites("mBattleScale", 3);
        var anim = Add<BattleDialogAnim>("mBattleDialogAnim", dialog.transform);
        anim.mBattleRoot = scene.mBattleRoot;
        anim.mReadyRoundSprite = Sprites("mReadyRound", 3);
        dialog.mBattleDialogAnim = anim;
        scene.mBattleDialogAnim = anim;
        scene.mQteManagerCtrl = Qte(dialog.transform, templates);
        BattleSceneGuides(scene, scene.mQteManagerCtrl);
    }

    static Transform Node(string name, Transform parent, Vector3 position = default, float angle = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.transform.localEulerAngles = new Vector3(0, 0, angle);
        return go.transform;
    }

    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    /// <summary>The cricket the battle instantiates: its view, body, and the unit data the asset held (skills, AI, timings).</summary>
    static GameObject CricketPrefab(Transform parent)
    {
        var view = Add<GameUnitView>("mCricketPrefab", parent);
        view.gameObject.AddComponent<Rigidbody2D>();
        view.gameObject.AddComponent<CircleCollider2D>();
        byte[] data = Resources.Load<TextAsset>("Data/Unit_Cricket").bytes;
        view.mUnitData = Sirenix.Serialization.SerializationUtility.DeserializeValue<SydaVan.Core.UnitDataObject>(data, Sirenix.Serialization.DataFormat.JSON);
        return view.gameObject;
    }

    /// <summary>A lineup slot, as the dialogs' prefabs hold it.</summary>
    static CricketItem CricketSlot(string name, Transform parent)
    {
        var item = GameObject.Instantiate(Resources.Load<GameObject>("UI/MyCricket/CricketItem"), parent).GetComponent<CricketItem>();
        item.name = name;
        return item;
    }

    /// <summary>The QTE layer, hidden until a level opens it: tap spots, the three lineup crickets, the tap point and power popup templates.</summary>
    static QteManagerCtrl Qte(Transform parent, Transform templates)
    {
        var qte = Add<QteManagerCtrl>("QteManagerCtrl", parent);
        qte.gameObject.AddComponent<Animator>();
        qte.gameObject.SetActive(false);
        // By score: full, good, low.
        qte.mIconSprites = Sprites("mIcon", 3);
        qte.mIconBgSprites = Sprites("mIconBg", 3);
        qte.mCricketFaceSprites = Sprites("mCricketFace", 3);
        qte.mPointsRoot = Node("mPointsRoot", qte.transform);
        for (int i = 0; i < 9; i++)
        {
            Node("Point" + i, qte.mPointsRoot, new Vector3(-300 + i % 3 * 300, -300 + i / 3 * 300, 0));
        }
        qte.mCricketImages = Enumerable.Range(0, 3).Select(i =>
        {
            var image = Add<Image>("mCricketImage", Node("Cricket" + i, qte.transform, new Vector3(-300 + i * 300, 600, 0)));
            image.sprite = new Sprite { name = "mCricketImage" + i };
            return image;
        }).ToArray();
        var tap = Add<QteTapCtrl>("mTapPoint", templates);
        // Click, Batter.
        tap.mIconSprites = Sprites("mIcon", 2);
        tap.mCircleSprites = Sprites("mCircle", 2);
        qte.mTapPoint = tap.gameObject;
        qte.mShowPowerAdd = Node("mShowPowerAdd", templates).gameObject;
        Add<Text>("AddCount", qte.mShowPowerAdd.transform);
        Add<Image>("Face", qte.mShowPowerAdd.transform);
        return qte;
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
            case "drag":
                // drag GameObject x1 y1 x2 y2: a pointer drag on the object from one screen point to another.
                GameObject go = GameObject.Find(words[1]);
                if (go == null)
                {
                    Debug.LogWarning("no object " + words[1]);
                    break;
                }
                if (words[0] == "click")
                {
                    EventSystem.Click(go, go.transform.position);
                }
                else
                {
                    float[] p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(2)
                        .Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                    EventSystem.Drag(go, new Vector2(p[0], p[1]), new Vector2(p[2], p[3]));
                }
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

    /// <summary>The open dialogs and scene scripts, with the text and buttons that are on screen, and each cricket's call with its point.</summary>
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
        bool call = t.GetComponent<VoiceCtrl>() != null;
        bool shown = t.GetComponent<BaseDialog>() != null || t.GetComponent<Button>() != null || call
            || (text != null && !string.IsNullOrEmpty(text.text)) || depth == 0;
        if (shown)
        {
            Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null && text.text != "" ? ": " + text.text : "")
                + (call ? " at " + t.parent.name : ""));
        }
        foreach (Transform child in t)
        {
            ShowTree(child, shown ? depth + 1 : depth);
        }
    }
}
