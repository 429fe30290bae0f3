/*
 * Runs an event's actions one at a time as a chain of callbacks. When an action finishes, it drops
 * off the head of the working list and the next one starts; an empty list ends the event. Actions
 * on a unit take their target from mTriggerData and hand off to a child executor entity, whose
 * completion callback resumes the chain. Tag jumps rebuild the working list from a backup copy
 * that is never consumed. Breaking the event ends the current child execution, invokes the finish
 * callback and destroys this entity.
 */
using System;
using System.Collections.Generic;

namespace SydaVan.Core
{
    public class EventExecutor : ExecutionEntity
    {
        private List<ActionBase> mActionList;
        private List<ActionBase> mActionListBak;
        private Action mFinishCallback;
        /// <summary>
        /// Must be assigned before BeginExecute, because every unit action resolves its target from
        /// it.
        /// </summary>
        public TriggerData mTriggerData;


        public override void Awake(object initData)
        {
            base.Awake(initData);
            var eventData = initData as EventData;
            // Finished actions are removed only from this working copy, never from the EventData's
            // list. The backup keeps the full order for tag lookups after the working list is
            // consumed or replaced. All three lists hold the same action objects.
            mActionList = new List<ActionBase>(eventData.ActionList);
            mActionListBak = new List<ActionBase>(mActionList);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            mActionList.Clear();
            mFinishCallback = null;
        }
        /// <summary>
        /// Set while a unit action's child executor runs so EventBreak can end it. Cleared when an
        /// action completes.
        /// </summary>
        public ActionExecutionEntity mCurActionExecution;
        public override void Executing()
        {
            ExecNextAction();

        }
        private void ExecNextAction()
        {
            // An empty list, including after the last action has finished, ends the event through
            // EventBreak.
            if (mActionList == null || mActionList.Count == 0 || IsDisposed)
            {
                EventBreak();
                return;
            }

            ActionBase action = mActionList[0];

            try
            {
                ExecAction(action, () =>
                {
                    // The head is removed only if it is still this action. After a goto, the list
                    // has been replaced and the goto placed at its head, so the goto is removed
                    // rather than the first action after the tag.
                    if (mActionList != null && mActionList.Count > 0)
                    {
                        if (mActionList[0] == action)
                        {
                            mActionList.RemoveAt(0);
                        }
                    }
                    mCurActionExecution = null;
                    ExecNextAction();

                });

            }
            catch (Exception e)
            {
                Log.Error(e);
                EventBreak();
            }
        }

        private void ExecAction(ActionBase Action, Action callback)
        {
            // A missing or disabled action is skipped by completing it at once.
            if (Action == null || !Action.Enabled)
            {
                callback.Invoke();
                return;
            }
            // A probability of 1 or more always runs. Otherwise a roll from Utils.RandomRange(0,1)
            // above the probability skips the action: with 0.3, a roll of 0.7 skips and a roll of
            // 0.2 runs.
            if (Action.TriggerProbability < 1 && Action.TriggerProbability < Utils.RandomRange(0,1))
            {
                callback.Invoke();
                return;
            }
            switch (Action.ActionType)
            {
                case ActionType.GOTO_TAG:
                    ActionGotoTag actionGotoTag = (ActionGotoTag)Action;
                    // An unknown tag logs a warning, and the goto completes normally, so execution
                    // moves past it.
                    if (!GotoTag(actionGotoTag.Tag))
                    {
                        Log.Warning($"跳转标签失败:{actionGotoTag.Tag}");

                        callback.Invoke();
                        break;
                    }
                    // Trace: backup [A, Tag t, B, Goto t]. At the goto the working list becomes
                    // [B, Goto t]; inserting the goto gives [Goto t, B, Goto t]. The callback then
                    // removes that head, so B runs next and the jump repeats.
                    mActionList.Insert(0,actionGotoTag);
                    callback.Invoke();
                    break;
                case ActionType.DELAY_TIME:
                    ActionDelayTime actionDelayTime = (ActionDelayTime)Action;
                    // The chain pauses here until the scheduled callback fires after DelayTime.
                    StartSchedulerOnce(() => { callback(); }, actionDelayTime.DelayTime);
                    break;
                case ActionType.UNIT_DAMAGE:
                    ActionUnitDamage actionUnitDamage = (ActionUnitDamage)Action;
                    var unit1 = mTriggerData.GetUnit(actionUnitDamage.TargetType);
                    // A missing target unit skips the action. Return here has the same effect as
                    // break.
                    if (unit1 == null)
                    {
                        Log.Error("单位不存在");
                        callback.Invoke();
                        return;
                    }

                    // The child executor gets the unit, the trigger data and this chain's
                    // callback. Recording it as current lets EventBreak end it early.
                    var executor =  CreateWithParent< ActionUnitDamageExecutor >(this, Action);
                    executor.mExecutor = unit1;
                    executor.mTriggerData = mTriggerData;
                    executor.mCompeletedCallback = callback;
                    mCurActionExecution = executor;
                    executor.BeginExecute();
                    break;
                case ActionType.UNIT_CURE:
                    ActionUnitCure actionUnitCure = (ActionUnitCure)Action;
                    var unit2 = mTriggerData.GetUnit(actionUnitCure.TargetType);
                    if (unit2 == null)
                    {
                        Log.Error("单位不存在");
                        callback.Invoke();
                        return;
                    }

                    // Same handoff as the damage case, with a cure executor.
                    var executor2 = CreateWithParent<ActionUnitCureExecutor>(this, Action);
                    executor2.mExecutor = unit2;
                    executor2.mTriggerData = mTriggerData;
                    executor2.mCompeletedCallback = callback;
                    mCurActionExecution = executor2;
                    executor2.BeginExecute();

                    break;
                case ActionType.ADD_BUFF:
                    ActionUnitAddBuff actionUnitAddBuff = (ActionUnitAddBuff)Action;
                    var unit3 = mTriggerData.GetUnit(actionUnitAddBuff.TargetType);
                    if (unit3 == null)
                    {
                        Log.Error("单位不存在");
                        callback.Invoke();
                        return;
                    }

                    var executor3 = CreateWithParent<ActionAddBuffExecutor>(this, Action);
                    executor3.mExecutor = unit3;
                    executor3.mTriggerData = mTriggerData;
                    executor3.mCompeletedCallback = callback;
                    mCurActionExecution = executor3;
                    executor3.BeginExecute();
                    break;
                case ActionType.REMOVE_BUFF:
                    ActionUnitRemoveBuff actionUnitRemoveBuff = (ActionUnitRemoveBuff)Action;
                    var unit4 = mTriggerData.GetUnit(actionUnitRemoveBuff.TargetType);
                    if (unit4 == null)
                    {
                        Log.Error("单位不存在");
                        callback.Invoke();
                        return;
                    }

                    var executor4 = CreateWithParent<ActionRemoveBuffExecutor>(this, Action);
                    executor4.mExecutor = unit4;
                    executor4.mTriggerData = mTriggerData;
                    executor4.mCompeletedCallback = callback;
                    mCurActionExecution = executor4;
                    executor4.BeginExecute();
                    break;
                case ActionType.PLAY_ANIMATION:
                    ActionPlayAnimation actionPlayAnimation = (ActionPlayAnimation)Action;
                    var unit5 = mTriggerData.GetUnit(actionPlayAnimation.TargetType);
                    if (unit5 == null)
                    {
                        Log.Error("单位不存在");
                        callback.Invoke();
                        return;
                    }
                    var unitViewComponent = unit5.GetComponent<UnitViewComponent>();
                    // Only here is the chain held until the view calls back. Otherwise the animation
                    // plays and execution continues at once.
                    if (unitViewComponent != null  && actionPlayAnimation.WaitKeyPoint)
                    {
                        unitViewComponent.PlayAnimation(actionPlayAnimation.AnimationType, callback);
                    }
                    else
                    {
                        unitViewComponent?.PlayAnimation(actionPlayAnimation.AnimationType);
                        callback.Invoke();
                    }
                    break;
                // A tag is only a jump target and does nothing when reached.
                case ActionType.TAG:
                    callback.Invoke();
                    break;
                default:
                    // Unhandled action types throw, and ExecNextAction catches this and breaks the
                    // event.
                    throw new Exception("事件未处理");
            }
        }

