/// <summary>
/// 服务器返回数据实体
/// </summary>
public struct RespondModle1
{
    /// <summary>
    /// Three server response shapes share Code; two of them add Msg, and RespondModle2 also carries
    /// data.
    /// </summary>
    public int Code;
    public string Msg;
}

public struct RespondModle2
{
    public int Code;
    public string Msg;
    public string data;
}

public struct RespondModle3
{
    public int Code;
}
