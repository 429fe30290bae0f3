/*
 * Drives the loading screen: progress bar, tip and version text, an age-tip panel and a start
 * button. The static Instance, set in Awake, points at the most recently awakened copy.
 */
using SydaVan.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 加载类，显示游戏加载相关UI
/// </summary>
public class LoadingComponent : MonoBehaviour
{
    public ProgressBarComponent mProgress = null;
    public Text mTipText = null;
    public Text mVersionText = null;
    public GameObject mRootNode = null;
    public GameObject mAgeTipRoot = null;
    public GameObject mStartButton = null;
    public static LoadingComponent Instance;
    private float mCurProgress;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        mVersionText.text = Application.version;
    }

    public void SetTip(string text)
    {
        mTipText.text = text;
    }

    public void SetProgress(float progress)
    {
        mCurProgress = Utils.CompareNumber(0, 1, progress);
        mProgress.SetProgress(mCurProgress);
    }

    public void AddProgress(float addProgress)
    {
        // Adds to the stored mCurProgress. Because Hide resets progress to 0, the next load starts
        // adding from zero.
        SetProgress(mCurProgress + addProgress);
    }


    public void Show(bool showLoading = false)
    {
        mRootNode.SetActive(true);
    }

    public void Hide()
    {
        mRootNode.SetActive(false);
        SetProgress(0);
    }

    public void ShowAgeTipRoot(int index)
    {
        // Index 0 hides the age-tip panel and any other value shows it.
        mAgeTipRoot.SetActive(index != 0);
    }

    public void ShowStartGame()
    {
        // Swaps the progress bar for the start button. Nothing in this class shows the bar again.
        mProgress.transform.gameObject.SetActive(false);
        mStartButton.SetActive(true);
    }
}
