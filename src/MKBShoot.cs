/*
 * Supplies this weapon's firing routines to the Weapon delegates and blocks normal shots while its
 * super shot is active. Each level handler spawns its bullet through BulletManager, respects a
 * shared cooldown clock and plays the attack animation. The super handler spawns the super bullet
 * and starts SuperTime, which holds _IsSuperTime true until that bullet has come and gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MKBShoot : MonoBehaviour
{
    private Weapon _Weapon;//武器配置
    private float _ShootTime;//射击时间
    private AnimatorManager _PlayerAM;//玩家的动画器

    /// <summary>
    /// While true, all three level handlers refuse to fire, whatever the cooldown.
    /// </summary>
    private bool _IsSuperTime;//是否使用了大招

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
    /// 等级1射击
    /// </summary>
    public void ShootLevel1(Transform pos,Quaternion qua)
    {
        // Same cooldown rule at each level: fire only when Time.time minus _ShootTime exceeds
        // _ShootSpeed, e.g. 0.3 after a shot at 5.0 allows the next after 5.3.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed && !_IsSuperTime)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level1._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level1._AniAttacks, _Weapon._Level1._ShootAniSpeed);
        }
       
    }
    /// <summary>
    /// 等级2射击
    /// </summary>
    public void ShootLevel2(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed && !_IsSuperTime)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level2._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
        }
    }
    /// <summary>
    /// 等级3射击
    /// </summary>
    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed && !_IsSuperTime)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }

    }
    public void ShootLevelSuperBullet(Transform pos,Quaternion qua)
    {
        BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, pos.position, qua); 
        StartCoroutine(SuperTime(pos));
    }
    /// <summary>
    /// 大招期间不能发射炮弹
    /// </summary>
    /// <returns></returns>
    private IEnumerator SuperTime(Transform pos)
    {
        transform.GetComponentInChildren<MeshRenderer>().enabled = false;//先关闭围绕自己的炮弹
        _IsSuperTime = true;
        // Waits first for an MKBSuperBullet to appear under pos and then for it to be gone, so the
        // flag clears only after both; that bullet's removal ends the block on normal fire.
        yield return new WaitUntil(() => pos.GetComponentInChildren<MKBSuperBullet>() != null);
        yield return new WaitUntil(() => pos.GetComponentInChildren<MKBSuperBullet>() == null);
        _IsSuperTime = false;
        transform.GetComponentInChildren<MeshRenderer>().enabled = true;
    }
}