        private void ExecChildEvent(EventData eventData,Action callback)
        {
            // Runs another EventData as a nested executor with the same trigger data. Its
            // completion callback continues the caller.
            var childEvent = CreateWithParent<EventExecutor>(this,eventData);
            childEvent.mTriggerData = mTriggerData;
            childEvent.mCompeletedCallback = callback;
            childEvent.BeginExecute();
        }

        private void EventBreak()
        {
            if (mCurActionExecution != null)
            {
                // Ends the child execution that is still running before this executor finishes.
                mCurActionExecution.EndExecute();
            }
            if (mFinishCallback != null)
            {
                mFinishCallback.Invoke();
                // Cleared after use so the finish callback fires at most once.
                mFinishCallback = null;
            }
            Destroy(this);
        }

        private void InsertEventList(List<ActionBase> actionList)
        {
            if (actionList == null)
            {
                return;
            }
            // Inserting the working list into itself is refused.
            if (actionList == mActionList)
            {
                return;
            }
            mActionList.InsertRange(0,actionList);
        }

        private bool GotoTag(string tagId)
        {
            // Tags are looked up in the backup, so a jump can reach a tag whose position has
            // already left the working list.
            var newList = GetActionBaseByTag(mActionListBak,tagId);
            if (newList != null)
            {
                UpdateEventList(newList.UniqueId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Linear search that returns the first tag action with this id, or null.
        /// </summary>
        private ActionBase GetActionBaseByTag(List<ActionBase> list, string tagId)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                var  actionBase = list[i];
                if (actionBase.ActionType == ActionType.TAG)
                {
                    var actionTag = (ActionTag)actionBase;
                    if (actionTag.Tag == tagId)
                    {
                        return actionTag;
                    }
                }
            }
            return null;
        }
        //uniqueId 之后的第一个
        private ActionBase GetNewEventList(List<ActionBase> newEventList, List<ActionBase> queryEventlist, long uniqueId)
        {
            // Finds the action with this UniqueId and appends everything after it, then returns
            // the match. For ids [1,2,3,4] and id 2 it appends [3,4]. With no match nothing is
            // appended and null is returned.
            for (int i = 0; i < queryEventlist.Count;++i)
            {
                var item = queryEventlist[i];
                if (item.UniqueId == uniqueId)
                {
                    var range = queryEventlist.GetRange(i + 1, queryEventlist.Count - (i + 1));
                    newEventList.AddRange(range);
                    return item;
                }
            }
            return null;
        }
        private void UpdateEventList(long startUniqueId)
        {
            var newEventList = new List<ActionBase>();
            GetNewEventList(newEventList,mActionListBak, startUniqueId);
            // The working list is replaced, not edited, so the backup is never touched.
            mActionList = newEventList;
        }
    }
}
