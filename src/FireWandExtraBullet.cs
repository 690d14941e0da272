/*
 * In Awake, registers OtherDamage as the BulletData's extra-damage callback. When the callback
 * runs, and only on the client whose id matches the bullet's _ID, it asks BulletManager to
 * network-spawn _ExtraPre at the bullet's x and z, at the prefab's own height.
 */
using UnityEngine;

public class FireWandExtraBullet : MonoBehaviour
{
    /// <summary>
    /// 额外伤害的子弹
    /// </summary>
    public GameObject _ExtraPre;
    /// <summary>
    /// 子弹数据
    /// </summary>
    private BulletData _BulletData;
    void Awake()
    {
        _BulletData = GetComponent<BulletData>();
        _BulletData._OtherDamage = OtherDamage;
    }
    /// <summary>
    /// 额外伤害
    /// </summary>
    /// <param name="trans"></param>
    private void OtherDamage(Transform trans)
    {
        if (_BulletData._ID == GameMag._Instant._Id)
        {
            BulletManager._Instance.SendNetCreateObtject(_ExtraPre, new Vector3(transform.position.x, _ExtraPre.transform.position.y, transform.position.z), Quaternion.identity);
        }
    }
}
