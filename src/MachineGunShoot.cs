/*
 * Supplies the weapon's four shoot delegates and fires in bursts. ChangeShootTime counts shots so
 * that two of every three use a fixed 0.3-second interval, and every third uses the level's own
 * interval. Level 1 fires one bullet at the muzzle. Level 2 fires two bullets, 0.15 to each side
 * along the muzzle's local x axis. Level 3 fires three bullets, one at the muzzle and the outer
 * pair at 0.3. The super bullet spawns 0.5 ahead of the muzzle with no cooldown.
 */
using UnityEngine;

public class MachineGunShoot : MonoBehaviour
{
    /// <summary>
    /// 武器
    /// </summary>
    private Weapon _Weapon;
    /// <summary>
    /// 记次
    /// </summary>
    private int _Index;
    private float _ShootTime;
    /// <summary>
    /// 人物动画
    /// </summary>
    private AnimatorManager _PlayerAM;
    /// <summary>
    /// Spawn points reused on each call. Index 2 is used only by the super bullet.
    /// </summary>
    private Vector3[] _PosNew = new Vector3[3];
    /// <summary>
    /// 射击速度
    /// </summary>
    private float[] _ShootSpeed = new float[3];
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
        // Starting from _Index 0, shots 1 and 2 set 0.3 and shot 3 restores the level interval.
        // With a level interval of 1, the gaps run 0.3, 0.3, 1, 0.3, 0.3, 1.
        _Index++;
        if (_Index % 3 != 0)
        {
            _ShootSpeed[0] = 0.3f;
            _ShootSpeed[1] = 0.3f;
            _ShootSpeed[2] = 0.3f;
        }
        else
        {
            _ShootSpeed[0] = _Weapon._Level1._ShootSpeed;
            _ShootSpeed[1] = _Weapon._Level2._ShootSpeed;
            _ShootSpeed[2] = _Weapon._Level3._ShootSpeed;
        }
    }
    /// <summary>
    /// 射击等级1
    /// </summary>
    public void ShootLevel1(Transform pos, Quaternion qua)
    {
        if (Time.time - _ShootTime > _ShootSpeed[0])
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level1._BulletPre, pos.position, qua);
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
        // Rotating the local offset by the muzzle's rotation keeps the two bullets on either side
        // of the muzzle whichever way it faces.
        _PosNew[0] = pos.rotation * new Vector3(0.15f, 0, 0) + pos.position;
        _PosNew[1] = pos.rotation * new Vector3(-0.15f, 0, 0) + pos.position;
        if (Time.time - _ShootTime > _ShootSpeed[1])
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level2._BulletPre, _PosNew[0], qua);
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level2._BulletPre, _PosNew[1], qua);
            ChangeShootTime();
            _ShootTime = Time.time;
        }
        // Unlike level 1, the animation plays on every call, including calls refused by the
        // cooldown.
        _PlayerAM.ShootAni(_Weapon._Level2._AniAttacks, _Weapon._Level2._ShootAniSpeed);
    }
    /// <summary>
    /// 射击等级3
    /// </summary>
    public void ShootLevel3(Transform pos, Quaternion qua)
    {
        _PosNew[0] = pos.rotation * new Vector3(0.3f, 0, 0) + pos.position;
        _PosNew[1] = pos.rotation * new Vector3(-0.3f, 0, 0) + pos.position;
        if (Time.time - _ShootTime > _ShootSpeed[2])
        {
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, pos.position, qua);
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, _PosNew[0], qua);
            BulletManager._Instance.SendNetCreateObtject(_Weapon._Level3._BulletPre, _PosNew[1], qua);
            ChangeShootTime();
            _ShootTime = Time.time;
        }
        _PlayerAM.ShootAni(_Weapon._Level3._AniAttacks, _Weapon._Level3._ShootAniSpeed);
    }
    /// <summary>
    /// 射击超级子弹
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        // The offset lies 0.5 along the muzzle's local forward axis.
        _PosNew[2] = pos.rotation * new Vector3(0, 0, 0.5f) + pos.position;
        BulletManager._Instance.SendNetCreateObtject(_Weapon._SuperBullet._BulletPre, _PosNew[2], qua);
        _PlayerAM.ShootAni(_Weapon._SuperBullet._AniAttacks, _Weapon._SuperBullet._ShootAniSpeed);

    }
}
