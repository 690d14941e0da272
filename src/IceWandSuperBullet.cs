/*
 * Creates a timed ice field. Every player who enters gets the ice debuff call through
 * BulletManager, and players other than the bullet's owner (matched by _Id) are tracked. Every
 * layer-11 object that enters is stopped by clearing its _IsCanMove. Each frame, JudgeSpeedBuff
 * reapplies the tracked players' slow. Leaving removes a player's effects. After _KeepTime
 * seconds, DestroySelf releases everyone still tracked, repeats the exit-time debuff call for
 * every player who ever entered, lets stopped bullets move again and destroys the field.
 */
using System.Collections.Generic;
using UnityEngine;

public class IceWandSuperBullet : MonoBehaviour
{
    /// <summary>
    /// 子弹数据
    /// </summary>
    private BulletData _BulletData;
    /// <summary>
    /// 持续时间
    /// </summary>
    public float _KeepTime = 5;
    /// <summary>
    /// 火球的buff状态
    /// </summary>
    private bool _IsFireWang;
    /// <summary>
    /// Non-owner players currently inside. Only these receive the per-frame slow.
    /// </summary>
    private List<Player> _InPlayerList = new List<Player>();
    /// <summary>
    /// Every player who has entered, owner included. Nothing is removed on exit, so DestroySelf
    /// repeats the exit-time debuff call even for players who already left.
    /// </summary>
    private List<Player> _InPlayerAllList = new List<Player>();
    /// <summary>
    /// Bullets frozen by the field. DestroySelf sets _IsCanMove back to true on each of them.
    /// </summary>
    private List<BulletData> _BulletDataList = new List<BulletData>();
    // Use this for initialization
    void Start()
    {
        _BulletData = GetComponent<BulletData>();
        Invoke("DestroySelf", _KeepTime);
        SetShootAudio();
    }
    /// <summary>
    /// 发射音效
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName))
        {
            return;
        }
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName).transform.position = transform.position;
    }
    // Update is called once per frame
    void Update()
    {
        JudgeSpeedBuff();
    }
    /// <summary>
    /// 销毁自己
    /// </summary>
    private void DestroySelf()
    {
        if (_InPlayerList.Count > 0)
        {
            for (int i = 0; i < _InPlayerList.Count; i++)
            {
                BulletManager._Instance.SpeedBuff(_InPlayerList[i], false, "IceSuperBullet", 1f);
            }
        }
        if (_InPlayerAllList.Count > 0)
        {
            for (int i = 0; i < _InPlayerAllList.Count; i++)
            {
                BulletManager._Instance.IceWandSuperBulletDebuff(_InPlayerAllList[i], true, true, "IceSuperBullet");
            }
        }
        if (_BulletDataList.Count > 0)
        {
            for (int i = 0; i < _BulletDataList.Count; i++)
            {
                _BulletDataList[i]._IsCanMove = true;
            }
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// 触发器
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player player = other.transform.parent.GetComponent<Player>();
            if (!_InPlayerAllList.Contains(player))
            {
                _InPlayerAllList.Add(player);
            }
            BulletManager._Instance.IceWandSuperBulletDebuff(player, true, false, "IceSuperBullet");
            // The owner gets the debuff call but is never added to _InPlayerList, so the per-frame
            // slow never reaches them.
            if (player._Id != _BulletData._ID)
            {
                if (!_InPlayerList.Contains(player))
                {
                    _InPlayerList.Add(player);
                }
            }
        }
        if (other.gameObject.layer == 11)
        {
            other.GetComponent<BulletData>()._IsCanMove = false;
            if (!_BulletDataList.Contains(other.GetComponent<BulletData>()))
            {
                _BulletDataList.Add(other.GetComponent<BulletData>());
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
            BulletManager._Instance.IceWandSuperBulletDebuff(player, true, true, "IceSuperBullet");
            if (player._Id != _BulletData._ID)
            {
                _InPlayerList.Remove(player);
                BulletManager._Instance.SpeedBuff(player, false, "IceSuperBullet", 1f);
            }
        }
    }
    private void JudgeSpeedBuff()
    {
        if (_InPlayerList.Count == 0)
        {
            return;
        }
        // The loop stops at the first FireWand holder with _IsFireWang set to true. If there is
        // none, the last pass leaves it false, so the value from the previous frame never carries
        // over.
        for (int i = 0; i < _InPlayerList.Count; i++)
        {
            if (_InPlayerList[i]._Weapon._WeaponData._WeaponType == "FireWand")
            {
                _IsFireWang = true;
                break;
            }
            _IsFireWang = false;
        }
        // When any tracked player holds a FireWand, FireWand holders get 0.3 and everyone else
        // 0.2. Otherwise every tracked player gets 0, and the debuff call passes false as its
        // first flag.
        if (_IsFireWang)
        {
            for (int i = 0; i < _InPlayerList.Count; i++)
            {
                if (_InPlayerList[i]._Weapon._WeaponData._WeaponType == "FireWand")
                {
                    BulletManager._Instance.SpeedBuff(_InPlayerList[i], true, "IceSuperBullet", 0.3f);
                    BulletManager._Instance.IceWandSuperBulletDebuff(_InPlayerList[i], true, false, "IceSuperBullet");
                    continue;
                }
                BulletManager._Instance.SpeedBuff(_InPlayerList[i], true, "IceSuperBullet", 0.2f);
                BulletManager._Instance.IceWandSuperBulletDebuff(_InPlayerList[i], true, false, "IceSuperBullet");
            }
        }
        else
        {
            for (int i = 0; i < _InPlayerList.Count; i++)
            {
                BulletManager._Instance.SpeedBuff(_InPlayerList[i], true, "IceSuperBullet", 0f);
                BulletManager._Instance.IceWandSuperBulletDebuff(_InPlayerList[i], false, false, "IceSuperBullet");
            }
        }
    }
}
