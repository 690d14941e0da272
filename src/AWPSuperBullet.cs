/*
 * Runs a delayed area strike. Trigger enter and exit keep a list of enemy players inside the area.
 * FirstAOE at 3 s hits each listed enemy with the bullet's full damage and switches the visuals
 * from the marker to the blast. SatyAOE then deals 1 damage to each listed enemy every second from
 * 4 s until the object is destroyed at _KeepTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class AWPSuperBullet : MonoBehaviour
{
    private BulletData _BulletData;
    public float _KeepTime = 9f;
    private List<Player> _InPlayerList = new List<Player>();

    private void Start()
    {
        _BulletData = GetComponent<BulletData>();

        Invoke("FirstAOE", 3f);

        InvokeRepeating("SatyAOE", 4f, 1f);
        Destroy(gameObject, _KeepTime);

        SetShootAudio();
    }

    /// <summary>
    /// 设置射击音效
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName)) { return; }
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName).transform.SetParent(transform);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player other_player = other.transform.parent.GetComponent<Player>();
            // Allies are skipped, and the Contains check keeps an enemy listed only once even if
            // several of their colliders enter.
            if (other_player._Team != _BulletData._Team && !_InPlayerList.Contains(other_player))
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
            // One exit removes the enemy even if another of their colliders is still inside.
            _InPlayerList.Remove(other_player);
        }
    }

    private void FirstAOE()
    {
        for (int i = 0; i < _InPlayerList.Count; i++)
        {
            BulletManager._Instance.PlayerDamage(_BulletData, _InPlayerList[i], _BulletData._Damage);
        }
        transform.Find("Range").gameObject.SetActive(true);
        transform.Find("RedPoint").gameObject.SetActive(false);
        transform.Find("Bomb").gameObject.SetActive(true);
        transform.Find("Bomb").GetComponent<ParticleSystem>().Play();

        AudioManager._Instance.BattleSoundEffect("BOOOOOOOM").transform.SetParent(transform);

        GameObject obj = AudioManager._Instance.BattleSoundEffect("nuclear");
        obj.transform.SetParent(transform);
        // Looping keeps this sound playing under the area until its parent, this object, is
        // destroyed.
        obj.GetComponent<AudioSource>().loop = true;
    }

    private void SatyAOE()
    {
        for (int i = 0; i < _InPlayerList.Count; i++)
        {
            BulletManager._Instance.PlayerDamage(_BulletData, _InPlayerList[i], 1f);
        }
    }
}
