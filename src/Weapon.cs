/*
 * Holds a weapon's configuration and forwards fire requests. WeaponData and four BulletLevel
 * entries are serialized settings. The four delegate fields start empty and are filled by a
 * shooting component on the same object, such as MASASShoot or MKBShoot, in its Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
[System.Serializable]
public class WeaponData
{
    public string _ID;
    public int _Team;//阵营id
    public string _WeaponType;
    public float _PlayerHp;
    public float _PlayerMoveSpeed;
    public SkillAreaType _SkillAreaType;
    public float _DefultSize = 10;//默认尺寸
    public float _InnerSize= 2;//内尺寸
    public float _Angle = 60;//技能范围角度
}
[System.Serializable]
public class BulletLevel
{
    public GameObject _BulletPre;//子弹
    /// <summary>
    /// Minimum seconds between shots, compared against the time since the shooter's last shot.
    /// </summary>
    public float _ShootSpeed;//射速
    public float _ShootAniSpeed;//射击动画播放速度
    public float _AniAttacks;
}
public class Weapon : MonoBehaviour {

    public WeaponData _WeaponData; 
    public BulletLevel _Level1; 
    public BulletLevel _Level2; 
    public BulletLevel _Level3; 
    public BulletLevel _SuperBullet; 
    private GameObject BulletGo;
    //委托链接开火键
    public delegate void Level1(Transform pos, Quaternion qua);
    public Level1 _ShootLevell;
    public delegate void Level2(Transform pos, Quaternion qua);
    public Level2 _ShootLevel2;
    public delegate void Level3(Transform pos, Quaternion qua);
    public Level3 _ShootLevel3;

    public delegate void LevelSuperBullet(Transform pos, Quaternion qua);
    public LevelSuperBullet _ShootLevelSuperBullet;

    //链接方法到开火键上面
    public void ShootLeve1(Transform pos,Quaternion qua)
    {
        _ShootLevell(pos,qua);
    }
    public void ShootLeve2(Transform pos,Quaternion qua)
    {
        _ShootLevel2(pos,qua);
    }
    public void ShootLeve3(Transform pos,Quaternion qua)
    {
        _ShootLevel3(pos,qua);
    }
    public void ShootLevelSuperBullet(Transform pos,Quaternion qua)
    {
        _ShootLevelSuperBullet(pos,qua);
    }
}
