/*
 * Holds the single static server Connection and passes the per-frame Update to it; the heartbeat
 * message is a ProtocolBytes that carries only its name.
 */
using UnityEngine;

public class NetMgr
{
    public static Connection _SrvConn = new Connection();

    public static void Update()
    {
        _SrvConn.Update();
    }

    public static ProtocolBase GetHeatBeatProtocol()
    {
        ProtocolBytes tempProtocol = new ProtocolBytes();

        tempProtocol.AddString("HeatBeat");

        return tempProtocol;
    }
}
