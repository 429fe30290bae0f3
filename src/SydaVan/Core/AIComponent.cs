/*
 * Drives a unit's per-frame AI decisions for units whose data enables AI. Update first clears two
 * cached distances. Then, while the battle runs and the unit lives, it keeps or drops the current
 * target and may search for a new one within the warning range. Unless the behavior component is
 * locked, it tries in order to turn toward the target, release a skill, then move, and stops at
 * the first step that acts. Turning and moving both run a KeepDistance behavior and skills run
 * Behavior_ReleaseSkill, all through the owner's behavior component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    public class AIComponent : Component
    {
        /// <summary>
        /// Per-frame caches, where float.MaxValue means not yet computed this frame; Update resets
        /// both before any AI logic reads them.
        /// </summary>
        private float _targetDistance = float.MaxValue;
        private float _enemyDistance = float.MaxValue;

        /// <summary>
        /// Current target; Update clears it when it dies and refills it from the nearest-enemy
        /// search.
        /// </summary>
        public UnitEntity mTargetUnit;

        /// <summary>
        /// Stays null when the unit's data disables AI, which makes Update return before any
        /// decision.
        /// </summary>
        private UnitAIDataConfig mAIData;

        public UnitEntity mOwnerUnit => this.Entity as UnitEntity;

        /// <summary>
        /// Edge-to-edge distance on the XY plane: the centre distance minus both view radii.
        /// Centres 10 apart with radii 1 and 2 give 7, and overlapping units give a negative value.
        /// With no target it stays float.MaxValue.
        /// </summary>
        public float mTargetDistance
        {
            get
            {
                if (_targetDistance == float.MaxValue && mTargetUnit != null)
                {
                    var delta = mTargetUnit.mPosition - mOwnerUnit.mPosition;
                    delta.z = 0;

                    _targetDistance = delta.magnitude;
                    _targetDistance -= mTargetUnit.mUnitViewComponent.GetRaduis() + mOwnerUnit.mUnitViewComponent.GetRaduis();
                }

                return _targetDistance;
            }
        }

        /// <summary>
        /// Centre distance to the nearest enemy at any range, cached for the frame once an enemy is
        /// found. Unlike mTargetDistance it keeps z and subtracts no radii.
        /// </summary>
        public float mEnemyDistance
        {
            get
            {
                if (_enemyDistance == float.MaxValue)
                {
                    var enemy = BattleContext.Instance.FindNearUnit(mOwnerUnit, GroupType.EnemyTeam, float.MaxValue);
                    if (enemy == null)
                    {
                        // No enemy exists, so the value stays at the float.MaxValue scale and
                        // distance conditions see the enemy as beyond any range.
                        _enemyDistance--;
                    }
                    else
                    {
                        _enemyDistance = Vector3.Distance(enemy.mPosition, mOwnerUnit.mPosition);
                    }
                    
                }

                return _enemyDistance;
            }
        }
        /// <summary>
        /// AI data is captured once here, so a unit whose data disables AI at setup never runs
        /// decisions.
        /// </summary>
        public override void Setup(object initData = null)
        {
            base.Setup(initData);
            if (mOwnerUnit.mUnitDataObject.IsAIEnable)
            {
                mAIData = mOwnerUnit.mUnitDataObject.AIData;
            }
        }

        public override void Update(float dt)
        {
            base.Update(dt);

            // Reset the lazy distance caches so this frame's reads see current positions.
            _targetDistance = float.MaxValue;
            _enemyDistance = float.MaxValue;

            if (mAIData == null || !BattleContext.Instance.mIsRunning || !BattleContext.Instance.mIsAIEnable)
                return;

            if (mOwnerUnit.mIsDead)
                return;

            // A dead target is dropped, and because of the else, a replacement is searched for
            // only on the next frame.
            if (mTargetUnit != null && mTargetUnit.mIsDead)
            {
                mTargetUnit = null;
            }
            else if (IsEnableFindTarget())
            {
                // Can yield null when no enemy is within WarningRange.
                mTargetUnit = BattleContext.Instance.FindNearUnit(mOwnerUnit, GroupType.EnemyTeam, mAIData.WarningRange);
            }

            // A locked behavior component refuses new behaviors, so no decision is attempted; the
            // target refresh above still runs.
            if(mOwnerUnit.mBehaviorComponent.IsBehaviorLocked())
                return;

            // The order sets priority: facing the target beats skills, and skills beat moving.
            if (CheckAttackDirection())
                return;

            if (CheckSkill())
                return;

            CheckMove();
        }

        /// <summary>
        /// Moving is wanted only when AI data allows it, a target exists, the unit has a motion
        /// component and its move flag is set, and the target's edge is beyond attack range. With
        /// attack range 2 and mTargetDistance 3 it returns true.
        /// </summary>
        private bool IsMove()
        {
            if ((mOwnerUnit.mUnitDataObject.AIData.FrobidType & StatusType.MoveForbid) != 0)
            {
                return false;
            }

            if (mTargetUnit == null)
            {
                return false;
            }

            if (mOwnerUnit.mMotionComponent == null)
                return false;

            if (!mOwnerUnit.mEnableMove)
                return false;

            return mTargetDistance > mOwnerUnit.mAttackRange;
        }

        /// <summary>
        /// True when a target exists, attacks are allowed, and some skill other than
        /// mNormalAttackSKill is marked IsNormalAttack with its cooldown at or below zero; the
        /// first such skill ends the scan.
        /// </summary>
        public bool IsAttack()
        {
            if ((mOwnerUnit.mUnitDataObject.AIData.FrobidType & StatusType.AttackForbid) != 0)
            {
                return false;
            }

            if (mTargetUnit == null)
            {
                return false;
            }

            if (!mOwnerUnit.mAttackComponent.mIsEnableAttack)
            {
                return false;
            }

            foreach (var skillExecution in mOwnerUnit.mSkillList)
            {
                if (mOwnerUnit.mNormalAttackSKill != skillExecution 
                    && skillExecution.mCooldownTime <= 0
                    && skillExecution.mSkillData.IsNormalAttack)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A new target is searched for only by a living unit with no target whose current
        /// behavior, if any, has no Patrol bit in its BehaviorType flags.
        /// </summary>
        public bool IsEnableFindTarget()
        {
            if (mOwnerUnit.mIsDead)
                return false;

            if (mTargetUnit != null)
                return false;

            BehaviorExecutionEntity curBehaviorExecution = mOwnerUnit.mBehaviorComponent.mCurBehaviorExecution;

            if (curBehaviorExecution == null)
                return true;

            var tpe = BehaviorType.Patrol;
            return (curBehaviorExecution.mBehaviorBase.BehaviorType & tpe) == 0;
        }

        /// <summary>
        /// With isCheckAll the list acts as AND and the first false returns false; otherwise it
        /// acts as OR and the first true returns true. [true, false] gives false with isCheckAll
        /// and true without, and an empty list gives false in both modes.
        /// </summary>
        public bool IsAIConditionListTrue(List<AIConditionBase> conditions, bool isCheckAll)
        {
            var retVal = false;
            foreach (var aiConfition in conditions)
            {
                if (IsAIConditionTrue(aiConfition))
                {
                    retVal = true;
                    if (isCheckAll)
                        continue;
                    break;
                }
                else
                {
                    if (isCheckAll)
                    {
                        retVal = false;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Null conditions and unhandled condition types count as false.
        /// </summary>
        private bool IsAIConditionTrue(AIConditionBase aiCondition)
        {
            if (aiCondition == null)
                return false;

            switch (aiCondition.AIConditionType)
            {
                case AIConditionType.TargetNull:
                {
                    var condition = (AICondition_TargetNull)aiCondition;

                    return condition.IsTrue(mTargetUnit);
                }

                case AIConditionType.TargetDist:
                    {
                        var condition = (AICondition_TargetDist)aiCondition;

                        return condition.IsTrue(mTargetDistance);
                    }

                // Enemy distance conditions use the AICondition_TargetDist type, fed with
                // mEnemyDistance instead of mTargetDistance.
                case AIConditionType.EnemyDist:
                {
                    var condition = (AICondition_TargetDist)aiCondition;

                    return condition.IsTrue(mEnemyDistance);
                }


            }

            return false;
        }

        /// <summary>
        /// Returns true when the unit must turn, which ends this frame's decision. A KeepDistance
        /// behavior that is already running is left alone rather than restarted.
        /// </summary>
        private bool CheckAttackDirection()
        {
            // Units that can't move never turn here.
            if (!mOwnerUnit.mEnableMove)
                return false;

            var rotation = mOwnerUnit.mUnitViewComponent.GetRotation();
            rotation = MathHelper.FixAngel(rotation);

            // No turning is needed once the unit faces within ATTACK_MAX_ANGEL_OFFSET of the
            // target's attack point. The difference is wrapped, so 359 and 1 are 2 apart.
            if (Mathf.Abs(Mathf.DeltaAngle(rotation, MathHelper.FixAngel(GetTargetAttackPointAOffsetAngel()))) < GameConstant.ATTACK_MAX_ANGEL_OFFSET)
                return false;

            var curBehaviorExecution = mOwnerUnit.mBehaviorComponent.mCurBehaviorExecution;
            if (curBehaviorExecution != null && curBehaviorExecution.mBehaviorBase.BehaviorType == BehaviorType.KeepDistance)
                return true;

            var daht = new Behavior_KeepDistance();
            mOwnerUnit.mBehaviorComponent.ExecBehavior(daht);

            return true;
        }

        /// <summary>
        /// Shares the KeepDistance behavior with the turn check, so one running instance serves
        /// both.
        /// </summary>
        private bool CheckMove()
        {
            if (!IsMove())
                return false;

            var curBehaviorExecution = mOwnerUnit.mBehaviorComponent.mCurBehaviorExecution;
            if (curBehaviorExecution != null && curBehaviorExecution.mBehaviorBase.BehaviorType == BehaviorType.KeepDistance)
                return true;

            var daht = new Behavior_KeepDistance();
            mOwnerUnit.mBehaviorComponent.ExecBehavior(daht);

            return true;
        }

        /// <summary>
        /// Scans from the end of the list, so later skills win, and skips the normal attack skill.
        /// The first releasable skill is started and ends the frame's decision.
        /// </summary>
        private bool CheckSkill()
        {
            if ((mOwnerUnit.mUnitDataObject.AIData.FrobidType & StatusType.SkillForbid) != 0)
                return false;


            for (var i = mOwnerUnit.mSkillList.Count - 1; i >= 0; i--)
            {
                var skillExecution = mOwnerUnit.mSkillList[i];
                if (mOwnerUnit.mNormalAttackSKill != skillExecution
                    && skillExecution.IsEnableRelease())
                {
                    var behaviorReleaseSkill = new Behavior_ReleaseSkill();
                    behaviorReleaseSkill.mSkillData = skillExecution.mSkillData;

                    ExecBehavior(behaviorReleaseSkill);
                    return true;
                }
            }

            return false;

        }

        private void ExecBehavior(BehaviorBase behavior)
        {
            mOwnerUnit.mBehaviorComponent.ExecBehavior(behavior);
        }

        /// <summary>
        /// Vector between the two units' attack point objects, flattened to XY; it is zero when
        /// there is no target.
        /// </summary>
        public Vector3 GetTargetAttackPointOffset()
        {
            var targetUnit = mOwnerUnit.mAIComponent.mTargetUnit;
            if (targetUnit == null)
                return Vector3.zero;

            var targetAttackPointGO = targetUnit.mUnitViewComponent.GetPointGameObject(ViewPointType.Attack);
            var attackPointGO = mOwnerUnit.mUnitViewComponent.GetPointGameObject(ViewPointType.Attack);

            var deltapos = targetAttackPointGO.transform.position - attackPointGO.transform.position;
            deltapos.z = 0;

            return deltapos;
        }

        /// <summary>
        /// Rotation of that vector as computed by MathHelper, which CheckAttackDirection compares
        /// with the unit's facing.
        /// </summary>
        public float GetTargetAttackPointAOffsetAngel()
        {
            return MathHelper.GetRotationByDirection(GetTargetAttackPointOffset());
        }
    }
}
