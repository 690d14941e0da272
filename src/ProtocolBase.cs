/// <summary>
/// Base protocol whose virtual members return an empty protocol, empty bytes and empty strings;
/// subclasses such as ProtocolBytes provide the real encoding and decoding.
/// </summary>
public class ProtocolBase
{
    public ProtocolBase()
    {

    }

    public virtual ProtocolBase Decode(byte[] readbuff, int start, int length) {
        return new ProtocolBase();
    }

    public virtual byte[] Encode() {
        return new byte[] { };
    }

    //协议名称
    public virtual string GetName()
    {
        return string.Empty;
    }

    public virtual string GetDesc()
    {
        return string.Empty;
    }
}
