/*
 * Runs a lasting super attack anchored to its owner's shoot point that damages buildings and
 * throws enemy players sideways. Start parents it to the player with the bullet's ID, schedules
 * destruction after _KeepTime, plays the shot sound and picks _MaxDis by scene. Each trigger entry
 * records in _ColliPoint where the strike line crosses a player. JudeCollisionPoint then uses that
 * point to choose a side and a landing spot, which it passes to BulletManager.MKBDiaup.
 */
using System.Collections.Generic;
using UnityEngine;

public class MKBSuperBullet : MonoBehaviour {

    private BulletData _BulletData;
    private Transform _SameIDPlayerShootPos;//和炮弹ID相同的游戏物体的发射点
    public float _KeepTime = 30;
    public float _Length = 15f;
    public float _Height = 5f;

    private Transform _ComParePos;

    /// <summary>
    /// Per player, the latest point along this object's forward axis at that player's distance;
    /// read by JudeCollisionPoint.
    /// </summary>
    private Dictionary<Player, Vector3> _ColliPoint = new Dictionary<Player, Vector3>();
    /// <summary>
    /// Limit on the landing spot's horizontal distance from the world origin: 100 in SampleScene,
    /// 40 elsewhere.
    /// </summary>
    private float _MaxDis;
    // Use this for initialization
    void Start()
    {
        _BulletData = GetComponent<BulletData>();
        _ComParePos = transform.Find("ComParePos");
        _SameIDPlayerShootPos = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID).transform.Find("PlayerRotation/ShootPosition");//得到和炮弹ID相同的游戏物体的位置
        if (_SameIDPlayerShootPos != null)
        {
            transform.SetParent(_SameIDPlayerShootPos);
            transform.localPosition = Vector3.zero;
        }
        Destroy(gameObject, _KeepTime);
        SetShootAudio();
        if (GameMag._Instant._ModelSceneName == "SampleScene")
        {
            _MaxDis = 100;
        }
        else
        {
            _MaxDis = 40;
        }
        
    }  
    /// <summary>
    /// 播放炮弹音效
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName))//如果炮弹音效为空。就返回。不执行任何东西
        {
            return;
        }
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName).transform.position = this.transform.position;
    }
    private void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 10)//碰撞到的是建筑
        {

            BuildingAction ba = other.GetComponent<BuildingAction>();
            if (!ba._IsDie)
            {
                // Fixed 100 damage per new trigger entry with a building that is not dead.
                BulletManager._Instance.BuildDamage(100, ba, _BulletData._ID);
            }

        }
        // The "Trigger" child records where the strike line crosses that player; the player model
        // records it when its enter comes first.
        if (other.name == "Trigger" || other.gameObject.tag == "PlayerModelTag" && !_ColliPoint.ContainsKey(other.transform.parent.GetComponent<Player>()))//传入子物体插入地面心的碰撞点
        {
            Player player = other.transform.parent.GetComponent<Player>();

            //当前炮弹xz到玩家的距离
            float d = Vector3.Distance(new Vector3(this.transform.position.x, 0, this.transform.position.z), new Vector3(player.transform.position.x,0, other.transform.position.z));
            //得到的绝对碰撞点根据旋转
            Vector3 a = this.transform.rotation * new Vector3(0, 0, Mathf.Abs(d)) + transform.position;
            if (_ColliPoint.ContainsKey(player))
            {
                _ColliPoint[player] = a;
            }
            else
            { 
                _ColliPoint.Add(player, a);
            }

        }
        // For a player model the block above has already stored an entry, either earlier or just
        // now, so the dictionary read in JudeCollisionPoint finds one.
        if (other.gameObject.tag == "PlayerModelTag")
        {
            Player beAttackPlayer = other.transform.parent.GetComponent<Player>();
            if (beAttackPlayer._Team != _BulletData._Team && !beAttackPlayer._PlayerState._IsDie && !beAttackPlayer._PlayerState._IsCollisionBullet)//不是同一阵营
            {
                JudeCollisionPoint(beAttackPlayer, this.transform);
            }
        }
        

    }
    /// <summary>
    /// Picks the side (+1 or -1) to throw the player toward, based on where the strike met
    /// them and which side of ComParePos the strike sits on.
    /// </summary>
    private void JudeCollisionPoint(Player beAttackPlayer, Transform thisTrans)
    {

        Transform player = beAttackPlayer.transform;//得到玩家延伸带最前端   
        Vector3 targetPos;
        float side;
        Vector3 crossPoint = _ColliPoint[beAttackPlayer];//获得插入角色的坐标点
        Vector3 toCrossPoint = crossPoint - player.position;//插入点的坐标
        // Example: toCrossPoint (1, 0, -3) has |z| at least |x|, so side is -1, turned to +1 if
        // this object's x is at or past ComParePos's x; a zero offset defaults to +1.
        if (toCrossPoint.z != 0 || toCrossPoint.x != 0)
        {
            if (Mathf.Abs(toCrossPoint.z) >= Mathf.Abs(toCrossPoint.x))
            {
                side = Mathf.Sign(toCrossPoint.z);//符号
                if (thisTrans.position.x >= _ComParePos.position.x)
                {
                    side = -side;
                }
            }
            else
            {
                side = -Mathf.Sign(toCrossPoint.x);
                if (thisTrans.position.z >= _ComParePos.position.z)
                {
                    side = -side;
                }
            }
        }
        else
        {
            side = 1;
        }
      
        // Landing spot: _Length units along this object's local x axis, signed by side, from the
        // player's ground position, raised to _Height.
        targetPos = (thisTrans.rotation) * (new Vector3(_Length * side, 0, 0)) + new Vector3(player.position.x, _Height, player.position.z);
       //判断是否超出范围
        float m_Dis = Vector3.Distance(targetPos, new Vector3(0, targetPos.y, 0));
        if (m_Dis >= _MaxDis)
        {
            //多余的距离
            float dis = m_Dis - (_MaxDis - 1);
            //从新设置在范围之内的点
            targetPos = (thisTrans.rotation) * (new Vector3((_Length - dis) * side, 0, 0)) + new Vector3(player.position.x, _Height, player.position.z);
        }

        // BulletManager performs the launch toward targetPos.
        BulletManager._Instance.MKBDiaup(beAttackPlayer, targetPos, _BulletData);

    }
}
