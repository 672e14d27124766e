// Stands in for UniRx's Observable factories and operators that the game uses (Timer, TimerFrame,
// EveryUpdate, FromMicroCoroutine, Merge, ObserveOnMainThread, Publish/RefCount); all timing runs on
// the player loop through UniRxLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    public enum FrameCountType { Update }

    public enum MainThreadDispatchType { EndOfFrame }

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public interface IConnectableObservable<T> : IObservable<T>
    {
        IDisposable Connect();
    }

    public static class Observable
    {
        static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> fnSubscribe) => new AnonymousObservable<T>(fnSubscribe);

        /// <summary>Emits 0 and completes once dueTime of game time has passed, counted from the next frame.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime) => Create<long>(o =>
        {
            double dbLeft = dueTime.TotalSeconds;
            return UniRxLoop.Add(() =>
            {
                dbLeft -= Time.deltaTime;
                if (dbLeft > 1e-5)
                    return false;
                o.OnNext(0);
                o.OnCompleted();
                return true;
            });
        });

        /// <summary>Emits 0 and completes dueTimeFrameCount frames later.</summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update) => Create<long>(o =>
        {
            int nLeft = dueTimeFrameCount;
            return UniRxLoop.Add(() =>
            {
                if (--nLeft > 0)
                    return false;
                o.OnNext(0);
                o.OnCompleted();
                return true;
            });
        });

        /// <summary>Emits Time.frameCount on every frame from the next one on.</summary>
        public static IObservable<long> EveryUpdate() => Create<long>(o => UniRxLoop.Add(() =>
        {
            o.OnNext(Time.frameCount);
            return false;
        }));

        /// <summary>Runs the coroutine's first step at once and one step a frame after that (yield return null),
        /// then emits Unit and completes. Disposing cancels the token and stops the steps.</summary>
        public static IObservable<Unit> FromMicroCoroutine(Func<CancellationToken, IEnumerator> coroutine) => Create<Unit>(o =>
        {
            var cts = new CancellationTokenSource();
            IEnumerator routine = coroutine(cts.Token);
            Func<bool> fnStep = () =>
            {
                if (cts.IsCancellationRequested)
                    return true;
                if (routine.MoveNext())
                    return false;
                o.OnNext(Unit.Default);
                o.OnCompleted();
                return true;
            };
            if (fnStep())
                return new ActionDisposable(cts.Cancel);
            IDisposable work = UniRxLoop.Add(fnStep);
            return new ActionDisposable(() => { cts.Cancel(); work.Dispose(); });
        });

        /// <summary>Forwards every value of all sources; completes when all have completed.</summary>
        public static IObservable<TSource> Merge<TSource>(this IObservable<TSource> first, params IObservable<TSource>[] seconds) => Create<TSource>(o =>
        {
            var listSource = new List<IObservable<TSource>> { first };
            listSource.AddRange(seconds);
            int nLeft = listSource.Count;
            var listSub = new List<IDisposable>();
            foreach (var source in listSource)
                listSub.Add(source.Subscribe(new AnonymousObserver<TSource>(o.OnNext, o.OnError, () =>
                {
                    if (--nLeft == 0)
                        o.OnCompleted();
                })));
            return new ActionDisposable(() => listSub.ForEach(a => a.Dispose()));
        });

        /// <summary>Delivers each notification at the end of the frame it arrived in.</summary>
        public static IObservable<TSource> ObserveOnMainThread<TSource>(this IObservable<TSource> source, MainThreadDispatchType dispatchType) => Create<TSource>(o =>
        {
            bool bDisposed = false;
            IDisposable sub = source.Subscribe(new AnonymousObserver<TSource>(
                x => UniRxLoop.AtEndOfFrame(() => { if (!bDisposed) o.OnNext(x); }),
                e => UniRxLoop.AtEndOfFrame(() => { if (!bDisposed) o.OnError(e); }),
                () => UniRxLoop.AtEndOfFrame(() => { if (!bDisposed) o.OnCompleted(); })));
            return new ActionDisposable(() => { bDisposed = true; sub.Dispose(); });
        });

        /// <summary>Shares one subscription to source among all subscribers once connected.</summary>
        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new ConnectableObservable<T>(source);

        /// <summary>Connects on the first subscriber and disconnects when the last one is disposed.</summary>
        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source)
        {
            int nCount = 0;
            IDisposable connection = null;
            return Create<T>(o =>
            {
                IDisposable sub = source.Subscribe(o);
                if (++nCount == 1)
                    connection = source.Connect();
                return new ActionDisposable(() =>
                {
                    sub.Dispose();
                    if (--nCount == 0)
                    {
                        connection.Dispose();
                        connection = null;
                    }
                });
            });
        }

        sealed class ConnectableObservable<T> : IConnectableObservable<T>
        {
            readonly IObservable<T> source;
            readonly Subject<T> subject = new Subject<T>();
            IDisposable connection;

            public ConnectableObservable(IObservable<T> source) { this.source = source; }

            public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);

            public IDisposable Connect()
            {
                if (connection == null)
                    connection = source.Subscribe(subject);
                return new ActionDisposable(() =>
                {
                    connection?.Dispose();
                    connection = null;
                });
            }
        }
    }
}
