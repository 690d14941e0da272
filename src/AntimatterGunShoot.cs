/*
 * Supplies this weapon's firing routines. Start plugs the four shoot methods into the Weapon
 * component's delegates. Each method asks BulletManager to create the bullet prefab over the
 * network and plays the attack animation through AnimatorManager. Levels 1 to 3 share one
 * timestamp for rate limiting, while the super bullet fires at once.
 */
using UnityEngine;


public class AntimatterGunShoot : MonoBehaviour                    // 反物质枪发射相关脚本类
{

    private Weapon _Weapon;
    private AnimatorManager _PlayerAM;
    /// <summary>
    /// Time of the last level 1–3 shot; because all three levels share it, switching level does not
    /// reset the cooldown.
    /// </summary>
    private float _ShootTime;                    // 时间计数

    Vector3 _PosNew;
    
    void Start()
    {
        _Weapon = this.GetComponent<Weapon>();

        _Weapon._ShootLevell = ShootLevel1;
        _Weapon._ShootLevel2 = ShootLevel2;
        _Weapon._ShootLevel3 = ShootLevel3;
        _Weapon._ShootLevelSuperBullet = ShootLevelSuperBullet;

        _PlayerAM = this.GetComponent<AnimatorManager>();
    }

    #region Shoot

    //1级子弹发射计时方法
    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        // Fires only when strictly more than _ShootSpeed seconds have passed: with 0.5 and a last
        // shot at 10.0, a call at 10.4 does nothing, while one at 10.6 fires and stores 10.6.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level1._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }

    //2级子弹发射计时方法
    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level2._BulletPre, pos.position, qua);

            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
        }
    }

    //3级子弹发射计时方法
    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, pos.position, qua);

            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }
    }

    //超级子弹发射计时方法
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        // No cooldown check here and _ShootTime is left unchanged; the spawn point is moved 1.5
        // units along the rotation's forward axis.
        _PosNew = pos.position + qua * new Vector3(0, 0, 1.5f);
        BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre,_PosNew, qua);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }

    #endregion
}
