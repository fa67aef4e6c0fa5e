using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the network rests on: Buffer's encoding, the message layout and send queue of
/// DataCenter/DataServer, MySocket's sending and MyThread's cutting of the received stream into frames.
/// </summary>
public class ProtocolTests : GameTest
{
    [Fact]
    public void BufferWritesBigEndianAndStopsAtItsCapacity()
    {
        Buffer buffer = new Buffer();
        buffer.PushInt(0x01020304);
        buffer.PushInt(-2);
        buffer.PushShort(-2);
        buffer.PushLong(-5L);
        buffer.PushBool(true);
        buffer.PushBool(false);
        buffer.PushBytes(new byte[] { 7, 8 });
        Assert.Equal(new byte[] { 1, 2, 3, 4, 0xFF, 0xFF, 0xFF, 0xFE, 0xFF, 0xFE }, buffer.ToBytes().Take(10));
        Assert.Equal(0x01020304, buffer.GetInt());
        Assert.Equal(-2, buffer.GetInt());
        Assert.Equal(-2, buffer.GetShort());
        Assert.Equal(-5L, buffer.GetLong());
        Assert.True(buffer.GetBool());
        Assert.False(buffer.GetBool());
        Assert.Equal(new byte[] { 7, 8 }, buffer.GetBytes(2));

        Buffer full = new Buffer(new byte[Buffer.MaxBuffLength - 1]);
        full.PushByte(1);
        Assert.Throws<IndexOutOfRangeException>(() => full.PushByte(2));
        // Bytes that do not fit are not written and leave the length as it was.
        Buffer part = new Buffer(new byte[10]);
        Assert.ThrowsAny<ArgumentException>(() => part.PushBytes(new byte[Buffer.MaxBuffLength - 9]));
        Assert.Equal(10, part.length);
    }

    [Fact]
    public void DataServerSendsOneFrameAtATimeAndReplacesAnUnsentMessage()
    {
        List<byte[]> sent = new List<byte[]>();
        DataServer.MessageOut += b => sent.Add(b.ToBytes());
        DataCenter.Send_RegistAccount("é", 1, "ab", -3);
        DataCenter.Send_CollectSong("s001", false);
        DataCenter.Send_CollectSong("s002", true);
        // A string is its UTF-8 byte count then the bytes; ints are four bytes, a bool one.
        Assert.Equal(new[] { Frame(1005, Str("é"), Int(1), Str("ab"), Int(-3)) }, sent);

        DataServer.MessageToServerComplete();
        Assert.Equal(Frame(6001, Str("s002"), new byte[] { 1 }), sent[1]);
        DataServer.MessageToServerComplete();
        Assert.Equal(2, sent.Count);
        // The queue is idle again: the next message goes at once.
        DataCenter.Send_HeartTick();
        Assert.Equal(Frame(7001), sent[2]);
    }

    [Fact]
    public void SocketSendsEveryQueuedFrameInOrderAndStopsWhenThePeerCloses()
    {
        // Queued while there is no connection, sent once it is up.
        DataCenter.Send_OpenId("o1");
        DataCenter.Send_GusterSong(2);
        Thread receiver;
        using (Socket peer = Connect(out receiver))
        {
            DataCenter.Send_RoomList(1, 2, 3, true);
            DataCenter.Send_JoinRoom("r9");
            byte[] expected = Concat(Frame(5555, Str("o1")), Frame(6887, Int(2)),
                Frame(2001, Int(1), Int(2), Int(3), new byte[] { 1 }), Frame(2005, Str("r9")));
            Assert.Equal(expected, Read(peer, expected.Length));
        }
        Until(() => !MySocket.instance.Connected);
        Assert.True(receiver.Join(5000), "the receive thread still runs");
    }

    [Fact]
    public void ReceivedStreamIsCutIntoFramesAndStallsOnABadHeader()
    {
        List<string> got = new List<string>();
        DataCenter.SC_SystemMessage += m => got.Add(m.msg);
        Thread receiver;
        Socket peer = Connect(out receiver);
        Activate(Scene.Build<NetConnection>());

        peer.Send(Concat(Message("a"), Message("b"), Message("c")));
        byte[] split = Message("split");
        foreach (byte[] part in new[] { split[..2], split[2..10], split[10..] })
        {
            peer.Send(part);
            Thread.Sleep(100);
        }
        // The largest frame (body of MaxBuffLength bytes) is longer than one read.
        string big = new string('x', Buffer.MaxBuffLength - 12);
        peer.Send(Message(big));
        Until(() => got.Count == 5);
        Assert.Equal(new[] { "a", "b", "c", "split", big }, got);

        // A size below the command id or above MaxBuffLength stops the stream for good.
        foreach (int size in new[] { 3, Buffer.MaxBuffLength + 1 })
        {
            peer.Close();
            MySocket.instance.DisConnect();
            Assert.True(receiver.Join(5000));
            got.Clear();
            peer = Connect(out receiver);
            peer.Send(Concat(Message("before"), Int(size), Message("after")));
            peer.Send(Message("later"));
            Until(() => got.Count > 0);
            Thread.Sleep(200);
            EngineLoop.Run(5);
            Assert.Equal(new[] { "before" }, got);
            Assert.True(MySocket.instance.Connected);
        }
        peer.Close();
    }

    /// <summary>
    /// Connects the game to a local peer; returns the peer's socket and the game's receive thread
    /// (MyThread), found as the thread that inherits this test's execution context.
    /// </summary>
    static Socket Connect(out Thread receiver)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Thread started = null;
        AsyncLocal<bool> mark = new AsyncLocal<bool>(a =>
        {
            if (a.ThreadContextChanged && a.CurrentValue)
            {
                started = Thread.CurrentThread;
            }
        });
        mark.Value = true;
        MySocket.instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        mark.Value = false;
        Socket peer = listener.AcceptSocket();
        listener.Stop();
        Assert.True(MySocket.instance.Connected);
        Until(() => started != null);
        receiver = started;
        return peer;
    }

    static byte[] Read(Socket peer, int count)
    {
        byte[] bytes = new byte[count];
        peer.ReceiveTimeout = 5000;
        for (int n = 0; n < count; )
        {
            int r = peer.Receive(bytes, n, count - n, SocketFlags.None);
            Assert.True(r > 0, "connection closed");
            n += r;
        }
        return bytes;
    }

    /// <summary>A 9009 system message (status 0, text) as the server frames it.</summary>
    static byte[] Message(string text)
    {
        return Frame(9009, Int(0), Str(text));
    }

    static byte[] Frame(int cmd, params byte[][] body)
    {
        byte[] payload = Concat(body);
        return Concat(Int(payload.Length + 4), Int(cmd), payload);
    }

    static byte[] Int(int value)
    {
        byte[] bytes = new byte[4];
        BinaryPrimitives.WriteInt32BigEndian(bytes, value);
        return bytes;
    }

    static byte[] Str(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        return Concat(Int(bytes.Length), bytes);
    }

    static byte[] Concat(params byte[][] parts)
    {
        return parts.SelectMany(p => p).ToArray();
    }
}
