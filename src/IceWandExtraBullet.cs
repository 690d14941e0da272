/*
 * Registers OtherDamage as the BulletData's extra-damage callback. The callback acts only on a hit
 * transform tagged "Player". A level 3 bullet spawns _Pre through BulletManager at the bullet's x
 * and z, and only on the client that owns the bullet; it applies no direct slow. Other levels
 * apply a "NorIce" speed buff of _SpeedValue to the hit Player.
 */
using UnityEngine;

public class IceWandExtraBullet : MonoBehaviour
{
    /// <summary>
    /// 子弹路床
    /// </summary>
    public GameObject _Pre;
    /// <summary>
    /// 减速值
    /// </summary>
    public float _SpeedValue;
    /// <summary>
    /// 子弹等级
    /// </summary>
    public int _Lelve;
    void Awake()
    {
        GetComponent<BulletData>()._OtherDamage = OtherDamage;
    }
    /// <summary>
    /// 额外子弹效果
    /// </summary>
    /// <param name="otherPlayer"></param>
    private void OtherDamage(Transform otherPlayer)
    {
        if (otherPlayer.tag == "Player")
        {
            if (_Lelve == 3)
            {
                if (GetComponent<BulletData>()._ID == GameMag._Instant._Id)
                {
                    BulletManager._Instance.IceWandBullet3Speed(_Pre, new Vector3(transform.position.x, _Pre.transform.position.y, transform.position.z), Quaternion.identity);
                }
                return;
            }
            Player hitPlayer = otherPlayer.GetComponent<Player>();
            BulletManager._Instance.SpeedBuff(hitPlayer, "NorIce", _SpeedValue, 1);
        }
    }
}
