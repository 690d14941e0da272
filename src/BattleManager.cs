/*
 * ******************************************
 * 描述：战斗管理，创建角色
 * ******************************************
 */

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a spawned Player component with the team number the server sent for it; RecvResult
/// compares _Camp against the winning team.
/// </summary>
public class BattlePlayer
{
    public Player _Player;
    public int _Camp;
}

/// <summary>
/// Spawns every battle participant from the server's PlayerInfo reply, sorts them into friend and
/// enemy lists, and passes each later battle message to the Player whose id it names.
/// </summary>
public class BattleManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so a newer BattleManager replaces the reference to an older one.
    /// </summary>
    public static BattleManager _Instance = null;

    /// <summary>
    /// Every spawned player object in creation order, the local player included; SortTeam walks
    /// this list.
    /// </summary>
    public List<GameObject> playerLists = new List<GameObject>();
    /// <summary>
    /// Keyed by player id and filled by CreateRole; each Recv handler looks up its player here and
    /// ignores the message when the id is unknown.
    /// </summary>
    public Dictionary<string, BattlePlayer> _PlayerList = new Dictionary<string, BattlePlayer>();
    /// <summary>
    /// Teammates other than the local player; only SortTeam fills this list and _EnemyList.
    /// </summary>
    public List<GameObject> _FriendList = new List<GameObject>();
    public List<GameObject> _EnemyList = new List<GameObject>();
    private bool _IsCreaded = true;

    private void Awake()
    {
        _Instance = this;

        // The integer sent with the PlayerInfoList request depends on the scene name: 2 for
        // OneAndOneScene, 3 for SampleScene, and no request is sent for any other scene.
        if (GameMag._Instant._ModelSceneName == "OneAndOneScene")
        {
            NetEvent._Instant.SendData("PlayerInfoList", 2);
        }
        else if (GameMag._Instant._ModelSceneName == "SampleScene")
        {
            NetEvent._Instant.SendData("PlayerInfoList", 3);
        }

        // RecvPlayersInfo removes this listener on its first call, so only the first reply spawns
        // players.
        NetMgr._SrvConn._MsgDist.AddListener("PlayerInfo", RecvPlayersInfo);
    }

    /// <summary>
    /// These handlers stay registered until RecvResult removes them at the end of the battle.
    /// </summary>
    private void Start()
    {
        //更新玩家位置信息
        NetMgr._SrvConn._MsgDist.AddListener("UpdateUnitInfo", RecvUpdateUnitInfo);
        NetMgr._SrvConn._MsgDist.AddListener("Shooting", RecvShooting);
        NetMgr._SrvConn._MsgDist.AddListener("Hit", RecvHit);
        NetMgr._SrvConn._MsgDist.AddListener("BuildCreateItem", RecvBuildCreateItem);
        NetMgr._SrvConn._MsgDist.AddListener("ResetOwnHp", RecvResetOwnHp);
        NetMgr._SrvConn._MsgDist.AddListener("RoleDie", RecvRoleDie);
        NetMgr._SrvConn._MsgDist.AddListener("BigMonkey", RecvBigMonkey);
        NetMgr._SrvConn._MsgDist.AddListener("SheduleRevive", RecvSheduleRevive);
        NetMgr._SrvConn._MsgDist.AddListener("AddHp", RecvAddHp);
        NetMgr._SrvConn._MsgDist.AddListener("LaserGun", RecvLaserGun);
        NetMgr._SrvConn._MsgDist.AddListener("PlayerDash", RecvPlayerDash);
        NetMgr._SrvConn._MsgDist.AddListener("Result", RecvResult);
    }

    public void RecvResult(ProtocolBase protocolBase)
    {
        // Unregistering first means a repeated Result message is ignored.
        NetMgr._SrvConn._MsgDist.DelListenter("Result", RecvResult);

        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        // Every handler reads the protocol name first only to move start past it to the payload.
        string protoName = protocol.GetString(start, ref start);

        int winningTeam = protocol.GetInt(start, ref start);

        // Throws if the local id was never spawned. Example: local camp 1 and winningTeam 1 shows
        // result 1, while any other winningTeam shows result 2.
        BattlePlayer thisplayer = _PlayerList[GameMag._Instant._Id];

        if (thisplayer._Camp == winningTeam)
        {
            Debug.LogError("我方战斗胜利");

            GameMainPanelManager._Instance.ShowResult(1);
        }

        else
        {
            Debug.LogError("敌方战斗胜利");

            GameMainPanelManager._Instance.ShowResult(2);
        }

        // Removes the remaining listeners that Start added, so no battle messages are handled
        // after the result screen.
        NetMgr._SrvConn._MsgDist.DelListenter("UpdateUnitInfo", RecvUpdateUnitInfo);

        NetMgr._SrvConn._MsgDist.DelListenter("BigMonkey", RecvBigMonkey);

        NetMgr._SrvConn._MsgDist.DelListenter("Shooting", RecvShooting);

        NetMgr._SrvConn._MsgDist.DelListenter("Hit", RecvHit);

        NetMgr._SrvConn._MsgDist.DelListenter("LaserGun", RecvLaserGun);

        NetMgr._SrvConn._MsgDist.DelListenter("BuildCreateItem", RecvBuildCreateItem);

        NetMgr._SrvConn._MsgDist.DelListenter("ResetOwnHp", RecvResetOwnHp);

        NetMgr._SrvConn._MsgDist.DelListenter("SheduleRevive", RecvSheduleRevive);

        NetMgr._SrvConn._MsgDist.DelListenter("AddHp", RecvAddHp);

        NetMgr._SrvConn._MsgDist.DelListenter("PlayerDash", RecvPlayerDash);

        NetMgr._SrvConn._MsgDist.DelListenter("RoleDie", RecvRoleDie);
    }

    public GameObject GetSameIDPlayer(string id)
    {
        // Unknown ids give null rather than throwing.
        if (!_PlayerList.ContainsKey(id))
        {
            return null;
        }

        BattlePlayer player = _PlayerList[id];

        return player._Player.gameObject;
    }

    /// <summary>
    /// Linear search by Player._Id that returns the index in the chosen list, or -1 if absent; the
    /// local player is in neither list, so its own id always gives -1.
    /// </summary>
    public int GetListIndex(bool isfriend, string id)
    {
        if (isfriend)
        {
            for (int i = 0; i < _FriendList.Count; i++)
            {
                if (id == _FriendList[i].GetComponent<Player>()._Id)
                {
                    return i;
                }
            }
        }
        else
        {
            for (int i = 0; i < _EnemyList.Count; i++)
            {
                if (id == _EnemyList[i].GetComponent<Player>()._Id)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    public void RecvPlayersInfo(ProtocolBase protocolBase)
    {
        if (_IsCreaded)
        {
            _IsCreaded = false;
        }

        NetMgr._SrvConn._MsgDist.DelListenter("PlayerInfo", RecvPlayersInfo);

        int start = 0;
        Vector3 tmpvector = new Vector3(0, 0, 0);
        Vector3 tmprotation = new Vector3(0, 0, 0);

        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        // Per-player layout that follows: id, team, isOwner, x, z, then face, hair, hat, skin,
        // weapon, backacc, overheadacc as strings, then hp; every field must be read in this order
        // for start to stay aligned.
        int count = protocol.GetInt(start, ref start);

        //根据count的数量，实例化几个预设体
        for (int i = 0; i < count; ++i)
        {
            string id = protocol.GetString(start, ref start);

            int team = protocol.GetInt(start, ref start);

            int isOwner = protocol.GetInt(start, ref start);

            tmpvector.x = protocol.GetFloat(start, ref start);
            // Height is forced to 0, and tmprotation is never changed, so every player spawns
            // upright at ground level.
            tmpvector.y = 0.0f;
            tmpvector.z = protocol.GetFloat(start, ref start);

            string face = protocol.GetString(start, ref start);
            string hair = protocol.GetString(start, ref start);
            string hat = protocol.GetString(start, ref start);
            string skin = protocol.GetString(start, ref start);
            string weapon = protocol.GetString(start, ref start);
            string backacc = protocol.GetString(start, ref start);
            string overheadacc = protocol.GetString(start, ref start);
            float playerHp = protocol.GetFloat(start, ref start);

            // Argument order differs from the read order: weapon is read fifth among the strings
            // but passed after backacc and overheadacc, matching CreateRole's parameter list.
            CreateRole(id, team, isOwner, tmpvector, tmprotation, face, hair, hat, skin, backacc, overheadacc, weapon, playerHp);
        }

        // Must run after every CreateRole, because it compares teams against
        // GameMag._Instant._Team, which only the local player's CreateRole sets.
        SortTeam();

        //更新小地图的信息
        MinMapPanelManager._Instance.SetInitialize(_FriendList, _EnemyList);

        //设置补给信息
        GameMainPanelManager._Instance.SetPlayersInitialize(_FriendList, _EnemyList);

        // Depends on the reply having included the local id, since CreateRole sets _RoleObj only
        // for that player.
        GameMainPanelManager._Instance.SetCurrentPlayerInitialize(GameMag._Instant._RoleObj.GetComponent<Player>());
    }

    public void CreateRole(string playerName, int team, int isOwner, Vector3 pos, Vector3 rot,
        string face, string hair, string hat, string skin, string backacc, string overheadacc, string weapon, float hp)
    {
        //创建人物
        GameObject tempPlayer = PrefableManager._Instance.LoadPrefabsPlayer("PlayerManger");

        // The player is dressed right after instantiation, before it is registered or given a
        // control type.
        GameObject player = Instantiate(tempPlayer, pos, Quaternion.Euler(rot));
        CreateSkin(player, weapon, hair, hat, face, skin, backacc, overheadacc);

        // Added before the id is checked, so if the id is a duplicate the object stays in
        // playerLists while _PlayerList.Add throws.
        playerLists.Add(player);

        //为玩家设置标签——寻找玩家
        player.name = playerName;

        //添加信息
        BattlePlayer tempBPlayer = new BattlePlayer();

        tempBPlayer._Player = player.GetComponent<Player>();

        tempBPlayer._Camp = team;

        _PlayerList.Add(playerName, tempBPlayer);

        //是玩家本身，给予玩家操控
        if (playerName == GameMag._Instant._Id)
        {
            // Stored as a string, which is why SortTeam compares teams with ToString; team 2
            // becomes "2".
            GameMag._Instant._Team = team.ToString();
            GameMag._Instant._RoleObj = player;

            // Only the player whose id equals GameMag._Instant._Id gets local control and becomes
            // the camera target; every other player becomes a network-driven copy.
            tempBPlayer._Player._CtrlType = Player.CtrlType.playerRo;

            tempBPlayer._Player._Id = playerName;
            tempBPlayer._Player._Team = team;
            tempBPlayer._Player._PlayerHp = hp;
            tempBPlayer._Player.SetAttribute();
            
            //设置摄像机
            CamerManager tempCam = Camera.main.gameObject.GetComponent<CamerManager>();
            tempCam.SetTarget(tempBPlayer._Player.gameObject);

        }
        else
        {
            tempBPlayer._Player._CtrlType = Player.CtrlType.Net;

            // InitNetCtrl runs before _Id, _Team and _PlayerHp are assigned on remote players,
            // unlike the local branch.
            tempBPlayer._Player.InitNetCtrl();

            tempBPlayer._Player._Id = playerName;
            tempBPlayer._Player._Team = team;
            tempBPlayer._Player._PlayerHp = hp;
            tempBPlayer._Player.SetAttribute();

            //冻结位置和旋转
            tempBPlayer._Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }
    }

    void CreateSkin(GameObject obj, string weapon, string hair, string hat,
        string face, string skin, string backacc, string overheadacc)
    {
        PlayerOptions tempHeadInfo = obj.GetComponent<PlayerOptions>();

        //武器
        tempHeadInfo._PlayerParts._Weapon = PrefableManager._Instance.LoadPrefabsRoleWeap(weapon, tempHeadInfo._RightHand);
        // The weapon is always loaded and matched, even for an empty name; every other part below
        // is skipped when its name is empty.
        ObjectsList._Instance.FindMatchWeapon(false, weapon, tempHeadInfo);

        if (!hair.Equals(string.Empty))
        {
            //头发
            tempHeadInfo._PlayerParts._Hair = PrefableManager._Instance.LoadPrefabsRoleHair(hair, tempHeadInfo._OverHead);
        }

        if (!hat.Equals(string.Empty))
        {
            tempHeadInfo._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleHat(hat, tempHeadInfo._OverHead);
        }

        if (!face.Equals(string.Empty))
        {
            // Face and skin change the material on existing renderers, while hair, hats and
            // accessories are loaded onto attachment points such as _OverHead and _Back.
            tempHeadInfo._Face.material = PrefableManager._Instance.LoadPrefabsRoleFace(face);
        }

        if (!skin.Equals(string.Empty))
        {
            tempHeadInfo._Skin.material = PrefableManager._Instance.LoadPrefabsRoleSkin(skin);
            ObjectsList._Instance.FindMatchCloth(false, skin, tempHeadInfo);
        }

        if (!backacc.Equals(string.Empty))

        {
            tempHeadInfo._PlayerParts._BackAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(backacc, tempHeadInfo._Back);
        }

        if (!overheadacc.Equals(string.Empty))
        {
            tempHeadInfo._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(overheadacc, tempHeadInfo._OverHead);
        }
    }

    /// <summary>
    /// Runs once per battle, since the PlayerInfo listener removes itself, so players are never
    /// added to the lists twice.
    /// </summary>
    void SortTeam()
    {
        //遍历列表，根据队伍编号将自己队伍的玩家存入相应的链表中
        for (int i = 0; i < playerLists.Count; ++i)
        {
            //判断非本地玩家
            if (playerLists[i].GetComponent<Player>()._Id != GameMag._Instant._Id)
            {
                // Team numbers are compared as strings against the local team; a remote player
                // with the same number goes to _FriendList and any other number to _EnemyList.
                if (playerLists[i].GetComponent<Player>()._Team.ToString() == GameMag._Instant._Team)
                {
                    _FriendList.Add(playerLists[i]);

                    // Both the MissRange and the MiniMapSprite child sprites are replaced; either
                    // child path missing makes Find return null and this line throw.
                    playerLists[i].transform.Find("MissRange/New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Other/Friend", typeof(Sprite)) as Sprite;
                    playerLists[i].transform.Find("MiniMapSprite/New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Other/Friend", typeof(Sprite)) as Sprite;
                }
                else
                {
                    _EnemyList.Add(playerLists[i]);

                    playerLists[i].transform.Find("MissRange/New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Other/Enemy", typeof(Sprite)) as Sprite;
                    playerLists[i].transform.Find("MiniMapSprite/New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Other/Enemy", typeof(Sprite)) as Sprite;
                }
            }
            else
            {
                // The local player belongs to neither list but still gets the friend sprites.
                playerLists[i].transform.Find("MissRange/New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Other/Friend", typeof(Sprite)) as Sprite;
                playerLists[i].transform.Find("MiniMapSprite/New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Other/Friend", typeof(Sprite)) as Sprite;
            }
        }
    }

    void RecvUpdateUnitInfo(ProtocolBase protocolBase)
    {
        int start = 0;
        Vector3 tempPos, tempRot;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string str = protocol.GetString(start, ref start);

        //玩家id
        string id = protocol.GetString(start, ref start);

        tempPos.x = protocol.GetFloat(start, ref start);
        tempPos.y = protocol.GetFloat(start, ref start);
        // Position and rotation are parsed before the id check, so the read order stays fixed
        // whatever the id turns out to be.
        tempPos.z = protocol.GetFloat(start, ref start);

        tempRot.x = protocol.GetFloat(start, ref start);
        tempRot.y = protocol.GetFloat(start, ref start);
        tempRot.z = protocol.GetFloat(start, ref start);

        // 玩家不存在
        if (!_PlayerList.ContainsKey(id))
        {
            Debug.Log("[RecvUpdateUnit info id == null ]");
            return;
        }

        //获取玩家信息
        BattlePlayer player = _PlayerList[id];

        //重新设置玩家的信息
        if (id == GameMag._Instant._Id)
        {
            return;
        }

        player._Player.NetForecastInfo(tempPos, tempRot);
    }

    void RecvShooting(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string str = protocol.GetString(start, ref start);

        string shotpersonId = protocol.GetString(start, ref start);

        // The team is taken from the message and passed on, not looked up from the stored _Camp.
        int team = protocol.GetInt(start, ref start);

        string bulletType = string.Empty;

        Vector3 tempPos, tempDir;

        tempPos.x = protocol.GetFloat(start, ref start);
        tempPos.y = protocol.GetFloat(start, ref start);
        tempPos.z = protocol.GetFloat(start, ref start);

        tempDir.x = protocol.GetFloat(start, ref start);
        tempDir.y = protocol.GetFloat(start, ref start);
        tempDir.z = protocol.GetFloat(start, ref start);

        // The bullet type comes after the vectors in the wire order, so it cannot be read earlier.
        bulletType = protocol.GetString(start, ref start);

        // 玩家不存在
        if (!_PlayerList.ContainsKey(shotpersonId))
        {
            return;
        }

        //获得这个玩家
        BattlePlayer player = _PlayerList[shotpersonId];

        //重新设置玩家的信息
        player._Player.NetShoot(tempPos, tempDir, bulletType, team, shotpersonId);
    }

    void RecvHit(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string str = protocol.GetString(start, ref start);

        //射击者ID
        string shooterid = protocol.GetString(start, ref start);

        //被射击的ID
        string bullethitid = protocol.GetString(start, ref start);

        float damage = protocol.GetFloat(start, ref start);

        // 玩家不存在
        if (!_PlayerList.ContainsKey(shooterid) || !_PlayerList.ContainsKey(bullethitid))
        {
            return;
        }

        //被击中的人
        BattlePlayer bulletplayer = _PlayerList[bullethitid];

        //重新设置玩家的信息
        bulletplayer._Player.NetDamage(damage);
    }

    void RecvBigMonkey(ProtocolBase protocolBase)
    {
        int start = 0;
        Vector3 pos;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string str = protocol.GetString(start, ref start);

        //发射者ID
        string shooterid = protocol.GetString(start, ref start);

        pos.x = protocol.GetFloat(start, ref start);
        pos.y = protocol.GetFloat(start, ref start);
        pos.z = protocol.GetFloat(start, ref start);

        // 玩家不存在
        if (!_PlayerList.ContainsKey(shooterid))
        {
            return;
        }

        //获得这个玩家
        BattlePlayer shootplayer = _PlayerList[shooterid];

        //重新设置玩家的信息
        shootplayer._Player.MKBSuperBulletEffect(pos);
    }

    void RecvBuildCreateItem(ProtocolBase protocolBase)
    {
        int start = 0;
        Vector3 pos, dir;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string str = protocol.GetString(start, ref start);

        //玩家ID
        string id = protocol.GetString(start, ref start);

        string powerupname = protocol.GetString(start, ref start);

        pos.x = protocol.GetFloat(start, ref start);
        pos.y = protocol.GetFloat(start, ref start);
        pos.z = protocol.GetFloat(start, ref start);

        dir.x = protocol.GetFloat(start, ref start);
        dir.y = protocol.GetFloat(start, ref start);
        dir.z = protocol.GetFloat(start, ref start);

        // 玩家不存在
        if (!_PlayerList.ContainsKey(id))
        {
            return;
        }

        //获得这个玩家
        BattlePlayer shootplayer = _PlayerList[id];

        //重新设置玩家的信息
        shootplayer._Player.NetCreateItem(powerupname, pos, dir);
    }

    public void RecvResetOwnHp(ProtocolBase protocol)
    {
        int start = 0;

        ProtocolBytes protocolBytes = (ProtocolBytes)protocol;

        string str = protocolBytes.GetString(start, ref start);

        string playerid = protocolBytes.GetString(start, ref start);

        // Layout: name, player id, hit point as an int.
        int hitPoint = protocolBytes.GetInt(start, ref start);

        // 玩家不存在
        if (!_PlayerList.ContainsKey(playerid))
        {
            return;
        }

        BattlePlayer battlePlayer = _PlayerList[playerid];
    }

    public void RecvPlayerDash(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string str = protocol.GetString(start, ref start);

        //冲刺玩家ID
        string id = protocol.GetString(start, ref start);

        float time = protocol.GetFloat(start, ref start);

        // 玩家不存在
        if (!_PlayerList.ContainsKey(id))
        {
            return;
        }

        //获得这个玩家
        BattlePlayer dashplayer = _PlayerList[id];

        //重新设置玩家的信息
        dashplayer._Player.Dash(time);
    }

    void RecvAddHp(ProtocolBase protocolBase)
    {
        int start = 0;

        ProtocolBytes protocol = (ProtocolBytes)protocolBase;

        string str = protocol.GetString(start, ref start);

        string playerid = protocol.GetString(start, ref start);

        int hitpoint = protocol.GetInt(start, ref start);

        int useRescue = protocol.GetInt(start, ref start);


        // 玩家不存在
        if (!_PlayerList.ContainsKey(playerid))
        {
            return;
        }

        BattlePlayer battlePlayer = _PlayerList[playerid];

        // Any nonzero useRescue, for example 2, calls AddHP with true.
        if (useRescue == 0)
        {
            battlePlayer._Player.AddHP(hitpoint, false);
        }
        else
        {
            battlePlayer._Player.AddHP(hitpoint, true);
        }
    }

    void RecvLaserGun(ProtocolBase protocolBase)
    {
        int start = 0;

        ProtocolBytes protocol = (ProtocolBytes)protocolBase;

        string str = protocol.GetString(start, ref start);

        string playerid = protocol.GetString(start, ref start);

        float time = protocol.GetFloat(start, ref start);

        // 玩家不存在
        if (!_PlayerList.ContainsKey(playerid))
        {
            return;
        }

        BattlePlayer battlePlayer = _PlayerList[playerid];

        // The float read after the id is passed to LaserGunAuperBullet.
        battlePlayer._Player.LaserGunAuperBullet(time);
    }

    void RecvSheduleRevive(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string str = protocol.GetString(start, ref start);
        // Here the count comes before the player id, unlike the other messages, where the id comes
        // right after the name.
        int reviveCount = protocol.GetInt(start, ref start);
        string playerid = protocol.GetString(start, ref start);

        //如果不存在
        if (!_PlayerList.ContainsKey(playerid))
        {
            return;
        }

        BattlePlayer battlePlayer = _PlayerList[playerid];

        // Players without a PlayerRescue component ignore the count instead of throwing.
        if (battlePlayer._Player.GetComponent<PlayerRescue>() == null)
        {
            return;
        }

        battlePlayer._Player.GetComponent<PlayerRescue>().ReceiveRescueCount(reviveCount);
    }

    public void RecvRoleDie(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string str = protocol.GetString(start, ref start);
        string playerid = protocol.GetString(start, ref start);

        //如果不存在
        if (!_PlayerList.ContainsKey(playerid))
        {
            return;
        }

        // The local player's own death message is ignored here; only remote copies run NetRoleDie.
        if(playerid == GameMag._Instant._Id)
        {
            return;
        }

        BattlePlayer battlePlayer = _PlayerList[playerid];

        // Throws if the player has no child named PlayerRotation, since Find would then return
        // null.
        battlePlayer._Player.NetRoleDie(battlePlayer._Player.transform.Find("PlayerRotation"));
    }
}
