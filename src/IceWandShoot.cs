/*
 * Supplies the weapon's four shoot delegates in Start. Each level method fires that level's bullet
 * prefab at the muzzle through BulletManager only after more than the level's _ShootSpeed seconds
 * since the last shot. It then records the time and plays the level's attack animation. All three
 * levels share _ShootTime, so switching level does not reset the cooldown. The super bullet fires
 * on every call with no cooldown and leaves _ShootTime unchanged.
 */
using UnityEngine;

public class IceWandShoot : MonoBehaviour
{
    /// <summary>
    /// 武器
    /// </summary>
    private Weapon _Weapon;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    // Use this for initialization
    void Start()
    {
        _Weapon = GetComponent<Weapon>();
        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;
        _PlayerAM = GetComponent<AnimatorManager>();
    }
    /// <summary>
    /// 射击等级1
    /// </summary>
    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        // With _ShootSpeed 0.4 and a shot at 3.0, the next shot can only fire on a call made after
        // 3.4.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level1._BulletPre, pos.position, qua);
            // The time is recorded only after a shot fires, so refused calls do not extend the
            // cooldown.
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
        BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, pos.position, qua);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);

    }
}
