using System;
using System.Collections.Generic;
using Xunit;

public class MsgMgrTests
{
    /// <summary>
    /// A message reaches the subscribers of its GameMsg and payload type only, and a disposed
    /// subscription hears nothing more (the worker-status path: Worker publishes, WorkerEventSlot listens).
    /// </summary>
    [Fact]
    public void PublishReachesOnlySameMsgAndPayloadUntilDisposed()
    {
        var mgr = Singleton<MsgMgr>.Ins;
        var listStatus = new List<ValueTuple<int, bool>>();
        int nMain = 0, nIntStatus = 0;
        IDisposable subStatus = mgr.Subscribe<ValueTuple<int, bool>>(GameMsg.Update_WorkerStatus, a => listStatus.Add(a));
        IDisposable subIntStatus = mgr.Subscribe<int>(GameMsg.Update_WorkerStatus, a => nIntStatus++);
        IDisposable subMain = mgr.Subscribe(GameMsg.Update_Main, () => nMain++);

        mgr.Publish<ValueTuple<int, bool>>(GameMsg.Update_WorkerStatus, (3, true));
        mgr.Publish<ValueTuple<int, bool>>(GameMsg.Update_FormOwnWorker, (4, false));
        mgr.Publish(GameMsg.Update_Main);
        mgr.Publish(GameMsg.Update_Main_Exp);

        Assert.Equal(new[] { (3, true) }, listStatus);
        Assert.Equal(0, nIntStatus);
        Assert.Equal(1, nMain);

        subStatus.Dispose();
        subMain.Dispose();
        mgr.Publish<ValueTuple<int, bool>>(GameMsg.Update_WorkerStatus, (5, false));
        mgr.Publish(GameMsg.Update_Main);
        mgr.Publish<int>(GameMsg.Update_WorkerStatus, 6);

        Assert.Single(listStatus);
        Assert.Equal(1, nMain);
        Assert.Equal(1, nIntStatus);
        subIntStatus.Dispose();
    }
}
