/*
 * Thin event bus over UniRx's MessageBroker.Default: Publish wraps an event id and optional
 * payload in Msg or Msg<T>, and Subscribe listens for that wrapper type and filters by event id.
 */
using System;
using Tool;
using UnityEngine;
using UniRx;

public class MsgMgr : Singleton<MsgMgr>
{
    public void Publish(GameMsg gameEvent)
    {
        Msg msg = new Msg(gameEvent);
        MessageBroker.Default.Publish(msg);
    }
    public void Publish<T>(GameMsg gameEvent, T data)
    {
        Msg<T> msg = new Msg<T>(gameEvent, data);
        MessageBroker.Default.Publish(msg);
    }
    public IDisposable Subscribe(GameMsg gameEvent, Action OnRecieve)
    {
        // Each subscriber receives every Msg and filters by id; dispose the returned handle to
        // stop receiving.
        return MessageBroker.Default.Receive<Msg>().Subscribe( a =>
        {
            if(gameEvent == a.gameEvent)
            {
                OnRecieve?.Invoke();
            }
        });
    }

    public IDisposable Subscribe<T>(GameMsg gameEvent,Action<T> OnRecieve)
    {
        // Only messages published with the same T reach this subscriber, since the broker matches
        // Msg<T> by its type.
        return MessageBroker.Default.Receive<Msg<T>>().Subscribe(a =>
        {
            
            if (gameEvent == a.gameEvent)
            {
                OnRecieve?.Invoke(a.data);
            }
        });
    }
}
