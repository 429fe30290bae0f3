/*
 * Patrol behaviour data carrying a PatrolType, plus its executor.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    [BehaviorAttribute("巡逻", BehaviorType.Patrol, typeof(BehaviorExecution_Patrol))]
    public class Behavior_Patrol : BehaviorBase
    {
        public PatrolType mPatrolType;
    }
    
    public class BehaviorExecution_Patrol : BehaviorExecutionEntity
    {
        private Behavior_Patrol mAIBehaviorData;
        
        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            this.AddComponent<UpdateComponent>();
            // The init data is stored after an 'as' cast, so it is null when Awake receives
            // anything other than a Behavior_Patrol.
            mAIBehaviorData = initData as Behavior_Patrol;
        }

        public override void Executing()
        {
            
        }
        
    }
}
