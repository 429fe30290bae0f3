/*
 * Inspector-side settings for one event: whether and how it is triggered, and the ordered action
 * list that EventExecutor copies when it starts. New actions are picked by name from the concrete
 * ActionBase types marked with ActionAttribute.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System;
using UnityEngine;

namespace SydaVan.Core
{
    public class EventData
    {

        [HideInInspector]
        public bool IsEventTrigger;
        public EventExecType EventExecType;
        public float ExecInterval = 1; // 间隔执行-间隔
        public EventTriggerType EventTriggerType;
        

        // Action脚本类型
        public List<ActionBase> ActionList = new List<ActionBase>();

        public string ActionTypeName = "(添加动作)";

        public IEnumerable<string> ActionTypeSelect()
        {
            // Scans the assembly that defines ActionBase for non-abstract subclasses with
            // ActionAttribute. It sorts them by the attribute's Order and yields each attribute's
            // Type name.
            return typeof(ActionBase).Assembly.GetTypes()
                .Where(x => !x.IsAbstract).Where(x => typeof(ActionBase).IsAssignableFrom(x))
                .Where(x => x.GetCustomAttribute<ActionAttribute>() != null)
                .OrderBy(x => x.GetCustomAttribute<ActionAttribute>().Order)
                .Select(x => x.GetCustomAttribute<ActionAttribute>().Type).ToList();
        }

        /// <summary>
        /// The interval only matters for a triggered event that executes on an interval. The
        /// trigger type only matters for one that executes on an event.
        /// </summary>
        private bool IsShow_ExecInterval => IsEventTrigger == true && EventExecType == EventExecType.Interval;
        private bool IsShow_EventTriggerType => IsEventTrigger == true && EventExecType == EventExecType.Event;

        private void AddAction()
        {
            // The placeholder label means nothing is picked. First throws if no marked type has
            // this name, and Activator needs a parameterless constructor.
            if (ActionTypeName != "(添加动作)")
            {
                var a = Activator.CreateInstance(typeof(ActionBase).Assembly.GetTypes()
                   .Where(x => !x.IsAbstract).Where(x => typeof(ActionBase).IsAssignableFrom(x))
                   .Where(x => x.GetCustomAttribute<ActionAttribute>() != null)
                   .Where(x => x.GetCustomAttribute<ActionAttribute>().Type == ActionTypeName).First()) as ActionBase;

                ActionList.Add(a);
                //去除添加标签
                ActionTypeName = "(添加动作)";
            }
        }

    }
}
