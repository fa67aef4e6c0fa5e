using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// 客户端Socket：连接服务器，把DataServer发出的消息写入Socket，连接后启动收包线程
/// </summary>
public class MySocket
{
    private static MySocket _instance = new MySocket();
    public static MySocket instance
    {
        get { return _instance; }
    }

    public event Action SocketConnect;
    public event Action SocketConnectFalse;

    private Socket _socket;
    private Thread _receiveThread;
    private byte[] _receiveBytes = new byte[Buffer.MaxBuffLength];

    public bool Connected
    {
        get
        {
            Socket socket = _socket;
            return socket != null && socket.Connected;
        }
    }

    public void Connect(string host, int port)
    {
        // A retry timer may call again after the connection is up.
        if (Connected)
        {
            return;
        }
        // The receive thread of the last connection ends once its socket is closed; only one reads at a time.
        Thread last = _receiveThread;
        if (last != null && last != Thread.CurrentThread)
        {
            last.Join(1000);
        }
        try
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(host, port);
            _socket = socket;
        }
        catch (Exception e)
        {
            Debug.Log("connect " + host + ":" + port + " failed: " + e.Message);
            if (SocketConnectFalse != null)
            {
                SocketConnectFalse();
            }
            return;
        }
        Debug.Log("connected " + host + ":" + port);
        DataServer.MessageOut -= Send;
        DataServer.MessageOut += Send;
        new MyThread().Start();
        // Sends what was queued while there was no connection.
        DataServer.MessageToServerComplete();
        if (SocketConnect != null)
        {
            SocketConnect();
        }
    }

    private void Send(Buffer buffer)
    {
        try
        {
            _socket.Send(buffer.ToBytes());
        }
        catch (Exception e)
        {
            Debug.Log("send failed: " + e.Message);
        }
        DataServer.MessageToServerComplete();
    }

    /// <summary>
    /// 阻塞直到收到数据；连接断开时关闭Socket并返回null
    /// </summary>
    public List<byte> Receive()
    {
        _receiveThread = Thread.CurrentThread;
        Socket socket = _socket;
        int count = 0;
        try
        {
            count = socket.Receive(_receiveBytes);
        }
        catch (Exception)
        {
        }
        if (count <= 0)
        {
            DisConnect();
            return null;
        }
        List<byte> bytes = new List<byte>(count);
        for (int i = 0; i < count; i++)
        {
            bytes.Add(_receiveBytes[i]);
        }
        return bytes;
    }

    public void DisConnect()
    {
        DataServer.MessageOut -= Send;
        Socket socket = _socket;
        if (socket != null)
        {
            socket.Close();
        }
    }
}
