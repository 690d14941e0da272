/*
 * Runs the client side of a one-on-one battle scene. Awake asks the server for the player list,
 * and the reply builds one role per player, splits the roles into friend and enemy lists and sets
 * up the minimap and main panels. After that, the listeners registered in Start apply server
 * messages to the player found by id in _PlayerList: movement, shots, hits, healing, dashes,
 * collisions, item creation, deaths and turrets. Turret waves follow the counts in _GunNumList:
 * entry 0 fires after the player-list reply, and later entries fire on TimeNum ticks. Only the
 * client whose role has _IsOwner equal to 1 asks the server for each turret. The listeners are
 * removed when a Fight message arrives, which also loads the model scene, or when OneResult names
 * the local player as the loser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Timers;
using UnityEngine.EventSystems;

/// <summary>
/// 游戏主场景,战场管理器
/// </summary>
public class OneBattleManager : MonoBehaviour
{

    /// <summary>
    /// Every role object created by CreateRole, in creation order, including the local player.
    /// SortTeam and GetSameIDPlayer scan this list.
    /// </summary>
    public List<GameObject> playerLists = new List<GameObject>();
    /// <summary>
    /// Maps a player id to its BattlePlayer. Each receive handler looks the sender up here and
    /// drops the message when the id is absent.
    /// </summary>
    public Dictionary<string, BattlePlayer> _PlayerList = new Dictionary<string, BattlePlayer>();

    /// <summary>
    /// 存放友方的队伍
    /// </summary>
    public List<GameObject> _FriendList = new List<GameObject>();

    /// <summary>
    ///存放敌人的队伍
    /// </summary>
    public List<GameObject> _EnemyList = new List<GameObject>();

    int _Num;
    /// <summary>
    ///时
    /// </summary>
    int hour;
    /// <summary>
    ///分
    /// </summary>
    int minute;
    /// <summary>
    ///秒
    /// </summary>
    int second;

    /// <summary>
    ///毫秒
    /// </summary>
    int millisecond;
    /// <summary>
    /// 时间s
    /// </summary>
    float timeSpend;
    bool _IsTime;

    //开火炮名称
    private int _GunNumber = 10;

    //开火次数
    private List<int> _GunNumList = new List<int>();

    //超过30秒之后，开火计时器
    public static System.Timers.Timer timers = new System.Timers.Timer(30000);
    /// <summary>
    /// Static reference set in Awake, so it points at the manager that woke most recently.
    /// </summary>
    public static OneBattleManager _Instance=null;
    /// <summary>
    /// Appends the 20 wave sizes, which rise from 2 to 6 turrets. Index 0 is used by BackInfoList
    /// and indexes 1 to 19 by RecvTimeNum. The method appends rather than replaces, so calling it
    /// twice would leave 40 entries with the first 20 still at the front.
    /// </summary>
    void SetGunNumList()
    {
        _GunNumList.Add(2);
        _GunNumList.Add(2);
        _GunNumList.Add(3);
        _GunNumList.Add(3);
        _GunNumList.Add(3);
        _GunNumList.Add(4);

        _GunNumList.Add(4);
        _GunNumList.Add(4);
        _GunNumList.Add(4);
        _GunNumList.Add(5);
        _GunNumList.Add(5);
        _GunNumList.Add(5);
        _GunNumList.Add(5);
        _GunNumList.Add(5);
        _GunNumList.Add(6);
        _GunNumList.Add(6);
        _GunNumList.Add(6);
        _GunNumList.Add(6);
        _GunNumList.Add(6);
        _GunNumList.Add(6);


    }
    /// <summary>
    /// Sends the PlayerInfoList request with BackInfoList as its reply callback. It also subscribes
    /// RecvPlayersInfo to PlayerInfo, which unsubscribes itself after building the roles once.
    /// </summary>
    void Awake()
    {
        _Instance = this;
        NetEvent._Instant.SendData(BackInfoList, "PlayerInfoList",1);
        NetMgr._SrvConn._MsgDist.AddListener("PlayerInfo", RecvPlayersInfo);
    }

    /// <summary>
    /// Reply layout is the protocol name, then an int status. Status 0 starts the first wave and
    /// sends Timeing. For example, _GunNumList[0] is 2, so two SendStartFire coroutines begin.
    /// </summary>
    void BackInfoList(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        int isSucceed = protocol.GetInt(start, ref start);
        if (isSucceed == 0)
        {
            SendGunFire(_GunNumList[0]);
            Debug.LogError("执行一次");
            SendTimeing();
        }
    }

    /// <summary>
    /// Sends a bare Timeing message with no reply callback.
    /// </summary>
    public void SendTimeing()
    {
        NetEvent._Instant.SendData("Timeing");
    }
    /// <summary>
    /// SetGunNumList runs before the listeners are added, so RecvTimeNum has the wave sizes ready
    /// when a TimeNum message is handled.
    /// </summary>
    void Start()
    {
        SetGunNumList();
        NetMgr._SrvConn._MsgDist.AddListener("UpdateUnitInfo", RecvUpdateUnitInfo);
        NetMgr._SrvConn._MsgDist.AddListener("Shooting", RecvShooting);
        NetMgr._SrvConn._MsgDist.AddListener("Hit", RecvHit);
        NetMgr._SrvConn._MsgDist.AddListener("BuildCreateItem", RecvBuildCreateItem);
        NetMgr._SrvConn._MsgDist.AddListener("ResetOwnHp", RecvResetOwnHp);
        NetMgr._SrvConn._MsgDist.AddListener("AddHp", RecvAddHp);
        NetMgr._SrvConn._MsgDist.AddListener("CreateFireGun", RecvcCreateFireGun);
        NetMgr._SrvConn._MsgDist.AddListener("PlayerDash", RecvPlayerDash);
        NetMgr._SrvConn._MsgDist.AddListener("OneToOneRoleDie", RecvOneToOneRoleDie);
        NetMgr._SrvConn._MsgDist.AddListener("OneResult", RecvOneResult);
        NetMgr._SrvConn._MsgDist.AddListener("Fight", RecFight);
        NetMgr._SrvConn._MsgDist.AddListener("DestroyFireGun", RecvDestroyFireGun);
        NetMgr._SrvConn._MsgDist.AddListener("StopCreateGun", RecvStopCreateGun);
        NetMgr._SrvConn._MsgDist.AddListener("TimeNum", RecvTimeNum);
        NetMgr._SrvConn._MsgDist.AddListener("OneCollidePosition", RecvOneCollidePosition);
        NetMgr._SrvConn._MsgDist.AddListener("OneCollidePos", RecvOneCollidePos);
    }


    /// <summary>
    /// 收到战斗结束协议，移除监听并返回场景
    /// </summary>
    /// <param name="protocol"></param>
    void RecFight(ProtocolBase protocol)
    {
        // Emptying the schedule makes any later index into _GunNumList throw instead of starting a
        // wave.
        _GunNumList.Clear();

        // RecFight removes its own listener first, so a second Fight message does not run the
        // teardown or the scene load again. StopCreateGun stays registered.
        NetMgr._SrvConn._MsgDist.DelListenter("Fight", RecFight);
        NetMgr._SrvConn._MsgDist.DelListenter("UpdateUnitInfo", RecvUpdateUnitInfo);
        NetMgr._SrvConn._MsgDist.DelListenter("AddHp", RecvAddHp);
        NetMgr._SrvConn._MsgDist.DelListenter("Shooting", RecvShooting);
        NetMgr._SrvConn._MsgDist.DelListenter("Hit", RecvHit);
        NetMgr._SrvConn._MsgDist.DelListenter("OneCollidePosition", RecvOneCollidePosition);
        NetMgr._SrvConn._MsgDist.DelListenter("OneCollidePos", RecvOneCollidePos);
        NetMgr._SrvConn._MsgDist.DelListenter("BuildCreateItem", RecvBuildCreateItem);
        NetMgr._SrvConn._MsgDist.DelListenter("ResetOwnHp", RecvResetOwnHp);
        NetMgr._SrvConn._MsgDist.DelListenter("CreateFireGun", RecvcCreateFireGun);
        NetMgr._SrvConn._MsgDist.DelListenter("PlayerDash", RecvPlayerDash);
        NetMgr._SrvConn._MsgDist.DelListenter("OneToOneRoleDie", RecvOneToOneRoleDie);

        NetMgr._SrvConn._MsgDist.DelListenter("DestroyFireGun", RecvDestroyFireGun);
        NetMgr._SrvConn._MsgDist.DelListenter("OneResult", RecvOneResult);
        NetMgr._SrvConn._MsgDist.DelListenter("TimeNum", RecvTimeNum);
        // Returns to the scene whose name is held in GameMag._ModelSceneName.
        UnityEngine.SceneManagement.SceneManager.LoadScene(GameMag._Instant._ModelSceneName);

    }


    /// <summary>
    /// 时间走到固定数据段参数发射火炮
    /// </summary>
    /// <param name="protocolBase"></param>
    public void RecvTimeNum(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        int secondNum = protocol.GetInt(start, ref start);
        // The tick value picks the wave. Tick 1 uses index 1. Multiples of 3 from 3 to 54 use
        // index secondNum / 3 + 1; for example, 54 / 3 + 1 = 19.
        switch (secondNum)
        {
            case 1:
                SendGunFire(_GunNumList[1]);
                Debug.LogError("十秒");
                break;
            case 3:
                SendGunFire(_GunNumList[2]);
                Debug.LogError("三十秒");
                break;
            case 6:
                SendGunFire(_GunNumList[3]);
                Debug.LogError("一分钟");
                break;
            case 9:
                SendGunFire(_GunNumList[4]);
                break;
            case 12:
                SendGunFire(_GunNumList[5]);
                break;
            case 15:
                SendGunFire(_GunNumList[6]);
                break;
            case 18:
                SendGunFire(_GunNumList[7]);
                break;
            case 21:
                SendGunFire(_GunNumList[8]);
                break;
            case 24:
                SendGunFire(_GunNumList[9]);
                break;
            case 27:
                SendGunFire(_GunNumList[10]);
                break;
            case 30:
                SendGunFire(_GunNumList[11]);
                break;
            case 33:
                SendGunFire(_GunNumList[12]);
                break;
            case 36:
                SendGunFire(_GunNumList[13]);
                break;
            case 39:
                SendGunFire(_GunNumList[14]);
                break;
            case 42:
                SendGunFire(_GunNumList[15]);
                break;
            case 45:
                SendGunFire(_GunNumList[16]);
                break;
            case 48:
                SendGunFire(_GunNumList[17]);
                break;
            case 51:
                SendGunFire(_GunNumList[18]);
                break;
            case 54:
                SendGunFire(_GunNumList[19]);
                break;
                // Other values use the last wave only when divisible by 3. For example, 57 and 60
                // each give _GunNumList[19], which is 6 turrets, and 0 also lands here. Values
                // such as 58 start nothing.
                default:
                if (secondNum%3==0)
                {
                    SendGunFire(_GunNumList[19]);
                    Debug.LogError("9分钟之后****");
                }
                break;

        }
    }


    /// <summary>
    /// 时间到达一定数值关闭发射火炮的计时器
    /// </summary>
    /// <param name="protocolBase"></param>
    public void RecvStopCreateGun(ProtocolBase protocolBase)
    {
        // Destroys the pooled objects, empties the pool table and the wave schedule, and stops the
        // static timer. After this, a TimeNum tick that reaches SendGunFire throws on the empty
        // list.
        ObjectPool.GetInstance().DestroyAll();
            ObjectPool.GetInstance()._Pools.Clear();
        _GunNumList.Clear();
        timers.Stop();
    }

    /// <summary>
    /// Starts one coroutine per turret, all at once. Their server requests therefore go out
    /// together about 1.1 seconds later.
    /// </summary>
    public void SendGunFire(int num)
    {
        for (int i = 0; i < num; i++)
        {
            StartCoroutine(SendStartFire());
        }
    }

    //发射火炮
    IEnumerator SendStartFire()
    {

        // The ownership check runs after the first wait and reads GameMag._RoleObj, which
        // CreateRole sets only for the local player. A client whose role has _IsOwner other than 1
        // stops here and sends nothing.
        yield return new WaitForSeconds(1.0f);
        if (GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner != 1)
        {
            yield break;
        }
        yield return new WaitForSeconds(0.1f);
        // The server's reply to IsCreateFireGun goes to OnBackIsCreateFireGun.
        NetEvent._Instant.SendData(OnBackIsCreateFireGun, "IsCreateFireGun");
    }

    /// <summary>
    /// 检查是否可以创建火炮
    /// </summary>
    /// <param name="protocolBase"></param>
    public void OnBackIsCreateFireGun(ProtocolBase protocolBase)
    {
        // Reply layout is the protocol name, then an int status. Status 0 sends CreateFireGun with
        // the argument 1.
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        int isSucceed = protocol.GetInt(start, ref start);
        if (isSucceed == 0)
        {
            NetEvent._Instant.SendData("CreateFireGun", 1);
        }

    }
    /// <summary>
    /// 碰撞位置,玩家和玩家之间的碰撞
    /// </summary>
    /// <param name="protocol"></param>
    public void RecvOneCollidePosition(ProtocolBase protocolBase)
    {
        // Message layout is the protocol name, the player id, then position x, y and z. The whole
        // message is read before the id is checked.
        int start = 0;
        Vector3 playerInfo;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);

        string id = protocol.GetString(start, ref start);
        playerInfo.x = protocol.GetFloat(start, ref start);
        playerInfo.y = protocol.GetFloat(start, ref start);
        playerInfo.z = protocol.GetFloat(start, ref start);

        if (!_PlayerList.ContainsKey(id))
        {
            return;
        }
        BattlePlayer player = _PlayerList[id];
        player._Player.OneToColliderPosition(playerInfo);
    }


    /// <summary>
    /// Same layout and id check as RecvOneCollidePosition, but the position goes to
    /// OneToColliderPos instead of OneToColliderPosition.
    /// </summary>
    public void RecvOneCollidePos(ProtocolBase protocolBase)
    {
        int start = 0;
        Vector3 playerInfo;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);

        string id = protocol.GetString(start, ref start);
        playerInfo.x = protocol.GetFloat(start, ref start);
        playerInfo.y = protocol.GetFloat(start, ref start);
        playerInfo.z = protocol.GetFloat(start, ref start);

        if (!_PlayerList.ContainsKey(id))
        {
            return;
        }

        BattlePlayer player = _PlayerList[id];
        player._Player.OneToColliderPos(playerInfo);

    }

    /// <summary>
    /// RecvOneResult removes its own listener first, so only the first OneResult is handled. Layout
    /// is the protocol name, an int, then the loser's id.
    /// </summary>
    public void RecvOneResult(ProtocolBase protocolBase)
    {
        NetMgr._SrvConn._MsgDist.DelListenter("OneResult", RecvOneResult);
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        int show = protocol.GetInt(start, ref start);
        string loserId = protocol.GetString(start, ref start);
        BattlePlayer player = _PlayerList[loserId];

        // Only the loser's client continues. The winner returns here and keeps every other
        // listener registered.
        if (loserId!=GameMag._Instant._Id)
        {

            return;
        }
    
        // Does the same cleanup as RecvStopCreateGun, then removes the battle listeners. Fight,
        // StopCreateGun and the spent OneResult are not removed here, so a later Fight message
        // still loads the model scene.
        _GunNumList.Clear();
        ObjectPool.GetInstance().DestroyAll();
        ObjectPool.GetInstance()._Pools.Clear();
        timers.Stop();
        NetMgr._SrvConn._MsgDist.DelListenter("UpdateUnitInfo", RecvUpdateUnitInfo);
        NetMgr._SrvConn._MsgDist.DelListenter("CreateFireGun", RecvcCreateFireGun);
        NetMgr._SrvConn._MsgDist.DelListenter("AddHp", RecvAddHp);
        NetMgr._SrvConn._MsgDist.DelListenter("Shooting", RecvShooting);
        NetMgr._SrvConn._MsgDist.DelListenter("Hit", RecvHit);
        NetMgr._SrvConn._MsgDist.DelListenter("OneCollidePosition", RecvOneCollidePosition);
        NetMgr._SrvConn._MsgDist.DelListenter("OneCollidePos", RecvOneCollidePos);
        NetMgr._SrvConn._MsgDist.DelListenter("BuildCreateItem", RecvBuildCreateItem);
        NetMgr._SrvConn._MsgDist.DelListenter("ResetOwnHp", RecvResetOwnHp);
        NetMgr._SrvConn._MsgDist.DelListenter("PlayerDash", RecvPlayerDash);
        NetMgr._SrvConn._MsgDist.DelListenter("OneToOneRoleDie", RecvOneToOneRoleDie);

        NetMgr._SrvConn._MsgDist.DelListenter("DestroyFireGun", RecvDestroyFireGun);


        NetMgr._SrvConn._MsgDist.DelListenter("TimeNum", RecvTimeNum);
    }



    /// <summary>
    /// 获取和传过来的id相同的对象
    /// </summary>
    /// <param name="id">服务器传过来的id</param>
    /// <returns></returns>
    public GameObject GetSameIDPlayer(string id)
    {
        if (playerLists.Count > 0)
        {
            for (int i = 0; i < playerLists.Count; i++)
            {
                if (playerLists[i].GetComponent<Player>()._Id == id)
                {
                    return playerLists[i];
                }
            }

        }
        return null;
    }



    /// <summary>
    /// 获取
    /// </summary>
    /// <param name="isfriend"></param>
    /// <param name="id"></param>
    /// <returns></returns>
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

    //创建所有玩家
    public void RecvPlayersInfo(ProtocolBase protocolBase)
    {

        // Unsubscribing first means only the first PlayerInfo message builds roles. Later copies
        // are ignored instead of creating duplicates.
        NetMgr._SrvConn._MsgDist.DelListenter("PlayerInfo", RecvPlayersInfo);

        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);

        // After the count, each player entry holds: id, team, owner flag, x, z, then seven
        // appearance strings (face, hair, hat, skin, weapon, back accessory, overhead accessory),
        // then a float hp.
        int count = protocol.GetInt(start, ref start);

        Vector3 position;
        Vector3 euler = new Vector3(0, 0, 0);
        for (int i = 0; i < count; i++)
        {
            Debug.LogError("创建玩家");
            string id = protocol.GetString(start, ref start);
            int team = protocol.GetInt(start, ref start);
            int isowner = protocol.GetInt(start, ref start);
            position.x = protocol.GetFloat(start, ref start);
            // The message carries no height, so every role is placed at y = 0 with zero rotation.
            position.y = 0;
            position.z= protocol.GetFloat(start, ref start);
            string face = protocol.GetString(start, ref start);
            string hair = protocol.GetString(start, ref start);
            string hat = protocol.GetString(start, ref start);
            string skin = protocol.GetString(start, ref start);
            string weapon = protocol.GetString(start, ref start);
            string backacc = protocol.GetString(start, ref start);
            string overheadacc = protocol.GetString(start, ref start);
            float hp = protocol.GetFloat(start, ref start);

            // CreateRole takes weapon after overheadacc, while the message sends it before
            // backacc. The arguments are reordered here to match.
            CreateRole(id, team, isowner, position, euler, face, hair, hat, skin, backacc, overheadacc, weapon,hp);

        }
        // Sorting waits until every role exists, because GameMag._Team is set only when CreateRole
        // reaches the local id. Sorting inside the loop could compare against a team that is not
        // set yet.
        SortTeam();

        // The panels get the sorted lists. The last call needs GameMag._RoleObj, which is set only
        // if the local id appeared in this message.
        MinMapPanelManager._Instance.SetInitialize(_FriendList, _EnemyList);
        GameMainPanelManager._Instance.SetPlayersInitialize(_FriendList, _EnemyList);
        GameMainPanelManager._Instance.SetCurrentPlayerInitialize(GameMag._Instant._RoleObj.GetComponent<Player>());
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    /// <param name="playerName">玩家id</param>
    /// <param name="team">所属队伍</param>
    /// <param name="isOwner">是否是主控端</param>
    /// <param name="pos">创建玩家位置</param>
    /// <param name="rot">创建玩家的所需要旋转</param>
    public void CreateRole(string playerName, int team, int isOwner, Vector3 pos, Vector3 rot, string face, string hair, string hat, string skin, string backacc, string overheadacc, string weapon,float hp)
    {
        // Each role is an instance of the PlayerManger prefab, placed at pos with rotation rot.
        GameObject playerPrefab = PrefableManager._Instance.LoadPrefabsPlayer("PlayerManger");
        GameObject playerObj = Instantiate(playerPrefab, pos, Quaternion.Euler(rot));
        // The skin step always passes Empty_Weapon as the weapon. The weapon parameter feeds only
        // this method's own code.
        CreateSkin(playerObj, "Empty_Weapon", hair, hat, face, skin, backacc, overheadacc);    //创建皮肤需要放在player属性生成之前创建

        // The object joins playerLists before it is named or registered, so the list and the
        // dictionary are filled in different steps.
        playerLists.Add(playerObj);

        playerObj.name = playerName;
        BattlePlayer player = new BattlePlayer();
        player._Player = playerObj.GetComponent<Player>();
        player._Camp = team;


        // Dictionary.Add throws on a duplicate id, but by that point the duplicate object has
        // already been instantiated and added to playerLists.
        _PlayerList.Add(playerName, player);

        //id与当前玩家相同说明是当前玩家
        if (playerName == GameMag._Instant._Id)
        {
            // Stored as a string because SortTeam compares each player's team.ToString() against
            // this value.
            GameMag._Instant._Team = team.ToString();

            // Setting _RoleObj here is what lets SendStartFire and RecvPlayersInfo find the local
            // role.
            GameMag._Instant._RoleObj = playerObj;


            //属性初始化
            player._Player._CtrlType = Player.CtrlType.playerRo;
            player._Player._Id = playerName;
            player._Player._Team = team;

            player._Player._IsOwner = isOwner;

            player._Player._PlayerHp = hp;

            //武器属性更新
            player._Player.SetAttribute();

            //摄像机得到目标对象
            CamerManager camera = Camera.main.gameObject.GetComponent<CamerManager>();
            // The main camera follows only the local player's role.
            camera.SetTarget(player._Player.gameObject);
        }
        else
        {
            //角色控制模式为网络控制
            player._Player._CtrlType = Player.CtrlType.Net;
            // InitNetCtrl runs before the id, team, owner flag and hp are assigned, so it cannot
            // depend on those values.
            player._Player.InitNetCtrl();

            //属性初始化
            player._Player._Id = playerName;
            player._Player._Team = team;

            player._Player._IsOwner = isOwner;

            player._Player._PlayerHp = hp;
            //武器属性更新
            player._Player.SetAttribute();
            //冻结刚体的位置和旋转
            player._Player.GetComponent<Rigidbody>().constraints= RigidbodyConstraints.FreezeAll;

        }


    }

    /// <summary>
    /// An empty string skips that part. The hat and overheadacc branches both write
    /// _PlayerParts._OverHeadAcc, so when both are given, the overhead accessory's reference
    /// replaces the hat's.
    /// </summary>
    private void CreateSkin(GameObject obj, string weapon, string hair, string hat, string face, string skin, string backacc, string overheadacc)
    {

        PlayerOptions options = obj.GetComponent<PlayerOptions>();


        // The weapon is loaded under the right-hand mount, then FindMatchWeapon is called with
        // false and the same name.
        options._PlayerParts._Weapon = PrefableManager._Instance.LoadPrefabsRoleWeap(weapon, options._RightHand);
        ObjectsList._Instance.FindMatchWeapon(false,weapon, options);


        if (!hair.Equals(string.Empty))
        {
            options._PlayerParts._Hair = PrefableManager._Instance.LoadPrefabsRoleHair(hair, options._OverHead);
        }
        if (!hat.Equals(string.Empty))
        {
            options._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleHat(hat, options._OverHead);
        }
        if (!face.Equals(string.Empty))
        {
            options._Face.material = PrefableManager._Instance.LoadPrefabsRoleFace(face);
        }
        if (!skin.Equals(string.Empty))
        {
            options._Skin.material = PrefableManager._Instance.LoadPrefabsRoleSkin(skin);
            // The cloth match runs only when a skin name is given, right after the skin material
            // is set.
            ObjectsList._Instance.FindMatchCloth(false,skin, options);
        }

        if (!backacc.Equals(string.Empty))
        {
            options._PlayerParts._BackAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(backacc, options._Back);
        }

        if (!overheadacc.Equals(string.Empty))
        {
            options._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(overheadacc, options._OverHead);
        }


    }
    //将队伍分离
    private void SortTeam()
    {
        for (int i = 0; i < playerLists.Count; i++)
        {
            if (playerLists[i].GetComponent<Player>()._Id != GameMag._Instant._Id)
            {
                if (playerLists[i].GetComponent<Player>()._Team.ToString() == GameMag._Instant._Team)
                {
                    _FriendList.Add(playerLists[i]);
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
                playerLists[i].transform.Find("MissRange/New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Other/Friend", typeof(Sprite)) as Sprite;
                playerLists[i].transform.Find("MiniMapSprite/New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Other/Friend", typeof(Sprite)) as Sprite;

            }


        }

    }
    //收到更新位置协议
    void RecvUpdateUnitInfo(ProtocolBase protocolBase)
    {

        // Message layout is the protocol name, the id, position x, y and z, then Euler angles x, y
        // and z.
        int start = 0;
        ProtocolBytes proto = (ProtocolBytes)protocolBase;
        string protoName = proto.GetString(start, ref start);

        string id = proto.GetString(start, ref start);
        Vector3 newPos;
        Vector3 newEuler;
        newPos.x = proto.GetFloat(start, ref start);
        newPos.y = proto.GetFloat(start, ref start);
        newPos.z = proto.GetFloat(start, ref start);

        newEuler.x = proto.GetFloat(start, ref start);
        newEuler.y = proto.GetFloat(start, ref start);
        newEuler.z = proto.GetFloat(start, ref start);

        if (!_PlayerList.ContainsKey(id))
        {
            Debug.Log("[RecvUpdateUnit info id == null ]");
            return;

        }

        BattlePlayer player = _PlayerList[id];
        // The local player's role never takes its position from the network. Only remote roles are
        // moved, through NetForecastInfo.
        if (id == GameMag._Instant._Id)
        {
            return;
        }
        player._Player.NetForecastInfo(newPos, newEuler);
    }
    //收到发射子弹的协议
    void RecvShooting(ProtocolBase protocolBase)
    {
        // Message layout is the protocol name, shooter id, team, position, rotation, then the
        // bullet type. The team from the message goes to OneNetShoot unchanged.
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        string id = protocol.GetString(start, ref start);
        int team = protocol.GetInt(start, ref start);
        string bulletType = string.Empty;
        Vector3 bulletPos;
        bulletPos.x = protocol.GetFloat(start, ref start);
        bulletPos.y = protocol.GetFloat(start, ref start);
        bulletPos.z= protocol.GetFloat(start, ref start);

        Vector3 bulletRot;

        bulletRot.x = protocol.GetFloat(start, ref start);
        bulletRot.y = protocol.GetFloat(start, ref start);
        bulletRot.z = protocol.GetFloat(start, ref start);
        // bulletType comes after the rotation in the message, and the read order must follow it.
        bulletType = protocol.GetString(start, ref start);
        if (!_PlayerList.ContainsKey(id))
        {
            return;
        }
        BattlePlayer player = _PlayerList[id];
        player._Player.OneNetShoot(bulletPos, bulletRot, bulletType, team, id);
    }

    //收到减血的协议
    void RecvHit(ProtocolBase protocolBase)
    {
        // Message layout is the protocol name, shooter id, target id, then a float damage. Only
        // the target takes damage; the shooter id is only checked.
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        string shooterId = protocol.GetString(start, ref start);
        string targetId = protocol.GetString(start, ref start);
        float damage = protocol.GetFloat(start, ref start);

        // Both ids must be known or the hit is dropped.
        if (!_PlayerList.ContainsKey(shooterId) || !_PlayerList.ContainsKey(targetId))
        {
            return;
        }
        BattlePlayer player = _PlayerList[targetId];

        player._Player.NetDamage(damage);
    }
    //创建物品
    void RecvBuildCreateItem(ProtocolBase protocolBase)
    {
        // Message layout is the protocol name, owner id, item name, position, then rotation. The
        // item is created through the owner's Player.
        int start = 0;
        Vector3 playerPos, playerRot;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        string id = protocol.GetString(start, ref start);
        string Itemname = protocol.GetString(start, ref start);
        playerPos.x = protocol.GetFloat(start, ref start);
        playerPos.y = protocol.GetFloat(start, ref start);
        playerPos.z = protocol.GetFloat(start, ref start);

        playerRot.x = protocol.GetFloat(start, ref start);
        playerRot.y = protocol.GetFloat(start, ref start);
        playerRot.z = protocol.GetFloat(start, ref start);

        if (!_PlayerList.ContainsKey(id))
        {
            return;
        }
        BattlePlayer player = _PlayerList[id];
        player._Player.NetCreateItem(Itemname, playerPos, playerRot);


    }
    //收到同步血量的协议
    public void RecvResetOwnHp(ProtocolBase protocol)
    {
        // Message layout is the protocol name, the sender's id, then an int result.
        int start = 0;
        ProtocolBytes proto = (ProtocolBytes)protocol;
        string protoName = proto.GetString(start, ref start);
        //攻击者
        string transmitterID = proto.GetString(start, ref start);
        int result = proto.GetInt(start, ref start);



        if (!_PlayerList.ContainsKey(transmitterID))
        {
            return;
        }
        BattlePlayer transmitter = _PlayerList[transmitterID];

    }

    //自动回血协议
    private void RecvAddHp(ProtocolBase protocolBase)
    {
        // Message layout is the protocol name, id, an int hp, then a flag. Flag 0 passes false to
        // AddHP and any other value passes true.
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        string id = protocol.GetString(start, ref start);
        int hp = protocol.GetInt(start, ref start);
        int isAddHp = protocol.GetInt(start, ref start);
        if (!_PlayerList.ContainsKey(id))
        {
            return;
        }
        BattlePlayer player = _PlayerList[id];
        if (isAddHp == 0)
        {
            player._Player.AddHP(hp, false);
        }
        else
        {
            player._Player.AddHP(hp, true);
        }
    }

    //收到玩家冲刺的协议
    public void RecvPlayerDash(ProtocolBase protocolBase)
    {
        // Passes the float dash value from the message to the named player's Dash.
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        string id = protocol.GetString(start, ref start);
        float dash = protocol.GetFloat(start, ref start);

        if (!_PlayerList.ContainsKey(id))
        {
            return;
        }
        BattlePlayer player = _PlayerList[id];
        player._Player.Dash(dash);
    }

    //收到生成火炮位置的协议
    public void RecvcCreateFireGun(ProtocolBase protocolBase)
    {
        // Only x and z come from the message. Every turret sits at y = -0.9 with zero rotation and
        // is taken from the object pool.
        int start = 0;
        Vector3 gunPos;
        Vector3 gunRot = new Vector3(0, 0, 0);
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        gunPos.x = protocol.GetFloat(start, ref start);
        gunPos.y = -0.9f;
        gunPos.z= protocol.GetFloat(start, ref start);
       
        GameObject turretPrefab = PrefableManager._Instance.LoadPrefabsFireGun("Turret");
        GameObject turret = ObjectPool.GetInstance().SwpanObject(turretPrefab, gunPos, Quaternion.Euler(gunRot));
        // Names run gun_10, gun_11 and so on, counting per manager. RecvDestroyFireGun finds a
        // turret by this name.
        turret.name = string.Format("{0}{1}", "gun_", _GunNumber);
        _GunNumber++;
        Debug.LogError("创建火炮***");
    }

    /// <summary>
    /// 一对一角色死亡
    /// </summary>
    /// <param name="protocolBase"></param>
    public void RecvOneToOneRoleDie(ProtocolBase protocolBase)
    {
        // Message layout is the protocol name, id, three ints, then the int allDead. The owner
        // flag and death values are read only to reach allDead.
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        string id = protocol.GetString(start, ref start);
        int isOwner = protocol.GetInt(start, ref start);
        //角色死亡标志
        int IsDie = protocol.GetInt(start, ref start);
        int dieValue = protocol.GetInt(start, ref start);

          // 2 once every player has died. It shows the local player's OnShowClickAgain prompt, and
          // that happens before the id checks, so it also runs when the local player is the one who died.
          int allDead = protocol.GetInt(start, ref start);//只有一方死亡


 


            // Loops over _PlayerList to find the local player's entry.
            foreach (var battlePlayer in _PlayerList.Values)
            {
                if(battlePlayer._Player._Id == GameMag._Instant._Id && allDead == 2)
                {
                    battlePlayer._Player.OnShowClickAgain();
                }
             }



        //设置独立死亡
        if (!_PlayerList.ContainsKey(id))
        {
            return;
        }

        // The local player's own death goes no further here. Only remote deaths run the owner
        // transfer and NetRoleDie.
        if (id == GameMag._Instant._Id)
        {
            return;
        }
        BattlePlayer player = _PlayerList[id];

        //网络角色死亡所有者转移
        if (player._Player._IsOwner == 1)
        {
            foreach (var battlePlayer in _PlayerList.Values)
            {
                if (battlePlayer._Player._Id != id)
                {
                    battlePlayer._Player._IsOwner = 1;
                }
            }
        }

        // NetRoleDie gets the role's PlayerRotation child, or null if that child is missing.
        player._Player.NetRoleDie(player._Player.transform.Find("PlayerRotation"));


    }



    private void RecvDestroyFireGun(ProtocolBase protocolBase)
    {
        // Message layout is the protocol name, an id, then the turret name. Only the name is used.
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        string id = protocol.GetString(start, ref start);
        string GunName = protocol.GetString(start, ref start);

        // GameObject.Find returns the first active object with this name, or null when the turret is
        // pooled or gone. The turret is flagged as down here and not destroyed.
        GameObject gun = GameObject.Find(GunName);
        if (gun != null)
            gun.GetComponent<EmitTurret>()._IsGunDown = true;
    }
}
