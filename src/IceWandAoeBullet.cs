/*
 * Slows enemy players inside its trigger. Entering applies the "IceAoe" speed buff at 0.7 through
 * BulletManager and records the player. Leaving removes the buff and the record. After
 * _DestroyTime seconds, DestorySelf removes the buff from each player still recorded, then
 * destroys the object, so players still inside are released before it disappears.
 */
using System.Collections.Generic;
using UnityEngine;

public class IceWandAoeBullet : MonoBehaviour
{
    /// <summary>
    /// 销毁时间
    /// </summary>
    public float _DestroyTime = 4;
    /// <summary>
    /// Enemy players currently inside. The Contains check keeps each player in the list at most
    /// once.
    /// </summary>
    private List<Player> _InPlayer = new List<Player>();
    // Use this for initialization
    void Start()
    {
        Invoke("DestorySelf", _DestroyTime);
    }
    /// <summary>
    /// 销毁自己
    /// </summary>
    private void DestorySelf()
    {
        if (_InPlayer.Count > 0)
        {
            for (int i = 0; i < _InPlayer.Count; i++)
            {
                BulletManager._Instance.SpeedBuff(_InPlayer[i], false, "IceAoe", 0.7f);
            }
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// 进入事件
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player player = other.transform.parent.GetComponent<Player>();
            // The team is read from the BulletData on this object each time. Players of the same
            // team pass through unaffected and are never listed.
            if (player._Team != GetComponent<BulletData>()._Team)
            {
                BulletManager._Instance.SpeedBuff(player, true, "IceAoe", 0.7f);
                if (!_InPlayer.Contains(player))
                {
                    _InPlayer.Add(player);
                }
            }
        }
    }
    /// <summary>
    /// 离开事件
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player player = other.transform.parent.GetComponent<Player>();
            if (player._Team != GetComponent<BulletData>()._Team)
            {
                BulletManager._Instance.SpeedBuff(player, false, "IceAoe", 0.7f);
                _InPlayer.Remove(player);
            }
        }
    }
}
