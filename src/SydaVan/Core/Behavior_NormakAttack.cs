/*
 * Normal-attack behaviour: attacks the AI target through the attack component and ends when the
 * attack's callback fires. While it runs, patrol and movement behaviours are forbidden. EndExecute
 * breaks the attack and does nothing once the behaviour is disposed.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    [BehaviorAttribute("普攻", BehaviorType.Attack, typeof(BehaviorExecution_NormakAttack))]
    public class Behavior_NormakAttack : BehaviorBase
    {
        public Behavior_NormakAttack()
        {
            ForbidBehaviorType = BehaviorType.Patrol | BehaviorType.MoveToPosition | BehaviorType.MoveToTarget;
        }
    }

    public class BehaviorExecution_NormakAttack : BehaviorExecutionEntity
    {
        public override void Executing()
        {
            base.Executing();
            if (this.mExecutor.mAIComponent.mTargetUnit == null)
            {
                EndExecute();
                return;
            }

            // EndExecute is the completion callback, so finishing the attack ends the behaviour.
            this.mExecutor.mAttackComponent.NormalAttak(this.mExecutor.mAIComponent.mTargetUnit, EndExecute);
        }

        public override void EndExecute()
        {
            if(IsDisposed)
            {
                return;
            }
            
            this.mExecutor.mAttackComponent.BreakAttack();
            base.EndExecute();
        }

    }
}
