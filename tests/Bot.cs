using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// Another player for the tests: speaks the game's protocol to the game-server stand-in over its
/// own socket, with the game's own Buffer and Package.
/// </summary>
public class Bot : IDisposable
{
    readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    readonly List<Package> received = new List<Package>();

    public Bot()
    {
        socket.Connect("127.0.0.1", GameTest.ServerPort);
        new Thread(Read) { IsBackground = true }.Start();
    }

    /// <summary>Logs in with a saved openid (5555/5556).</summary>
    public static Bot LoggedIn(string openid)
    {
        Bot bot = new Bot();
        bot.Send(5555, openid);
        // The first int of the 5556 reply must be zero or more, or the test fails here instead of
        // going on with a bot that is not logged in.
        Assert.True(bot.WaitFor(5556).buffer.GetInt() >= 0);
        return bot;
    }

    public void Send(int cmd, params object[] args)
    {
        Buffer body = new Buffer();
        foreach (object o in args)
        {
            if (o is int)
            {
                body.PushInt((int)o);
            }
            else if (o is bool)
            {
                body.PushBool((bool)o);
            }
            else
            {
                byte[] bytes = Encoding.UTF8.GetBytes((string)o);
                body.PushInt(bytes.Length);
                body.PushBytes(bytes);
            }
        }
        byte[] payload = body.ToBytes();
        Buffer frame = new Buffer();
        // The length field counts the command id and the payload but not itself; the +4 is the
        // command id's int.
        frame.PushInt(payload.Length + 4);
        frame.PushInt(cmd);
        frame.PushBytes(payload);
        socket.Send(frame.ToBytes());
    }

    /// <summary>The next message with this command id, or a failed assertion after the timeout.</summary>
    public Package WaitFor(int cmd, int timeoutMs = 10000)
    {
        // Polls the shared list every 5 ms against the wall clock, so the timeout is approximate.
        DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
        while (DateTime.Now < end)
        {
            lock (received)
            {
                // Add appends, so Find returns the oldest reply with this id; replies with other
                // ids stay queued.
                Package p = received.Find(a => a.CommandID == cmd);
                if (p != null)
                {
                    received.Remove(p);
                    return p;
                }
            }
            Thread.Sleep(5);
        }
        // Assert.Fail throws, so the null return is never reached.
        Assert.Fail("no " + cmd + " received");
        return null;
    }

    public static string ReadString(Package p)
    {
        return Encoding.UTF8.GetString(p.buffer.GetBytes(p.buffer.GetInt()));
    }

    void Read()
    {
        byte[] head = new byte[4];
        // Any exception, including one from Receive once Dispose has closed the socket, ends the
        // reader thread silently.
        try
        {
            while (ReadAll(head))
            {
                // The 4-byte head is read as a big-endian length, and exactly that many bytes are
                // read as the body.
                byte[] body = new byte[(head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]];
                if (!ReadAll(body))
                {
                    break;
                }
                lock (received)
                {
                    received.Add(new Package(body));
                }
            }
        }
        catch (Exception)
        {
        }
    }

    bool ReadAll(byte[] bytes)
    {
        for (int n = 0; n < bytes.Length; )
        {
            int r = socket.Receive(bytes, n, bytes.Length - n, SocketFlags.None);
            // Receive returns 0 once the peer closes the connection; returning false then ends the
            // Read loop.
            if (r <= 0)
            {
                return false;
            }
            n += r;
        }
        return true;
    }

    public void Dispose()
    {
        socket.Close();
    }
}
