/*
 * Settles hits between this bullet and opposing bullets. When a BulletData object on layer 11
 * enters the trigger, the two damages cancel out and the weaker bullet, or both, is destroyed. The
 * survivor keeps the difference as its damage.
 */
using UnityEngine;

public class AntimatterGunBullet : MonoBehaviour
{
    BulletData _BulletData;
    void Start()
    {
        _BulletData = this.GetComponent<BulletData>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            BulletData otherBulletData = other.GetComponent<BulletData>();
            // Super-level bullets are never reduced or destroyed here.
            if (otherBulletData._BulletLevelType == BulletLevelType.LevelSuper) return;
            if (otherBulletData._Team != this._BulletData._Team)
            {
                // Example: other 10 and this 4 give 6, so the other keeps 6 and this one is
                // destroyed; other 3 and this 5 give -2, so this keeps 2; equal damage destroys
                // both.
                float newDamage = otherBulletData._Damage - _BulletData._Damage;
                if (newDamage > 0)
                {
                    otherBulletData._Damage = newDamage;
                    Destroy(this.gameObject);
                }
                else if (newDamage < 0)
                {
                    _BulletData._Damage = Mathf.Abs(newDamage);
                    Destroy(other.gameObject);
                }
                else
                {
                    Destroy(other.gameObject);
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
