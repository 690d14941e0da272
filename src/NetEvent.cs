/*
 * Calls NetMgr.Update every frame and packs argument lists into ProtocolBytes, which it sends
 * through NetMgr._SrvConn.
 */
using UnityEngine;

/// <summary>
/// 网络事件：每帧驱动 NetMgr（分发消息、心跳），并把参数打包成协议发送。
/// 连接和会话跨场景保留，所以所在物体不随场景销毁。
/// </summary>
public class NetEvent : MonoBehaviour
{
    public static NetEvent _Instant;

    void Awake()
    {
        _Instant = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        NetMgr.Update();
    }

    /// <summary> 发送协议：args[0] 为协议名称，其余按类型依次写入 </summary>
    public void SendData(params object[] args)
    {
        NetMgr._SrvConn.Send(CreateProtocol(args));
    }

    /// <summary> 发送协议，并在收到同名回复时调用 cb </summary>
    public void SendData(MsgDistribution.Delegate cb, params object[] args)
    {
        NetMgr._SrvConn.Send(CreateProtocol(args), cb);
    }

    private ProtocolBytes CreateProtocol(object[] args)
    {
        ProtocolBytes protocol = new ProtocolBytes();
        foreach (object arg in args)
        {
            // Only string, int and float arguments are written, and any other type, such as a
            // double or a bool, is skipped without error. For example, ("Shooting", 3, 1.5f) gives
            // the name field, then four int bytes, then four float bytes.
            if (arg is string)
            {
                protocol.AddString((string)arg);
            }
            else if (arg is int)
            {
                protocol.AddInt((int)arg);
            }
            else if (arg is float)
            {
                protocol.AddFloat((float)arg);
            }
        }
        return protocol;
    }
}
