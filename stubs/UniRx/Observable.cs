// 替身: UniRx 的 Observable.Timer / Interval / Where、Subscribe(onNext)、AddTo(Component)。
// 只含脚本调用到的成员。计时器在引擎替身的帧循环 (EngineLoop.FrameUpdate) 里按缩放时间 (Time.time)
// 计时, 从订阅时起, 在走过所等时长的那一帧触发; 回调的异常记日志并结束该订阅 (如 Unity 的主线程调度)。
// EngineLoop.Resetting 清空全部计时器。AddTo 的订阅在那个物体被销毁后不再收到任何通知。
// Subscribe(onNext) 没有 onError: 上游的错误 (如 ObservableWWW 的请求失败) 只记日志; Subscribe(onNext, onError) 交给 onError。
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime) { return new Relay<long>(o => FrameTimer.Start(o, dueTime.TotalSeconds, false)); }

        public static IObservable<long> Interval(TimeSpan period) { return new Relay<long>(o => FrameTimer.Start(o, period.TotalSeconds, true)); }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new Relay<T>(o => Observer<T>.Connect(source, new Observer<T>(x => { if (predicate(x)) o.OnNext(x); }, o.OnError, o.OnCompleted)));
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            // Upstream errors are only logged here; UniRx's Subscribe(onNext) rethrows them
            // instead.
            return Observer<T>.Connect(source, new Observer<T>(onNext, Debug.LogException, null));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return Observer<T>.Connect(source, new Observer<T>(onNext, onError, null));
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            // Ownership is checked only when a notification arrives. After the component is
            // destroyed, an upstream timer stays listed until its next tick and is then dropped.
            // UniRx's AddTo disposes the subscription as soon as the GameObject is destroyed, and
            // it ties any IDisposable, whereas this stub returns a non-Subscription unchanged and
            // unowned.
            var s = disposable as Subscription;
            if (s != null) s.owner = gameObjectComponent;
            return disposable;
        }
    }

    // 一个订阅: Dispose 或所属物体销毁后, 断开上游并不再转发
    internal abstract class Subscription : IDisposable
    {
        internal Component owner;
        IDisposable upstream;
        bool disposed;

        internal bool Alive
        {
            get
            {
                if (!disposed && !ReferenceEquals(owner, null) && owner == null) Dispose();
                return !disposed;
            }
        }

        internal void SetUpstream(IDisposable d)
        {
            upstream = d;
            if (disposed && d != null) d.Dispose();
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (upstream != null) upstream.Dispose();
        }
    }

    internal sealed class Observer<T> : Subscription, IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;

        internal Observer(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        internal static IDisposable Connect(IObservable<T> source, Observer<T> observer)
        {
            observer.SetUpstream(source.Subscribe(observer));
            return observer;
        }

        public void OnNext(T value) { if (Alive) onNext(value); }

        public void OnError(Exception error)
        {
            if (!Alive) return;
            Dispose();
            if (onError != null) onError(error);
        }

        public void OnCompleted()
        {
            if (!Alive) return;
            Dispose();
            if (onCompleted != null) onCompleted();
        }
    }

    internal sealed class Relay<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        internal Relay(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    // Timer 与 Interval 的计时
    internal sealed class FrameTimer : IDisposable
    {
        static readonly List<FrameTimer> active = new List<FrameTimer>();

        static FrameTimer()
        {
            EngineLoop.FrameUpdate += Update;
            EngineLoop.Resetting += active.Clear;
        }

        IObserver<long> observer;
        double due, next;
        bool repeat;
        long count;

        internal static IDisposable Start(IObserver<long> observer, double seconds, bool repeat)
        {
            var t = new FrameTimer { observer = observer, due = seconds, repeat = repeat, next = Time.timeAsDouble + seconds };
            active.Add(t);
            return t;
        }

        public void Dispose() { observer = null; }

        static void Update()
        {
            double now = Time.timeAsDouble;
            for (int i = 0; i < active.Count; i++)
            {
                var t = active[i];
                if (t.observer == null || now < t.next - 1e-4) continue;
                try
                {
                    t.next += t.due;
                    t.observer.OnNext(t.count++);
                    if (!t.repeat && t.observer != null) t.observer.OnCompleted();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.observer = null;
                }
                if (!t.repeat) t.observer = null;
            }
            active.RemoveAll(t => t.observer == null);
        }
    }
}
