using System;

/// <summary>
/// One protocol message: a 4-byte command id followed by its payload.
/// </summary>
public class Package
{
    private int _CommandID;//数据包id
    private Buffer _buffer;//数据包的内容

    /// <summary>
    /// 用于接收
    /// </summary>
    /// <param name="bt"></param>
    public Package(byte[] bt)
    {
        // bt is the frame body without the size header; it must be at least 4 bytes, which the
        // receive thread checks.
        Buffer buf = new Buffer(bt);
        _CommandID = buf.GetInt();
        // The payload gets its own Buffer so that reads start at position 0.
        _buffer = new Buffer(buf.GetBytes(buf.length - 4));
        buf.Reset();
    }

    /// <summary>
    /// 用于发送
    /// </summary>
    /// <param name="commandID"></param>
    /// <param name="buf"></param>
    public Package(int commandID, Buffer buf)
    {
        _CommandID = commandID;
        _buffer = new Buffer(buf.ToBytes());
        // The caller's buffer is emptied after copying, so it can be reused for the next message.
        buf.Reset();
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        _CommandID = 0;
        _buffer.Reset();
    }

    /// <summary>
    /// 获取数据包id
    /// </summary>
    public int CommandID
    {
        get { return _CommandID; }
    }

    /// <summary>
    /// 获取数据包的缓存
    /// </summary>
    public Buffer buffer
    {
        get { return _buffer; }
    }
}
