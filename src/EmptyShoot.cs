using UnityEngine;

/// <summary>
/// Weapon with no attack: it registers empty handlers so every shoot level can still be called
/// without a null delegate.
/// </summary>
public class EmptyShoot : MonoBehaviour
{
    /// <summary>
    /// 武器
    /// </summary>
    private Weapon _Weapon;
    private float _ShootTime;
    private AnimatorManager _PlayerAM;
    /// <summary>
    /// 持续时间
    /// </summary>
    public float _KeepTime = .5f;

    // Use this for initialization
    void Start()
    {
        _Weapon = GetComponent<Weapon>();
        // The Weapon invokes these delegates; assigning them in Start means shooting before Start
        // has run hits whatever was set before.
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
    }
    /// <summary>
    /// 射击等级2
    /// </summary>
    public void ShootLevel2(Transform pos, Quaternion qua)
    {

    }
    /// <summary>
    /// 射击等级3
    /// </summary>
    public void ShootLevel3(Transform pos, Quaternion qua)
    {

    }
    /// <summary>
    /// 射击超级子弹
    /// </summary>
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {

    }
}
