// Stand-in for UniRx (not the real library): observables run as coroutines on a hidden dispatcher.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx {
    public struct Unit {
        public static readonly Unit Default;
    }

    class Observer<T> : IObserver<T> {
        public Action<T> Next;
        public void OnNext(T value) { Next?.Invoke(value); }
        public void OnError(Exception error) { throw error; }
        public void OnCompleted() { }
    }

    class Disposable : IDisposable {
        public bool IsDisposed;
        public Action Disposed;
        public void Dispose() { IsDisposed = true; Disposed?.Invoke(); }
    }

    class MainThreadDispatcher : MonoBehaviour {
        static MainThreadDispatcher instance;

        // Steps the routine until it ends or is disposed.
        public static IDisposable Run(IEnumerator routine) {
            if(instance == null) instance = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
            var d = new Disposable();
            instance.StartCoroutine(Guard(routine, d));
            return d;
        }

        static IEnumerator Guard(IEnumerator e, Disposable d) {
            while(!d.IsDisposed && e.MoveNext()) yield return e.Current;
        }
    }

    class CoroutineObservable<T> : IObservable<T> {
        public Func<IObserver<T>, IEnumerator> Routine;
        public IDisposable Subscribe(IObserver<T> observer) { return MainThreadDispatcher.Run(Routine(observer)); }
    }

    public static class Observable {
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) {
            return new CoroutineObservable<Unit> { Routine = o => Then(coroutine(), o, Unit.Default) };
        }

        public static IObservable<long> Timer(TimeSpan dueTime) {
            var wait = new object[] { new WaitForSeconds((float)dueTime.TotalSeconds) };
            return new CoroutineObservable<long> { Routine = o => Then(wait.GetEnumerator(), o, 0L) };
        }

        // Runs e, then sends value and completes.
        static IEnumerator Then<T>(IEnumerator e, IObserver<T> o, T value) {
            while(e.MoveNext()) yield return e.Current;
            o.OnNext(value);
            o.OnCompleted();
        }

        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> selector) where TSource : class {
            return new CoroutineObservable<TProperty> { Routine = o => Watch(() => selector(source), o) };
        }

        /// <summary>
        /// Polling never stops here; UniRx completes this stream once the source is destroyed or
        /// collected.
        /// </summary>
        static IEnumerator Watch<T>(Func<T> get, IObserver<T> o) {
            var last = get();
            o.OnNext(last);
            while(true) {
                yield return null;
                var v = get();
                if(!EqualityComparer<T>.Default.Equals(last, v)) o.OnNext(last = v);
            }
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext = null) {
            return source.Subscribe(new Observer<T> { Next = onNext });
        }

        // The stand-in engine never destroys GameObjects, so there is nothing to tie it to.
        public static IDisposable AddTo(this IDisposable disposable, GameObject gameObject) {
            return disposable;
        }
    }

    public class ReactiveProperty<T> : IObservable<T> {
        T value;
        List<IObserver<T>> observers = new List<IObserver<T>>();

        public T Value {
            get { return value; }
            set {
                if(EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                foreach(var o in observers.ToArray()) o.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer) {
            observers.Add(observer);
            observer.OnNext(value);
            return new Disposable { Disposed = () => observers.Remove(observer) };
        }
    }
}
