// 替身: UniRx 的 ReactiveProperty<T> —— 订阅时立刻收到当前值, 之后每次值改变都收到新值;
// 设成相等的值不通知任何人。ToString 给出值的字符串。只含脚本调用到的成员。
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx's ReactiveProperty, this one has no Dispose, so its subscribers are never sent
    /// OnCompleted.
    /// </summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        T value;
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public ReactiveProperty() { }

        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                foreach (var o in observers.ToArray()) o.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            observer.OnNext(value);
            return new Remove(() => observers.Remove(observer));
        }

        public override string ToString() { return value == null ? "null" : value.ToString(); }

        sealed class Remove : IDisposable
        {
            readonly Action action;
            public Remove(Action action) { this.action = action; }
            public void Dispose() { action(); }
        }
    }
}
