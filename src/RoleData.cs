using UnityEngine;

public class RoleData : MonoBehaviour     // 玩家角色类
{

    public string _Id;
    public string _UserName;

    public int _Team;

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="userName">玩家名字</param>
    /// <param name="team">所在队伍</param>
    public void SetData(string userName,int team)
    {
        _UserName = userName;
        _Team = team;
    }
}
