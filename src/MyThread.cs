/*
 * Runs a background thread that reads bytes from MySocket and cuts them into length-prefixed
 * packets. Each frame is a 4-byte big-endian size followed by that many bytes, which become a
 * Package passed to NetConnection.PackageIn. That call happens on this worker thread, not on
 * Unity's main thread. Partial frames stay in _stream until more bytes arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
/// <summary>
/// 自定义线程
/// 拼包
/// </summary>
public class MyThread
{
    private Thread _thread;//线程
    /// <summary>
    /// Only the worker thread touches this list, through SplicePackage.
    /// </summary>
    private List<byte> _stream = null;//用于缓存服务端下发的数据流（当数据不够一个完整的协议包时缓存）
    public MyThread()
    {
        _thread = new Thread(_Run);
        _stream = new List<byte>();
    }

    #region 对外接口
    /// <summary>
    /// 开始线程
    /// </summary>
    public void Start()
    {
        // A Thread can be started only once; calling Start a second time throws
        // ThreadStateException.
        _thread.Start();
    }

    #endregion

    /// <summary>
    /// 线程方法
    /// </summary>
    private void _Run()
    {
        List<byte> bs;
        // The loop exits only when the socket reports it is disconnected; a null from Receive just
        // starts another pass.
        while (true)
        {
            //检测网络已经被停止了
            if (!MySocket.instance.Connected)
            {
                MySocket.instance.DisConnect();
                break;
            }

            bs = MySocket.instance.Receive();//接收服务器数据
            if (bs != null)
            {
                SplicePackage(bs);//拼包
            }
        }
    }

    /// <summary>
    /// 粘包
    /// 按照固定的包格式来截取socket发过来的字节流
    /// </summary>
    /// <param name="bt"></param>
    private void SplicePackage(List<byte> bt)
    {
        for (int i = 0, j = bt.Count; i < j; i += 1)
        {
            _stream.Add(bt[i]);
        }

        // Each pass handles one complete frame. The loop stops when fewer than 4 bytes remain,
        // when the body is incomplete, or when the size is rejected.
        while (true)//将缓存处理完，或者等待接收下一个包
        {
            if (_stream.Count < 4)
            {//缓存数据不够包头的长度
                break;
            }
            else
            {//缓存中的数据够包头的长度，处理缓存
                Package package;
                byte[] bBuffer;
                byte[] bHead = new byte[4];

                int index = 0;

                _stream.CopyTo(index, bHead, 0, 4);//copy包头的值
                index += 4;

                // For example, the header 00 00 00 0A gives size 10, so 14 bytes must be buffered
                // before the frame is taken.
                int size = (bHead[0] << 24) | (bHead[1] << 16) | (bHead[2] << 8) | bHead[3];
                // Sizes below 4 are refused because Package reads a 4-byte command ID from the
                // start of the body.
                if (size >= 4 && size <= Buffer.MaxBuffLength)
                {
                    if (size > _stream.Count - 4)
                    {//包头的长度大于缓存长度
                        break;
                    }
                    else
                    {
                        bBuffer = new byte[size];
                        _stream.CopyTo(index, bBuffer, 0, size);
                        package = new Package(bBuffer);
                        //发送服务器协议 分发
                        NetConnection.PackageIn(package);
                        index += size;
                        // Removes the header and body together, so the next pass starts at the
                        // following frame's header.
                        _stream.RemoveRange(0, index);
                    }
                }
                else
                {
                    // The rejected header is logged and stays at the front of _stream; this call
                    // stops here.
                    Debugger.Log_Net("there is a package that's head is out of range: " + size);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 结束线程
    /// </summary>
    public void Stop()
    {
        // Closing the socket ends the blocking Receive, and _Run leaves its loop once the socket
        // reports disconnected.
        MySocket.instance.DisConnect();
    }
}
