/*
 * Drives an ordinary bullet. Start parents it under BulletParent, flattens it to height 0.5, adds
 * a muzzle impact effect at the owner's weapon and plays the shot sound, and Update moves it
 * forward. On trigger entry with a live building or a live enemy player, it applies damage and any
 * extra damage, then spawns the explosion and destroys the bullet. Leaving the arena plane wraps
 * it to the mirrored point. Leaving an enemy's miss-range collider triggers that player's
 * MissRange once per bullet.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private BulletData _BulletData;

    private GameObject _Impact;
    private GameObject _Explosion;
    private Transform _ImpactPos;

    /// <summary>
    /// IDs of players whose miss range this bullet has already triggered, so each player triggers
    /// at most once.
    /// </summary>
    private List<string> _MissRangePlayer = new List<string>();

    void Start()
    {
        _BulletData = GetComponent<BulletData>();

        transform.SetParent(GameObject.Find("BulletParent").transform);

        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);

        if (BattleManager._Instance != null)
        {
            if (_BulletData._ImpactPre != null)
            {
                // The owner is found by the bullet's ID. The impact effect is parented to the
                // ImpactPos child of that player's weapon so it follows the muzzle, and it is
                // turned 90 degrees in yaw from the bullet.
                _ImpactPos = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID).GetComponent<PlayerOptions>()._PlayerParts._Weapon.transform.Find("ImpactPos");
                _Impact = Instantiate(_BulletData._ImpactPre, _ImpactPos.position, Quaternion.Euler(transform.eulerAngles + new Vector3(0, 90, 0)));
                _Impact.transform.SetParent(_ImpactPos);
            }
        }

        SetShootAudio();
    }

    private void Update()
    {
        //移动
        if (_BulletData._IsCanMove)
        {
            transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// 设置射击音效
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName)) { return; }
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName).transform.position = transform.position;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 10)
        {
            BuildingAction build = other.GetComponent<BuildingAction>();
            if (!build._IsDie)
            {
                BulletManager._Instance.BuildDamage(_BulletData, build, _BulletData._ID);
                BulletManager._Instance.BulletExtraDamage(_BulletData, build.transform);
                BulletDestroyHaveEffect(other.transform);
            }
        }

        if (other.gameObject.tag == "PlayerModelTag")
        {
            Player other_player = other.transform.parent.GetComponent<Player>();

            // Hits only enemies that are alive and whose _IsCollisionBullet flag is off; the
            // damage message itself is sent only from the owner's client inside PlayerDamage.
            if (other_player._Team != _BulletData._Team && !other_player._PlayerState._IsDie && !other_player._PlayerState._IsCollisionBullet)
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName).transform.position = other_player.transform.position;
                BulletManager._Instance.PlayerDamage(_BulletData, other_player, _BulletData._Damage);
                BulletManager._Instance.BulletExtraDamage(_BulletData, other_player.transform);

                BulletDestroyHaveEffect(other_player.transform);

            }
        }
    }

    /// <summary>
    /// 子弹销毁时 播放特效
    /// </summary>
    private void BulletDestroyHaveEffect(Transform parent)
    {
        _Explosion = Instantiate(_BulletData._ExplosionPre, transform.position, Quaternion.identity);
        _Explosion.transform.SetParent(parent);
        Destroy(gameObject);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "PlanelModel")
        {
            // Only bullets of the local player's team have their children hidden when they wrap.
            if (_BulletData._Team.ToString() == GameMag._Instant._Team)
            {
                for (int i = 0, len = transform.childCount; i < len; ++i)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            // Mirrors through the centre on x and z: a bullet leaving at (3, 0.5, -7) reappears at
            // (-3, 0.5, 7), and _LoopCount counts the wraps.
            transform.position = new Vector3(-transform.position.x, transform.position.y, -transform.position.z);
            _BulletData._LoopCount += 1;
        }

        if (other.tag == "MissRangeTag")
        {
            Player other_player = other.transform.parent.GetComponent<Player>();
            if (other_player._Team != _BulletData._Team && !_MissRangePlayer.Contains(other_player._Id))
            {
                BulletManager._Instance.MissRange(other_player);
                _MissRangePlayer.Add(other_player._Id);
            }
        }
    }
}
