/*
 * Moves network messages onto the main thread. Update takes them from _MsgList in arrival order
 * and hands each to the listeners registered under its protocol name. Once listeners fire a single
 * time and are then dropped; regular listeners stay until DelListenter removes them.
 */
using System.Collections.Generic;

/// <summary>
/// 消息分发：Connection 的接收线程把消息放进 _MsgList，Update 在主线程按协议名称分发。
/// </summary>
public class MsgDistribution
{
    public delegate void Delegate(ProtocolBase proto);

    //消息列表，接收线程与主线程共用，读写时加锁
    public List<ProtocolBase> _MsgList = new List<ProtocolBase>();

    //事件监听表
    private Dictionary<string, Delegate> _EventDict = new Dictionary<string, Delegate>();
    //单次监听表
    private Dictionary<string, Delegate> _OnceDict = new Dictionary<string, Delegate>();

    public void Update()
    {
        while (true)
        {
            ProtocolBase protocol;
            // Only the take happens under the lock. Dispatch runs after the lock is released, so
            // queuing can go on while handlers work, and messages added meanwhile are handled in
            // the same Update.
            lock (_MsgList)
            {
                if (_MsgList.Count <= 0)
                {
                    return;
                }
                protocol = _MsgList[0];
                _MsgList.RemoveAt(0);
            }
            DispatchMsgEvent(protocol);
        }
    }

    //消息分发
    public void DispatchMsgEvent(ProtocolBase protocol)
    {
        string name = protocol.GetName();
        Delegate method;
        // A once listener is removed before it runs, so one that registers itself again is kept
        // for the next message. Once listeners run before regular ones.
        if (_OnceDict.TryGetValue(name, out method))
        {
            _OnceDict.Remove(name);
            method(protocol);
        }
        if (_EventDict.TryGetValue(name, out method))
        {
            method(protocol);
        }
    }

    //添加事件监听
    public void AddListener(string name, Delegate cb)
    {
        if (_EventDict.ContainsKey(name))
        {
            _EventDict[name] += cb;
        }
        else
        {
            _EventDict[name] = cb;
        }
    }

    //添加单次监听事件
    public void AddOnceListener(string name, Delegate cb)
    {
        if (_OnceDict.ContainsKey(name))
        {
            _OnceDict[name] += cb;
        }
        else
        {
            _OnceDict[name] = cb;
        }
    }

    //删除监听事件
    public void DelListenter(string name, Delegate cb)
    {
        if (_EventDict.ContainsKey(name))
        {
            _EventDict[name] -= cb;
            // The key is dropped when its last handler goes; this method never touches once
            // listeners.
            if (_EventDict[name] == null)
            {
                _EventDict.Remove(name);
            }
        }
    }
}
