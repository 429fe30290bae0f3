/*
 * Keeps a list of handlers for each event name and calls them when that event is triggered. The
 * enum overloads convert the value with ToString and pass it to the string versions, so an enum
 * listener and a string trigger with the same name reach the same list.
 */
using System.Collections.Generic;

namespace SydaVan.Core
{
    public sealed class EventComponent : Component
    {
        // 监听列表
        private Dictionary<string, List<IEventHandler>> mListen = new Dictionary<string, List<IEventHandler>>();
        public override void Setup(object initData = null)
        {
            base.Setup(initData);
        }

        public void AddListener(EventTriggerType eventType, IEventHandler handler)
        {
            AddListener(eventType.ToString(),handler);
        }

        /// <summary>
        /// The list for a name is created on first use. Adding the same handler twice to one event
        /// keeps a single entry.
        /// </summary>
        public void AddListener(string eventType, IEventHandler handler)
        {
            if (!mListen.ContainsKey(eventType))
            {
                mListen.Add(eventType, new List<IEventHandler>());
            }

            // 去重
            if (!mListen[eventType].Contains(handler))
            {
                mListen[eventType].Add(handler);
            }
        }

        public void RemoveListener(string eventType, IEventHandler handler)
        {
            if (mListen.ContainsKey(eventType))
            {
                mListen[eventType].Remove(handler);
            }
        }

        public void RemoveListener(EventTriggerType eventType, IEventHandler handler)
        {
            RemoveListener(eventType.ToString(), handler);
        }

        /// <summary>
        /// Removes the handler from every event's list. Lists left empty stay in the map.
        /// </summary>
        public void RemoveAllListener(IEventHandler handler)
        {
            foreach (KeyValuePair<string, List<IEventHandler>> pair in mListen)
            {
                pair.Value.Remove(handler);
            }
        }

        public void TriggerEvent(string eventType, TriggerData triggerData)
        {
            if (mListen.ContainsKey(eventType) && mListen[eventType].Count > 0)
            {
                // Walks from the last handler to the first, so handlers run newest-first. A
                // handler that removes itself during its call does not shift the handlers still
                // waiting to run.
                for (int i = mListen[eventType].Count - 1; i >= 0; i--)
                {
                   mListen[eventType][i].EventHandler(eventType, triggerData);
                }
            }
        }
    }
}
