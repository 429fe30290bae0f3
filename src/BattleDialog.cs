/*
 * Runs the battle screen's UI. On Start it registers its handlers as BattleScene callbacks, fills
 * both cricket rosters and the level title from UserModel and static data, then hands off to
 * BattleDialogAnim and BattleScene.InitScene. mPkRound is the shared index of the current bout. It
 * selects the own cricket in mOnWarCrickets, the enemy in gameLevelCrickets, the roster items and
 * the name labels. When a bout ends, a coroutine shows that bout's result, then either advances to
 * the next round intro or, once GameFunction reports an overall result, opens the game-over
 * dialog.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleDialog : BaseDialog
{
    public Text mGameLevelName;
    public Image mSelfHP;
    public Text mSelfCricketPkName;
    public Text mSelfHpText;
    public Image mEnemyHp;
    public Text mEnemyCricketPkName;
    public Text mEnemyHpText;
    public List<CricketItem> mSelfCrickets;
    public List<CricketItem> mEnemyCrickets;
    public Text mDamageCrit1;
    public Text mDamageCrit2;
    public Text mDamageNormal1;
    public Text mDamageNormal2;
    public Text mDamageParry1;
    public Text mDamageParry2;
    public Image mCritEffect;
    public Image mParryEffect;
    public Image mSkillEffect;
    public Sprite[] mBattleScaleSprites;
    public Image mBattleScale;

    /// <summary>
    /// Zero-based index of the current bout, used as the key into mOnWarCrickets,
    /// gameLevelCrickets, mSelfCrickets and mEnemyCrickets; only PkRoundResult advances it.
    /// </summary>
    public int mPkRound;
    /// <summary>
    /// Index into mBattleScaleSprites, seeded from UserModel and wrapped by the sprite count in
    /// UpdateBattleTimeScale.
    /// </summary>
    private int mGameTimeScaleIndex;
    public GameObject mButtonClose;

    public BattleDialogAnim mBattleDialogAnim;

    // Start is called before the first frame update
    void Start()
    {
        mGameTimeScaleIndex = UserModel.Instance.mBattleTimeScaleIndex;
        UpdateBattleTimeScale();

        // These callbacks are set with plain assignment before InitScene runs, so any events
        // raised while the scene sets up already reach this dialog.
        BattleScene.Instance.OnHpChanged = OnHpChanged;
        BattleScene.Instance.OnBattleEnd = OnBattleEnd;
        BattleScene.Instance.OnShowSkill = OnShowSkill;
        BattleScene.Instance.OnShowDamage = OnShowDamage;
        // InitUI fills the rosters first; InitUIAnim then hides the header and roster roots until
        // the intro animation reveals them.
        InitUI();
        mBattleDialogAnim.InitUIAnim();
        BattleScene.Instance.InitScene();

        AudioManager.Instance.PlayBgMusic("Sound/BattleBgm", true, 0.5f);

        DataAnalyticsManager.Instance.Level(UserModel.Instance.mGameLevelInfo.levelID);
    }

    void InitUI()
    {
        var gameLevelInfo = StaticDataInterface.GameLevel.GetGameLevelInfo(UserModel.Instance.mGameLevelInfo.levelID);
        mGameLevelName.text = gameLevelInfo.GroupName + "-" + gameLevelInfo.LevelName;

        // Each dictionary key doubles as the slot index into mSelfCrickets and as the bout label,
        // so every key must be a valid list index.
        foreach (var item in UserModel.Instance.mOnWarCrickets)
        {
            mSelfCrickets[item.Key].InitMyCricket(item.Value.UID, 0);
            mSelfCrickets[item.Key].ShowPkName(item.Key);
            mSelfCrickets[item.Key].ShowCricketName(false);
            mSelfCrickets[item.Key].ShowAttributes(false);
        }

        foreach (var item in UserModel.Instance.mGameLevelInfo.gameLevelCrickets)
        {
            // Enemy items get LookEnemyCricketInfo as their callback, which opens the info dialog
            // for that slot.
            mEnemyCrickets[item.Key].InitEnemyCricket(item.Key, LookEnemyCricketInfo);
            mEnemyCrickets[item.Key].ShowPkName(item.Key);
            mEnemyCrickets[item.Key].ShowCricketName(false);
            mEnemyCrickets[item.Key].ShowAttributes(false);
        }

        var firstGameLevelID = StaticDataInterface.Configs.GetIntDataById("StartGameLevelID");
        // The close button shows only when the level ID is strictly above the configured start
        // level: with a start of 1, level 1 hides it and level 2 shows it.
        mButtonClose.gameObject.SetActive(UserModel.Instance.mGameLevelInfo.levelID > firstGameLevelID);

        UpdateCricketPkName();
    }

    /// <summary>
    /// uID is not used; only warIndex is passed, under the "cricketIndex" key.
    /// </summary>
    void LookEnemyCricketInfo(long uID, int warIndex)
    {
        var tmpData = new Dictionary<string, object>();
        tmpData.Add("cricketIndex", warIndex);
        DialogManager.Instance.CreateDialog("UI/MyCricket/CritketInfoDialog", tmpData);
    }

    void OnBattleEnd()
    {
        StartCoroutine(PkRoundResult());
    }

    /// <summary>
    /// The enemy's result is the opposite of our cricket's fightResult for this bout. After a
    /// one-second pause, a None overall result means the battle continues.
    /// </summary>
    IEnumerator PkRoundResult()
    {
        bool res = UserModel.Instance.mOnWarCrickets[mPkRound].fightResult == FightCricketResult.Win;
        mSelfCrickets[mPkRound].ShowPkResult(res);
        mEnemyCrickets[mPkRound].ShowPkResult(!res);
        string musicName = res ? "Sound/roundWin" : "Sound/roundLose";
        AudioManager.Instance.PlaySound(musicName);

        yield return new WaitForSeconds(1f);

        if (GameFunction.GetBattleResult() == FightCricketResult.None)
        {
            // The increment comes before PlayRoundAnim and UpdateCricketPkName so both use the
            // next bout. For example, after bout 0 they show the round-1 sprite and the crickets
            // at key 1.
            mPkRound++;
            mBattleDialogAnim.PlayRoundAnim(0, mPkRound);
            UpdateCricketPkName();
            yield return new WaitForSeconds(1f);
        }
        else
        {
            EndBattle();
        }
    }

    void UpdateCricketPkName()
    {
        // For our cricket, the UID from mOnWarCrickets is mapped through mCrickets to a static ID
        // and then to a display name. Enemy entries carry the static ID directly.
        string selfCricketId = UserModel.Instance.mCrickets[UserModel.Instance.mOnWarCrickets[mPkRound].UID].ID;
        mSelfCricketPkName.text = StaticDataInterface.Crickets.GetCricket(selfCricketId).Name;

        string enemyCricketId = UserModel.Instance.mGameLevelInfo.gameLevelCrickets[mPkRound].ID;
        mEnemyCricketPkName.text = StaticDataInterface.Crickets.GetCricket(enemyCricketId).Name;
    }

    void EndBattle()
    {
        AudioManager.Instance.StopBgMusic();
        string musicName = GameFunction.GetBattleResult() == FightCricketResult.Win ? "Sound/win" : "Sound/lose";
        AudioManager.Instance.PlaySound(musicName);

        DialogManager.Instance.CreateDialog("UI/GameOver/GameOverDialog", null);
    }

    /// <summary>
    /// A uid matching the current own cricket updates our bar; any other uid is treated as the
    /// current enemy. The enemy branch uses the level data's maxHp instead of the maxHP argument.
    /// Example: hp 30 of 120 gives fill 0.25 and text "30/120".
    /// </summary>
    void OnHpChanged(long uid, int hp, int maxHP)
    {
        if (uid == UserModel.Instance.mOnWarCrickets[mPkRound].UID)
        {
            // If the uid is not among owned crickets, the method returns without touching the bar
            // or calling RefreshCricketHp.
            if (!UserModel.Instance.mCrickets.ContainsKey(uid))
            {
                return;
            }

            mSelfHP.fillAmount = (float)hp / maxHP;
            mSelfHpText.text = $"{hp}/{maxHP}";
            ApiHelper.RefreshCricketHp(mPkRound, hp);
        }
        else
        {
            var enemyCricketInfo = UserModel.Instance.mGameLevelInfo.gameLevelCrickets[mPkRound];
            mEnemyHp.fillAmount = ((float)hp / enemyCricketInfo.maxHp);
            mEnemyHpText.text = $"{hp}/{enemyCricketInfo.maxHp}";
        }
    }

    void OnShowSkill(bool isSelf, string skillID, Vector3 pos)
    {
    }

    void OnShowDamage(bool isSelf, int damage, bool isCrit, bool isParry, Vector3 pos)
    {
        // targetPos is in the local space of mSkillEffect's parent. It is later applied as the
        // clone's localPosition under the chosen template's parent.
        Transform effectRoot = mSkillEffect.transform.parent;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
        Vector3 targetPos = effectRoot.InverseTransformPoint(screenPos);

        Text root;
        // Non-self damage uses the "1" templates and self damage the "2" templates. Parry is
        // checked first, so it wins when isParry and isCrit are both set.
        if (!isSelf)
        {
            if (isParry)
            {
                root = mDamageParry1;
            }
            else if (isCrit)
            {
                root = mDamageCrit1;
            }
            else
            {
                root = mDamageNormal1;
            }
        }
        else
        {
            if (isParry)
            {
                root = mDamageParry2;
            }
            else if (isCrit)
            {
                root = mDamageCrit2;
            }
            else
            {
                root = mDamageNormal2;
            }
        }

        // The template is cloned so the original stays intact. Each clone scales from zero to 1
        // over 0.5s, fades out over 0.5s and is then destroyed, about one second in all.
        var mDamageText = GameObject.Instantiate(root);
        mDamageText.transform.SetParent(root.transform.parent);
        mDamageText.transform.localScale = Vector3.zero;
        mDamageText.transform.localPosition = targetPos;
        mDamageText.gameObject.SetActive(true);
        mDamageText.text = damage.ToString();
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(mDamageText.transform.DOScale(1, 0.5f));
        mySequence.Append(mDamageText.DOFade(0f, 0.5f));
        mySequence.AppendCallback(() => { GameObject.Destroy(mDamageText.gameObject); });
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void ButtonClick(string parameter)
    {
        switch (parameter)
        {
            case "close":
                {
                    AudioManager.Instance.PlayDefaultClickSound();
                    // On confirm, ApiHelper.ExitFight runs, and its callback kills every tween
                    // before destroying this dialog and loading the main scene. Cancel does
                    // nothing.
                    DialogManager.Instance.AddPopDialog("是否退出战斗？", () =>
                    {
                        ApiHelper.ExitFight(delegate
                        {
                            DOTween.KillAll();
                            DialogManager.Instance.DestroyDialog(this);
                            GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);
                        });
                    }, () => { });
                    break;
                }
            case "skipQTE":
                {
                    BattleScene.Instance.SkipQte();
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Each tap moves to the next speed. The wrap back to the first sprite happens in
    /// UpdateBattleTimeScale.
    /// </summary>
    public void ButtonTimeScale()
    {
        mGameTimeScaleIndex++;
        ApiHelper.UpdateBattleTimeScaleIndex(mGameTimeScaleIndex);
        UpdateBattleTimeScale();
    }

    void UpdateBattleTimeScale()
    {
        // Wraps the index. With three sprites, index 3 becomes 0. Indices 0, 1 and 2 set speeds 2,
        // 2.5 and 3; any other index changes only the sprite.
        mGameTimeScaleIndex %= mBattleScaleSprites.Length;
        mBattleScale.sprite = mBattleScaleSprites[mGameTimeScaleIndex];
        if (mGameTimeScaleIndex == 0)
        {
            BattleScene.Instance.UpdateGameTimeScale(2f);
        }
        else if (mGameTimeScaleIndex == 1)
        {
            BattleScene.Instance.UpdateGameTimeScale(2.5f);
        }
        else if (mGameTimeScaleIndex == 2)
        {
            BattleScene.Instance.UpdateGameTimeScale(3f);
        }
    }
}
