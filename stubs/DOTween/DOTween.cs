// 替身: DOTween (Demigiant) 的核心 —— Tween / Tweener / Sequence、DOTween.Sequence/To、
// SetEase / SetLoops / OnComplete / Pause / Restart。只含脚本调用到的成员。
// 补间在引擎替身的帧循环 (EngineLoop.FrameUpdate) 里按缩放时间推进, 从创建时的 Time.time 起计时,
// 所以回调在 Time.time 走过它前面的时长的那一帧触发; 目标物体被销毁的补间静默停止;
// EngineLoop.Resetting 清空全部补间。
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad }
    public enum RotateMode { Fast }
    public enum PathType { Linear }
    public enum PathMode { Full3D }

    public abstract class Tween
    {
        internal const float Eps = 1e-4f;
        internal float duration, elapsed, total;   // elapsed: 本圈内时间; total: 开始以来的总时间
        internal int loops = 1, loopsDone;         // loops < 0: 无限循环 (每圈从头开始)
        internal Ease ease = Ease.OutQuad;          // DOTween 的默认缓动
        internal Action onComplete;
        internal UnityEngine.Object target;
        internal bool started, complete, paused, listed;
        internal double lastTime;                   // 上次推进时的 Time.time

        internal Tween() { DOTween.Add(this); }

        internal bool TargetDead { get { return !ReferenceEquals(target, null) && target == null; } }

        internal abstract void Startup();           // 第一次推进时记下起始值
        internal abstract void Render(float t);     // 显示本圈内时间 t 的状态

        internal virtual void Rewind() { if (started) Render(0); }

        internal void Reset()
        {
            Rewind();
            elapsed = total = 0;
            loopsDone = 0;
            complete = false;
        }

        internal void Advance(float dt)
        {
            if (complete) return;
            if (!started) { started = true; Startup(); }
            total += dt;
            elapsed += dt;
            while (elapsed >= duration - Eps)
            {
                Render(duration);
                if (loops >= 0 && ++loopsDone >= loops)
                {
                    complete = true;
                    if (onComplete != null) onComplete();
                    return;
                }
                elapsed = Math.Max(0, elapsed - duration);
                Rewind();
                if (duration < Eps) return;
            }
            Render(elapsed);
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> startup;
        Action<float> apply;

        // startup 在补间开始时读起始值, 返回按进度 (已缓动, 0..1) 设值的函数
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        internal override void Startup() { apply = startup(); }

        internal override void Render(float t)
        {
            float p = duration > 0 ? Math.Min(1f, t / duration) : 1f;
            apply(ease == Ease.Linear ? p : p * (2 - p));
        }
    }

    public class Sequence : Tween
    {
        class Entry { public float pos; public Tween tween; public Action callback; public bool fired; }
        readonly List<Entry> entries = new List<Entry>();

        internal Sequence Add(Tween tween, Action callback, float length)
        {
            if (tween != null) DOTween.Unlist(tween);
            entries.Add(new Entry { pos = duration, tween = tween, callback = callback });
            duration += length;
            return this;
        }

        internal override void Startup() { }

        internal override void Render(float t)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                var e = entries[i];
                if (e.pos > t + Eps) break;
                if (e.tween == null)
                {
                    if (!e.fired) { e.fired = true; e.callback(); }
                }
                else if (!e.tween.TargetDead)
                {
                    e.tween.Advance(Math.Max(0, t - e.pos) - e.tween.total);
                }
            }
        }

        // 重新开始一圈: 嵌套补间倒序回到起始值, 回调可再次触发
        internal override void Rewind()
        {
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                entries[i].fired = false;
                if (entries[i].tween != null && !entries[i].tween.TargetDead) entries[i].tween.Reset();
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            EngineLoop.FrameUpdate += Update;
            EngineLoop.Resetting += active.Clear;
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return p => setter(from + (endValue - from) * p);
            });
        }

        // 从此刻的 Time.time 起计时
        internal static void Add(Tween t)
        {
            t.lastTime = Time.timeAsDouble;
            if (t.listed) return;
            t.listed = true;
            active.Add(t);
        }

        // 放进 Sequence 的补间由 Sequence 推进
        internal static void Unlist(Tween t)
        {
            t.listed = false;
            active.Remove(t);
        }

        static void Update()
        {
            double now = Time.timeAsDouble;
            for (int i = 0; i < active.Count; i++)
            {
                var t = active[i];
                if (t.paused || t.complete || t.TargetDead) continue;
                float dt = (float)(now - t.lastTime);
                t.lastTime = now;
                try { t.Advance(dt); }
                catch (Exception e) { Debug.LogException(e); t.complete = true; }
            }
            active.RemoveAll(t =>
            {
                if (!t.complete && !t.TargetDead) return false;
                t.listed = false;
                return true;
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { return s.Add(t, null, t.duration); }
        public static Sequence AppendCallback(this Sequence s, Action callback) { return s.Add(null, callback, 0); }
        public static Sequence AppendInterval(this Sequence s, float interval) { return s.Add(null, () => { }, interval); }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.paused = true; return t; }

        /// <summary>
        /// In this stub, Reset and re-listing let a finished tween play again from its start. In
        /// DOTween a tween is killed on completion unless SetAutoKill(false) was set, so Restart on
        /// it has no effect.
        /// </summary>
        public static void Restart(this Tween t)
        {
            t.Reset();
            t.paused = false;
            DOTween.Add(t);
        }
    }
}
