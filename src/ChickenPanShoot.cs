/*
 * Fires the chicken-pan weapon through the Weapon delegate slots, with one shared cooldown for
 * levels 1 to 3. The super shot fires nothing itself: it starts SuperIE, which sets _IsSuperTime
 * for KeepTime seconds. While that flag is set, each normal shot sends the super bullet prefab
 * instead, placed one unit in front of pos, and keeps its level's cooldown and animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChickenPanShoot : MonoBehaviour
{
    private Weapon _Weapon;
    private float _ShootTime; //射击时间间隔
    public float KeepTime = 30f;
    /// <summary>
    /// Set and cleared only by SuperIE; each level shooter reads it to choose the prefab.
    /// </summary>
    private bool _IsSuperTime;
    private AnimatorManager _PlayerAM;
    private Vector3 _PosNew;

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
            // pos.rotation times the forward unit vector is pos's own forward, so with pos at (0,
            // 0, 0) facing +x, _PosNew is (1, 0, 0). Only the super bullet uses this offset;
            // normal bullets start at pos.
            _PosNew = pos.rotation * new Vector3(0f, 0f, 1f) + pos.position;
            if (_IsSuperTime)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, _PosNew, qua);
            }
            else
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._Level1._BulletPre, pos.position, qua);
            }
            _ShootTime = Time.time;

            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
    }

    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
        {
            _PosNew = pos.rotation * new Vector3(0f, 0f, 1f) + pos.position;
            if (_IsSuperTime)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, _PosNew, qua);
            }
            else
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._Level2._BulletPre, pos.position, qua);
            }
            _ShootTime = Time.time;

            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
        }
    }

    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            _PosNew = pos.rotation * new Vector3(0f, 0f, 1f) + pos.position;
            if (_IsSuperTime)
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, _PosNew, qua);
            }
            else
            {
                BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, pos.position, qua);
            }
            _ShootTime = Time.time;

            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }
    }

    /// <summary>
    /// Calling again while active starts the super time over.
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        // Stopping the running SuperIE before starting a new one keeps an older timer from
        // clearing _IsSuperTime early.
        StopAllCoroutines();
        StartCoroutine(SuperIE());

        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }

    IEnumerator SuperIE()
    {
        _IsSuperTime = true;

        // With the default of 30, shots in the next 30 seconds are super bullets.
        yield return new WaitForSeconds(KeepTime);

        _IsSuperTime = false;
    }
}
