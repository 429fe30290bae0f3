/*
 * Boots the game. A RuntimeInitializeOnLoadMethod hook loads StartScene whenever play starts in
 * another scene, except scenes whose name ends in Test. The StartScene object persists across
 * loads, shows the loading screen and runs StartInit. StartInit sets the language, initializes the
 * SDK and world time, loads static data around the resource preload, then initializes server and
 * user data and shows the start button. EntryGame hides loading and picks the catch-cricket scene
 * or the main scene depending on whether the start guide group is finished.
 */
using System.Collections;
using System.Collections.Generic;
 using DG.Tweening;
 using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScene : MonoBehaviour
{
    // 打开保持其他场景可以单独在Editor下启动运行
    [RuntimeInitializeOnLoadMethod]
    private static void Initialize()
    {   
        // Scenes ending in Test, like StartScene itself, keep loading normally.
        string sceneName = "StartScene";
        Scene currentScene = SceneManager.GetActiveScene();
        if (currentScene.name.Equals(sceneName)
            || currentScene.name.EndsWith("Test"))
        {
            return;
        }
        SceneManager.LoadScene(sceneName);
    }

    // Use this for initialization
    void Start()
    {
        // Raises DOTween's tween and sequence capacity to 10000 each.
        DOTween.SetTweensCapacity(10000, 10000);

        // Keeps this object, and so its coroutine and EntryGame, alive after later scene loads.
        DontDestroyOnLoad(this);
        LoadingComponent.Instance.Show(false);
        StartCoroutine(StartInit());
    }

    /// <summary>
    /// Progress goes 0.05 after the SDK init, 0.1 before the preload, 0.1 to 1.0 during it, and 1
    /// afterwards. PreInit must precede the preload and Init must follow it.
    /// </summary>
    IEnumerator StartInit()
    {
        // 设置语言
        CheckLanguage(); 

        yield return new WaitForSeconds(0.01f);
        // 初始化奥哈
        yield return StartCoroutine(OhayooHelper.Init());

        LoadingComponent.Instance.SetProgress(0.05f);
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.Open);

        yield return StartCoroutine(WorldTimeManager.Instance.UpdateWorldTime());

        ReflashDataManager.Instance.Init();
        LoadingComponent.Instance.SetProgress(0.1f);
        // 加载静态配置文件
        StaticDataInterface.PreInit();
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.LoadRes);
        yield return StartCoroutine(PreloadRes());
        StaticDataInterface.Init();
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.LoadData);

        LoadingComponent.Instance.SetProgress(1f);

        yield return null;

        // 初始存档
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.LoadSaveData);
        // ServerData is initialized before UserModel.Init; touching UserModel.Instance here also
        // triggers its lazy local-data load.
        ServerData.Instance.Init();
        UserModel.Instance.Init();

        ServerData.Instance.UpdateOffLineDate(0);

        // 进入游戏
        LoadingComponent.Instance.ShowStartGame();

    }

    /// <summary>
    /// A saved language wins. Otherwise Simplified Chinese maps to ZH, Traditional Chinese to TW
    /// and every other system language to EN.
    /// </summary>
    private void CheckLanguage()
    {
        UnityEngine.Debug.Log("当前设备语言： " + Application.systemLanguage.ToString());
        string savedLanguage = PlayerPrefsEx.GetString(Constant.KEY_VERSION_LANGUARE);
        if (!string.IsNullOrEmpty(savedLanguage))
        {
            Config.VERSION_LANGUARE = savedLanguage;
            return;
        }

        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            Config.VERSION_LANGUARE = "ZH";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Config.VERSION_LANGUARE = "TW";
        }
        else
        {
            Config.VERSION_LANGUARE = "EN";
        }
    }

    IEnumerator PreloadRes()
    {
        List<string> preloadResList = new List<string>()
        {
            "",
        };
        ResourceManager.Instance.Init(preloadResList);
        // Maps load progress into 0.1 to 1.0. 5 of 20 done gives 0.25 * 0.9 + 0.1 = 0.325, and a
        // total of 0 gives 1.0 rather than dividing by zero.
        yield return StartCoroutine(ResourceManager.Instance.LoadAllResource("", (finishCount, totalCount) => {
            float progress = 0;
            if (totalCount == 0)
            {
                progress = 1;
            }
            else
            {
                progress = ((float)finishCount) / totalCount;
            }
            progress *= 0.9f;
            progress += 0.1f;
            LoadingComponent.Instance.SetProgress(progress);
        },null));
        
        Debug.Log("资源加载完成");
    }

    private void EntryScene()
    {
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.EnterMain);
        int startGuideGroupID = StaticDataInterface.Guide.GetStartGuideGroupID();
        // The catch-cricket scene is entered until the start guide group is in the finished list.
        if (!UserModel.Instance.mFinishedGuideGroupList.Contains(startGuideGroupID))
        {
            GameFunction.LoadSceneAsync(Constant.CATCH_CRICKET_SCENE, null,TransitionScene.MaskType.MaskOut);
        }
        else
        {
            GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);
        }
    }

    public void EntryGame()
    {
        LoadingComponent.Instance.Hide();
        this.EntryScene();
    }
}
