using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The heartbeat: the connection sends one every 30 s of game time, through Connection.Update.</summary>
[Collection("Engine")]
public class HeartbeatTests
{
    [Fact]
    public void AHeartbeatGoesOutEveryThirtySeconds()
    {
        Engine.Reset();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var conn = new Connection { _Protocol = new ProtocolBytes() };
        conn.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using var peer = listener.AcceptSocket();
        peer.ReceiveTimeout = 300;
        foreach (float seconds in new[] { 10f, 21f, 10f, 21f })
        {
            Engine.Step(seconds);
            conn.Update();
        }
        var buffer = new byte[256];
        int read = 0, n;
        try { while ((n = peer.Receive(buffer, read, buffer.Length - read, SocketFlags.None)) > 0) read += n; }
        catch (SocketException) { }
        // Two frames: Int32 length 12, then the name "HeatBeat" (Int32 8 and its bytes).
        Assert.Equal(2 * 16, read);
        Assert.Equal("HeatBeat", Encoding.UTF8.GetString(buffer, 24, 8));
        conn.Close();
        listener.Stop();
    }
}
