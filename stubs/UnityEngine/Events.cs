// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent with runtime listeners and the ones a
// prefab file wires (PrefabFile). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>Listeners wired in the inspector: a method of an object in the prefab, with its argument.</summary>
        [NonSerialized] internal List<(Object m_Target, MethodInfo m_Method, object[] m_Args)> m_Calls = new List<(Object, MethodInfo, object[])>();

        public int GetPersistentEventCount() => m_Calls.Count;

        protected void InvokePersistent()
        {
            foreach (var call in m_Calls) Engine.Invoke(call.m_Method, call.m_Target, call.m_Args);
        }

        /// <summary>A copy for an instantiated object, its listeners' targets mapped into the copy.</summary>
        internal UnityEventBase Copy(Func<Object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var call in m_Calls) copy.m_Calls.Add(((Object)map(call.m_Target), call.m_Method, call.m_Args));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction call) => m_Listeners.Remove(call);
        public void RemoveAllListeners() => m_Listeners.Clear();
        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction a in m_Listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Listeners.Remove(call);
        public void RemoveAllListeners() => m_Listeners.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in m_Listeners.ToArray()) a(arg0);
        }
    }
}
