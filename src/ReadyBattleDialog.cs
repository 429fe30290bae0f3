/*
 * Runs the pre-battle lineup screen: it shows three enemy and three own crickets, lets the player
 * put crickets into slots and swap neighbouring slots, and offers a morale boost through a
 * rewarded ad before starting or leaving the fight. While the dialog exists it listens for
 * MSG_PUT_ON_WAR_CRICKET and flies a clone icon into the target slot when one arrives. Each
 * ApiHelper call reports an error code, and the UI changes only when that code is 0. ButtonClick
 * sends button presses to these actions by their string parameter.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReadyBattleDialog : BaseDialog, IMessageHandler
{   

    // 战斗上阵蛐蛐
    public CricketItem[] mEnemyCrickets = new CricketItem[3]; 
    public CricketItem[] mSelfCrickets = new CricketItem[3]; 
    
    public Text mLevelName; //关卡名称
    public Image mCloneCricketIcon; // 点击上阵蛐蛐的显示图标。

    public GameObject mBoostMoralerButton;

    void Start()
    {
        // The listener is added here and removed in OnDestroy, so messages reach this dialog only
        // while it exists.
        MessageManager.GetInstance().AddListener(Constant.MSG_PUT_ON_WAR_CRICKET, this);

        ApiHelper.RefreshOnWarCricket();//刷新上阵蛐蛐数据

        InitMySelfCricket();
        InitEnemyCricket();

        Static_GameLevel_t gameLevelInfo = StaticDataInterface.GameLevel.GetGameLevelInfo(UserModel.Instance.mGameLevelInfo.levelID);
        this.mLevelName.text = gameLevelInfo.LevelName;
    }

    void Update()
    {
    }
    void OnDestroy()
    {
        MessageManager.GetInstance().RemoveListenerAll(this);
    }
    
    public void MessageCallbackHandler(string route, object msg, object msg0)
    {
        if(route == Constant.MSG_PUT_ON_WAR_CRICKET)
        {
            OnWarCricket(msg);
        }
    }

    /*
    * 初始化敌人上阵蛐蛐
    */
    private void InitEnemyCricket()
    {
        for(int i=0; i<this.mEnemyCrickets.Length; i++)
        {
            // Enemy slots are set up by position index; their info callback opens the info dialog
            // for that index.
            this.mEnemyCrickets[i].InitEnemyCricket(i, LookEnemyCricketInfo);
            this.mEnemyCrickets[i].ShowAttributes(false);
            this.mEnemyCrickets[i].ShowFightPower(true);
            this.mEnemyCrickets[i].ShowCricketName(false);
        }
    }

    /*
    * 初始化我方上阵蛐蛐
    */
    private void InitMySelfCricket()
    {
        for(int i=0; i<this.mSelfCrickets.Length; i++)
        {
            // A UID of 0 is passed for a slot with no entry in mOnWarCrickets.
            long uID = 0;
            if(UserModel.Instance.mOnWarCrickets.ContainsKey(i))
            {
                uID = UserModel.Instance.mOnWarCrickets[i].UID;
            }

            this.mSelfCrickets[i].InitMyCricket(uID, i, true, AddOnWarMyCricket);
        }
    }

    /*
    * 查看蛐蛐信息
    */
    private void LookEnemyCricketInfo(long uID, int warIndex)
    {
        Dictionary<string, object> dialogParamter = new Dictionary<string, object>();
        // Only warIndex is passed to the info dialog; the uID argument is not used.
        dialogParamter.Add("cricketIndex", warIndex);
        DialogManager.Instance.CreateDialog("UI/MyCricket/CritketInfoDialog", dialogParamter);
    }

    /*
    * 点击上阵蛐蛐。
    */
    private void AddOnWarMyCricket(long uID, int warIndex)
    {
        Dictionary<string, object> dialogParamter = new Dictionary<string, object>();
        dialogParamter.Add("warIndex", warIndex);
        DialogManager.Instance.CreateDialog("UI/MyCricket/MyCricketDialog", dialogParamter);
    }

    /*
    * 上阵蛐蛐成功
    */
    private void OnWarCricket(object msg)
    {
        // The message must be a dictionary holding an int warIndex, a long cricketUid and a
        // Vector3 position. These are unboxing casts, so a cricketUid stored as an int would
        // throw.
        Dictionary<string, object> dialogParamter = (Dictionary<string, object>)msg;
        int warIndex = (int)dialogParamter["warIndex"];
        long cricketUID = ((long)dialogParamter["cricketUid"]);
        Vector3 position = (Vector3)dialogParamter["position"];
        

        this.mCloneCricketIcon.transform.position = position;
        GameFunction.SetCricketInfo(UserModel.Instance.mCrickets[cricketUID].ID, 
            null, this.mCloneCricketIcon, null, null, null
        );
        this.mCloneCricketIcon.gameObject.SetActive(true);

        // The clone icon flies 0.4 s to the slot's world position, then hides while the slot
        // redraws with the new cricket.
        Sequence seq = DOTween.Sequence();
        seq.Append(this.mCloneCricketIcon.transform.DOMove(this.mSelfCrickets[warIndex].transform.position, 0.4f)
            .SetEase(Ease.Linear));
        seq.AppendCallback(()=>{
            this.mCloneCricketIcon.gameObject.SetActive(false);
            this.mSelfCrickets[warIndex].InitMyCricket(cricketUID, warIndex, true, AddOnWarMyCricket);
        });
    }

    private void EntryFight(){
        
        // The battle scene loads only on error code 0; on any other code the dialog stays open.
        ApiHelper.StartFight(delegate(int errCode){
            if(errCode!= 0){ return;}

            DialogManager.Instance.DestroyAllDialog();
            GameFunction.LoadSceneAsync(Constant.BATTLE_SCENE, null, TransitionScene.MaskType.FadeOut);
        });
    }

    private void StartFight(){
        // Every placed cricket must still exist in mCrickets; otherwise a tip shows and the fight
        // does not start.
        foreach (var item in UserModel.Instance.mOnWarCrickets)
        {
            long uID = item.Value.UID;
            if(!UserModel.Instance.mCrickets.ContainsKey(uID))
            {
                DialogManager.Instance.AddTipDialog("请上阵3只蛐蛐");
                return;
            }
        }

        // Without a morale boost, each slot's power is compared with the enemy power at the same
        // index. For example, 100/200/300 against 150/250/250 gives two weaker slots, so
        // OpenAdsTip is called with BoostMoraler and EntryFight instead of starting directly.
        if(!UserModel.Instance.mIsBoostMorale)
        {
            int lessCricket = 0;
            foreach(KeyValuePair<int, OnWarCricketInfo> kp in UserModel.Instance.mOnWarCrickets)
            {
                int fightPower = GameFunction.GetMyCricketFightPower(kp.Value.UID);

                GameLevelInfo gameLevelInfo = UserModel.Instance.mGameLevelInfo;
                int index = kp.Key;
                // gameLevelCrickets is indexed by the slot key, so it needs an entry for every
                // placed slot.
                int tmpMomentum = gameLevelInfo.gameLevelCrickets[index].curMomentum;
                int tmpHp = gameLevelInfo.gameLevelCrickets[index].curHp;
                int tmpAttack = gameLevelInfo.gameLevelCrickets[index].curAttack;
                int enemyFightPower = GameFunction.GetCricketBaseFightPower(tmpHp, tmpMomentum, tmpAttack);
                
                if(fightPower < enemyFightPower)
                {
                    lessCricket++;
                }
            }

            if(lessCricket >= 2)
            {
                GameFunction.OpenAdsTip("boostMoraler", BoostMoraler, EntryFight);
                return;
            }
        }

        EntryFight();
    }

    /*
    * 蛐蛐位置切换
    */
    private void ChnageOnWarIndex1T2()
    {
        // Swaps slots 0 and 1 on the server, then redraws all three own slots from UserModel.
        ApiHelper.ChangeOnWarCricketIndex(0, 1, delegate(int errCode){
            if(errCode != 0) { return;}

            for(int i=0; i<this.mSelfCrickets.Length; i++)
            {
                long uID = 0;
                if(UserModel.Instance.mOnWarCrickets.ContainsKey(i))
                {
                    uID = UserModel.Instance.mOnWarCrickets[i].UID;
                }

                this.mSelfCrickets[i].InitMyCricket(uID, i, true, AddOnWarMyCricket);
            }
            
        });
    }

    private void ChnageOnWarIndex2T3()
    {
        // Same as ChnageOnWarIndex1T2, but swaps slots 1 and 2.
        ApiHelper.ChangeOnWarCricketIndex(1, 2, delegate(int errCode){
            if(errCode != 0) { return;}

            for(int i=0; i<this.mSelfCrickets.Length; i++)
            {
                long uID = 0;
                if(UserModel.Instance.mOnWarCrickets.ContainsKey(i))
                {
                    uID = UserModel.Instance.mOnWarCrickets[i].UID;
                }

                this.mSelfCrickets[i].InitMyCricket(uID, i, true, AddOnWarMyCricket);
            }
            
        });

    }

    private void BoostMoraler()
    {
        // The boost button is hidden before the ad plays and is not shown again, even if the boost
        // request fails.
        this.mBoostMoralerButton.SetActive(false);
        GameFunction.ShowRewardAd(DataConstant.AdPosition_AddPower, delegate{
            ApiHelper.BoostMoraler(delegate(int errCode){
                if(errCode != 0)
                {
                    return;
                }

                // Own slots are redrawn so that their displayed power reflects the boost.
                InitMySelfCricket();
                DialogManager.Instance.AddTipDialog("所有上阵蛐蛐的战斗力提升20%");
                
            });
        });
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        if (parameter == "close")
        {
            // The dialog closes only after ExitFight reports code 0.
            ApiHelper.ExitFight(delegate(int errCode) {
                if(errCode != 0) {return;}
                
                DialogManager.Instance.DestroyDialog(this);
            });
            
        }
        else if (parameter == "startFight")
        {
            StartFight();
        }
        else if (parameter == "change12")
        {
            ChnageOnWarIndex1T2();
        }
        else if (parameter == "change23")
        {
            ChnageOnWarIndex2T3();
        }
        else if(parameter == "adsUpPower")
        {
            // Here OpenAdsTip gets only BoostMoraler, unlike the call made in StartFight.
            GameFunction.OpenAdsTip("boostMoraler", BoostMoraler);
        }
    }
}
