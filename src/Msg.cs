/// <summary>
/// 本地消息：Key 区分用途，Value 为参数。
/// </summary>
public class Msg
{
    public string Key;
    public object[] Value;

    public Msg(string key, params object[] value)
    {
        Key = key;
        Value = value;
    }
}
