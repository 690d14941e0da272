/*
 * Supplies this weapon's firing routines: Start plugs them into the Weapon's delegates, and each
 * level handler spawns its configured bullet through BulletManager at pos with rotation qua, then
 * plays the attack animation. All three levels share one cooldown clock, _ShootTime, so a shot at
 * any level delays the next shot at every level.
 */
using UnityEngine;
public class MASASShoot : MonoBehaviour
{
    private Weapon _Weapon;//武器配置
    private float _ShootTime;//射击时间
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
    /// 等级1射击
    /// </summary>
    public void ShootLevel1(Transform pos,Quaternion qua)
    {
        // A shot goes out only when more than _ShootSpeed seconds have passed since the last one;
        // with _ShootSpeed 0.5 and a shot at 10.0, the next fires after 10.5. _ShootTime starts at
        // 0, so the first shot waits until Time.time passes _ShootSpeed.
        if (Time.time - _ShootTime > _Weapon._Level1._ShootSpeed)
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
        if (Time.time - _ShootTime > _Weapon._Level2._ShootSpeed)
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
        if (Time.time - _ShootTime > _Weapon._Level3._ShootSpeed)
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, pos.position, qua);
            _ShootTime = Time.time;
            _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
        }

    }
    /// <summary>
    /// The super shot skips the cooldown check and leaves _ShootTime unchanged.
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos,Quaternion qua)
    {
        BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, pos.position, qua); 
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);
    }

}
