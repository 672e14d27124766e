// Stands in for UniRx's Subject<T>: a hot observable that pushes OnNext/OnError/OnCompleted to every
// current subscriber.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class Subject<T> : IObserver<T>, IObservable<T>
    {
        readonly List<IObserver<T>> listObserver = new List<IObserver<T>>();
        bool bStopped;
        Exception error;

        public void OnNext(T value)
        {
            if (bStopped)
                return;
            foreach (var observer in listObserver.ToArray())
                observer.OnNext(value);
        }

        /// <summary>
        /// A null error passes unchecked in this stub, unlike UniRx's Subject, which throws
        /// ArgumentNullException; later subscribers here then get OnCompleted.
        /// </summary>
        public void OnError(Exception error)
        {
            if (bStopped)
                return;
            bStopped = true;
            this.error = error;
            var arr = listObserver.ToArray();
            listObserver.Clear();
            foreach (var observer in arr)
                observer.OnError(error);
        }

        public void OnCompleted()
        {
            if (bStopped)
                return;
            bStopped = true;
            var arr = listObserver.ToArray();
            listObserver.Clear();
            foreach (var observer in arr)
                observer.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (bStopped)
            {
                if (error != null)
                    observer.OnError(error);
                else
                    observer.OnCompleted();
                return new ActionDisposable(null);
            }
            listObserver.Add(observer);
            return new ActionDisposable(() => listObserver.Remove(observer));
        }
    }
}
