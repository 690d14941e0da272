/*
 * Checks the pieces under the game's connection: ProtocolBytes field encoding and offset reads,
 * Decode copying its input, MsgDistribution handing queued messages to listeners, and Connection
 * reassembling length-prefixed frames from a TCP stream. Message builds a ProtocolBytes from
 * strings, ints and floats; Frame adds the 4-byte length prefix; Names polls the connection's
 * locked queue. The Connection test uses a real loopback TcpListener as the far end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class NetworkTests
{
    static ProtocolBytes Message(params object[] fields)
    {
        var p = new ProtocolBytes();
        foreach (var f in fields)
            if (f is string s) p.AddString(s); else if (f is int i) p.AddInt(i); else p.AddFloat((float)f);
        return p;
    }

    [Fact]
    public void ProtocolBytesReadsEachFieldAtItsOffsetAndMovesPastIt()
    {
        var p = Message("Hit", "bob", 7, 2.5f, "中文");
        byte[] body = p.Encode();
        // Strings take a 4-byte length plus their bytes and ints and floats 4 bytes each: 7 + 7 +
        // 4 + 4 + 6 + 4 = 32, the last string taking six encoded bytes.
        Assert.Equal(4 + 3 + 4 + 3 + 4 + 4 + 4 + 6, body.Length);
        // Decoding from offset 2 past two padding bytes checks that the start offset is honoured.
        var q = (ProtocolBytes)new ProtocolBytes().Decode(new byte[] { 9, 9 }.Concat(body).ToArray(), 2, body.Length);
        // Each Get reads at the position passed by value and moves the ref past the field; after
        // "Hit" it is 4 + 3 = 7.
        int start = 0;
        Assert.Equal("Hit", q.GetString(start, ref start));
        Assert.Equal(7, start);
        Assert.Equal("bob", q.GetString(start, ref start));
        Assert.Equal(7, q.GetInt(start, ref start));
        Assert.Equal(2.5f, q.GetFloat(start, ref start));
        Assert.Equal("中文", q.GetString(start, ref start));
        Assert.Equal(body.Length, start);
        // GetName returns the first string, the message name, whatever position was reached.
        Assert.Equal("Hit", q.GetName());
        // Past the end nothing is read and the position stays.
        Assert.Equal(0, q.GetInt(start, ref start));
        Assert.Equal(body.Length, start);
    }

    [Fact]
    public void DecodeCopiesTheBytesSoTheReceiveBufferCanBeReused()
    {
        byte[] buffer = Message("Login", 0).Encode();
        var decoded = (ProtocolBytes)new ProtocolBytes().Decode(buffer, 0, buffer.Length);
        // Zeroing the source after decoding still leaves "Login" readable, so the decoded message
        // keeps its own copy of the bytes.
        Array.Clear(buffer);
        int start = 0;
        Assert.Equal("Login", decoded.GetString(start, ref start));
    }

    [Fact]
    public void ListenersGetTheirMessagesOnceListenersOnlyOnce()
    {
        var dist = new MsgDistribution();
        var calls = new List<string>();
        // Declared before assignment so the lambda can pass itself to DelListenter.
        MsgDistribution.Delegate selfRemoving = null;
        selfRemoving = p => { calls.Add("self"); dist.DelListenter("Hit", selfRemoving); };
        dist.AddListener("Hit", p => calls.Add("always"));
        dist.AddListener("Hit", selfRemoving);
        dist.AddOnceListener("Hit", p => calls.Add("once"));
        // The queue is filled under its own lock, as Names reads it.
        lock (dist._MsgList)
        {
            dist._MsgList.Add(Message("Hit"));
            dist._MsgList.Add(Message("Unknown"));
            dist._MsgList.Add(Message("Hit"));
        }
        dist.Update();
        // The first Hit runs the once listener before the registered ones, then both registered
        // ones in order; Unknown has no listener; the second Hit reaches only "always", since
        // selfRemoving removed itself and the once listener is gone.
        Assert.Equal(new[] { "once", "always", "self", "always" }, calls);
        // One Update drains the whole queue.
        Assert.Empty(dist._MsgList);
    }

    [Fact]
    public void ConnectionSplitsJoinedFramesAndWaitsForSplitOnes()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var conn = new Connection { _Protocol = new ProtocolBytes() };
        Assert.True(conn.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        using var peer = listener.AcceptSocket();
        byte[] a = Frame(Message("A", 1)), b = Frame(Message("B", "x")), c = Frame(Message("C", 2f));
        // a and b arrive joined in one send with c's 4-byte length and one body byte; c's rest
        // comes 200 ms later, so c must wait for its remaining bytes.
        peer.Send(a.Concat(b).Concat(c.Take(5)).ToArray());
        Thread.Sleep(200);
        peer.Send(c.Skip(5).ToArray());
        Assert.Equal(new[] { "A", "B", "C" }, Names(conn, 3));

        // A negative length prefix must drop the connection to Status.None within 2 s.
        peer.Send(BitConverter.GetBytes(-1));
        SpinWait.SpinUntil(() => conn._Status == Connection.Status.None, 2000);
        Assert.Equal(Connection.Status.None, conn._Status);
        conn.Close();
        listener.Stop();
    }

    /// <summary>
    /// Prefix from BitConverter, in the machine's byte order, followed by the body.
    /// </summary>
    static byte[] Frame(ProtocolBytes p) => BitConverter.GetBytes(p.Encode().Length).Concat(p.Encode()).ToArray();

    static string[] Names(Connection conn, int count)
    {
        // Returns after 3 s with whatever is queued, so missing messages show up as a shorter
        // array rather than a hang.
        SpinWait.SpinUntil(() => { lock (conn._MsgDist._MsgList) return conn._MsgDist._MsgList.Count >= count; }, 3000);
        lock (conn._MsgDist._MsgList) return conn._MsgDist._MsgList.Select(m => m.GetName()).ToArray();
    }
}
