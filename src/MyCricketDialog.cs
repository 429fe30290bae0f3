/*
 * Lists the player's crickets, lets the player pick one to view, and lets them put it on a war
 * slot or on the shop. Start picks a mode from the dialog parameters and fills mCrickets with
 * UIDs. SortCricket reorders that list, then the InitUI coroutine rebuilds the item views and
 * selects the first entry. UpdateSelectItem highlights the chosen item and fills the info panel
 * through ShowCricketInfo. Button handlers act on mSelectCricketUID, and Update keeps the sample
 * red dot in step with the model.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyCricketDialog : BaseDialog
{
    public GameObject mCricketInfoRoot;
    public GameObject mCricketItem;
    public Transform mScrollRoot;

    public Image mCricketInfoIcon;
    public Image mCricketQualityIcon;
    public Image mCricketSpecial;

    public Text mName;
    public Text mHp;
    public Text mAttack;
    public Text mFightAge;
    public Text mMomentum;
    public Text mFightPower;
    public Text mCricketNumber;

    private long mSelectCricketUID;
    private Vector3 mSelectCricketPos;

    public GameObject mOnWarRoot;
    public Image mTittle;
    public Sprite[] mOnWarSprites;
    public Sprite mShopTittle;
    public GameObject mOnShopRoot;

    public Image mSortName;
    public Sprite[] mSortNameSp;
    public GameObject mSortRoot;

    public Image mSampleRed;

    private List<CricketItem> mCricketItems = new List<CricketItem>();
    private List<long> mCrickets = new List<long>();

    void Start()
    {
        // warIndex takes precedence over onShopIndex. Its value must be a boxed int, or the cast
        // throws.
        if (GetParameter("warIndex") != null) {
            int warIndex = (int)GetParameter("warIndex");
            mTittle.sprite = mOnWarSprites[warIndex];
            mTittle.SetNativeSize();
            mOnWarRoot.SetActive(true);
            foreach (var item in UserModel.Instance.mCrickets) {
                // The war list leaves out crickets that are on the shop or already placed on a war
                // slot.
                if (item.Value.isOnShop == false && GameFunction.IsOnWarCricket(item.Key) == false) {
                    mCrickets.Add(item.Key);
                }
            }
        }
        else if (GetParameter("onShopIndex") != null) {
            mTittle.sprite = mShopTittle;
            mTittle.SetNativeSize();
            mOnShopRoot.SetActive(true);
            foreach (var item in UserModel.Instance.mCrickets) {
                if (item.Value.isOnShop == false) {
                    mCrickets.Add(item.Key);
                }
            }
        }
        else {
            foreach (var item in UserModel.Instance.mCrickets) {
                if (item.Value.isOnShop == false) {
                    mCrickets.Add(item.Key);
                }
            }
        }
        SortCricket(0);

        // The count is of the filtered list, not of all owned crickets. For example, 12 owned with
        // 2 on the shop shows "10/" plus the configured capacity.
        int cnt = StaticDataInterface.Configs.GetIntDataById("StartBackPackNumber");
        mCricketNumber.text = mCrickets.Count + "/" + cnt;
    }

    void Update()
    {
        var cfg = StaticDataInterface.Sample.GetSample(UserModel.Instance.mSampleRewardID);
        // The dot shows when a sample reward config exists and the collected samples reach its
        // Progress. Checking activeSelf avoids calling SetActive every frame.
        bool show = cfg != null && UserModel.Instance.mSampleCrickets.Count >= cfg.Progress;
        if (mSampleRed.gameObject.activeSelf != show)
            mSampleRed.gameObject.SetActive(show);
    }

    public void OpenSortUi(bool isOpen) {
        mSortRoot.gameObject.SetActive(isOpen);
    }

    public void SortCricket(int index) {
        switch (index) {
            case 0: // 按战力
                // Negating CompareTo sorts descending: powers 50 and 80 put 80 first. Fight power
                // is recomputed on each comparison.
                mCrickets.Sort((long a, long b) => {
                    int aFightPower = GameFunction.GetMyCricketFightPower(a);
                    int bFightPower = GameFunction.GetMyCricketFightPower(b);

                    return -aFightPower.CompareTo(bFightPower);
                });
                break;
            case 1:
                mCrickets.Sort((long a, long b) => {
                    // Sorts descending by the value GetMyCricketFightPower returns with true,
                    // which ShowCricketInfo shows as the maximum fight power.
                    int aAttack = GameFunction.GetMyCricketFightPower(a,true);
                    int bAttack = GameFunction.GetMyCricketFightPower(b,true);

                    return -aAttack.CompareTo(bAttack);
                });
                break;
            case 2: //按品质
                mCrickets.Sort((long a, long b) => {
                    string aId = UserModel.Instance.mCrickets[a].ID;
                    // Quality is compared by magnitude and in ascending order, unlike the other
                    // cases. For example, 2 sorts before -3. Both lookups throw if a UID or ID is
                    // absent.
                    int aQuality = Math.Abs(StaticDataInterface.Crickets.GetCricket(aId).Quality);

                    string bId = UserModel.Instance.mCrickets[b].ID;
                    int bQuality = Math.Abs(StaticDataInterface.Crickets.GetCricket(bId).Quality);
                    return aQuality.CompareTo(bQuality);
                });
                break;
            case 3://按斗龄
                mCrickets.Sort((long a, long b) => {
                    int aCurFightAge = UserModel.Instance.mCrickets[a].curFightAge;
                    int bCurFightAge = UserModel.Instance.mCrickets[b].curFightAge;
                    return -aCurFightAge.CompareTo(bCurFightAge);
                });
                break;
        }
        // An index outside 0–3 leaves the order unchanged but is still used to index mSortNameSp.
        mSortName.sprite = mSortNameSp[index];
        mSortRoot.gameObject.SetActive(false);
        StartCoroutine(InitUI());
    }

    private IEnumerator InitUI() {
        // Old item objects are destroyed and the list is cleared, so UpdateSelectItem only walks
        // the new items.
        foreach (Transform item in mScrollRoot) {
            Destroy(item.gameObject);
        }
        mCricketItems.Clear();
        for (int i = 0; i < mCrickets.Count; i++) {
            long uId = mCrickets[i];
            GameObject obj = Instantiate(mCricketItem);
            obj.transform.SetParent(mScrollRoot);
            obj.transform.localScale = Vector3.one;

            CricketItem item = obj.GetComponent<CricketItem>();
            item.InitMyCricket(uId, 0, true, UpdateSelectItem);
            item.ShowCricketName(true);

            mCricketItems.Add(item);

            // The first cricket after sorting becomes the selection. With an empty list, the UID
            // keeps its previous value, initially 0, which UpdateSelectItem ignores.
            if (i == 0) {
                mSelectCricketUID = uId;
            }
        }

        mCricketInfoRoot.SetActive(mCrickets.Count > 0);

        // Waiting until frame end means the selected item's position is read after the frame in
        // which the items were created.
        yield return new WaitForEndOfFrame();
        UpdateSelectItem(mSelectCricketUID, 0);
    }

    private void UpdateSelectItem(long uId, int warIndex) {
        if (uId <= 0) {
            return;
        }
        // Every item is asked to update its highlight; the one returning true supplies the
        // position later sent as the war effect's start.
        mSelectCricketUID = uId;
        foreach (CricketItem item in mCricketItems) {
            if (item.ShowSelect(uId)) {
                mSelectCricketPos = item.transform.position;
            }
        }

        ShowCricketInfo(uId);
    }

    private void ShowCricketInfo(long uID) {
        // The indexer throws if the UID is not in the model.
        MyCricketInfo info = UserModel.Instance.mCrickets[uID];
        CricketProperty property = info.GetRealData();

        GameFunction.SetCricketInfo(info.ID, null, mCricketInfoIcon, mName, mCricketQualityIcon, null);

        Static_Cricket_t crickets = StaticDataInterface.Crickets.GetCricket(info.ID);
        // The special marker shows only for a nonzero Heterogeneous value.
        mCricketSpecial.gameObject.SetActive(crickets.Heterogeneous != 0);

        mHp.text = property.maxHp.ToString();

        int curFighterage = info.curFightAge;
        int maxFightage = info.maxFightAge;
        mFightAge.text = curFighterage + "/" + maxFightage;

        mAttack.text = property.curAttack.ToString();
        mMomentum.text = property.curMomentum.ToString();

        int curFightPower = GameFunction.GetMyCricketFightPower(uID);
        int maxFightPower = GameFunction.GetMyCricketFightPower(uID, true);
        mFightPower.text = curFightPower + "/" + maxFightPower;
    }


    private void ReceiceFightAge() {
        // Recovery runs only after the reward ad completes. On errCode 0 it refreshes the info
        // panel and only the item with the matching UID.
        GameFunction.ShowRewardAd(DataConstant.AdPosition_RecoverAge, () => {
            ApiHelper.RecoverCricketFightAge(mSelectCricketUID, (int errCode) => {
                if (errCode != 0) return;
                UpdateSelectItem(mSelectCricketUID, 0);
                foreach (CricketItem item in mCricketItems) {
                    if (item.mUid == mSelectCricketUID) {
                        item.RefreshMyCricketInfo();
                        break;
                    }
                }
                DialogManager.Instance.AddTipDialog("该蛐蛐已恢复斗龄");
            });
        });
    }


    private void OnWarCricket() {
        if (mCricketItems.Count <= 0) {
            DialogManager.Instance.AddTipDialog("当前没有可上阵的蛐蛐");
            return;
        }

        // A cricket with no fight age left cannot go to war. If it has already been recovered, it
        // is refused; otherwise an ad offer is shown.
        if (UserModel.Instance.mCrickets[mSelectCricketUID].curFightAge <= 0) {
            if (UserModel.Instance.mCrickets[mSelectCricketUID].isRecoveFightAge) {
                DialogManager.Instance.AddTipDialog("该蛐蛐已经不能上阵了");
                return;
            }
            // 弹出看广告界面
            GameFunction.OpenAdsTip("recoverFightAge", ReceiceFightAge, null);
            return;
        }

        // Requires the dialog to have been opened with warIndex.
        int warIndex = (int)GetParameter("warIndex");
        ApiHelper.PutOnWarCrickt(warIndex, mSelectCricketUID, (int errCode) => {
            if (errCode != 0)
                return;
            // The fade-out and destruction run over 0.5 s, while the message is emitted at once
            // with the stored item position.
            gameObject.AddComponent<CustomAnimCompoent>().FadeOut(0.5f, 0f, Ease.Linear, () => {
                DialogManager.Instance.DestroyDialog(this);
            });
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("warIndex", warIndex);
            param.Add("cricketUid", mSelectCricketUID);
            param.Add("position", mSelectCricketPos); //挪到战位特效起始位置
            MessageManager.GetInstance().EmitMessage(Constant.MSG_PUT_ON_WAR_CRICKET, param);
        });
    }

    public void ButtonClick(string pamameter) {
        AudioManager.Instance.PlayDefaultClickSound();
        if (pamameter == "close") {
            DialogManager.Instance.DestroyDialog(this);
        }
        else if (pamameter == "onShop") {
            // callBack may be absent; the null-conditional call then skips it.
            Action<long> callBack = (Action<long>)GetParameter("callBack");
            ApiHelper.PutOnShopCricket(mSelectCricketUID, (int errCode) => {
                if (errCode != 0) return;
                callBack?.Invoke(mSelectCricketUID);
                DialogManager.Instance.DestroyDialog(this);
                DialogManager.Instance.AddTipDialog("上架成功");
            });
        }
        else if (pamameter == "onWar") {
            OnWarCricket();
        }
        else if (pamameter == "sample") {
            DialogManager.Instance.CreateDialog("UI/Sample/SampleDialog");
        }
    }

    public void PropertyClick(string parameter) {
        AudioManager.Instance.PlayDefaultClickSound();
        // An unknown parameter leaves tip empty, but the tip dialog still opens.
        string tip = "";
        switch (parameter) {
            case "attack":
                tip = "影响对敌人造成的伤害";
                break;
            case "hp":
                tip = "可承受的伤害量";
                break;
            case "fightAge":
                tip = "蛐蛐可进行战斗的次数";
                break;
            case "momentum":
                tip = "增强气势强的一方，弱化气势弱的一方";
                break;
            case "fightPower":
                tip = "蛐蛐的综合实力";
                break;
            default:
                break;
        }

        Dictionary<string, object> param = new Dictionary<string, object> { { "tip", tip } };
        DialogManager.Instance.CreateDialog("UI/MyCricket/CricketPropertyTipDialog", param);
    }
}
