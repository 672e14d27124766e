// Stands in for UniRx's main-thread dispatcher: a hidden DontDestroyOnLoad object whose Update runs the
// timers, frame counters and micro coroutines, and whose end-of-frame step (after every LateUpdate)
// delivers ObserveOnMainThread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    internal sealed class UniRxLoop : MonoBehaviour
    {
        sealed class Work : IDisposable
        {
            public Func<bool> fnTick;
            public int nFrame;
            public bool bDone;
            public void Dispose() => bDone = true;
        }

        static UniRxLoop ins;
        readonly List<Work> listWork = new List<Work>();
        readonly List<Action> listEndOfFrame = new List<Action>();

        static UniRxLoop Ins
        {
            get
            {
                if (ins == null)
                {
                    var go = new GameObject("[UniRx]");
                    DontDestroyOnLoad(go);
                    ins = go.AddComponent<UniRxLoop>();
                }
                return ins;
            }
        }

        /// <summary>fnTick runs once a frame from the next frame on, until it returns true or the result is disposed.</summary>
        public static IDisposable Add(Func<bool> fnTick)
        {
            var work = new Work { fnTick = fnTick, nFrame = Time.frameCount };
            Ins.listWork.Add(work);
            return work;
        }

        public static void AtEndOfFrame(Action action) => Ins.listEndOfFrame.Add(action);

        void Awake() => StandIn.endOfFrame += EndOfFrame;

        void Update()
        {
            foreach (var work in listWork.ToArray())
            {
                if (work.bDone || work.nFrame == Time.frameCount)
                    continue;
                try
                {
                    if (work.fnTick())
                        work.bDone = true;
                }
                catch (Exception e)
                {
                    work.bDone = true;
                    Debug.LogException(e);
                }
            }
            listWork.RemoveAll(a => a.bDone);
        }

        void EndOfFrame()
        {
            var arr = listEndOfFrame.ToArray();
            listEndOfFrame.Clear();
            foreach (var action in arr)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        void OnDestroy()
        {
            StandIn.endOfFrame -= EndOfFrame;
            if (ins == this)
                ins = null;
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> fnSubscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> fnSubscribe) { this.fnSubscribe = fnSubscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => fnSubscribe(observer);
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;
        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }
        public void OnNext(T value) => onNext(value);
        public void OnError(Exception error) => onError(error);
        public void OnCompleted() => onCompleted();
    }

    internal sealed class ActionDisposable : IDisposable
    {
        Action action;
        public ActionDisposable(Action action) { this.action = action; }
        public void Dispose()
        {
            var a = action;
            action = null;
            a?.Invoke();
        }
    }
}
