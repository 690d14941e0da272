/*
 * Fires the archer weapon through the same Weapon delegate slots, with one shared cooldown for
 * levels 1 to 3 and no cooldown for the super shot. Level 1 fires one arrow along qua. Levels 2
 * and 3 fire fans of two and three arrows, spaced 30 degrees apart in yaw and centred on the aim.
 */
using UnityEngine;

public class ArcherShoot : MonoBehaviour
{
    private Weapon _Weapon;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    /// <summary>
    /// Euler angles of the first shot in a fan; only used within a single call.
    /// </summary>
    private Vector3 _FirstShotEuler;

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

    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level1._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);

        }
    }

    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
        {
            // Two shots at -15 and +15 degrees: with an aim yaw of 90 they leave at 75 and 105.
            _FirstShotEuler = qua.eulerAngles + new Vector3(0, -15, 0);
            for (int i = 0; i < 2; i++)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._Level2._BulletPre, pos.position, Quaternion.Euler(_FirstShotEuler + new Vector3(0, 30 * i, 0)));
            }
            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
            _ShootTime = Time.time;
        }
    }

    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            // Three shots at -30, 0 and +30 degrees: with an aim yaw of 90 they leave at 60, 90
            // and 120.
            _FirstShotEuler = qua.eulerAngles + new Vector3(0, -30, 0);
            for (int i = 0; i < 3; i++)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, pos.position, Quaternion.Euler(_FirstShotEuler + new Vector3(0, 30 * i, 0)));
            }
            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
            _ShootTime = Time.time;
        }
    }

    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, pos.position, qua);

        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }
}
