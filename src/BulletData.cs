/*
 * Holds the per-bullet settings and state read by the bullet behaviours and BulletManager;
 * _OtherDamage is an optional callback that BulletManager.BulletExtraDamage runs on the hit
 * target's transform.
 */
using UnityEngine;

public class BulletData : MonoBehaviour
{
    public string _BulletType;
    public string _ID;
    public int _Team;
    public BulletLevelType _BulletLevelType;
    public float _Speed;
    public float _Damage;
    public bool _IsCanMove;
    public GameObject _ImpactPre;
    public GameObject _ExplosionPre;
    public OtherDamage _OtherDamage;
    public int _LoopCount;

    public string _AudioShootName;
    public string _AudioAttackName;

    public delegate void OtherDamage(Transform trans);
}
