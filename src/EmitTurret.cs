/*
 * Runs a pooled turret on the room owner's client only. It turns toward the nearest living player
 * and asks BulletManager to create a bullet over the network once every _ShootSpeed seconds. Once
 * _IsGunDown is set, it hands itself back to the object pool.
 */
using UnityEngine;

/// <summary>
/// 炮台（Turret预设）：只在房主端（_IsOwner == 1）朝最近的活着的玩家开火，子弹经 Shooting 回到每个客户端
/// （OneNetShoot，队伍6）；被击毁（_IsGunDown）后回到对象池
/// </summary>
public class EmitTurret : MonoBehaviour
{
    public GameObject _BulletPre;       //子弹预设
    public Transform _ShootPos;         //发射点
    public float _ShootSpeed = 2f;      //射击间隔
    public bool _IsGunDown;             //是否被击毁
    private float _ShootTime;

    private void OnEnable()
    {
        // 从对象池取出时重置
        _IsGunDown = false;
        // Starting the interval here means a turret taken from the pool waits one full interval
        // before its first shot.
        _ShootTime = Time.time;
    }

    void Update()
    {
        if (_IsGunDown)
        {
            // Returning here means a downed turret neither turns nor fires in the frame it is
            // pooled.
            ObjectPool.GetInstance().DestoryObject(gameObject);
            return;
        }
        if (GameMag._Instant._RoleObj.GetComponent<Player>()._IsOwner != 1)
            return;
        // This is null when the player list is empty or every player is dead, and the turret then
        // stays still.
        Transform target = FindTarget();
        if (target == null)
            return;
        Vector3 dir = target.position - transform.position;
        // Dropping the height keeps the turret turning flat instead of tilting toward a player
        // above or below it.
        dir.y = 0;
        transform.rotation = Quaternion.LookRotation(dir);
        // With _ShootSpeed 2 and the last shot at time 10, the next shot fires on the first frame
        // after time 12.
        if (Time.time - _ShootTime > _ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_BulletPre, _ShootPos.position, transform.rotation);
            _ShootTime = Time.time;
        }
    }

    //最近的活着的玩家
    private Transform FindTarget()
    {
        Transform target = null;
        float min = float.MaxValue;
        foreach (GameObject go in OneBattleManager._Instance.playerLists)
        {
            if (go.GetComponent<Player>()._PlayerState._IsDie)
                continue;
            float dis = Vector3.Distance(go.transform.position, transform.position);
            if (dis < min)
            {
                min = dis;
                target = go.transform;
            }
        }
        return target;
    }

    private void OnDestroy()
    {
        // 场景卸载时移出对象池，重开后不会取出已销毁的炮台
        ObjectPool.GetInstance()._Pools.Remove(gameObject);
    }
}
