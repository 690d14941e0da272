/*
 * Builds a message as one flat byte array by appending fields, and reads fields back by offset.
 * Each Get takes a start and returns the next offset through end, so fields must be read in the
 * order they were written.
 */
using System;
using System.Linq;
using System.Text;

/// <summary>
/// 字节流协议：字段依次写入，int 和 float 各 4 字节，string 为 Int32 字节数加 UTF-8 字节。
/// 第一个字段总是协议名称。
/// </summary>
public class ProtocolBytes : ProtocolBase
{
    public byte[] _Bytes = new byte[] { };

    //解码：复制一份，接收缓冲区会被重复使用
    public override ProtocolBase Decode(byte[] readbuff, int start, int length)
    {
        ProtocolBytes protocol = new ProtocolBytes();
        protocol._Bytes = new byte[length];
        Array.Copy(readbuff, start, protocol._Bytes, 0, length);
        return protocol;
    }

    public override byte[] Encode()
    {
        return _Bytes;
    }

    //协议名称
    public override string GetName()
    {
        int end = 0;
        return GetString(0, ref end);
    }

    public override string GetDesc()
    {
        // Each byte is written as a decimal number, with single spaces between them.
        return string.Join(" ", _Bytes.Select(b => b.ToString()));
    }

    public void AddString(string str)
    {
        byte[] strBytes = Encoding.UTF8.GetBytes(str);
        // Each Add rebuilds the whole array. AddString("ab") appends the length 2 as four bytes
        // and then two text bytes, six bytes in all; the length counts UTF-8 bytes, not
        // characters.
        _Bytes = _Bytes.Concat(BitConverter.GetBytes(strBytes.Length)).Concat(strBytes).ToArray();
    }

    public string GetString(int start, ref int end)
    {
        // When the length prefix or the text would run past the data, or the length is negative,
        // an empty string is returned and end is left unchanged.
        if (_Bytes.Length < start + sizeof(Int32))
        {
            return string.Empty;
        }
        int strLen = BitConverter.ToInt32(_Bytes, start);
        if (strLen < 0 || _Bytes.Length < start + sizeof(Int32) + strLen)
        {
            return string.Empty;
        }
        end = start + sizeof(Int32) + strLen;
        return Encoding.UTF8.GetString(_Bytes, start + sizeof(Int32), strLen);
    }

    public void AddInt(int num)
    {
        _Bytes = _Bytes.Concat(BitConverter.GetBytes(num)).ToArray();
    }

    public int GetInt(int start, ref int end)
    {
        if (_Bytes.Length < start + sizeof(Int32))
        {
            return 0;
        }
        // GetInt and GetFloat return 0 and leave end unchanged when fewer than four bytes remain.
        // BitConverter uses the machine's byte order, so both sides must share it.
        end = start + sizeof(Int32);
        return BitConverter.ToInt32(_Bytes, start);
    }

    public void AddFloat(float num)
    {
        _Bytes = _Bytes.Concat(BitConverter.GetBytes(num)).ToArray();
    }

    public float GetFloat(int start, ref int end)
    {
        if (_Bytes.Length < start + sizeof(float))
        {
            return 0;
        }
        end = start + sizeof(float);
        return BitConverter.ToSingle(_Bytes, start);
    }
}
