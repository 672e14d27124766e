// Stands in for UniRx's Subscribe overloads (ObservableExtensions), AddTo (DisposableExtensions) and
// AsAsyncOperationObservable (AsyncOperationExtensions).
using System;
using System.Runtime.ExceptionServices;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class ObservableExtensions
    {
        static void Rethrow(Exception e) => ExceptionDispatchInfo.Capture(e).Throw();

        public static IDisposable Subscribe<T>(this IObservable<T> source) =>
            source.Subscribe(new AnonymousObserver<T>(_ => { }, Rethrow, () => { }));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(new AnonymousObserver<T>(onNext, Rethrow, () => { }));
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes disposable when the component's GameObject is destroyed (at once if it already is).</summary>
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var go = gameObjectComponent.gameObject;
            var trigger = go.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null)
                trigger = go.AddComponent<ObservableDestroyTrigger>();
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }
    }

    public static class AsyncOperationExtensions
    {
        /// <summary>Emits the operation once it is done, then completes.</summary>
        public static IObservable<T> AsAsyncOperationObservable<T>(this T asyncOperation) where T : AsyncOperation =>
            new AnonymousObservable<T>(o =>
            {
                Func<bool> fnCheck = () =>
                {
                    if (!asyncOperation.isDone)
                        return false;
                    o.OnNext(asyncOperation);
                    o.OnCompleted();
                    return true;
                };
                return fnCheck() ? new ActionDisposable(null) : UniRxLoop.Add(fnCheck);
            });
    }
}
