/*
 * Supplies the weapon's four shoot delegates in Start and keeps a child helper transform for
 * offsetting the super bullet. Each level method fires that level's bullet prefab through
 * BulletManager only when more than that level's _ShootSpeed seconds have passed since the last
 * shot. It then records the time and plays the level's attack animation. All levels share one
 * _ShootTime. The super bullet has no cooldown and does not update _ShootTime.
 */
using UnityEngine;

public class FireWandShoot : MonoBehaviour
{
    /// <summary>
    /// 武器
    /// </summary>
    private Weapon _Weapon;
    /// <summary>
    /// Time of the last level shot, shared by all three levels. It starts at 0.
    /// </summary>
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    private Transform _DeltaPos;
    // Use this for initialization
    void Start()
    {
        _Weapon = GetComponent<Weapon>();
        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;
        _PlayerAM = GetComponent<AnimatorManager>();
        _DeltaPos = new GameObject("DeltaPos").transform;
        _DeltaPos.SetParent(transform);

    }
    /// <summary>
    /// 射击等级1
    /// </summary>
    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        // The check is strictly greater: with _ShootSpeed 0.5 and a last shot at 10.0, a call at
        // 10.5 is refused and one at 10.6 fires.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level1._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);

        }
    }
    /// <summary>
    /// 射击等级2
    /// </summary>
    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level2._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);

        }
    }
    /// <summary>
    /// 射击等级3
    /// </summary>
    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }
    }
    /// <summary>
    /// 射击超级子弹
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        // Parenting the helper to the muzzle makes its local offset follow the muzzle's rotation.
        // The super bullet therefore spawns 0.25 local units ahead along the muzzle's forward
        // axis.
        _DeltaPos.SetParent(pos);
        _DeltaPos.localPosition = new Vector3(0, 0, .25f);
        BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, _DeltaPos.position, qua);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
