/*
 * Controls one player character in a networked battle. The local player (CtrlType.playerRo) is
 * steered by three on-screen joysticks and some keypad debug keys, while a Net-controlled copy
 * only eases toward the pose that NetForecastInfo stores. Joystick callbacks set the _IsMove,
 * _IsRota and _IsShoot flags and the target rotations. Update turns the rotation and shooting
 * flags into actions and sends the pose every frame, and FixedUpdate applies movement. All health
 * changes go through PlayerLife, timed states are handed to PlayerBuff, and skill and dash
 * cooldowns run as one-second coroutines that MissRange shortens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  玩家脚本
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Child pivot that carries the visible facing; shooting direction and the network rotation
    /// used by NetUpdate both act on it rather than on the root transform.
    /// </summary>
    private Transform _PlayerRotation;
    private Transform _ShootPosition;  //子弹发射点
    private Transform _SuperSkillPosition;//超级子弹的发射点

    public AnimatorManager _PlayerAM;

    /// <summary>
    /// Looked up by name under EasyTouchControlsCanvas in Start, so the scene must contain that
    /// canvas with all three joysticks or Start throws.
    /// </summary>
    private ETCJoystick _Movejoystick;
    private ETCJoystick _Rotationjoystick;
    private ETCJoystick _Skilljoystick; //技能T台轮盘

    private Vector3 _Vector;
    /// <summary>
    /// Separate scene object found by name; its rotation only stores the current move direction,
    /// which PlayerMove reads as the forward vector to travel along.
    /// </summary>
    private Transform _FackPR; //假角色，控制移动方向
    /// <summary>
    /// Start and target of the aim turn; PlayerRotation blends between them, and
    /// JoystickHandlerRotation refreshes both on each joystick event.
    /// </summary>
    private Quaternion _Rota;
    private Quaternion _RotaFinal;

    private bool _IsMove;//是否移动
    private bool _IsRota;//是否旋转
    private bool _IsShoot;//是否发射

    private PlayerOptions _PlayerOptions;

    public Weapon _Weapon;//武器
    public PlayerState _PlayerState;//玩家胜状态的类
    public Level _Level; //普通子弹等级

    public delegate void ShootItem(Transform pos,Quaternion qua);
    /// <summary>
    /// Invoked by PlayerItem with the shoot point and facing; whatever is assigned here decides
    /// what the current item does.
    /// </summary>
    public ShootItem _ShootItem; //发射道具

    public enum CtrlType
    {
        None,
        Computer,
        Net,
        playerRo,
    }
    /// <summary>
    /// Update and FixedUpdate branch on this: playerRo runs local input, sending and movement, Net
    /// only runs NetUpdate, and Computer passes through an empty handler.
    /// </summary>
    public CtrlType _CtrlType = CtrlType.playerRo;

    /// <summary>
    /// The literal "NULL" (or an empty string) means the player holds no item; PlayerItem refuses
    /// to fire in that case.
    /// </summary>
    public string _Item = "NULL";//道具名称
    private PlayerBuff _PlayerBuff;

    public string _Id;//角色ID

    public int _Team; //角色的队伍
    public int _IsOwner;//是否为房主

    public int _MissRangeNum; //擦弹次数
    public int _ItemNum; //道具数

    public float _MoveSpeed; //角色移动速度
    public float _PlayerHp;//角色HP
    /// <summary>
    /// Seconds left on the super-bullet cooldown; it is refilled from the weapon's super bullet
    /// ShootSpeed and lowered by the cooldown coroutine, MissRange and the Keypad4 key.
    /// </summary>
    public float _CDtimer; //冷却时间
    public bool _IsCD;

    private string _AudioMoveName = "FootStep";//移动脚步踩地面声音
    private float _DashKeepTime = 0.5f;//冲刺持续时间
    /// <summary>
    /// Counted down by CoolingDownDashIE, which first resets it to _DashCDTime, so lowering it
    /// outside a running dash cooldown has no lasting effect.
    /// </summary>
    private float _DashCDTimer; // 冲刺技能倒计时
    private float _DashCDTime = 6.0f; // 冲刺技能CD
    private bool _IsCDDash; //是否冲刺技能CD

    private float _LastSendInfoTime = float.MinValue; //上次同步时间
    /// <summary>
    /// Interpolation factor for NetUpdate; at 1 a Lerp returns its end value, so remote players
    /// jump straight to the stored pose each frame.
    /// </summary>
    private float _Delta = 1; //用于插值运算
    private float _LastRecvInfoTime = float.MinValue;//上次收到广播数据的时间
    private Vector3 _LPos, _LRot; //上一个坐标
    private Vector3 _FPos, _FRot; //预测坐标
    private bool _IsKeyboardMove;//是否按下键盘WSAD

    /// <summary>
    /// MoveTo only moves the player while this is false; OneToColliderPosition clears it and
    /// arrival sets it again.
    /// </summary>
    private bool _IsOver = true;
    private Vector3 _Target = Vector3.zero;

    /// <summary>
    /// Spawns a bullet prefab that another client reported and stamps it with that shooter's id and
    /// team.
    /// </summary>
    public void NetShoot(Vector3 pos, Vector3 rot,string bulletType,int team,string id)
    {
        GameObject bulletPrefab = PrefableManager._Instance.LoadPrefabsBullet(bulletType);
        GameObject bullet = Instantiate(bulletPrefab, pos, Quaternion.Euler(rot));
        bullet.GetComponent<BulletData>()._ID = id;
        bullet.GetComponent<BulletData>()._Team = team;
    }
    /// <summary>
    /// Same as NetShoot except that the bullet's team is always set to 6.
    /// </summary>
    public void OneNetShoot(Vector3 pos, Vector3 rot, string bulletType, int team, string id)
    {
        GameObject bulletPrefab = PrefableManager._Instance.LoadPrefabsBullet(bulletType);
        GameObject bullet = Instantiate(bulletPrefab, pos, Quaternion.Euler(rot));
        bullet.GetComponent<BulletData>()._ID = id;
        bullet.GetComponent<BulletData>()._Team = 6;
    }
    ///生成道具
    public void NetCreateItem(string itemName,Vector3 pos,Vector3 rot)
    {
        GameObject itemgo = PrefableManager._Instance.LoadPrefabsItem(itemName);
        Instantiate(itemgo, pos, Quaternion.Euler(rot));
    }

    public void NetRoleDie(Transform tran)
    {
        // Tips the given transform 90 degrees about its local X axis; each call adds another 90.
        tran.Rotate(90, 0, 0);
    }
    void Start()
    {
        // Resets any item name set in the Inspector back to the empty-item marker.
        _Item = "NULL";

        _PlayerRotation = transform.Find("PlayerRotation").transform;
        _ShootPosition = _PlayerRotation.Find("ShootPosition").transform;

        _PlayerBuff = GetComponent<PlayerBuff>();

        _Movejoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Move Joystick").GetComponent<ETCJoystick>();
        _Rotationjoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Rotation Joystick").GetComponent<ETCJoystick>();
        _Skilljoystick = GameObject.Find("EasyTouchControlsCanvas").transform.Find("Skill Joystick").GetComponent<ETCJoystick>();

        // Each joystick direction event re-reads the stick axes, so moving and aiming update
        // continuously while the stick is held; the end events clear the flags.
        _Movejoystick.onMoveEnd.AddListener(() => { onMoveEnd(); });
        _Movejoystick.OnPressLeft.AddListener(() => { JoystickHandlerMoving(); });
        _Movejoystick.OnPressRight.AddListener(() => { JoystickHandlerMoving(); });
        _Movejoystick.OnPressUp.AddListener(() => { JoystickHandlerMoving(); });
        _Movejoystick.OnPressDown.AddListener(() => { JoystickHandlerMoving(); });

        _Rotationjoystick.onMoveEnd.AddListener(() => { onRotationEnd(); });
        _Rotationjoystick.OnPressLeft.AddListener(() => { JoystickHandlerRotation(); });
        _Rotationjoystick.OnPressRight.AddListener(() => { JoystickHandlerRotation(); });
        _Rotationjoystick.OnPressUp.AddListener(() => { JoystickHandlerRotation(); });
        _Rotationjoystick.OnPressDown.AddListener(() => { JoystickHandlerRotation(); });
        _Rotationjoystick.onTouchStart.AddListener(() => { JoystickHandlerShoot(); });

        _FackPR = GameObject.Find("FackPlayerRotation").transform;

        // SwitchSkillArea reads _Weapon, so for the local player SetAttribute has to run before
        // Start.
        if (_CtrlType == CtrlType.playerRo)
        {
            SwitchSkillArea();
        }
    }

    /// <summary>
    /// Per-frame local input: aim and shoot while alive, then send position and rotation to the
    /// server every frame even when dead, then handle keyboard and debug keys.
    /// </summary>
    public void PlayerCtrl()
    {
        if (_CtrlType != CtrlType.playerRo)
        {
            return;
        }
        if (!_PlayerState._IsDie)
        {
            PlayerRotation();
            PlayerShoot();
        }
        //发送
        SendUnitInfo();
        _LastSendInfoTime = Time.time;

        /// WSAD移动
        if (Input.GetKeyDown(KeyCode.Keypad9))
        {
            this._IsKeyboardMove = true;
        }
        if (this._IsKeyboardMove)
        {
            // Two-key diagonals are checked before single keys and normalised, so (1,0,1) becomes
            // length 1 and diagonal speed equals straight speed; with speed 5, buff 1 and a 0.02 s
            // frame the player moves 0.1 units either way. W with S falls through to plain W.
            if (Input.GetKey("w") && Input.GetKey("d"))
            {
                Vector3 vector = new Vector3(1, 0, 1);
                transform.Translate(vector.normalized * this._MoveSpeed * Time.deltaTime * this._PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("d") && Input.GetKey("s"))
            {
                Vector3 vector = new Vector3(1, 0, -1);
                transform.Translate(vector.normalized * this._MoveSpeed * Time.deltaTime * this._PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("a") && Input.GetKey("w"))
            {
                Vector3 vector = new Vector3(-1, 0, 1);
                transform.Translate(vector.normalized * this._MoveSpeed * Time.deltaTime * this._PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("s") && Input.GetKey("a"))
            {
                Vector3 vector = new Vector3(-1, 0, -1);
                transform.Translate(vector.normalized * this._MoveSpeed * Time.deltaTime * this._PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("w"))
            {
                transform.Translate(Vector3.forward * this._MoveSpeed * Time.deltaTime * this._PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("s"))
            {
                transform.Translate(Vector3.back * this._MoveSpeed * Time.deltaTime * this._PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("a"))
            {
                transform.Translate(Vector3.left * this._MoveSpeed * Time.deltaTime * this._PlayerState._BuffMoveSpeed);
            }
            else if (Input.GetKey("d"))
            {
                transform.Translate(Vector3.right * this._MoveSpeed * Time.deltaTime * this._PlayerState._BuffMoveSpeed);
            }
        }

        // Debug keys: Keypad1 to 3 pick the normal bullet level used by PlayerShoot.
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            _Level = Level.Level1;
        }
        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            _Level = Level.Level2;
        }
        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            _Level = Level.Level3;
        }

        // Debug shortcut that cuts 20 seconds from the super cooldown, enough to end most running
        // cooldowns on their next one-second tick.
        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            Debug.LogError("擦弹成功");
            _CDtimer -= 20;
        }
    }
    public void CombuterCtrl()
    {
        if (_CtrlType != CtrlType.Computer)
        {
            return;
        }
    }
    /// <summary>
    /// Remote players only interpolate; all other control types run local control, the empty
    /// computer branch and the collision-correction slide.
    /// </summary>
    void Update()
    {
        if (_CtrlType == CtrlType.Net)
        {
            NetUpdate();
            return;
        }
        
        PlayerCtrl();
        CombuterCtrl();

        MoveTo();
    }
    /// <summary>
    /// Movement runs in the physics step, where Time.deltaTime reports the fixed step, so
    /// PlayerMove's speed does not depend on frame rate.
    /// </summary>
    private void FixedUpdate()
    {
        if (_CtrlType != CtrlType.playerRo || _PlayerState._IsDie)
        {
            return;
        }
        PlayerMove();
    }


    /// <summary>
    /// 设置角色的属性（设置角色的属性时调用）
    /// </summary>
    public void SetAttribute()
    {
        // Caches PlayerOptions; ReSetAttribute later relies on this cached value.
        _PlayerOptions = GetComponent<PlayerOptions>();

        _Weapon = _PlayerOptions._PlayerParts._Weapon.GetComponent<Weapon>();

        _Weapon._WeaponData._ID = _Id;
        _Weapon._WeaponData._Team = _Team;
        _MoveSpeed = _Weapon._WeaponData._PlayerMoveSpeed;
        _PlayerHp = _Weapon._WeaponData._PlayerHp;
        // The super bullet's ShootSpeed is used as the cooldown length in seconds, and
        // CoolingDownIE refills _CDtimer from the same value.
        _CDtimer = _Weapon._SuperBullet._ShootSpeed;

        _PlayerAM = _Weapon.GetComponent<AnimatorManager>();
        _PlayerAM._PlayerAni = _PlayerOptions._PlayerAni;

        //修改 小地图头像
        transform.Find("MiniMapSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/WeaponIcon/"+_Weapon._WeaponData._WeaponType, typeof(Sprite)) as Sprite;

        // For the local player the super skill and dash both start on cooldown at spawn, and the
        // HP display is refreshed.
        if (_CtrlType == CtrlType.playerRo)
        {
            CoolingDown();
            CoolingDownDash();
            GameMainPanelManager._Instance.SetCurrentHp(this);
        }

    }
    /// <summary>
    /// 切换技能的区域类型
    /// </summary>
    private void SwitchSkillArea()
    {
        // Points the skill-aim joystick's SkillArea at this player and resizes it with the current
        // weapon's area type, sizes and angle.
        _Skilljoystick.GetComponent<SkillArea>()._Player = this.gameObject;
        //修改 技能范围模式
        _Skilljoystick.GetComponent<SkillArea>().SetAttribute(_Weapon._WeaponData._SkillAreaType, _Weapon._WeaponData._DefultSize,
            _Weapon._WeaponData._InnerSize, _Weapon._WeaponData._Angle);
    }
    /// <summary>
    /// 重新设置玩家的属性(当体制角色的时候调用)
    /// </summary>
    public void ReSetAttribute()
    {
        // Unlike SetAttribute, this keeps the current move speed and HP and only swaps
        // weapon-linked data, so SetAttribute must have run once to fill _PlayerOptions.
        _Weapon = _PlayerOptions._PlayerParts._Weapon.GetComponent<Weapon>();

        _Weapon._WeaponData._ID = _Id;
        _Weapon._WeaponData._Team = _Team;
        _CDtimer = _Weapon._SuperBullet._ShootSpeed;

        _PlayerAM = _Weapon.GetComponent<AnimatorManager>();
        _PlayerAM._PlayerAni = _PlayerOptions._PlayerAni;

        //修改 小地图头像
        transform.Find("MiniMapSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/WeaponIcon/" + _Weapon._WeaponData._WeaponType, typeof(Sprite)) as Sprite;

        // Reinitialises the main panel from the local role object in GameMag, not necessarily from
        // this instance.
        GameMainPanelManager._Instance.SetCurrentPlayerInitialize(GameMag._Instant._RoleObj.GetComponent<Player>());
        SwitchSkillArea();
    }
    /// <summary>
    /// 网络动态数据lerp
    /// </summary>
    void NetUpdate()
    {
        // Blends from the current pose toward the stored network pose; with _Delta at 1 the result
        // is exactly _FPos and _FRot.
        Vector3 nowPos = transform.position;
        Vector3 nowRot = transform.eulerAngles;
        if (_Delta > 0)
        {
            transform.position = Vector3.Lerp(nowPos, _FPos, _Delta);
            _PlayerRotation.rotation = Quaternion.Lerp(Quaternion.Euler(nowRot), Quaternion.Euler(_FRot), _Delta);
            return;
        }
    }
    //预测影子
    public void NetForecastInfo(Vector3 nPos, Vector3 nRot)
    {
        //预测坐标计算
        _FPos = _LPos + (nPos - _LPos) * 2;
        _FRot = _LRot + (nRot - _LRot) * 2;
        _FPos = nPos;
        _FRot = nRot;

        // Keeps the received pose as the previous sample for the next call.
        _LPos = nPos;
        _LRot = nRot;

        _LastRecvInfoTime = Time.time;
    }
    //预测影子
    public void InitNetCtrl()
    {
        // Seeds both the previous and target pose with the current transform so the first
        // NetUpdate does not move the player.
        _LPos = transform.position;
        _LRot = transform.eulerAngles;
        _FPos = transform.position;
        _FRot = transform.eulerAngles;
    }
    //发送属性
    public void SendUnitInfo()
    {
        // Message layout is the name "UpdateUnitInfo" followed by six floats: position x, y, z,
        // then the first child's Euler angles x, y, z. The receiver must read them in this order.
        ProtocolBytes protocol = new ProtocolBytes();
        Vector3 pos = transform.position;
        Vector3 rot = transform.GetChild(0).eulerAngles;

        protocol.AddString("UpdateUnitInfo");
        protocol.AddFloat(pos.x);
        protocol.AddFloat(pos.y);
        protocol.AddFloat(pos.z);
        protocol.AddFloat(rot.x);
        protocol.AddFloat(rot.y);
        protocol.AddFloat(rot.z);

        NetMgr._SrvConn.Send(protocol); //向服务器传递数据
    }

    private void PlayerMove()
    {
        // Moves only while the move stick is held and no buff blocks movement; the over-speed
        // state replaces _MoveSpeed with a fixed 18, still multiplied by the speed buff.
        if (this._IsMove && _PlayerState._IsCanMove)
        {
            if (!_PlayerState._IsOverSpeed)
            {
                transform.Translate(_FackPR.forward * Time.deltaTime * _MoveSpeed * _PlayerState._BuffMoveSpeed);
            }
            else
            {
                transform.Translate(_FackPR.forward * Time.deltaTime * 18 * _PlayerState._BuffMoveSpeed);
            }
            // The run animation and footstep sound play only on ticks when the player moves; the
            // sound name changes to "Fly" during the laser gun super state.
            _PlayerAM.RunAni(true);
            AudioManager._Instance.MoveAudio(_AudioMoveName, this.transform);
        }
        else
        {
            _PlayerAM.RunAni(false);
        }
    }

    private void PlayerRotation()
    {
        if (this._IsRota && _PlayerState._IsCanRotation)
        {
            // Sets the facing halfway between the rotation captured at the last joystick event and
            // the stick direction, and each new event starts from the updated facing, so repeated
            // events close in on the target.
            _PlayerRotation.rotation = Quaternion.LerpUnclamped(_Rota, _RotaFinal, 0.5f);
        }
    }

    private void PlayerShoot()
    {
        if (_Weapon == null)
        {
            return;
        }
        if (!_Weapon || !_PlayerState._IsCanShoot || _PlayerState._IsDie)
        {
            return;
        }
        {
            // Fires every frame while the aim stick is held or touched, at the current bullet
            // level; a level other than these three fires nothing.
            if (_IsRota || _IsShoot)
            {
                switch (_Level)
                {
                    case Level.Level1:
                        _Weapon.ShootLeve1(_ShootPosition, _PlayerRotation.rotation);
                        break;
                    case Level.Level2:
                        _Weapon.ShootLeve2(_ShootPosition, _PlayerRotation.rotation);
                        break;
                    case Level.Level3:
                        _Weapon.ShootLeve3(_ShootPosition, _PlayerRotation.rotation);
                        break;
                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// 玩家释放超级子弹
    /// </summary>
    public void PlayerSuperBulletShoot()
    {
        if (_Weapon == null)
        {
            return;
        }
        if (_PlayerState._IsDie || !_PlayerState._IsCanShoot )
        {
            return;
        }
        if (_IsCD)
        {
            return;
        }
        // Weapons without a skill area fire the super bullet from the normal shoot point; others
        // fire from the first child of the SkillArea object so the aimed area decides the
        // direction.
        if (_Weapon._WeaponData._SkillAreaType == SkillAreaType.None)
        {
            //如果没有技能发射的区域类型枚举 则子弹以发射点发射 
            _SuperSkillPosition = _ShootPosition;
        }
        else
        {
            //否则子弹以常规气泡的方向发射
            _SuperSkillPosition = transform.Find("SkillArea").GetChild(0);
        }
        _Weapon.ShootLevelSuperBullet(_SuperSkillPosition, _SuperSkillPosition.rotation);
        // StartCoroutine runs CoolingDownIE up to its first yield at once, so _IsCD is already
        // true when this returns and a second call in the same frame is refused.
        CoolingDown();
    }
    /// <summary>
    /// 玩家冲刺技能
    /// </summary>
    public void PlayerDash()
    {
        if (_IsCDDash)
        {
            return;
        }
        if (_PlayerState._IsDie)
        {
            return;
        }
        // Uses the fixed 0.5 s dash duration and parents the sound effect to the player so it
        // follows the dash.
        BulletManager._Instance.Dash(_DashKeepTime);
        AudioManager._Instance.BattleSoundEffect("role").transform.SetParent(this.transform);
        CoolingDownDash();

    }
    /// <summary>
    /// 技能冷却倒计时
    /// </summary>
    public void CoolingDown()
    {
        StartCoroutine(CoolingDownIE());
    }
    public IEnumerator CoolingDownIE()
    {
        _IsCD = true;
        // The first argument 1 marks the cooldown display as active and 0 as finished; the second
        // is the fraction left, for example 9/10 = 0.9 after one tick of a 10 s cooldown.
        GameMainPanelManager._Instance.CoolingDown(1, 1, _CDtimer.ToString());
        // Both cooldown loops run until the timer itself drops to zero or below. Each pass waits
        // one second and subtracts 1, which means a cooldown of 10 shows 9, 8 and so on down to 0
        // before it ends.
        while (_CDtimer > 0)
        {
            yield return new WaitForSeconds(1.0f);
            _CDtimer -= 1;
            float leftFraction = _CDtimer / _Weapon._SuperBullet._ShootSpeed;
            GameMainPanelManager._Instance.CoolingDown(1, leftFraction, _CDtimer.ToString());
        }
        GameMainPanelManager._Instance.CoolingDown(0, 1, _CDtimer.ToString());
        // Refilled after the loop, so any cut made before the next cast carries into that
        // cooldown, while cuts during this one only end it sooner.
        _CDtimer = _Weapon._SuperBullet._ShootSpeed;
        _IsCD = false;
    }
    /// <summary>
    /// 玩家冲刺技能倒计时
    /// </summary>
    public void CoolingDownDash()
    {
        StartCoroutine(CoolingDownDashIE());
    }
    public IEnumerator CoolingDownDashIE()
    {
        // The dash timer is reset at the start, not the end; with 6 s the display fractions go
        // 5/6, 4/6 and so on down to 0.
        _DashCDTimer = _DashCDTime;
        _IsCDDash = true;
        GameMainPanelManager._Instance.CoolingDownDash(1, 1, _DashCDTimer.ToString());
        while (_DashCDTimer > 0)
        {
            yield return new WaitForSeconds(1.0f);
            _DashCDTimer -= 1;
            float leftFraction = _DashCDTimer / _DashCDTime;
            GameMainPanelManager._Instance.CoolingDownDash(1, leftFraction, _DashCDTimer.ToString());
        }
        GameMainPanelManager._Instance.CoolingDownDash(0, 1, _DashCDTimer.ToString());
        _IsCDDash = false;
    }
    /// <summary>
    /// 擦弹CD的减少和玩家冲刺技能的减少
    /// </summary>
    public void MissRange()
    {
        _CDtimer -= 8;
        _DashCDTimer -= 1;
        _MissRangeNum += 1;
        if (!_PlayerState._IsDie)
            TipUIPanel._Instance.ShowGameTip(_Id, "  擦弹成功。");
    }
    /// <summary>
    /// 角色使用道具
    /// </summary>
    public void PlayerItem()
    {
        // Both the "NULL" marker and an empty string count as no item.
        if (_Item != "NULL" && _Item != string.Empty) 
        {
            _ShootItem(_ShootPosition, _PlayerRotation.rotation);
        }
        else
        {
            Debug.LogError("不能使用 Now _Item = "+_Item);
            TipUIPanel._Instance.ShowGameTip(_Id, "  道具为空,不能使用。");
        }
    } 

    /// <summary>
    /// 玩家的生命变化
    /// </summary>
    /// <param name="damage"></param>
    public void NetDamage(float damage)
    {
        // Reveals the player before applying damage; afterwards a short invincibility starts, 1.0
        // s in OneSampleScene and 0.5 s elsewhere.
        GetComponent<IsShowHidePlayer>().IsShow();
        PlayerLife(-damage);
        if (GameMag._Instant._ModelSceneName == "OneSampleScene")
        {
            InvincibleList(1.0f);
        }
        else
        {
            InvincibleList(0.5f);
        }
    }
    /// <summary>
    /// 加血
    /// </summary>
    /// <param name="addhp"></param>
    /// <param name="isCanOver"></param>
    public void AddHP(float addhp, bool isCanOver)
    {
        if (!isCanOver)
        {
            // The heal is capped at the weapon's base HP minus current HP, and never below 0 when HP
            // already exceeds the base.
            float maxHp = _Weapon._WeaponData._PlayerHp - _PlayerHp;
            if (addhp > maxHp)
            {
                addhp = Mathf.Max(maxHp, 0);
            }
        }
        PlayerLife(addhp);
    }
    /// <summary>
    /// 玩家生命变化
    /// </summary>
    public void PlayerLife(float value)
    {
        // A dead player takes no more damage, so death is handled once.
        if (_PlayerState._IsDie && value < 0)
            return;
        // Healing is not blocked while dead, which lets PlayerRevive restore HP after clearing
        // _IsDie.
        _PlayerHp += value;
        // Death clamps HP to 0 and adds a PlayerRescue component.
        if (_PlayerHp <= 0)
        {
            _PlayerHp = 0;
            _PlayerState._IsDie = true;
            _PlayerAM.DieAni();
            gameObject.AddComponent<PlayerRescue>();
            // Only the client that owns this player reports its death, and the message depends on
            // the scene; OneSampleScene also registers BackRoleDie as the reply handler.
            if (_Id == GameMag._Instant._Id)
            {
                switch (GameMag._Instant._ModelSceneName)
                {
                    case "SampleScene":
                        NetEvent._Instant.SendData("RoleDie");
                        break;
                    case "OneSampleScene":
                        NetEvent._Instant.SendData(BackRoleDie, "OneToOneRoleDie");
                        break;
                    case "OneAndOneScene":
                        NetEvent._Instant.SendData("RoleDie");
                        break;
                    default:
                        break;
                }
            }     
        }
        //向服务器发送属性的值
        if (_Id == GameMag._Instant._Id)
            NetEvent._Instant.SendData("ResetOwnHp", _PlayerHp);
        //设置玩家HP
        GameMainPanelManager._Instance.SetCurrentHp(this);
    }

    /// <summary>
    /// Reads the death reply in the fixed order name, dead id, best time, coin count, graze count
    /// and ranking; start is advanced by each read, so the order must match the sender.
    /// </summary>
    public void BackRoleDie(ProtocolBase protocol)
    {
        int start = 0;
        ProtocolBytes protocolBytes = (ProtocolBytes)protocol;
        string protoName = protocolBytes.GetString(start, ref start);
        string deadId = protocolBytes.GetString(start, ref start);
        int bestTime = protocolBytes.GetInt(start, ref start);//关底时间
        int getCoin = protocolBytes.GetInt(start, ref start);//个人获得金币数
        int missrangeNum = protocolBytes.GetInt(start, ref start);//个人擦弹数
        int onToOneRanking = protocolBytes.GetInt(start, ref start);//个人1vs1时候，关底玩家的牺牲排名


        // The panel is found by its instance name; if it is absent the whole reply is ignored.
        GameObject gameMainPanel = GameObject.Find("GameMainPanel(Clone)");
        if (gameMainPanel != null)
        {
            gameMainPanel.GetComponent<GameMainPanelLogic>()._IsTime = false;
            int countTime = gameMainPanel.GetComponent<GameMainPanelLogic>()._CountTime;
            // A survival time longer than the stored best shows the new-record state, and the time
            // is then reported to the server.
            if (countTime > bestTime)
            {
                gameMainPanel.GetComponent<GameMainPanelView>()._CtrlNewRecord.selectedIndex = 1;
            }
            NetEvent._Instant.SendData("SetPlayerTime", countTime);

            gameMainPanel.GetComponent<GameMainPanelView>()._CtrlTime.selectedIndex = 1;
            if (deadId == _Id)
            {
                GameMainPanelManager._Instance.IsShowAgainGame(1, _MissRangeNum, _ItemNum, getCoin, missrangeNum);
            }
            // A ranking of 0 or 1 selects again-mode 1; anything higher selects mode 2.
            if (onToOneRanking < 2)
            {
                GameMainPanelManager._Instance.IsOnClickAgain(1);
            }
            else
            {
                GameMainPanelManager._Instance.IsOnClickAgain(2);
            }
        }
    }
    public void OnShowClickAgain()
    {
        GameMainPanelManager._Instance.IsOnClickAgain(2);
    }
    /// <summary>
    /// 角色复活
    /// </summary>
    public void PlayerRevive()
    {
        // _IsDie is cleared before healing, so PlayerLife accepts the heal; AddHP(1000, false)
        // caps at base HP, so from 0 HP with base 100 it adds exactly 100.
        this._PlayerState._IsDie = false;
        AddHP(1000, false);
        ChangeMiniMapHead(false);
        _PlayerAM.ReviveAni();
        if (_Id == GameMag._Instant._Id)
        {
            NetEvent._Instant.SendData("RoleRevive");
        }
    }
    /// <summary>
    /// 改变小地图头像
    /// </summary>
    /// <param name="isdeath"></param>
    public void ChangeMiniMapHead(bool isdeath)
    {
        // Friendly status compares the team number as text with GameMag's team string; the lists
        // come from OneBattleManager or BattleManager, and an index of -1 skips the minimap
        // update.
        if (_Team.ToString() == GameMag._Instant._Team)
        {
            int index = 0;
            if (GameMag._Instant.IsUseOneBattleManager())
            {
                index = OneBattleManager._Instance.GetListIndex(true, _Id);
                if (index != -1)
                {
                    MinMapPanelManager._Instance.PlayerDeath(index, isdeath, true, OneBattleManager._Instance._FriendList, OneBattleManager._Instance._EnemyList);
                }
            }
            else
            {
                index = BattleManager._Instance.GetListIndex(true, _Id);
                if (index != -1)
                {
                    MinMapPanelManager._Instance.PlayerDeath(index, isdeath, true, BattleManager._Instance._FriendList, BattleManager._Instance._EnemyList);
                }
            }
        }
        else
        {
            int index = 0;
            if (GameMag._Instant.IsUseOneBattleManager())
            {
                index = OneBattleManager._Instance.GetListIndex(false, _Id);
                if (index != -1)
                {
                    MinMapPanelManager._Instance.PlayerDeath(index, isdeath, false, OneBattleManager._Instance._FriendList, OneBattleManager._Instance._EnemyList);

                }
            }
            else
            {

                index = BattleManager._Instance.GetListIndex(false, _Id);
                if (index != -1)
                {
                    MinMapPanelManager._Instance.PlayerDeath(index, isdeath, false, BattleManager._Instance._FriendList, BattleManager._Instance._EnemyList);

                }
            }
        }
        //DEATH
        if (isdeath)
        {
            transform.Find("MiniMapSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/WeaponIcon/Death", typeof(Sprite)) as Sprite;
        }
        else
        {
            transform.Find("MiniMapSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load("Textures/WeaponIcon/" + _Weapon._WeaponData._WeaponType, typeof(Sprite)) as Sprite;
        }

    }

    #region PlayerBuff
    /// <summary>
    /// 增加玩家速度buff
    /// </summary>
    /// <param name="bufftype">Buff类型</param>
    /// <param name="speed">速度</param>
    /// <param name="keeptime">持续时间</param>
    public void BuffSpeedList(string bufftype, float speed, float keeptime)
    {
        // Timed buffs are coroutines that PlayerBuff supplies but that run on this component; the
        // bool overloads add or remove a named entry and leave the timing to the caller.
        StartCoroutine(_PlayerBuff.BuffSpeedListIE(bufftype, speed, keeptime));
    }
    public void BuffSpeedList(bool isAdd, string type, float speed)
    {
        _PlayerBuff.BuffSpeedList(isAdd, type, speed);
    }

    /// <summary>
    /// 设置无敌buff
    /// </summary>
    /// <param name="keeptime">持续时间</param>
    public void InvincibleList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.InvincibleListIE(keeptime));
    }
    public void InvincibleList(bool isadd, string type)
    {
        _PlayerBuff.InvincibleList(isadd, type);
    }
    /// <summary>
    /// 设置被自己子弹撞击buff
    /// </summary>
    /// <param name="keeptime">持续时间</param>
    public void CollisionBulletList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.CollisionBulletListIE(keeptime));
    }
    public void CollisionBulletList(bool isadd, string type)
    {
        _PlayerBuff.CollisionBulletList(isadd, type);
    }

    /// <summary>
    /// 设置玩家移动状态
    /// </summary>
    /// <param name="keeptime">Buff持续时间</param>
    public void CanMoveList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.MoveListIE(keeptime));
    }
    public void CanMoveList(bool isadd,string type)
    {
        _PlayerBuff.CanMoveList(isadd, type);
    }
    /// <summary>
    /// 设置玩家选择状态
    /// </summary>
    /// <param name="keeptime">Buff持续时间</param>
    public void CanRotationList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.RotationListIE(keeptime));
    }
    public void CanRotationList(bool isadd, string type)
    {
        _PlayerBuff.CanRotationList(isadd, type);
    }

    /// <summary>
    /// 设置玩家是否可以射击
    /// </summary>
    /// <param name="keeptime"></param>
    public void CanShootList(float keeptime)
    {
        StartCoroutine(_PlayerBuff.CanShootListIE(keeptime));
    }
    public void CanShootList(bool isadd, string type)
    {
        _PlayerBuff.CanShootList(isadd, type);
    }
    /// <summary>
    /// 设置玩家的技能状态
    /// </summary>
    /// <param name="keeptime">Buff持续时间</param>
    /// <param name="type">Buff类型</param>
    public void SkillBuffList(float keeptime, string type)
    {
        StartCoroutine(_PlayerBuff.SkillBuffListIE(keeptime, type));
    }
    public void SkillBuffList(bool isadd, string type)
    {
        _PlayerBuff.SkillBuffList(isadd,type);
    }
    #endregion
    #region 鸡盘超级子弹技能
    /// <summary>
    /// Doubles the body size and all three bullet-level shoot speeds, and false divides them back;
    /// calls must pair, since two adds without a remove give four times the values.
    /// </summary>
    public void ChickenPanSuperBulletBuff(bool isadd)
    {
        if(isadd)
        {
            transform.localScale *= 2.0f;
            _Weapon._Level1._ShootSpeed *= 2.0f;
            _Weapon._Level2._ShootSpeed *= 2.0f;
            _Weapon._Level3._ShootSpeed *= 2.0f;
        }
        else
        {
            transform.localScale /= 2.0f;
            _Weapon._Level1._ShootSpeed /= 2.0f;
            _Weapon._Level2._ShootSpeed /= 2.0f;
            _Weapon._Level3._ShootSpeed /= 2.0f;
        }
    }

    #endregion

    /// <summary>
    /// 玩家位置修正(1*1)
    /// </summary>
    /// <param name="pos"></param>
    public void OneToColliderPos(Vector3 pos)
    {
        // Snaps to the corrected position at once; OneToColliderPosition slides there instead.
        transform.position = pos;
    }
    /// <summary>
    /// 玩家位置修正渐变(1*1)
    /// </summary>
    /// <param name="pos"></param>
    public void OneToColliderPosition(Vector3 pos)
    {
        this._IsOver = false;
        this._Target = pos;
        // Takes the first step now; Update keeps calling MoveTo until arrival, except for
        // Net-controlled players.
        MoveTo();
    }
    private void MoveTo()
    {
        if (!this._IsOver)
        {

            Vector3 vec3 = _Target - this.transform.position;
            // Moves 10 units per second and snaps once within 0.5; with 0.02 s frames a 3-unit gap
            // closes after 13 steps of 0.2, when the remaining 0.4 falls under 0.5.
            transform.position += vec3.normalized * Time.deltaTime * 10;
            if (Vector3.Distance(_Target, this.transform.position) < 0.5f)
            {
                _IsOver = true;
                transform.position = _Target;
            }
        }
    }

    /// <summary>
    /// 超级子弹技能，玩家像墙壁冲撞，然后墙壁反弹向墙壁的另外一次，受到晕眩
    /// </summary>
    /// <param name="pos"></param>
    public void MKBSuperBulletEffect(Vector3 pos)
    {
        // The presence of the MKBSuperBulletDiaup component marks the effect as running, so a
        // second hit during it is ignored.
        if (GetComponent<MKBSuperBulletDiaup>() == null)
        {
            StartCoroutine(MKBSuperBulletEffectIE(pos));
        }


    }

    IEnumerator MKBSuperBulletEffectIE(Vector3 pos)
    {
        gameObject.AddComponent<MKBSuperBulletDiaup>();
        GetComponent<MKBSuperBulletDiaup>()._TargetPos = pos;
        // All four locks use the same key so the matching removals below clear exactly these
        // entries; the collider becomes a trigger while the component moves the player.
        CanMoveList(true, "MKBSuperBulletEffectIE");
        CanRotationList(true, "MKBSuperBulletEffectIE");
        CanShootList(true, "MKBSuperBulletEffectIE");
        InvincibleList(true, "MKBSuperBulletEffectIE");
        transform.GetComponent<CapsuleCollider>().isTrigger = true;
        // Waits until that component has been removed from the player.
        yield return new WaitUntil(() => { return GetComponent<MKBSuperBulletDiaup>() == null; });
        transform.GetComponent<CapsuleCollider>().isTrigger = false;
        CanMoveList(false, "MKBSuperBulletEffectIE");
        CanRotationList(false, "MKBSuperBulletEffectIE");
        CanShootList(false, "MKBSuperBulletEffectIE");

        // Invincibility is kept 0.5 s longer than the movement, rotation and shooting locks.
        yield return new WaitForSeconds(0.5f);
        InvincibleList(false, "MKBSuperBulletEffectIE");
    }
    /// <summary>
    /// 超级子弹技能，激光枪超级状态，持续keeptime秒
    /// </summary>
    public void LaserGunAuperBullet(float keeptime)
    { 
        StartCoroutine(LaserGunAuperBulletIE(keeptime));
    }
    private IEnumerator LaserGunAuperBulletIE(float keeptime)
    { 
        // Puts the laser gun into its super state and swaps the normal model for a LaserGunModel
        // placed 2 units above the facing pivot, with bullet-collision protection for the same
        // duration.
        _Weapon.GetComponent<LaserGunShoot>()._Index = 0;
        _Weapon.GetComponent<LaserGunShoot>()._IsSuperTime = true;
        GameObject go = Instantiate(PrefableManager._Instance.LoadPrefabsPlayer("LaserGunModel"));
        go.transform.SetParent(_PlayerRotation.transform);
        go.transform.localPosition = new Vector3(0, 2.0f, 0);
        go.name = "LaserGunModel";
        _PlayerRotation.Find("Model").gameObject.SetActive(false);

        CollisionBulletList(keeptime);

        _AudioMoveName = "Fly";
        yield return new WaitForSeconds(keeptime);
        Destroy(go);
        // Destroy takes effect at the end of the frame, so the wait keeps the normal model hidden
        // until the laser model is really gone.
        yield return new WaitUntil(() => { return _PlayerRotation.Find("LaserGunModel") == null; });
        _AudioMoveName = "FootStep";
        _PlayerRotation.Find("Model").gameObject.SetActive(true);
        _Weapon.GetComponent<LaserGunShoot>()._IsSuperTime = false;

    }
    /// <summary>
    /// 玩家的冲刺技能
    /// </summary>
    /// <param name="keeptime"></param>
    public void Dash(float keeptime)
    {
        StartCoroutine(DashAniIE(keeptime));
    }
    private IEnumerator DashAniIE(float keeptime)
    {
        // Plays the dash animation and applies the bullet-collision buff for the same keeptime.
        CollisionBulletList(keeptime);
        _PlayerAM.DashAni(true);
        yield return new WaitForSeconds(keeptime);
        _PlayerAM.DashAni(false);
    }

    private void onMoveEnd()
    {
        _IsMove = false;
    }
    private void JoystickHandlerMoving()
    {
        // Acts only on the joystick named "Move Joystick", ignoring any other joystick that
        // reaches this handler.
        if (_Movejoystick.name != "Move Joystick")
        {
            return;
        }
        float axisHorizontal = _Movejoystick.axisX.axisValue;
        float axisVertical = _Movejoystick.axisY.axisValue;
        Quaternion ro = _FackPR.rotation;
        // Each event turns the move direction halfway toward the stick direction, so it reaches
        // the target over a few events.
        Quaternion ro2 = Quaternion.LookRotation(new Vector3(axisHorizontal, 0, axisVertical));
        _FackPR.rotation = Quaternion.LerpUnclamped(ro, ro2, 0.5f);
        // While not aiming, or when an object named "OneToOne" exists, the body facing follows the
        // move direction.
        if (GameObject.Find("OneToOne") != null || !this._IsRota)
        {
            this._PlayerRotation.rotation = _FackPR.rotation;
        }
        this._IsMove = true;

    }

    private void onRotationEnd()
    {
        // Releasing the aim stick clears both flags, which stops PlayerShoot.
        this._IsRota = false;
        this._IsShoot = false;
    }
    private void JoystickHandlerRotation()
    {
        if (_Rotationjoystick.name != "Rotation Joystick")
        {
            return;
        }
        float axisHorizontal = _Rotationjoystick.axisX.axisValue;
        float axisVertical = _Rotationjoystick.axisY.axisValue;

        if (_PlayerState._IsCanRotation && !_PlayerState._IsDie)
        {
            // Takes the current facing as the blend start, so PlayerRotation keeps turning from
            // wherever the player faces now.
            _Rota = _PlayerRotation.rotation;
            _RotaFinal = Quaternion.LookRotation(new Vector3(axisHorizontal, 0, axisVertical));
            this._IsRota = true;
        }
    }
    private void JoystickHandlerShoot()
    {

        if (_Rotationjoystick.name != "Rotation Joystick")
        {
            return;
        }
        // A touch on the aim stick starts shooting even before it is dragged, if the player is
        // alive and allowed to shoot.
        if (_PlayerState._IsCanShoot && !_PlayerState._IsDie)
        {
            this._IsShoot = true;
        }
    }

}
