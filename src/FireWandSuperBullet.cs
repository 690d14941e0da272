/*
 * Moves the fire wand's super bullet forward while BulletData allows it. Before its first loop,
 * touching a same-team FireWand bullet of one of the three types absorbs that bullet and grows
 * this one's scale and damage, up to five steps. Touching another team's IceWand bullet absorbs it
 * and shrinks this bullet back one step. Hitting a living enemy player not flagged
 * _IsCollisionBullet deals the damage plus extra-damage calls, then destroys the bullet. Leaving
 * the plane mirrors the bullet across and counts a loop.
 */
using UnityEngine;

public class FireWandSuperBullet : MonoBehaviour
{
    /// <summary>
    /// 子弹数据
    /// </summary>
    private BulletData _BulletData;
    /// <summary>
    /// Count of growth steps not yet cancelled. It stays within 0 to 5, so damage changes by at
    /// most 5 and each axis of scale by at most 1.0.
    /// </summary>
    private int _ScaleCount;
    // Use this for initialization
    void Start()
    {
        _BulletData = GetComponent<BulletData>();
        transform.SetParent(GameObject.Find("BulletParent").transform);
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
        if (_BulletData._IsCanMove)
        {
            transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
        }
    }
    /// <summary>
    /// 触发器
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // Growing and shrinking only happen while _LoopCount is 0. Once the bullet has wrapped
        // around the plane, it ignores other bullets.
        if (other.gameObject.layer == 11 && _BulletData._LoopCount == 0)
        {
            if (other.GetComponent<BulletData>()._Team == _BulletData._Team)
            {
                if (other.GetComponent<BulletData>()._BulletType == "FireWand_Bullet1" || other.GetComponent<BulletData>()._BulletType == "FireWand_Bullet2" || other.GetComponent<BulletData>()._BulletType == "FireWand_Bullet3")
                {
                    if (_ScaleCount < 5)
                    {
                        _ScaleCount++;
                        _BulletData._Damage += 1;
                        transform.localScale += new Vector3(0.2f, 0.2f, 0.2f);
                        Destroy(other.gameObject);
                    }
                }
            }
            else if (other.GetComponent<BulletData>()._BulletType == "IceWand_Bullet1" || other.GetComponent<BulletData>()._BulletType == "IceWand_Bullet2" || other.GetComponent<BulletData>()._BulletType == "IceWand_Bullet3")
            {
                if (_ScaleCount > 0)
                {
                    _ScaleCount--;
                    _BulletData._Damage -= 1;
                    transform.localScale -= new Vector3(0.2f, 0.2f, 0.2f);
                    Destroy(other.gameObject);
                }
            }
        }
        if (other.gameObject.tag == "PlayerModelTag")
        {
            Player player = other.transform.parent.GetComponent<Player>();
            if (player._Team != _BulletData._Team && !player._PlayerState._IsDie && !player._PlayerState._IsCollisionBullet)
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName).transform.position = player.transform.position;
                BulletManager._Instance.PlayerDamage(_BulletData, player, _BulletData._Damage);
                // The number of extra calls is half the damage, truncated: damage 5 gives 2 calls,
                // and damage 1 gives none.
                for (int i = 0; i < (int)(_BulletData._Damage * 0.5f); i++)
                {
                    BulletManager._Instance.BulletExtraDamage(_BulletData, player.transform);
                }
                Destroy(gameObject);
            }
        }
    }
    /// <summary>
    /// 出界检测
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "PlanelModel")
        {
            // Children are hidden only on the client whose team string matches the bullet's team.
            // Other clients keep them visible after the wrap.
            if (_BulletData._Team.ToString() == GameMag._Instant._Team)
            {
                for (int i = 0, count = transform.childCount; i < count; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            transform.position = new Vector3(-transform.position.x, transform.position.y, -transform.position.z);
            _BulletData._LoopCount++;
        }
    }
}
