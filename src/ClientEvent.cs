/*
 * Routes local messages by string key to multicast handlers held in one static dictionary, so
 * every listener of a key gets the same Msg in the order it was added.
 */
using System.Collections.Generic;

/// <summary>
/// 本地事件：按键名把消息发给所有监听者。
/// </summary>
public static class ClientEvent
{
    public delegate void MsgHandler(Msg msg);

    private static Dictionary<string, MsgHandler> _EventDict = new Dictionary<string, MsgHandler>();

    public static void AddListener(string key, MsgHandler handler)
    {
        _EventDict.TryGetValue(key, out MsgHandler handlers);
        _EventDict[key] = handlers + handler;
    }

    public static void RemoveListener(string key, MsgHandler handler)
    {
        if (_EventDict.TryGetValue(key, out MsgHandler handlers))
        {
            _EventDict[key] = handlers - handler;
        }
    }

    public static void SendMsg(string key, Msg msg)
    {
        // Removing the last handler leaves a null entry rather than deleting the key, and this
        // null check covers that case.
        if (_EventDict.TryGetValue(key, out MsgHandler handlers) && handlers != null)
        {
            handlers(msg);
        }
    }
}
