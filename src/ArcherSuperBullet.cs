using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zone that damages each enemy inside it once per second until destroyed.
/// </summary>
public class ArcherSuperBullet : MonoBehaviour
{
    private BulletData _BulletData;
    public float _KeepTime = 5f;
    private List<Player> _InPlayerList = new List<Player>();

    private void Start()
    {
        _BulletData = GetComponent<BulletData>();

        // First tick after 0.1s, then every 1s; with _KeepTime 5 that gives about five ticks.
        InvokeRepeating("SatyAOE", 0.1f, 1f);
        Destroy(gameObject, _KeepTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player other_player = other.transform.parent.GetComponent<Player>();
            // Allies are never listed; an enemy is listed once for each of their colliders inside, so
            // they stay listed until the last one leaves.
            if (other_player._Team != _BulletData._Team)
            {
                _InPlayerList.Add(other_player);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player other_player = other.transform.parent.GetComponent<Player>();
            _InPlayerList.Remove(other_player);
        }
    }

    private void SatyAOE()
    {
        for (int i = 0; i < _InPlayerList.Count; i++)
        {
            // Each enemy takes the damage once, at its first entry.
            if (_InPlayerList.IndexOf(_InPlayerList[i]) != i)
                continue;
            BulletManager._Instance.PlayerDamage(_BulletData, _InPlayerList[i], _BulletData._Damage);
            AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName).transform.SetParent(_InPlayerList[i].transform);
        }
    }
}
