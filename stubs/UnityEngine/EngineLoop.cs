// 替身: Unity 的帧循环 (Player loop) 与协程调度。EngineLoop 是唯一的静态入口, 由 example 与测试调用:
// 每帧: Post 的动作, FixedUpdate (每 0.02 s 缩放时间一次), Start, Update, 协程, FrameUpdate 事件, LateUpdate, 帧末 Destroy。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>每帧的真实时长 (秒)。</summary>
        public static float FrameDelta = 0.02f;
        /// <summary>每帧在脚本的 Update 与协程之后、LateUpdate 之前调用一次 (DOTween / UniRx 替身在此推进)。</summary>
        public static event Action FrameUpdate;
        /// <summary>Reset() 清空世界之后调用 (DOTween / UniRx 替身在此清空状态)。</summary>
        public static event Action Resetting;

        internal static readonly List<Transform> s_Roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<Action> s_Posted = new List<Action>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static double s_FixedAcc;
        static int s_Frame;
        static string s_DataPath;

        /// <summary>Application.persistentDataPath: 环境变量 GAME_DATA_DIR, 否则 &lt;程序目录&gt;/SaveData; 测试可改。</summary>
        public static string DataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    s_DataPath = !string.IsNullOrEmpty(env) ? env : Path.Combine(BaseDir, "SaveData");
                }
                return s_DataPath;
            }
            set { PlayerPrefs.Flush(); s_DataPath = value; PlayerPrefs.Unload(); }
        }
        internal static string BaseDir { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>在下一帧开始时于主线程执行 (可从任意线程调用)。</summary>
        public static void Post(Action action) { lock (s_Posted) s_Posted.Add(action); }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
            PlayerPrefs.Flush();
        }
        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameDelta - 1e-4)); }

        /// <summary>销毁所有对象, 时间归零, timeScale 为 1, 清空 Resources 占位缓存; 然后触发 Resetting。PlayerPrefs 与存档不清。</summary>
        public static void Reset()
        {
            foreach (var r in s_Roots.ToArray()) DestroyNow(r.m_GameObject);
            s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_DestroyQueue.Clear();
            lock (s_Posted) s_Posted.Clear();
            Time.Clear(); s_FixedAcc = 0; s_Frame = 0;
            Resources.ClearCache(); Application.ClearQuit(); Input.Clear();
            PlayerPrefs.Flush();
            Resetting?.Invoke();
        }

        /// <summary>场景中的空白占位对象 (编辑器场景里的那个物体), 按路径取得或创建, 如 "Canvas/UIPanelCavas"。</summary>
        public static GameObject ScenePlaceholder(string path) { return Placeholders.InScene(path); }

        /// <summary>像 Unity 切前后台那样给所有运行中的脚本发 OnApplicationPause(paused)。</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Running && !mb.m_Destroyed) Send(mb, "OnApplicationPause", paused);
        }

        static void Frame()
        {
            s_Frame++;
            Action[] posted;
            lock (s_Posted) { posted = s_Posted.ToArray(); s_Posted.Clear(); }
            foreach (var a in posted) Safe(a);

            Time.Advance(FrameDelta);
            s_FixedAcc += Time.deltaTime;
            while (s_FixedAcc >= Time.fixedDeltaTime - 1e-6)
            {
                s_FixedAcc -= Time.fixedDeltaTime;
                Time.s_InFixed = true;
                try { ForRunning(true, "FixedUpdate"); } finally { Time.s_InFixed = false; }
            }
            // Start runs here only after the fixed steps, and those steps reach only started
            // scripts, so a new script gets its first FixedUpdate one frame later; in Unity, Start
            // comes before the first FixedUpdate of that frame.
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Running && !mb.m_Started && !mb.m_Destroyed) { mb.m_Started = true; Send(mb, "Start"); }
            ForRunning(true, "Update");
            foreach (var c in s_Coroutines.ToArray())
                if (!c.m_Done && c.m_StartFrame != s_Frame) Step(c);
            s_Coroutines.RemoveAll(c => c.m_Done);
            if (FrameUpdate != null) foreach (Action h in FrameUpdate.GetInvocationList()) Safe(h);
            ForRunning(true, "LateUpdate");

            var due = s_DestroyQueue.Where(p => p.Value <= Time.timeAsDouble + 1e-6).ToList();
            s_DestroyQueue.RemoveAll(p => due.Contains(p));
            foreach (var p in due) DestroyNow(p.Key);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            Input.EndFrame();
        }

        static void ForRunning(bool started, string message)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Running && mb.m_Started == started && !mb.m_Destroyed) Send(mb, message);
        }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static MethodInfo Message(Type type, string name, Type[] args)
        {
            var key = type.FullName + ":" + name;
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
            s_Methods[key] = m;
            return m;
        }

        /// <summary>调用脚本的消息方法 (Awake, Update ...); 异常记入日志, 循环继续 (同 Unity)。</summary>
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Message(mb.GetType(), name, args.Select(a => a.GetType()).ToArray());
            if (m == null) return;
            // A message written as an IEnumerator method, such as IEnumerator Start, only has its
            // enumerator created and dropped here, so its body never runs; Unity starts such a
            // Start as a coroutine.
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        /// <summary>按当前状态补发 Awake / OnEnable / OnDisable (幂等)。only 为 null 时处理 go 的整个层级。</summary>
        internal static void Refresh(GameObject go, Component only = null)
        {
            if (only != null) { RefreshOne(only as MonoBehaviour); return; }
            foreach (var t in Hierarchy(go.transform).ToArray())
                foreach (var c in t.m_GameObject.m_Components.ToArray()) RefreshOne(c as MonoBehaviour);
        }
        static void RefreshOne(MonoBehaviour mb)
        {
            if (ReferenceEquals(mb, null) || mb.m_Destroyed) return;
            var go = mb.m_GameObject;
            if (go.Live && !mb.m_Awoken) { mb.m_Awoken = true; Send(mb, "Awake"); if (mb.m_Destroyed) return; }
            bool live = go.Live;
            bool run = live && mb.m_Enabled;
            if (!live) StopCoroutines(mb, c => true);
            if (run && !mb.m_Running) { mb.m_Running = true; Send(mb, "OnEnable"); }
            else if (!run && mb.m_Running) { mb.m_Running = false; Send(mb, "OnDisable"); }
        }

        internal static IEnumerable<Transform> Hierarchy(Transform t)
        {
            yield return t;
            foreach (var c in t.m_Children.ToArray())
                foreach (var d in Hierarchy(c)) yield return d;
        }

        internal static IEnumerable<T> FindLive<T>()
        {
            foreach (var r in s_Roots.ToArray())
                foreach (var t in Hierarchy(r))
                    if (t.m_GameObject.activeInHierarchy && !t.m_GameObject.m_Destroyed)
                        foreach (var c in t.m_GameObject.m_Components.ToArray())
                            if (c is T && !c.m_Destroyed) yield return (T)(object)c;
        }

        internal static void QueueDestroy(Object obj, double time)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, time));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var all = Hierarchy(go.transform).ToArray();
                foreach (var t in all)
                    foreach (var c in t.m_GameObject.m_Components.ToArray()) Retire(c);
                foreach (var t in all) t.m_GameObject.m_Destroyed = true;
                var tr = go.transform;
                if (tr.m_Parent != null) tr.m_Parent.m_Children.Remove(tr); else s_Roots.Remove(tr);
                return;
            }
            var comp = obj as Component;
            // Destroying a Transform is silently ignored here, whereas Unity also refuses it but
            // logs an error.
            if (comp == null || comp is Transform) return;
            Retire(comp);
            comp.m_GameObject.m_Components.Remove(comp);
        }
        static void Retire(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && !mb.m_Destroyed)
            {
                if (mb.m_Running) { mb.m_Running = false; Send(mb, "OnDisable"); }
                StopCoroutines(mb, x => true);
                if (mb.m_Awoken) Send(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine quietly gives null here, whereas Unity's StartCoroutine throws a
            // NullReferenceException.
            if (routine == null) return null;
            if (!owner.m_GameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_MethodName = methodName, m_StartFrame = s_Frame };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines) if (c.m_Owner == (object)owner && which(c)) c.m_Done = true;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Wait is Coroutine inner && !inner.m_Done) return;
                if (c.m_Wait is WaitForSeconds && Time.timeAsDouble + 1e-6 < c.m_WaitUntil) return;
                c.m_Wait = null;
                var top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_Done = true; return; }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) c.m_Done = true;
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                if (cur is WaitForSeconds w) { c.m_Wait = w; c.m_WaitUntil = Time.timeAsDouble + w.m_Seconds; return; }
                if (cur is Coroutine co) { c.m_Wait = co; continue; }
                // Any other yielded value, including a WWW, resumes on the next frame, whereas
                // Unity holds a coroutine that yields a WWW until its download is done.
                return;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal int m_StartFrame;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_WaitUntil;
        internal bool m_Done;
    }

    /// <summary>按缩放时间等待。</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
