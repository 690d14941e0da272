/*
 * Registers a hit callback on the bullet's BulletData; when the hit transform is tagged Player and
 * _KeepTime is nonzero, BulletManager gives that player a speed buff.
 */
using UnityEngine;

public class MASASSExtraBullet : MonoBehaviour {

    public float _KeepTime;
    public float _SpeedValue;

	// Use this for initialization
	void Awake ()
    {
        GetComponent<BulletData>()._OtherDamage = OtherDamage;

    }
    private void OtherDamage(Transform otherPlayer)
    {
        if (otherPlayer.tag == "Player" && _KeepTime != 0)
        {
            Player player = otherPlayer.GetComponent<Player>();
            BulletManager._Instance.SpeedBuff(player, "MASASS", _SpeedValue, _KeepTime);

        }
    }

}
