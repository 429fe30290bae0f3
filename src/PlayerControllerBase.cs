/*
 * Polls keyboard and mouse input every frame and turns it into behaviors for the unit held in
 * BattleContext.Instance.mSelfUnit. Q/W/E/R release skills 0–3, A attacks, arrow keys start, steer
 * or stop directional movement, and releasing the left button moves the unit to the clicked world
 * point. Space toggles the AI flag and Escape toggles mIsRunning. Most actions build a behavior
 * object and hand it to the unit's behavior component, while steering and stopping act on the
 * execution that is already running.
 */
using SydaVan.Core;
using UnityEngine;

public class PlayerControllerBase : CustomBehaviour
{
    /// <summary>
    /// Within each else-if chain only the first matching key acts in a frame, so pressing Q and W
    /// together releases skill 0 only. The chains are independent, so a skill key and an arrow key
    /// can both act in the same frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if(Input.GetKeyDown(KeyCode.Q))
        {
            this.ReleaseSKill(0);
        }
        else
        if(Input.GetKeyDown(KeyCode.W))
        {
            this.ReleaseSKill(1);
        }
        else
        if(Input.GetKeyDown(KeyCode.E))
        {
            this.ReleaseSKill(2);
        }
        else
        if(Input.GetKeyDown(KeyCode.R))
        {
            this.ReleaseSKill(3);
        }
        else
        if(Input.GetKeyDown(KeyCode.A))
        {
            this.Attack();
        }

