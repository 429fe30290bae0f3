/*
 * Shows the crickets caught in a catch round, using the catchCrickets, isFinish, isSuperCage and
 * (when not finished) cricketPos parameters that Start reads from the dialog. When the round is
 * not finished, a cage icon flies from the cricket's on-screen spot into the dialog, and the
 * newest catch fills the single slot. When the round is finished, up to two catches fill the side
 * slots and the catch-again button shows. ButtonClick moves things on: three or more catches
 * switch the dialog to the summary view in place, fewer catches run the callBack parameter and
 * close the dialog, and a finished dialog returns to the main scene.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CatchCricketInfoDialog : BaseDialog
{
    //一个抓到的蛐蛐信息
    public GameObject mCricketObj;
    public Image mCricketBg;
    public Image mCricketIcon;
    public Text mCricketName;
    public Image mCricketQuality;


    //第一个抓到的蛐蛐信息
    public GameObject mCricketObj0;
    public Image mCricketBg0;
    public Image mCricketIcon0;
    public Text mCricketName0;
    public Image mCricketQuality0;

    //第二个抓到的蛐蛐信息
    public GameObject mCricketObj1;
    public Image mCricketBg1;
    public Image mCricketIcon1;
    public Text mCricketName1;
    public Image mCricketQuality1;

    /// <summary>
    /// 捉蛐蛐动画。
    /// </summary>
    public Animator mAnimation;

    public GameObject mLongziGuang;
    /// <summary>
    /// UIDs of the crickets caught in this round; the last entry is the newest catch, which
    /// InitCatchOnce shows.
    /// </summary>
    private List<long> mCricketUiDs = new List<long>();
    /// <summary>
    /// Set from the isFinish parameter, and set again by ButtonClick before ShowAllCrickt; it
    /// decides which branch ButtonClick takes.
    /// </summary>
    bool mIsFinish;

    public Transform mUIRoot;

    public Transform mLongzi1;
    public Image mLongziIcon;

    public GameObject mMaskButton;

    public GameObject mAgainCatchButton;

    public Text mCatchGold;

    //是否新抓蛐蛐
    public Image mIsNewCricket;
    public Image mIsNewCricket0;
    public Image mIsNewCricket1;
    public Image mButtonOk;

    /// <summary>
    /// 笼子的icon
    /// </summary>
    public Sprite[] mCageSprites; //0:黄金罩子， 1：普通罩子

    /// <summary>
    /// Holds the cage fly-in sequence so that OnDestroy can kill it if the dialog closes while it
    /// is still running.
    /// </summary>
    Sequence mSequence;


    void Start()
    {
        // The result UI stays hidden until the fly-in sequence's callback reveals it.
        this.mUIRoot.gameObject.SetActive(false);
        this.mAgainCatchButton.SetActive(false);

        // catch price 
        this.mCatchGold.text = StaticDataInterface.CatchCricket.GetCatchInfo(UserModel.Instance.mCatachSceneID).CostGold.ToString();        

        //获取参数
        mCricketUiDs = (List<long>)GetParameter("catchCrickets"); 
        // These are unboxing casts, so each parameter must exist and hold exactly a bool; a
        // missing or differently typed value makes the cast throw.
        mIsFinish = (bool)GetParameter("isFinish");
        bool isSuperCage = (bool)GetParameter("isSuperCage");

        //金色罩子
        if (isSuperCage)
        {
            this.mLongziIcon.sprite = this.mCageSprites[0];
            this.mLongzi1.GetComponent<Image>().sprite = this.mCageSprites[0];
        }
        
        if (!mIsFinish)
        {     
            
            // cricketPos is read only in this branch, so a finished dialog does not need it.
            Vector3 cricketPos = (Vector3)GetParameter("cricketPos");
            //屏幕坐标
            cricketPos = Camera.main.WorldToScreenPoint(cricketPos);
            //转换为ui坐标
            Vector3 uiPos = mLongziIcon.transform.parent.transform.InverseTransformPoint(cricketPos); 
            
            // The icon starts where the cricket was drawn, in the local space of its own parent,
            // so that it can tween toward mLongzi1's local position.
            this.mLongziIcon.transform.localPosition = uiPos;
            this.mLongziIcon.transform.gameObject.SetActive(true);
            

            //执行形象
            mSequence = DOTween.Sequence();
            // The icon moves and scales to mLongzi1's local transform over 0.15 s. Then it is
            // hidden while the UI root appears, and the catch sound plays 1 s later.
            mSequence.Append(mLongziIcon.transform.DOLocalMove(mLongzi1.localPosition, 0.15f).SetEase(Ease.Linear));
            mSequence.Join(mLongziIcon.transform.DOScale(mLongzi1.localScale, 0.15f).SetEase(Ease.Linear));

            //final
            mSequence.AppendCallback(() =>
            {
                this.mLongziIcon.transform.gameObject.SetActive(false);
                this.mUIRoot.gameObject.SetActive(true);
                
            });
            mSequence.AppendInterval(1);
            //音效

            mSequence.AppendCallback(() =>
            {
                AudioManager.Instance.PlaySound("Sound/CatchCricket");
            });


            InitCatchOnce();
        }
        else
        {
            mAnimation.gameObject.SetActive(true);

            // This destroys only the Animator component, not its GameObject, so the summary view
            // shows the object without playing the catch animation.
            Destroy(mAnimation);

            // show cricket
            InitAllCatch();

            //再捉一次按钮么
            mAgainCatchButton.SetActive(true);

        }
    }

    /// <summary>
    /// 动画播放而完成
    /// </summary>
    public void AnimationFinished()
    {
        // Hides the mask button, so the controls underneath it can be reached.
        mMaskButton.SetActive(false);
    }

    private void InitCatchOnce()
    {
        // Takes the newest catch from the end of the list; an empty list would throw here.
        long cricketUID = mCricketUiDs[mCricketUiDs.Count - 1];
        string cricketID = UserModel.Instance.mCrickets[cricketUID].ID;
        GameFunction.SetCricketInfo(cricketID, 
            this.mCricketBg, this.mCricketIcon, this.mCricketName, this.mCricketQuality, null
        );

        //是否新捉
        this.mIsNewCricket.gameObject.SetActive(UserModel.Instance.mSampleCrickets[cricketID].catchTimes == 1);
    }

    private void InitCatchFirst(int index)
    {
        long cricketUID = mCricketUiDs[index];
        string cricketID = UserModel.Instance.mCrickets[cricketUID].ID;
        GameFunction.SetCricketInfo(cricketID, 
            this.mCricketBg0, this.mCricketIcon0, this.mCricketName0, this.mCricketQuality0, null
        );

        //是否新捉
        this.mIsNewCricket0.gameObject.SetActive(UserModel.Instance.mSampleCrickets[cricketID].catchTimes == 1);

        this.mCricketObj0.SetActive(true);
    }

    private void InitCatchSecond(int index)
    {
        long cricketUID = mCricketUiDs[index];
        string cricketID = UserModel.Instance.mCrickets[cricketUID].ID;
        GameFunction.SetCricketInfo(cricketID, 
            this.mCricketBg1, this.mCricketIcon1, this.mCricketName1, this.mCricketQuality1, null
        );

        //是否新捉
        this.mIsNewCricket1.gameObject.SetActive(UserModel.Instance.mSampleCrickets[cricketID].catchTimes == 1);

        this.mCricketObj1.SetActive(true);
    }

    private void InitAllCatch()
    {
        mMaskButton.SetActive(false);
        mLongziGuang.SetActive(false);
        mLongzi1.gameObject.SetActive(false);

        mCricketObj0.SetActive(false);
        mCricketObj1.SetActive(false);
        mCricketObj.SetActive(false);

        // One catch fills only the second slot at its placed position. Two catches fill both slots
        // and set them to x = -250 and 250. A count of 0, or of 3 or more, leaves every slot
        // hidden.
        if (mCricketUiDs.Count == 1)
        {
            InitCatchSecond(0);
        }
        else if (mCricketUiDs.Count == 2)
        {
            InitCatchFirst(0);
            InitCatchSecond(1);

            this.mCricketObj0.transform.localPosition = new Vector3(-250, this.mCricketObj0.transform.localPosition.y, 0);
            this.mCricketObj1.transform.localPosition = new Vector3(250, this.mCricketObj1.transform.localPosition.y, 0);
        }
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        if(mSequence!=null)
        {
            mSequence.Kill();
        }       
    }

    private void ShowAllCrickt()
    {
        InitCatchFirst(0);
        InitCatchSecond(1);

        //缩放后的
        float cricketObjX = this.mCricketObj.transform.localPosition.x + 338;

        this.mCricketObj.transform.DOLocalMoveX(cricketObjX, 0.5f)
            .SetEase(Ease.InOutBack);
        this.mCricketObj.transform.DOScale(0.85f, 0.5f)
            .SetEase(Ease.InOutBack);

        // Both side slots scale up to mCricketObj0's current scale, so they end at the same size.
        Vector3 initSale = this.mCricketObj0.transform.localScale;
        CustomAnimCompoent animCompoent = this.mCricketObj0.AddComponent<CustomAnimCompoent>();
        animCompoent.FadeInAll(0.5f, 0.3f);
        animCompoent.ScaleUp(initSale, 0.5f, 0); 

        CustomAnimCompoent animCompoent2 = this.mCricketObj1.AddComponent<CustomAnimCompoent>();
        
        animCompoent2.FadeInAll(0.5f, 0.3f);
        animCompoent2.ScaleUp(initSale, 0.5f, 0);

        // While a guide step is active, the catch-again button stays hidden.
        if (GuideManager.Instance.GetCurGuideItem() != null)
        {
            return;
        }

        //再捉一次蛐蛐按钮
        this.mAgainCatchButton.SetActive(true);
        this.mAgainCatchButton.AddComponent<CustomAnimCompoent>().FadeInAll(0.5f, 0.3f);
    }

    public void AgainCatch()
    {
        GameFunction.SelectCatchScene(UserModel.Instance.mCatachSceneID);
    }

    public void ButtonClick()
    {
        // Clicks are ignored while the OK button's alpha is below 1, which is the case while it is
        // still fading in.
        if(this.mButtonOk.color.a < 1)
        {
            return;
        }

        AudioManager.Instance.PlayDefaultClickSound();

        if (mIsFinish)
        {
            DialogManager.Instance.DestroyAllDialog();
            GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);
        }
        else
        {
            // With three or more catches the dialog switches in place to the summary, so the next
            // click takes the mIsFinish branch and loads the main scene.
            if (mCricketUiDs.Count >= 3)
            {
                this.mIsFinish = true;
                ShowAllCrickt();
            }
            else
            {
                //触发捉到算法
                Action callBack  = (Action)GetParameter("callBack");
                // A null callBack is skipped, and the dialog still closes.
                callBack?.Invoke();

                DialogManager.Instance.DestroyDialog(this);
            }
        }
    }

    public void ButtonAddSpeed()
    {
        // Each press adds 0.5 while speed is at most 3, so from 1 it goes 1.5, 2, 2.5, 3 and stops
        // at 3.5.
        if (mAnimation.speed <= 3)
        {
            mAnimation.speed += 0.5f;
        }
    }
}
