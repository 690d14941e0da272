/*
 * Supplies the weapon's four shoot delegates and keeps a per-level cooldown array seeded from the
 * weapon's level data. Each level method fires once its cooldown has passed. While _IsSuperTime is
 * set it uses the super bullet prefab instead of the level prefab. It then calls ChangeShootTime
 * and records the shot time. Every fifth shot sets a 2-second wait before the next one. The super
 * method spawns nothing itself: it asks BulletManager to start the laser super effect for this
 * weapon's id for _KeepTime seconds.
 */
using UnityEngine;

public class LaserGunShoot : MonoBehaviour
{
    /// <summary>
    /// 武器
    /// </summary>
    private Weapon _Weapon;
    /// <summary>
    /// 记次
    /// </summary>
    public int _Index;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    /// <summary>
    /// 射击速度
    /// </summary>
    private float[] _ShootSpeed = new float[3];
    /// <summary>
    /// 是否是大招效果
    /// </summary>
    public bool _IsSuperTime;
    /// <summary>
    /// 持续时间
    /// </summary>
    public float _KeepTime = 5;
    // Use this for initialization
    void Start()
    {
        _Weapon = GetComponent<Weapon>();
        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;
        _ShootSpeed[0] = _Weapon._Level1._ShootSpeed;
        _ShootSpeed[1] = _Weapon._Level2._ShootSpeed;
        _ShootSpeed[2] = _Weapon._Level3._ShootSpeed;
        _PlayerAM = GetComponent<AnimatorManager>();
    }
    /// <summary>
    /// 改变射击速度
    /// </summary>
    private void ChangeShootTime()
    {
        // The counter runs across all levels. After shots 1 to 4, the cooldown is the weapon's
        // normal interval. After shot 5, it is 2 seconds. Shots 6 to 9 are normal again, and shot
        // 10 brings another 2-second wait.
        _Index++;
        if (_Index % 5 != 0)
        {
            _ShootSpeed[0] = _Weapon._Level1._ShootSpeed;
            _ShootSpeed[1] = _Weapon._Level2._ShootSpeed;
            _ShootSpeed[2] = _Weapon._Level3._ShootSpeed;
        }
        else
        {
            _ShootSpeed[0] = 2f;
            _ShootSpeed[1] = 2f;
            _ShootSpeed[2] = 2f;
        }
    }
    /// <summary>
    /// 射击等级1
    /// </summary>
    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _ShootSpeed[0])
        {
            // In super time the bullet prefab changes, but the level 1 cooldown, counter and
            // animation still apply.
            if (_IsSuperTime)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, pos.position, qua);
            }
            else
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._Level1._BulletPre, pos.position, qua);
            }
            // ChangeShootTime runs after firing, so the cooldown it chooses governs the next shot,
            // not this one.
            ChangeShootTime();
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);

        }
    }
    /// <summary>
    /// 射击等级2
    /// </summary>
    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _ShootSpeed[1])
        {
            if (_IsSuperTime)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, pos.position, qua);
            }
            else
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._Level2._BulletPre, pos.position, qua);
            }
            ChangeShootTime();
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);

        }
    }
    /// <summary>
    /// 射击等级3
    /// </summary>
    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _ShootSpeed[2])
        {
            if (_IsSuperTime)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, pos.position, qua);
            }
            else
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, pos.position, qua);
            }
            ChangeShootTime();
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }
    }
    /// <summary>
    /// 射击超级子弹
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        // There is no cooldown or counter update here, and this class never sets _IsSuperTime
        // itself.
        BulletManager._Instance.LaserGunSuperBulletEffect(_Weapon._WeaponData._ID, _KeepTime);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);

    }
}
