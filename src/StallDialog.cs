using UnityEngine;
using DG.Tweening;

/// <summary>
/// Builds the paged stall view. InitUI destroys the old pages, works out how many pages the
/// unlocked slots need, and instantiates one page prefab per page, each filled by StallPage.
/// UpdatePage slides the page root horizontally to the current page index and toggles the arrow
/// buttons. The dialog listens for the shop-slot update message from Start until OnDestroy and
/// rebuilds when it arrives, as it also does after a bulk sell or bulk list request succeeds.
/// </summary>
public class StallDialog : BaseDialog, IMessageHandler
{
    public Transform mPagesRoot;
    public GameObject mStallPage;

    public GameObject mLeftButton;              // 左按钮
    public GameObject mRightButton;             // 右按钮

    private int mPageIndex;                     // 页面位置
    private int mAllPageNumber;                 // 所有页面
    /// <summary>
    /// This value is used only for the page count; StallPage splits slots by the length of its own
    /// item list.
    /// </summary>
    private int mPageItemNumber = 9;            // 每个页面数量

    // Start is called before the first frame update
    void Start()
    {
        MessageManager.GetInstance().AddListener(Constant.MSG_UPDATE_SHOP_SLOT, this);

        // The index is reset only here, so a rebuild keeps the current page.
        mPageIndex = 0;
        InitUI();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDestroy()
    {
        MessageManager.GetInstance().RemoveListenerAll(this);
    }

    private void InitUI()
    {
        // 删除原有已创建的节点
        foreach (Transform tran in mPagesRoot)
        {
            // Destroy takes effect at the end of the frame, so the old pages are still children
            // while the new ones are added.
            Destroy(tran.gameObject);
        }

        int shopSlotNumber = UserModel.Instance.mShopSlotNumber;

        // Worked example with 9 per page: 10 slots give one full page plus a remainder page, 2 in
        // all. Exactly 9 slots give one page, plus a second page if more slots remain to unlock,
        // so the locked slot has somewhere to appear.
        int pageNumber = shopSlotNumber / mPageItemNumber;
        if (shopSlotNumber % mPageItemNumber > 0)
        {
            pageNumber++;
        }
        // 如果正好等于，并且格子数没满，要加一页
        else if (shopSlotNumber < StaticDataInterface.ShopSlot.GetCount())
        {
            pageNumber++;
        }

        // 创建页面
        for (int i = 0; i < pageNumber; i++)
        {
            GameObject item = Instantiate(mStallPage);
            item.transform.SetParent(mPagesRoot);
            item.transform.localScale = Vector3.one;

            item.GetComponent<StallPage>().InitPageItem(i);
        }

        mAllPageNumber = pageNumber;

        UpdatePage();
    }

    // 刷新页面
    private void UpdatePage()
    {
        // The left button advances the index, so it shows while a later page exists. The right
        // button goes back, so it shows on any page after the first.
        mLeftButton.SetActive(mPageIndex < mAllPageNumber - 1);
        mRightButton.SetActive(mPageIndex > 0);

        // Each page is one root width wide. For example, a width of 800 at index 2 moves the root
        // to x = -1600 over 0.5 s.
        float value = mPagesRoot.GetComponent<RectTransform>().rect.width * -mPageIndex;
        mPagesRoot.transform.DOLocalMoveX(value, 0.5f).SetEase(Ease.Linear);
    }

    public void MessageCallbackHandler(string route, object msg, object msg0)
    {
        // 更新摊位
        if (route == Constant.MSG_UPDATE_SHOP_SLOT)
        {
            InitUI();
        }
    }

    // 一键售出
    private void PutOnAllSell()
    {
        // Counts listed crickets whose sell countdown is still running. The ad is shown only when
        // at least one is found.
        int out_count = 0;
        foreach (var kv in UserModel.Instance.mCrickets)
        {
            if (kv.Value.isOnShop && kv.Value.sellDownTime > 0)
            {
                ++out_count;
            }
        }

        if (out_count <= 0)
        {
            DialogManager.Instance.AddTipDialog("当前没有可售出的蛐蛐");
            return;
        }

        // The bulk sell request is sent from the ad's callback, and the pages are rebuilt only
        // when it returns error code 0.
        GameFunction.ShowRewardAd(DataConstant.AdPosition_QuickSell, () =>
        {
            ApiHelper.PutOnAllSellCricket((errCode) =>
            {
                if (errCode != 0)
                {
                    return;
                }

                InitUI();
            });
        });
    }

    // 一键上架
    private void PutOnAllShop()
    {
        ApiHelper.PutOnAllShopCricket((errCode) =>
        {
            if (errCode != 0)
            {
                return;
            }

            InitUI();
        });
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "close":           // 关闭
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "putOnAllSell":        // 一键售出
                PutOnAllSell();  
                break;
            case "putOnAllShop":        // 一键上架
                PutOnAllShop();
                break;
            case "left":                // 左翻
                mPageIndex++;
                UpdatePage();
                break;
            case "right":               // 右翻
                mPageIndex--;
                UpdatePage();
                break;
        }
    }
}
