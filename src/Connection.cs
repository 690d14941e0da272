/*
 * Keeps one TCP connection to the game server, sending each message as a four-byte length followed
 * by the encoded body and rebuilding messages of that form from the incoming byte stream. An
 * asynchronous receive loop appends bytes to _ReadBuff, and ProcessData cuts out each complete
 * frame, decodes it with _Protocol (which must be set before data arrives) and queues the result
 * in _MsgDist. Update, called once per frame through NetMgr, dispatches that queue and, while
 * connected, sends a heartbeat once _HeartBeatTime seconds have passed since the last one.
 */
using UnityEngine;
using System.IO;
using System;
using System.Net.Sockets;
using System.Linq;


//连接
public class Connection
{
    public enum Status
    {
        None = 0,
        Connected = 1,
    }

    /// <summary>
    /// A frame's length prefix plus body must fit here, so a body can be at most 7996 bytes.
    /// </summary>
    private const int BUFFER_SIZE = 8000;
    //Socket
    public Socket _Socket { get; private set; }

    //接受buff
    public byte[] _ReadBuff = new byte[BUFFER_SIZE];
    //缓冲区大小
    public int _BuffCount { get; private set; }
    //消息长度
    public int _MsgLength { get; private set; }
    //长度字节
    public byte[] _LenBytes = new byte[sizeof(int)];
    //protocal
    public ProtocolBase _Protocol;
    //心跳时间
    public float _LastTickTime;
    public float _HeartBeatTime = 30;
    //状态
    public Status _Status;

    public MsgDistribution _MsgDist = new MsgDistribution();

    //连接
    public bool Connect(string host, int port)
    {
        try
        {
            //Socket
            _Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // Connect blocks until the connection succeeds or throws, and only then is the first
            // asynchronous receive started.
            _Socket.Connect(host, port);

            //Receive
            _Socket.BeginReceive(_ReadBuff, _BuffCount, BUFFER_SIZE - _BuffCount, SocketFlags.None, ReceiveCb, _ReadBuff);

            Debug.Log("[连接成功]");

            _Status = Status.Connected;

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("[服务器连接失败：]" + e.Message);

            return false;
        }
    }

    //关闭
    public bool Close()
    {
        try
        {
            _Socket.Close();

            return true;
        }
        catch (Exception e)
        {
            Debug.Log("[关闭连接：]" + e.Message);

            return false;
        }
    }

    //接收
    private void ReceiveCb(IAsyncResult ar)
    {
        try
        {
            int count = _Socket.EndReceive(ar);

            // A zero-byte read means the peer closed the connection; returning without calling
            // BeginReceive again ends the receive loop.
            if (count <= 0)
            {
                _Status = Status.None;

                return;
            }

            _BuffCount += count;

            ProcessData();

            // Receiving resumes at offset _BuffCount so that a partial frame already in the buffer
            // is kept and extended.
            _Socket.BeginReceive(_ReadBuff, _BuffCount, BUFFER_SIZE - _BuffCount, SocketFlags.None, ReceiveCb, _ReadBuff);
        }
        catch (Exception e)
        {
            Debug.LogError("[ReceiveCb]失败" + e.Message);

            // Any failure, including the InvalidDataException from ProcessData, lands here and
            // leaves the receive loop stopped.
            _Status = Status.None;
        }
    }

    private void ProcessData()
    {
        if (_BuffCount < sizeof(Int32))
        {
            return;
        }

        //Analyses Message LENGTH
        Array.Copy(_ReadBuff, _LenBytes, sizeof(Int32));

        _MsgLength = BitConverter.ToInt32(_LenBytes, 0);

        // A length outside 0..7996 cannot be a valid frame, so the buffered bytes are dropped
        // before throwing.
        if (_MsgLength < 0 || _MsgLength > BUFFER_SIZE - sizeof(Int32))
        {
            _BuffCount = 0;

            throw new InvalidDataException("[ProcessData]消息长度无效：" + _MsgLength);
        }

        if (_BuffCount < _MsgLength + sizeof(Int32))
        {
            return;
        }

        //Analyses Message
        ProtocolBase protocol = _Protocol.Decode(_ReadBuff, sizeof(Int32), _MsgLength);

        // ReceiveCb runs on the socket's asynchronous callback rather than on the Unity main
        // thread, so the shared queue is locked while adding.
        lock (_MsgDist._MsgList)
        {
            _MsgDist._MsgList.Add(protocol);
        }

        //Delete Date In Buffer
        int count = _BuffCount - _MsgLength - sizeof(Int32);

        Array.Copy(_ReadBuff, sizeof(Int32) + _MsgLength, _ReadBuff, 0, count);

        _BuffCount = count;

        //Again, If Must Data
        if (_BuffCount > 0)
        {
            // A single receive can carry several frames, so processing repeats until only a
            // partial frame or nothing is left.
            ProcessData();
        }
    }

    public bool Send(ProtocolBase protocol)
    {
        if (_Status != Status.Connected)
        {
            Debug.LogError("[客户端还没有连接，无法发送数据]");
            return true;
        }

        //Send

        byte[] bodyBytes = protocol.Encode();

        byte[] lenBytes = BitConverter.GetBytes(bodyBytes.Length);

        byte[] sendBytes = lenBytes.Concat(bodyBytes).ToArray();

        _Socket.Send(sendBytes);

        Debug.Log("[发送消息]" + protocol.GetDesc());

        return true;
    }

    /// <summary>
    /// Registers cb as a one-time listener under cbName before sending, so the reply can be
    /// handled; nothing is registered if not connected.
    /// </summary>
    public bool Send(ProtocolBase protocol, string cbName, MsgDistribution.Delegate cb)
    {
        //状态判断
        if (_Status != Status.Connected)
        {
            return false;
        }

        //消息分发
        _MsgDist.AddOnceListener(cbName, cb);

        //发送
        return Send(protocol);
    }

    /// <summary>
    /// Like the overload above, but the reply is expected under the same name as the outgoing
    /// protocol.
    /// </summary>
    public bool Send(ProtocolBase protocol, MsgDistribution.Delegate cb)
    {
        //状态判断
        if (_Status != Status.Connected)
        {
            return false;
        }

        //消息分发
        string cbName = protocol.GetName();

        _MsgDist.AddOnceListener(cbName, cb);

        //发送
        return Send(protocol);
    }

    //更新
    public void Update()
    {
        _MsgDist.Update();

        //心跳
        if (_Status == Status.Connected)
        {
            // _LastTickTime changes only when a heartbeat is sent, so heartbeats go out about
            // every _HeartBeatTime seconds.
            if (Time.time - _LastTickTime > _HeartBeatTime)
            {
                //Send Heart Message
                Send(NetMgr.GetHeatBeatProtocol());

                _LastTickTime = Time.time;
            }
        }
    }


}
