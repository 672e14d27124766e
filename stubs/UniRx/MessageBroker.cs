// Stands in for UniRx's MessageBroker: Publish<T> reaches the subscribers of Receive<T> for exactly that T.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IMessagePublisher
    {
        void Publish<T>(T message);
    }

    public interface IMessageReceiver
    {
        IObservable<T> Receive<T>();
    }

    public interface IMessageBroker : IMessagePublisher, IMessageReceiver
    {
    }

    public class MessageBroker : IMessageBroker
    {
        public static readonly IMessageBroker Default = new MessageBroker();

        /// <summary>
        /// No lock guards this dictionary in this stub, unlike UniRx's MessageBroker, which locks
        /// it on each call.
        /// </summary>
        readonly Dictionary<Type, object> dicSubject = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            if (dicSubject.TryGetValue(typeof(T), out object subject))
                ((Subject<T>)subject).OnNext(message);
        }

        public IObservable<T> Receive<T>()
        {
            if (!dicSubject.TryGetValue(typeof(T), out object subject))
            {
                subject = new Subject<T>();
                dicSubject.Add(typeof(T), subject);
            }
            return (IObservable<T>)subject;
        }
    }
}
