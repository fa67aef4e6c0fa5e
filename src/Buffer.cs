/*
 * A fixed 8192-byte array used both to build and to parse big-endian binary data. Push methods
 * write at the length counter, while Get methods read from a separate position counter, so one
 * instance can be filled and then read back from the start. Neither counter is checked against the
 * other, so reads are not limited to the bytes written. Writing past the array end throws
 * IndexOutOfRangeException. Reset sets both counters back to zero.
 */
using System;

public class Buffer
{
    private int _position;//读取的位置
    private int _length;//数据长度
    private byte[] _bytes = new byte[MaxBuffLength];
    public Buffer()
    {
        Reset();
    }

    public Buffer(byte[] bt)
    {
        Reset();
        PushBytes(bt);
    }

    /// <summary>
    /// 8 &lt;&lt; 10 is 8192. MyThread also uses this as the largest accepted packet size. It is a
    /// static field rather than a const, so changing it affects only buffers created afterwards.
    /// </summary>
    public static int MaxBuffLength = (8 << 10);//缓存的最大长度

    /// <summary>
    /// 压入一个有符号16位整型
    /// </summary>
    /// <param name="num"></param>
    public void PushShort(short num)
    {
        // Writes the high byte first, so 0x1234 becomes 0x12, 0x34. For -2 (0xFFFE) the mask keeps
        // 0xFF00, giving 0xFF, 0xFE.
        _bytes[_length++] = (byte)((num & 0xFF00) >> 8 & 0xFF);
        _bytes[_length++] = (byte)(num & 0xFF & 0xFF);
    }

    /// <summary>
    /// 压入一个有符号32位整型
    /// </summary>
    /// <param name="num"></param>
    public void PushInt(int num)
    {
        // The mask 0xFF000000L is a long literal, so num is widened to long before masking;
        // shifting still leaves the top byte. For example, 258 is written as 00 00 01 02.
        _bytes[_length++] = (byte)((num & 0xFF000000L) >> 24 & 0xFFL);
        _bytes[_length++] = (byte)((num & 0xFF0000) >> 16 & 0xFF);
        _bytes[_length++] = (byte)((num & 0xFF00) >> 8 & 0xFF);
        _bytes[_length++] = (byte)(num & 0xFF & 0xFF);
    }

    /// <summary>
    /// 压入一个有符号64位整型
    /// </summary>
    /// <param name="num"></param>
    public void PushLong(long num)
    {
        // The upper four bytes come from plain shifts and the lower four from masks, giving eight
        // bytes, most significant first.
        _bytes[_length++] = (byte)(num >> 56 & 0xFFL);
        _bytes[_length++] = (byte)(num >> 48 & 0xFFL);
        _bytes[_length++] = (byte)(num >> 40 & 0xFFL);
        _bytes[_length++] = (byte)(num >> 32 & 0xFFL);

        _bytes[_length++] = (byte)((num & 0xFF000000L) >> 24 & 0xFFL);
        _bytes[_length++] = (byte)((num & 0xFF0000L) >> 16 & 0xFFL);
        _bytes[_length++] = (byte)((num & 0xFF00L) >> 8 & 0xFFL);
        _bytes[_length++] = (byte)(num & 0xFFL & 0xFFL);
    }

    /// <summary>
    /// 压入一个字节
    /// </summary>
    /// <param name="bt"></param>
    public void PushByte(byte bt)
    {
        _bytes[_length++] = bt;
    }

    /// <summary>
    /// 压入一个字节数组
    /// </summary>
    /// <param name="bt"></param>
    public void PushBytes(byte[] bt)
    {
        // Copies the whole array starting at the current length. It throws if bt is null, and
        // throws ArgumentException if bt does not fit in the space that is left.
        bt.CopyTo(_bytes, _length);
        _length += bt.Length;
    }

    /// <summary>
    /// 压入a bool
    /// </summary>
    /// <param name="b"></param>
    public void PushBool(bool b)
    {
        if (b)
        {
            _bytes[_length++] = 1;
        }
        else
        {
            _bytes[_length++] = 0;
        }
    }

    /// <summary>
    /// 获取一个有符号的16位整型
    /// </summary>
    /// <returns></returns>
    public short GetShort()
    {
        // The bytes combine to an int first; the short cast then restores the sign, so FF FE reads
        // back as 65534 and becomes -2.
        short num = (short)((_bytes[_position] << 8) | _bytes[_position + 1]);
        _position += 2;
        return num;
    }

    /// <summary>
    /// 获取一个有符号的32位整型
    /// </summary>
    /// <returns></returns>
    public int GetInt()
    {
        // Mirrors PushInt: a first byte of 0x80 or more lands in the sign bit, so the result is
        // negative.
        int num = ((int)_bytes[_position] << 24) | ((int)_bytes[_position + 1] << 16) | ((int)_bytes[_position + 2] << 8) | (int)_bytes[_position + 3];
        _position += 4;
        return num;
    }

    /// <summary>
    /// 获取一个有符号的64位整型
    /// </summary>
    /// <returns></returns>
    public long GetLong()
    {
        long num = ((long)_bytes[_position] << 56) | ((long)_bytes[_position + 1] << 48) | ((long)_bytes[_position + 2] << 40) | ((long)_bytes[_position + 3] << 32) | ((long)_bytes[_position + 4] << 24) | ((long)_bytes[_position + 5] << 16) | ((long)_bytes[_position + 6] << 8) | (long)_bytes[_position + 7];
        _position += 8;
        return num;
    }

    /// <summary>
    /// 获取一个字节
    /// </summary>
    public byte GetByte()
    {
        return _bytes[_position++];
    }

    /// <summary>
    /// 获取一个字节数组
    /// </summary>
    /// <param name="l">数组的长度</param>
    /// <returns></returns>
    public byte[] GetBytes(int l)
    {
        byte[] bt = new byte[l];
        // l is checked only by Array.Copy against the array end, not against length.
        Array.Copy(_bytes, _position, bt, 0, l);
        _position += l;
        return bt;
    }

    /// <summary>
    /// 获取当前压入的字节
    /// </summary>
    /// <returns></returns>
    public byte[] ToBytes()
    {
        // Copies bytes 0 to length-1 regardless of position, so reading does not change what this
        // returns.
        byte[] bts = new byte[_length];
        Array.Copy(_bytes, bts, _length);
        return bts;
    }

    /// <summary>
    /// 获取下一个bool数据
    /// </summary>
    /// <returns></returns>
    public bool GetBool()
    {
        byte b = _bytes[_position++];
        return b > 0;
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        _position = 0;
        _length = 0;
        _bytes.Initialize();
    }

    public int length
    {
        get { return _length; }
    }

    public int position
    {
        get { return _position; }
        // Lets a caller rewind and reread, or skip bytes.
        set { _position = value; }
    }
}
