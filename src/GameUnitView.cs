/*
 * Battle view for one cricket. It seeds the unit entity's attributes from mCrickInfo, forwards HP
 * changes to BattleScene events, and maps animation requests onto the child Animator on layer 0.
 * mCrickInfo must be set before AfterInit runs. The animation methods need Start to have found the
 * Animator.
 */
using UnityEngine;
using SydaVan.Core;

public class GameUnitView : UnitViewBase
{
    //animator组件
    private Animator mAnimator;

    [HideInInspector]
    public CricketProperty mCrickInfo;

    [HideInInspector]
    public long mCricketUId;

    [HideInInspector]
    public string mCricketID;

    public override void Start()
    {
        base.Start();
        mAnimator = GetComponentInChildren<Animator>();
    }

    protected override void AfterInit()
    {
        // The player's crickets start at their current HP, while enemies always start at full HP.
        if (mGroupType == GroupType.SelfTeam)
        {
            mUnitEntity.mAttributeComponent[AttributeType.HpBase] = mCrickInfo.curHp;
            mUnitEntity.mAttributeComponent[AttributeType.MaxHPBase] = mCrickInfo.maxHp;
            mUnitEntity.mAttributeComponent[AttributeType.AttackPowerBase]= mCrickInfo.curAttack;
        }
        else
        {
            mUnitEntity.mAttributeComponent[AttributeType.HpBase] = mCrickInfo.maxHp;
            mUnitEntity.mAttributeComponent[AttributeType.MaxHPBase] = mCrickInfo.maxHp;
            mUnitEntity.mAttributeComponent[AttributeType.AttackPowerBase] = mCrickInfo.curAttack;
        }
   
        // Both crit bases are fixed at 20 for every unit.
        mUnitEntity.mAttributeComponent[AttributeType.CritProbabilityBase] = 20;
        mUnitEntity.mAttributeComponent[AttributeType.CritMultiplierBase] = 20;
    }

    public override void OnHpChanged(int addHp, bool isCrit, bool isParry)
    {
        // Reports the live Hp and MaxHP rather than the Base values. It also tells the damage
        // display which side took the hit.
        BattleScene.Instance.OnHpChanged?.Invoke(mCricketUId, mUnitEntity.mAttributeComponent[AttributeType.Hp], mUnitEntity.mAttributeComponent[AttributeType.MaxHP]);
        BattleScene.Instance.OnShowDamage?.Invoke(mGroupType == GroupType.SelfTeam, addHp, isCrit, isParry,mUnitEntity.mPosition);
    }

    public override void OnShowSkill(string skillId)
    {
    }

    #region 动画相关
    public override void PlayAttackAnimation(float attackInterval)
    {
        mAnimator.CrossFade("Attack", 0f,0);
    }

    public override void PlayDeadAnimation()
    {
        // Play with normalized time 0 restarts the state from its beginning, even when that state
        // is already playing.
        mAnimator.Play("Dead",0,0f);
    }

    public override void PlayIdleAnimation()
    {
        mAnimator.Play("Idle", 0, 0f);
    }

    public override void PlayMoveAnimation()
    {
        mAnimator.Play("Move", 0, 0f);
    }

    public override void PlayReleaseSkillAnimation()
    {
        mAnimator.Play("Release", 0, 0f);
    }

    public override void PlayAnimation(string stateName)
    {
        mAnimator.Play(stateName, 0, 0f);
    }

    public override void SetSpeed(float speed)
    {
        // Scaled by the battle time scale: speed 1.5 at time scale 2 gives 3.
        speed = speed * BattleScene.Instance.mTimeScale;
        mAnimator.speed =speed;
    }
    #endregion
}
