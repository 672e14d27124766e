/// <summary>
/// Wrap a GameMsg event id, alone or with a typed payload, so MsgMgr can send it through the UniRx
/// message broker.
/// </summary>
public class Msg : IMsg
{
    public GameMsg gameEvent { get; private set; }

    public Msg(GameMsg gameEvent)
    {
        this.gameEvent = gameEvent;
    }
}
public class Msg<T> : IMsg<T>, IMsg
{
    public GameMsg gameEvent { get; private set; }

    public T data { get; private set; }

    public Msg(GameMsg gameEvent,T data)
    {
        this.gameEvent = gameEvent;
        this.data = data;
    }
}