        if(Input.GetKeyDown(KeyCode.DownArrow))
        {
            this.MoveDirection(Vector2.down);
        }
        else
        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            this.MoveDirection(Vector2.up);
        }
        else
        if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
            this.MoveDirection(Vector2.left);
        }
        else
        if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            this.MoveDirection(Vector2.right);
        }
        else
        if(Input.GetKeyUp(KeyCode.DownArrow) ||
           Input.GetKeyUp(KeyCode.UpArrow) ||
           Input.GetKeyUp(KeyCode.LeftArrow) ||
           Input.GetKeyUp(KeyCode.RightArrow))
        {
            this.StopMove();
        }

        if(Input.GetKeyDown(KeyCode.Space))
        {
            BattleContext.Instance.mIsAIEnable = !BattleContext.Instance.mIsAIEnable;
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            BattleContext.Instance.mIsRunning = !BattleContext.Instance.mIsRunning;
        }

        if(Input.GetMouseButtonUp(0))
        {
            // The converted point carries the camera's depth, so z is zeroed to keep the target on
            // the 2D plane.
            Vector3 dstPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            dstPos.z = 0;
            this.MoveTo(dstPos);
        }
    }
    /// <summary>
    /// Without a controlled unit it only logs a warning; otherwise it starts a move-to-position
    /// behavior toward dest.
    /// </summary>
    protected void MoveTo(Vector3 dest)
    {
        if(BattleContext.Instance.mSelfUnit == null)
        {
            Debug.LogWarning("没有可控制的目标");
            return;
        }
        UnitEntity curUnit = BattleContext.Instance.mSelfUnit;
        Behavior_MoveToPosition behavior = new Behavior_MoveToPosition
        {
            mTargetPosition = dest,
        };
        curUnit.mBehaviorComponent.ExecBehavior(behavior);
    }
    protected void MoveDirection(Vector3 dir)
    {
        UnitEntity curUnit = BattleContext.Instance.mSelfUnit;
        if(curUnit == null || curUnit.mIsDead)
            return;
        // When a directional move is already running, its direction is updated in place instead of
        // starting a new behavior, so switching arrows keeps a single execution.
        BehaviorExecutionEntity mBehaviorExecution = curUnit.mBehaviorComponent.mCurBehaviorExecution;
        if(mBehaviorExecution != null)
        {
            if(mBehaviorExecution.mBehaviorBase.BehaviorType == BehaviorType.MoveByDirection)
            {
                (mBehaviorExecution as BehaviorExecution_MoveByDirection).UpdateDirection(dir);
                return;
            }
        }
        BehaviorMoveByDirection behavior = new BehaviorMoveByDirection()
        {
            mDirection = dir,
        };
        curUnit.mBehaviorComponent.ExecBehavior(behavior);
    }
    protected void StopMove()
    {
        UnitEntity curUnit = BattleContext.Instance.mSelfUnit;
        if(curUnit == null || curUnit.mIsDead)
            return;
        BehaviorExecutionEntity mBehaviorExecution = curUnit.mBehaviorComponent.mCurBehaviorExecution;
        if(mBehaviorExecution != null)
        {
            // Only movement executions are ended; attacks or skills in progress are left to run.
            if(mBehaviorExecution.mBehaviorBase.BehaviorType == BehaviorType.MoveByDirection ||
               mBehaviorExecution.mBehaviorBase.BehaviorType == BehaviorType.MoveToPosition)
            {
                mBehaviorExecution.EndExecute();
            }
        }
    }
    /// <summary>
    /// Returns early for a dead unit or when attacking is disabled, and otherwise stops motion. For
    /// a unit-targeted normal attack it sets the nearest enemy within the skill's ReleaseRange as
    /// the AI target before queuing the attack. With no such enemy it returns after motion has
    /// already been stopped.
    /// </summary>
    protected void Attack()
    {
        UnitEntity curUnit = BattleContext.Instance.mSelfUnit;
        if(curUnit.mIsDead)
            return;
        if(!BattleContext.Instance.mSelfUnit.mAttackComponent.mIsEnableAttack)
            return;    
        BattleContext.Instance.mSelfUnit.mMotionComponent.StopMove();
        if(curUnit.mNormalAttackSKill == null)
        {
            Debug.LogWarning("无普攻技能");
            return;
        }

        if(curUnit.mNormalAttackSKill.mSkillData.SkillTemplateConfig.SkillTargetSelectType == SkillTargetSelectType.Unit)
        {
            UnitEntity targetUnit = BattleContext.Instance.FindNearUnit(BattleContext.Instance.mSelfUnit, 
                GroupType.EnemyTeam,
                BattleContext.Instance.mSelfUnit.mNormalAttackSKill.mSkillData.SkillTemplateConfig.ReleaseRange);
            if(targetUnit == null)
            {
                Debug.LogWarning("无可攻击目标");
                return;
            }
            curUnit.mAIComponent.mTargetUnit = targetUnit;
        }
    
        if(curUnit.mAttackComponent.mIsEnableAttack)
        {
            Behavior_NormakAttack behavior = new Behavior_NormakAttack();
            curUnit.mBehaviorComponent.ExecBehavior(behavior);
        }
    }
    /// <summary>
    /// A skill starts only when nothing is executing or the running execution is a directional
    /// move. skillIndex must be below mSkillList.Count; for example, R (index 3) needs at least
    /// four skills.
    /// </summary>
    protected void ReleaseSKill(int skillIndex)
    {
        UnitEntity curUnit = BattleContext.Instance.mSelfUnit;
        if(curUnit.mIsDead)
            return;
        BehaviorExecutionEntity mBehaviorExecution = curUnit.mBehaviorComponent.mCurBehaviorExecution;
        if(mBehaviorExecution != null)
        {
            if(mBehaviorExecution.mBehaviorBase.BehaviorType != BehaviorType.MoveByDirection)
            {
                return;
            }
        }
        if(curUnit.mSkillList.Count <= skillIndex)
        {
            Debug.LogWarning("技能未设置：" + skillIndex);
            return;
        }
        
        SkillAbilityEntity curReleasedSKill = curUnit.mSkillList[skillIndex];
        Behavior_ReleaseSkill behavior = new Behavior_ReleaseSkill()
        {
            mSkillData = curReleasedSKill.mSkillData,
        };
        curUnit.mBehaviorComponent.ExecBehavior(behavior);
    }
}
