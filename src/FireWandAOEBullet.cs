/*
 * Damages enemies in one burst as soon as it spawns. In Start it gathers the colliders inside a
 * sphere and damages every player model of another team through BulletManager. It then schedules
 * its own destruction after _DestroyTime seconds.
 */
using UnityEngine;

public class FireWandAOEBullet : MonoBehaviour
{
    /// <summary>
    /// 子弹数据
    /// </summary>
    private BulletData _BulletData;
    /// <summary>
    /// 销毁时间
    /// </summary>
    public float _DestroyTime = 5;
    void Awake()
    {
        _BulletData = GetComponent<BulletData>();
    }
    // Use this for initialization
    void Start()
    {
        AOE();  
         Destroy(gameObject, _DestroyTime);
    }

    private void AOE()
    {
        // The radius is the capsule radius times the x scale: a radius of 0.5 at scale 4 gives 2.
        Collider[] col = Physics.OverlapSphere(transform.position, transform.localScale.x * GetComponent<CapsuleCollider>().radius);
        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].tag == "PlayerModelTag" && col[i].transform.parent.GetComponent<Player>()._Team != GetComponent<BulletData>()._Team)
            {
                BulletManager._Instance.PlayerDamage(_BulletData, col[i].transform.parent.GetComponent<Player>(), _BulletData._Damage);
            }
        }
    }
}
