// 替身: UnityEngine.Events 的 UnityEvent / UnityAction: 运行时监听器, 以及编辑器设的持久监听器
// (UnityEditor.Events.UnityEventTools 添加; 先于运行时监听器调用, RemoveAllListeners 不删, Instantiate 时随拷贝, 目标指向拷贝)。
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();
        /// <summary>持久监听器: 方法与编辑器里填的参数 (无参数时为 null)。</summary>
        internal readonly List<KeyValuePair<Delegate, object>> m_Persistent = new List<KeyValuePair<Delegate, object>>();
        public void RemoveAllListeners() { m_Calls.Clear(); }
        /// <summary>先持久监听器, 再按添加顺序调用运行时监听器 (调用中增删监听器不影响本次)。</summary>
        internal void Fire(Action<Delegate> call)
        {
            // Listeners here are called even when their target is a destroyed UnityEngine.Object;
            // Unity skips any call whose Object target has been destroyed.
            foreach (var p in m_Persistent.ToArray())
                if (p.Key is UnityAction action) action(); else ((UnityAction<int>)p.Key)((int)p.Value);
            foreach (var d in m_Calls.ToArray()) call(d);
        }
        /// <summary>Instantiate: 同类型的新事件, 持久监听器的目标换成 remap 给的拷贝。</summary>
        internal UnityEventBase CloneFor(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in m_Persistent)
                copy.m_Persistent.Add(new KeyValuePair<Delegate, object>(Delegate.CreateDelegate(p.Key.GetType(), remap(p.Key.Target), p.Key.Method), p.Value));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void Invoke() { Fire(d => ((UnityAction)d)()); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0) { Fire(d => ((UnityAction<T0>)d)(arg0)); }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>编辑器在场景与预制体里设的监听器 (由 example 的 MainScene 设, 像编辑器那样)。</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { Add(unityEvent, call, null); }
        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) { Add(unityEvent, call, argument); }
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) { Add(unityEvent, call, null); }

        static void Add(UnityEventBase unityEvent, System.Delegate call, object argument)
        {
            if (!(call.Target is UnityEngine.Object)) throw new System.ArgumentException("持久监听器的目标须为 UnityEngine.Object");
            unityEvent.m_Persistent.Add(new System.Collections.Generic.KeyValuePair<System.Delegate, object>(call, argument));
        }
    }
}
